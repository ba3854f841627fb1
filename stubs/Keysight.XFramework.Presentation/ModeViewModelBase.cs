// Stand-in for the framework's mode view model: the view model of a mode (an application); its measurements' view models are below it.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class ModeViewModelBase : ViewModelBase
    {
        public ModeViewModelBase(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }
    }
}
