// Stand-in for the framework's dialog service: shows message boxes over the screen, and can hide every overlay.
namespace Keysight.XFramework.Presentation
{
    public interface IDialogService
    {
        void Show(XMessageBox messageBox);

        void SuppressAllOverlays(bool suppress);
    }
}
