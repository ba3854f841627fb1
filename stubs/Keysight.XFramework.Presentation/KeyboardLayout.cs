// Stand-in for the framework's front-panel keyboard layouts of the touch instruments.
namespace Keysight.XFramework.Presentation
{
    public enum KeyboardLayout
    {
        Touch4U,
        Touch6U
    }
}
