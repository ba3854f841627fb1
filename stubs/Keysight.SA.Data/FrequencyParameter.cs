// Stand-in for the instrument's frequency parameter (Hz).
namespace Keysight.SA.Data
{
    public class FrequencyParameter : NumericParameter
    {
        public FrequencyParameter(string key = null, double value = 0)
            : base(key, value, "Hz")
        {
        }
    }
}
