// Stand-in for the framework's user menu service: the menu of soft keys that the user gathers under the User Menu key.
namespace Keysight.XFramework.Presentation
{
    public interface IUserMenuService
    {
    }
}
