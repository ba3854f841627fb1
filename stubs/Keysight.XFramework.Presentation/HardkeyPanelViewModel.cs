// Stand-in for the framework's hardkey panel view model: the panel a front-panel key opens, over its model.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class HardkeyPanelViewModel : ViewModelBase
    {
        public HardkeyPanelViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }
    }
}
