// Stand-in for the framework's gesture mode. The mouse source names a pan Horizontal/Vertical,
// the grid X/Y: they are one mode each, so both sources reach every element.
namespace Keysight.XFramework.Presentation
{
    public enum GestureMode
    {
        X,
        Y,
        XPinch,
        YPinch,
        Horizontal = X,
        Vertical = Y
    }
}
