// Stand-in for the framework's view value services: the UI context (and so the dispatcher) of the view showing it.
namespace Keysight.XFramework.Common
{
    public interface IViewValueServices
    {
        IUiServiceProvider ServiceContext { get; set; }
    }
}
