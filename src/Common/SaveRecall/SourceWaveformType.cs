/*
 * Tells Segment from Sequence for a source waveform; Segment is the zero value.
 */
using Agilent.SA.Serialize;
using Agilent.SA.Types;

namespace Xsa.Presentation.Common.SaveRecall
{
    public enum SourceWaveformType
    {
        Segment,
        Sequence
    }
}
