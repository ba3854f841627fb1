// Stand-in for the framework's collection hardkey panel view model: a hardkey panel that shows a collection of items (traces, markers), over its model.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class CollectionHardkeyPanelViewModel : ViewModelBase
    {
        public CollectionHardkeyPanelViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }
    }
}
