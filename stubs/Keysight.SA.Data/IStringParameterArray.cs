// Stand-in for the instrument's array of text parameters (register names...).
namespace Keysight.SA.Data
{
    public interface IStringParameterArray : IParameterArray
    {
        new IStringParameter this[int index] { get; }
    }
}
