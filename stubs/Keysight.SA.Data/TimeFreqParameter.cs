// Stand-in for the instrument's time parameter of a time-or-frequency setting (seconds).
namespace Keysight.SA.Data
{
    public class TimeFreqParameter : NumericParameter
    {
        public TimeFreqParameter(string key = null, double value = 0)
            : base(key, value, "s")
        {
        }
    }
}
