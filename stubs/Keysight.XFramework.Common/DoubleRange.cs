// Stand-in for the framework's numeric range: of it, only its number of decimals is read here.
namespace Keysight.XFramework.Common
{
    public class DoubleRange
    {
        public DoubleRange(double minimum, double maximum, int decimals)
        {
            Decimals = decimals;
        }

        public int Decimals { get; private set; }
    }
}
