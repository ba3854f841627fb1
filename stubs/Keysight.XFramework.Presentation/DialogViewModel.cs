// Stand-in for the framework's dialog view model: its children are its pages. Activating it opens it:
// every page hears Opening and the first page is shown. SwitchPage leaves the page shown and shows
// another (a page, or a page's own sub-view such as a file browser); Close leaves the page shown,
// tells every page Closing with the button that closed the dialog, and deactivates the dialog.
// It holds the "Undo" and "Redo" buttons of its pages.
using System.Linq;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class DialogViewModel : ViewModelBase
    {
        public DialogViewModel(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
        }

        public DialogViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }

        /// <summary>The page (or sub-view) shown while the dialog is open.</summary>
        public IViewModel CurrentPage { get; private set; }

        /// <summary>Whether the dialog is shown through the dialog service (over the screen).</summary>
        protected virtual bool UseDialogService
        {
            get { return false; }
        }

        protected new void Initialize()
        {
            base.Initialize();
            AddValue(new LocalActionValue("Undo"));
            AddValue(new LocalActionValue("Redo"));
        }

        public override void Activate(ViewModelActivationInfo info = null)
        {
            if (IsActive)
                return;
            base.Activate(info);
            foreach (var page in ChildViewModels.OfType<DialogPageViewModel>().ToList())
                page.Opening();
            SwitchPage(ChildViewModels.FirstOrDefault());
        }

        public void SwitchPage(IViewModel page)
        {
            if (page == CurrentPage)
                return;
            Leave();
            CurrentPage = page;
            (page as ViewModelBase)?.Activate();
        }

        public void Close(DialogButtons result = DialogButtons.OK)
        {
            if (!IsActive)
                return;
            Leave();
            CurrentPage = null;
            foreach (var page in ChildViewModels.OfType<DialogPageViewModel>().ToList())
                page.Closing(result);
            Deactivate();
        }

        private void Leave()
        {
            (CurrentPage as DialogPageViewModel)?.LeavePage();
            (CurrentPage as ViewModelBase)?.Deactivate();
        }
    }
}
