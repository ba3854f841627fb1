// Stand-in for the framework's visibility of a value in a view.
namespace Keysight.XFramework.Common
{
    public enum VisibilityType
    {
        Visible,
        ReadOnly,
        Hidden,
        Collapsed
    }
}
