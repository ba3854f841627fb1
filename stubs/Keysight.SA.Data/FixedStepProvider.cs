// Stand-in for the instrument's fixed-size step rule.
namespace Keysight.SA.Data
{
    public class FixedStepProvider : IStepProvider
    {
        public FixedStepProvider(double size)
        {
            Size = size;
        }

        public double Size { get; private set; }

        public double Step(double value, int steps)
        {
            return value + steps * Size;
        }
    }
}
