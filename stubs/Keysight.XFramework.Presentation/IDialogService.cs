// Stand-in for the framework's dialog service: shows message boxes over the screen, and can hide every overlay.
namespace Keysight.XFramework.Presentation
{
    public interface IDialogService
    {
        void Show(XMessageBox messageBox);

        /// <summary>Shows a message box for its owner, opening from the animation origin, above other overlays when topMost.</summary>
        void Show(XMessageBox messageBox, object owner, object animationOrigin, bool topMost);

        void SuppressAllOverlays(bool suppress);
    }
}
