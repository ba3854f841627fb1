// Stand-in for the instrument's array of choice parameters.
namespace Keysight.SA.Data
{
    public interface IEnumParameterArray : IParameterArray
    {
    }
}
