// Stand-in for the instrument's array of on/off parameters.
namespace Keysight.SA.Data
{
    public interface IBooleanParameterArray : IParameterArray
    {
    }
}
