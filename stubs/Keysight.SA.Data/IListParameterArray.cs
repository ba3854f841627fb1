// Stand-in for the instrument's array of list parameters.
namespace Keysight.SA.Data
{
    public interface IListParameterArray : IParameterArray
    {
        new IListParameter this[int index] { get; }
    }
}
