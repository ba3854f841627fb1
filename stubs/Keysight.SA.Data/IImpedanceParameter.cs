// Stand-in for the instrument's input impedance parameter.
namespace Keysight.SA.Data
{
    public interface IImpedanceParameter : INumericParameter
    {
    }
}
