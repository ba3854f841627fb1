// Stand-in for the framework's collection hardkey panel view model: a hardkey panel that shows a collection of items (traces, markers), over its model; it can show a prototype notice.
using System.Windows;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class CollectionHardkeyPanelViewModel : ViewModelBase
    {
        public CollectionHardkeyPanelViewModel(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
            ProtoString = new LocalStringValue("ProtoString");
        }

        private LocalEnumValue<Visibility> _protoVisible;

        /// <summary>Whether the prototype notice shows (made when first asked for: it is a WPF value).</summary>
        public LocalEnumValue<Visibility> ProtoVisible
        {
            get { return _protoVisible ?? (_protoVisible = new LocalEnumValue<Visibility>("ProtoVisible") { Default = Visibility.Collapsed }); }
        }

        public LocalStringValue ProtoString { get; private set; }
    }
}
