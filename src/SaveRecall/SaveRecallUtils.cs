/*
 * Maps a measurement data type to a save/recall kind. Trace maps to Trace, CaptureBuffer maps to
 * IQ, and the table, spectrogram, density and results types map to SpectrumAnalyzerMeas.
 */
using Agilent.SA.Types;

namespace Xsa.Presentation.SaveRecall
{
    public static class SaveRecallUtils
    {
        public static SaveRecallKind ToSaveRecallKind(MeasurementDataType value)
        {
            switch (value)
            {
                case MeasurementDataType.Trace:
                    return SaveRecallKind.Trace;
                case MeasurementDataType.PeakTable:
                case MeasurementDataType.MarkerTable:
                case MeasurementDataType.Spectrogram:
                case MeasurementDataType.Density:
                case MeasurementDataType.MeasResults:
                    return SaveRecallKind.SpectrumAnalyzerMeas;
                case MeasurementDataType.CaptureBuffer:
                    return SaveRecallKind.IQ;
                // Any value not listed also falls back to SpectrumAnalyzerMeas.
                default:
                    return SaveRecallKind.SpectrumAnalyzerMeas;
            }
        }
    }
}
