// Stand-in for the framework's view model.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public interface IViewModel
    {
        IViewValueCollection Values { get; }

        /// <summary>Where the view model sits in the view tree.</summary>
        Locator ViewLocator { get; }

        bool IsNavigable { get; }
    }
}
