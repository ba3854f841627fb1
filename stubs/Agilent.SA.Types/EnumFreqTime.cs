// Stand-in for the instrument's choice between a frequency and a time domain.
namespace Agilent.SA.Types
{
    public enum EnumFreqTime
    {
        Freq,
        Time
    }
}
