using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.Common.ViewModels
{
    /// <summary>The signal analyzer's user menu: the framework's user menu manager, offered as its user menu service.</summary>
    public class SaUserMenuManager : UserMenuManager, IUserMenuService
    {
        /// <summary>
        /// All behavior comes from UserMenuManager; this type only adds the IUserMenuService
        /// interface.
        /// </summary>
        public SaUserMenuManager(ServiceContext serviceContext)
            : base(serviceContext)
        {
        }
    }
}
