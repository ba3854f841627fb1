// Stand-in for the framework's collection hardkey panel view model over a typed view data.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class CollectionHardkeyPanelViewModel<T> : CollectionHardkeyPanelViewModel where T : IViewData
    {
        public CollectionHardkeyPanelViewModel(T viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
        }
    }
}
