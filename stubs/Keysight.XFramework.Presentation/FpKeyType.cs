// Stand-in for the framework's front-panel key function; None when a key stands for no function.
namespace Keysight.XFramework.Presentation
{
    public enum FpKeyType
    {
        None,
        Frequency,
        AMPTD_Y_Scale,
        BWVid,
        Marker,
        InputOutput,
        Display,
        MeasSetup,
        SweepMeasure,
        Sweep,
        PeakSearch,
        Trace,
        Trigger,
        UserMenu,
        Mode,
        Meas,
        ModePreset,
        Save,
        Recall
    }
}
