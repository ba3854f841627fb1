using Agilent.SA.Application.ResourceCatalog;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.Common.ViewModels
{
    /// <summary>The panel of the User Menu key, over the measurement's view data.</summary>
    public class UserMenuHardkeyViewModel : HardkeyPanelViewModelEx
    {
        public UserMenuHardkeyViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
            Initialize();
            // Set after Initialize, so the panel's name is the User Menu resource string whatever
            // Initialize leaves there.
            Name.Value = SoftpanelResources.UserMenu;
        }
    }
}
