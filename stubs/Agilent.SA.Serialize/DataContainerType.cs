// Stand-in for the instrument's kinds of exported/imported data; each kind has its own data serializer.
namespace Agilent.SA.Serialize
{
    public enum DataContainerType
    {
        Trace,
        MeasResults,
        LimitLines,
        Mask,
        AmplitudeCorrection,
        MpaCorrection,
        NoiseCorrection,
        CorrectionSentinel,
        CaptureBuffers,
        Screen,
        ScreenConfig,
        Results = MeasResults,
        Masks = Mask
    }
}
