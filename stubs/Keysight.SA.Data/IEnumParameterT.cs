// Stand-in for the instrument's typed enum parameter.
namespace Keysight.SA.Data
{
    public interface IEnumParameter<T> : IEnumParameter
    {
        new T Value { get; set; }
        new T DefaultValue { get; set; }
    }
}
