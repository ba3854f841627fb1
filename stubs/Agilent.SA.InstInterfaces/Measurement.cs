// Stand-in for the instrument's measurement: its parameters (a data dictionary the host fills), its
// description, the application it belongs to, and whether its sweep is paused: resuming, aborting or
// restarting ends a pause.
using Agilent.SA.Application;
using Keysight.SA.Data;

namespace Agilent.SA.InstInterfaces
{
    public class Measurement : IMeasurementEx, IMeasurement
    {
        public Measurement(IDataDictionary dataDictionary, IMeasurementInfo measurementInfo)
        {
            DataDictionary = dataDictionary;
            MeasurementInfo = measurementInfo;
            IsPausing = new BooleanParameter("IsPausing", false);
        }

        public IDataDictionary DataDictionary { get; private set; }
        public IMeasurementInfo MeasurementInfo { get; private set; }
        public IApplication ParentApplication { get; set; }
        public IBooleanParameter IsPausing { get; private set; }

        public void Resume()
        {
            IsPausing.Value = false;
        }

        public void Abort()
        {
            IsPausing.Value = false;
        }

        public void AbortAndRestart()
        {
            IsPausing.Value = false;
        }
    }
}
