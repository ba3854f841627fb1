// Stand-in for the framework's numeric view value: number and unit text, steps and the knob.
namespace Keysight.XFramework.Common
{
    public interface INumericViewValue : IViewValue
    {
        Units Units { get; }

        void GetValueAsString(out string valueAsString, out string unitAsString);
        void Step(int steps);
        void StepUp();
        void StepDown();
        void StepRight();
        void StepLeft();
    }
}
