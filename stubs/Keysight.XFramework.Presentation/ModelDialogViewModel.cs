// Stand-in for the framework's model dialog view model: a dialog over a model.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class ModelDialogViewModel : ViewModelBase
    {
        public ModelDialogViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }
    }
}
