/*
 * Builds the save dialog's base, and the Initialize called here is the dialog base's version,
 * which adds HideUndoRedo set to true.
 */
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
    /// <summary>
    /// Base of the save dialog.
    /// </summary>
    public class SaveBaseViewModel : SaveRecallDialogBaseViewModel
    {
        public SaveBaseViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
            // Skipped for any derived type, so this constructor leaves such a dialog
            // uninitialized.
            if (GetType() == typeof(SaveBaseViewModel))
            {
                Initialize();
            }
        }
    }
}
