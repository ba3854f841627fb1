// Stand-in for the framework's user menu manager: the user menu of the view models of a service context.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class UserMenuManager
    {
        public UserMenuManager(ServiceContext serviceContext)
        {
        }
    }
}
