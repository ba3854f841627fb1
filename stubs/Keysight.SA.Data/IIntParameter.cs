// Stand-in for the instrument's integer parameter (a selection number: trace, register, correction...).
namespace Keysight.SA.Data
{
    public interface IIntParameter : IParameter
    {
        new int Value { get; set; }
        int DefaultValue { get; }
        int MinValue { get; set; }
        int MaxValue { get; set; }
    }
}
