// Stand-in for the framework's annotation panel view model: the annotations over the graphs, over its model, shown while Visible.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class AnnotationPanelViewModel : ViewModelBase
    {
        public AnnotationPanelViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
            Visible = new LocalValue<bool>("Visible") { Value = true };
            AddValue(Visible);
        }

        public LocalValue<bool> Visible { get; private set; }
    }
}
