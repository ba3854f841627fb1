// Stand-in for the framework's view model.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public interface IViewModel
    {
        IViewValueCollection Values { get; }
    }
}
