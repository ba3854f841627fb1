// Stand-in for the framework's message box icons.
namespace Keysight.XFramework.Presentation
{
    public enum MessageBoxIcon
    {
        None,
        Information
    }
}
