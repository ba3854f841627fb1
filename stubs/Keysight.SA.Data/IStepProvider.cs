// Stand-in for the instrument's step rule of a numeric parameter (arrow keys and the knob).
namespace Keysight.SA.Data
{
    public interface IStepProvider
    {
        double Step(double value, int steps);
    }
}
