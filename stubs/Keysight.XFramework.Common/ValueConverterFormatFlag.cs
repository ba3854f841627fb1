// Stand-in for the framework's length of a value's text (normal, brief, extended).
namespace Keysight.XFramework.Common
{
    public enum ValueConverterFormatFlag
    {
        Normal,
        Brief,
        Extended
    }
}
