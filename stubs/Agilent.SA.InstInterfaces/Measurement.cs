// Stand-in for the instrument's measurement: its parameters (a data dictionary the host fills) and its description.
using Agilent.SA.Application;

namespace Agilent.SA.InstInterfaces
{
    public class Measurement : IMeasurementEx, IMeasurement
    {
        public Measurement(IDataDictionary dataDictionary, IMeasurementInfo measurementInfo)
        {
            DataDictionary = dataDictionary;
            MeasurementInfo = measurementInfo;
        }

        public IDataDictionary DataDictionary { get; private set; }
        public IMeasurementInfo MeasurementInfo { get; private set; }
    }
}
