// Stand-in for the framework's model view model: a view model enclosing the main model view model of a measurement.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class ModelViewModelBase : ViewModelBase
    {
        public ModelViewModelBase(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }
    }
}
