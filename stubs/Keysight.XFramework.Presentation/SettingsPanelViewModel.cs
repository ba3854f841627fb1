// Stand-in for the framework's settings panel view model: the settings shown in the bottom area of a dialog, over its model.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class SettingsPanelViewModel : ViewModelBase
    {
        public SettingsPanelViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }
    }
}
