// Stand-in for the framework's dialog buttons: the buttons a message box shows, and the one that closed a dialog.
namespace Keysight.XFramework.Presentation
{
    public enum DialogButtons
    {
        None,
        OK,
        Cancel
    }
}
