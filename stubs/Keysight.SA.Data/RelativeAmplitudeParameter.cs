// Stand-in for the instrument's relative amplitude parameter (dB; not an absolute amplitude, so no unit choice or impedance).
namespace Keysight.SA.Data
{
    public class RelativeAmplitudeParameter : NumericParameter
    {
        public RelativeAmplitudeParameter(string key = null, double value = 0)
            : base(key, value, "dB")
        {
        }
    }
}
