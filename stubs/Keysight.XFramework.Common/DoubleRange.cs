// Stand-in for the framework's numeric range with its number of decimals.
namespace Keysight.XFramework.Common
{
    public class DoubleRange
    {
        public DoubleRange(double minimum, double maximum, int decimals)
        {
            Minimum = minimum;
            Maximum = maximum;
            Decimals = decimals;
        }

        public double Minimum { get; private set; }
        public double Maximum { get; private set; }
        public int Decimals { get; private set; }
    }
}
