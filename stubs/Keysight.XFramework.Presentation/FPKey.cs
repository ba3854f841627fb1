// Stand-in for the framework's front-panel key: the physical key pressed (the keyboard layout maps it to a FpKeyType).
namespace Keysight.XFramework.Presentation
{
    public enum FPKey
    {
        Freq,
        AmptdYScale,
        BWVid,
        Marker,
        PeakSearch,
        Trace,
        Trigger,
        Sweep,
        MeasSetup,
        InputOutput,
        Display,
        UserMenu,
        Mode,
        Meas,
        ModePreset,
        Save,
        Recall,
        SweepMeasure,
        Cont,
        Single
    }
}
