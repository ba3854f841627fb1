// Stand-in for the framework's common base of tables, bands and columns: the table control attaches
// them while it shows them (an object may be shown by several controls at once) and hands them the
// service context of its view.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public abstract class TableElementBase : IViewValueLifecycleNotifications, IViewValueServices
    {
        private int _attachCount;

        public IUiServiceProvider ServiceContext { get; set; }

        /// <summary>True while at least one control has it attached.</summary>
        public bool IsAttached
        {
            get { return _attachCount > 0; }
        }

        protected virtual void Attach()
        {
            _attachCount++;
        }

        protected virtual void Detach()
        {
            if (_attachCount > 0)
                _attachCount--;
        }

        void IViewValueLifecycleNotifications.Attach()
        {
            Attach();
        }

        void IViewValueLifecycleNotifications.Detach()
        {
            Detach();
        }

        void IViewValueLifecycleNotifications.Refresh()
        {
        }

        void IViewValueLifecycleNotifications.RefreshMetadata()
        {
        }
    }
}
