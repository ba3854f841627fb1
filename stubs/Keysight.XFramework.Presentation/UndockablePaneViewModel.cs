// Stand-in for the framework's undockable pane view model: a view model shown in a window of a result set.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class UndockablePaneViewModel : ViewModelBase
    {
        public UndockablePaneViewModel(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
        }
    }
}
