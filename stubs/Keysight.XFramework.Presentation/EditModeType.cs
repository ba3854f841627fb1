// Stand-in for the framework's layout editing allowed on a result set.
namespace Keysight.XFramework.Presentation
{
    public enum EditModeType
    {
        None,
        ResizeOnly,
        Full
    }
}
