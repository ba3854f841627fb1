using Agilent.SA.InstInterfaces;

using Xsa.InstConfiguration;

using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public class TableListRelativeAmplitudeParameterColumn : TableListNumericParameterColumn
    {
        public TableListRelativeAmplitudeParameterColumn(string name, IDataDictionary dataDictionary, IListParameter listParameter) :
            base(name, dataDictionary, listParameter)
        {
            // A fresh parameter per cell. Typed input accepts the dB termination.
            ParameterCreateAction = () => new RelativeAmplitudeParameter();
            Units = Units.ParseWithoutSemantics(UnitTerminations.DbTermination);
        }
    }
}
