using Xsa.InstConfiguration;

using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public class TableListTimeFreqParameterColumn : TableListNumericParameterColumn
    {
        public TableListTimeFreqParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter) :
            base(name, dataDictionary, listParameter)
        {
            // A fresh parameter per cell. Typed input accepts time terminations.
            ParameterCreateAction = () => new TimeFreqParameter();
            Units = Units.ParseWithoutSemantics(UnitTerminations.TimeTerminations);
        }
    }
}
