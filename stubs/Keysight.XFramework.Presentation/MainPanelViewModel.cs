// Stand-in for the framework's main panel view model: the panel in the middle of the screen, over its model.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class MainPanelViewModel : ViewModelBase
    {
        public MainPanelViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }
    }
}
