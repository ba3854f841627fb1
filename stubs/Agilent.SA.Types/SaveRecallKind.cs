// Stand-in for the instrument's kinds of save/recall files; the twins of a listed kind share its value.
namespace Agilent.SA.Types
{
    public enum SaveRecallKind
    {
        Favorite,
        History,
        Limit,
        Mask,
        Measurement,
        Screen,
        State,
        Trace,
        CorrectionNoise,
        ScreenConfig,
        CaptureBuffer,
        CorrectionsGroup,
        Sequence,
        ScreenImage = Screen,
        Corrections = CorrectionNoise,
        SpectrumAnalyzerMeas = Measurement,
        IQ = CaptureBuffer
    }
}
