/*
 * Joins view-value lifecycle notifications and services, and adds an attached flag.
 */
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public interface IViewValueLifecycleStatus : IViewValueLifecycleNotifications, IViewValueServices
    {
        bool IsAttached { get; }
    }

}
