/*
 * A list-parameter table column for integers: each cell gets a new IntParameter with its default
 * settings, and values carry no units.
 */
using Xsa.InstConfiguration;

using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public class TableListIntParameterColumn : TableListNumericParameterColumn
    {
        public TableListIntParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter) :
            base(name, dataDictionary, listParameter)
        {
            ParameterCreateAction = () => new IntParameter();
            Units = Units.NoUnits;
        }
    }
}
