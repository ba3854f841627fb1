// Stand-in for the framework's dialog page view model: a page of the dialog above it. Its dialog tells
// it Opening, Closing and LeavePage, and activates it when shown; SwitchPage and Close act on that dialog
// (a page with no dialog above it hears its own Closing when closed).
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class DialogPageViewModel : ViewModelBase
    {
        public DialogPageViewModel(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
        }

        public DialogPageViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }

        public virtual void Opening()
        {
        }

        public virtual void Closing(DialogButtons result)
        {
        }

        public virtual void LeavePage()
        {
        }

        public void SwitchPage(IViewModel page)
        {
            GetAncestor<DialogViewModel>()?.SwitchPage(page);
        }

        public void Close()
        {
            var dialog = GetAncestor<DialogViewModel>();
            if (dialog != null)
            {
                dialog.Close(DialogButtons.OK);
                return;
            }
            Closing(DialogButtons.OK);
            Deactivate();
        }
    }
}
