// Stand-in for the framework's dialog service: keeps the message boxes shown, in order; it shows no overlays
// to suppress.
using System.Collections.Generic;

namespace Keysight.XFramework.Presentation
{
    public class DialogService : IDialogService
    {
        public List<XMessageBox> Shown { get; } = new List<XMessageBox>();

        public void Show(XMessageBox messageBox)
        {
            lock (Shown)
                Shown.Add(messageBox);
        }

        public void Show(XMessageBox messageBox, object owner, object animationOrigin, bool topMost)
        {
            Show(messageBox);
        }

        public void SuppressAllOverlays(bool suppress)
        {
        }
    }
}
