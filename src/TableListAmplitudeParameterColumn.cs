/*
 * A list-parameter table column for amplitudes: each cell gets a new AmplitudeParameter that
 * accepts NaN, entry units come from the amplitude unit terminations, and the base class adds unit
 * and impedance settings.
 */
using Xsa.InstConfiguration;

using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public class TableListAmplitudeParameterColumn : TableListNumericParameterColumn
    {
        public TableListAmplitudeParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter) :
            base(name, dataDictionary, listParameter)
        {
            ParameterCreateAction = () => new AmplitudeParameter { NanAllowed = true };
            Units = Units.ParseWithoutSemantics(UnitTerminations.AmplitudeTerminations);
        }
    }
}
