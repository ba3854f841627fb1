/*
 * Builds a table column over a list of parameters in which each row's cell wraps the parameter at
 * that row index as a Boolean value labelled On/Off.
 */
using Keysight.SA.Data;
using Keysight.XFramework.Presentation;
using System.Collections.Generic;

namespace Xsa.Presentation
{
    public class TableOnOffViewParameterListColumn : TableViewParameterListColumn
    {
        /// <summary>
        ///     Creates TableOnOffViewParameterListColumn
        /// </summary>
        public TableOnOffViewParameterListColumn(string name, List<IParameter> paramList)
            : base(name, paramList)
        {
        }

        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            // The row's parameter is cast with as, so one that is not an IBooleanParameter arrives
            // as null; labels start as None and InitLabelType then sets them to OnOff.
            return new EnumCellViewValue(this, new BooleanParamValue(
                                                   _parameterList[rowIndex] as IBooleanParameter, null, BoolLabelType.None)
            {
                InitLabelType = BoolLabelType.OnOff
            });
        }
    }
}
