/*
 * A list-parameter table column for frequencies: each cell gets a new FrequencyParameter that
 * accepts NaN, with units parsed from the frequency unit terminations.
 */
using Xsa.InstConfiguration;

using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public class TableListFreqParameterColumn : TableListNumericParameterColumn
    {
        public TableListFreqParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter) :
            base(name, dataDictionary, listParameter)
        {
            ParameterCreateAction = () => new FrequencyParameter { NanAllowed = true };
            Units = Units.ParseWithoutSemantics(UnitTerminations.FrequencyTerminations);
        }
    }
}
