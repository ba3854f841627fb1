using Keysight.SA.Data;
using Keysight.XFramework.Common;
using System.Collections.Generic;

namespace Xsa.Presentation
{
    public class TableNumericViewParameterListColumn : TableViewParameterListColumn
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TableNumericViewParameterListColumn" /> class for a typed <see cref="IParameter" /> value.
        /// </summary>
        /// <param name="name">Name of property for WPF binding</param>
        /// <param name="paramList">List of source parameters</param>
        public TableNumericViewParameterListColumn(string name, List<IParameter> paramList)
            : base(name, paramList)
        {
        }

        public string FormatString { get; set; }
        public Units Units { get; set; }

        /// <summary>
        /// Row i takes the i-th parameter of the list, so rowIndex must be below its count or the
        /// indexer throws ArgumentOutOfRangeException. Units, format and label are read when the
        /// cell is made.
        /// </summary>
        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            return new NumericCellViewValue(this, new NumericParamValue(_parameterList[rowIndex], Name, true)
            {
                Units = Units,
                FormatString = FormatString,
                LabelFunc = LabelFunction
            });
        }
    }
}
