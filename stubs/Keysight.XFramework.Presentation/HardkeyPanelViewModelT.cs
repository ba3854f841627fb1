// Stand-in for the framework's hardkey panel view model over a typed view data.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class HardkeyPanelViewModel<T> : HardkeyPanelViewModel where T : IViewData
    {
        public HardkeyPanelViewModel(T viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
        }
    }
}
