// Stand-in for the instrument's on/off parameter.
namespace Keysight.SA.Data
{
    public interface IBooleanParameter : IParameter
    {
        new bool Value { get; set; }
    }
}
