// Stand-in for the framework's culture choice of a value conversion.
namespace Keysight.XFramework.Common
{
    public enum ValueConverterCulture
    {
        CurrentCulture,
        InvariantCulture
    }
}
