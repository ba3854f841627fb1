// Stand-in for the instrument's amplitude units of an antenna-factor correction.
namespace Keysight.SA.Data
{
    public enum AntennaAmplitudeUnit
    {
        dBm, dBmV, dBmA, dBuV, dBuA, dBuAEmf, Volts, Amperes, Watts, dBpW, dBuVPerM, dBuAPerM, dBpT, dBG,
        dBmV_per_MHz, dBmA_per_MHz, dBuV_per_MHz, dBuAEmf_per_MHz, dBuA_per_MHz, dBpW_per_MHz,
        dBuVPerM_per_MHz, dBuAPerM_per_MHz, dBpT_per_MHz, dBG_per_MHz
    }
}
