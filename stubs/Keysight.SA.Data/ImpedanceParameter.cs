// Stand-in for the instrument's input impedance parameter (ohms, 50 by default).
namespace Keysight.SA.Data
{
    public class ImpedanceParameter : NumericParameter, IImpedanceParameter
    {
        public ImpedanceParameter(string key = null, double value = 50)
            : base(key, value, "\u03A9")
        {
        }
    }
}
