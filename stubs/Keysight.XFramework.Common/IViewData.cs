// Stand-in for the framework's view data: the values that a measurement offers its views.
namespace Keysight.XFramework.Common
{
    public interface IViewData
    {
        IViewValueCollection Values { get; }
    }
}
