// Stand-in for the instrument's text parameter.
namespace Keysight.SA.Data
{
    public interface IStringParameter : IParameter
    {
        new string Value { get; set; }
    }
}
