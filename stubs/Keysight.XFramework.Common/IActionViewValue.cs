// Stand-in for the framework's action view value (a key that does something).
namespace Keysight.XFramework.Common
{
    public interface IActionViewValue : IViewValue
    {
        void Invoke();
    }
}
