// Stand-in for the instrument's numeric parameter: a double with limits, a format, steps and the knob.
namespace Keysight.SA.Data
{
    public interface INumericParameter : IParameter
    {
        double MinValue { get; set; }
        double MaxValue { get; set; }
        string DisplayName { get; }
        string FormatString { get; set; }
        IStepProvider StepProvider { get; set; }
        IStepProvider RpgProvider { get; set; }
        int RpgTicksPerRevolution { get; set; }

        string FormatValue(string format);
        void StepUp();
        void StepDown();
        void RpgStep(int steps);
    }
}
