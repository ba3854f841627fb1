// Stand-in for the framework's view value lifecycle: a control attaches while it shows the value.
namespace Keysight.XFramework.Common
{
    public interface IViewValueLifecycleNotifications
    {
        void Attach();
        void Detach();
        void Refresh();
        void RefreshMetadata();
    }
}
