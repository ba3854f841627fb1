using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>This class is a wrapper of ModeViewModelBase class: the view model of a mode, above its measurements' view models.</summary>
    public class ModeViewModelBaseEx : ModeViewModelBase
    {
        /// <summary>
        /// Passes null as the first base argument, so only parent, locator and context come from
        /// callers.
        /// </summary>
        public ModeViewModelBaseEx(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
        }
    }
}
