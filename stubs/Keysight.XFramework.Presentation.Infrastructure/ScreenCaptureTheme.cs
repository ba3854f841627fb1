// Stand-in for the framework's screen capture themes.
namespace Keysight.XFramework.Presentation.Infrastructure
{
    public enum ScreenCaptureTheme
    {
        White,
        Dark
    }
}
