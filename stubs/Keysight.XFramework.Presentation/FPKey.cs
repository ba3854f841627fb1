// Stand-in for the framework's front-panel key: the physical key pressed (the keyboard layout maps it to a FpKeyType).
namespace Keysight.XFramework.Presentation
{
    public enum FPKey
    {
    }
}
