// Stand-in for the instrument's amplitude parameter (dBm by default).
namespace Keysight.SA.Data
{
    public class AmplitudeParameter : NumericParameter, IAmplitudeParameter
    {
        public AmplitudeParameter(string key = null, double value = 0)
            : base(key, value, "dBm")
        {
        }

        public IAmplitudeUnitParameter AmplitudeUnit { get; set; }
        public IImpedanceParameter Impedance { get; set; }
    }
}
