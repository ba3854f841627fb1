/*
 * A list-parameter table column for plain doubles: each cell gets a new DoubleParameter that
 * accepts NaN, and values carry no units.
 */
using Xsa.InstConfiguration;

using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public class TableListDoubleParameterColumn : TableListNumericParameterColumn
    {
        public TableListDoubleParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter) :
            base(name, dataDictionary, listParameter)
        {
            ParameterCreateAction = () => new DoubleParameter { NanAllowed = true };
            Units = Units.NoUnits;
        }
    }
}
