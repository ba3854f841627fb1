// Stand-in for the instrument's time parameter (seconds).
namespace Keysight.SA.Data
{
    public class TimeParameter : NumericParameter
    {
        public TimeParameter(string key = null, double value = 0)
            : base(key, value, "s")
        {
        }
    }
}
