using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
    /// <summary>
    /// Base of the save and recall dialogs. Their model is the measurement's view data, which every page takes
    /// as its own; they hold the dialog's "Undo" and "Redo" buttons and "HideUndoRedo" (hidden until a dialog shows them).
    /// </summary>
    public abstract class SaveRecallDialogBaseViewModel : DialogViewModel
    {
        protected SaveRecallDialogBaseViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
        }

        protected LocalValue<bool> HideUndoRedo { get; private set; }

        /// <summary>
        /// This hides the base Initialize rather than overriding it. A call made through the base
        /// type skips HideUndoRedo, so pages must call this one.
        /// </summary>
        protected new void Initialize()
        {
            base.Initialize();

            HideUndoRedo = new LocalValue<bool>("HideUndoRedo") { Value = true };
            AddValue(HideUndoRedo);
        }
    }
}
