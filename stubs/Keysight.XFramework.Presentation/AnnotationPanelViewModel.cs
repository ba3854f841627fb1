// Stand-in for the framework's annotation panel view model: the annotations over the graphs, over its model.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class AnnotationPanelViewModel : ViewModelBase
    {
        public AnnotationPanelViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
        }
    }
}
