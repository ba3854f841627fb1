/*
 * Base for table columns whose rows come from a list of parameters; derived columns pick the row's
 * parameter from the list by row index.
 */
using Keysight.SA.Data;
using System.Collections.Generic;

namespace Xsa.Presentation
{
    public abstract class TableViewParameterListColumn : ViewValueWrapperColumnBase
    {
        protected List<IParameter> _parameterList;

        protected TableViewParameterListColumn(string name, List<IParameter> paramList)
            : base(name)
        {
            _parameterList = paramList;
        }
    }
}
