// Stand-in for the instrument's plain numeric parameter (no unit).
namespace Keysight.SA.Data
{
    public class DoubleParameter : NumericParameter
    {
        public DoubleParameter(string key = null, double value = 0)
            : base(key, value, "")
        {
        }
    }
}
