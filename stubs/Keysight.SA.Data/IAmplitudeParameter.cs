// Stand-in for the instrument's amplitude parameter: a numeric parameter shown in a selectable unit at an impedance.
namespace Keysight.SA.Data
{
    public interface IAmplitudeParameter : INumericParameter
    {
        IAmplitudeUnitParameter AmplitudeUnit { get; set; }
        IImpedanceParameter Impedance { get; set; }
    }
}
