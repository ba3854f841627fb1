// Stand-in for the framework's flick mode of a pan. None, as the mouse source sends it, is a plain
// pan: the same value as Normal, which the gesture controller hands on.
namespace Keysight.XFramework.Presentation
{
    public enum FlickMode
    {
        Normal,
        None = Normal
    }
}
