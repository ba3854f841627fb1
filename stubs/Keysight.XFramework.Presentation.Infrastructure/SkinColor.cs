// Stand-in for the framework's screen skins.
namespace Keysight.XFramework.Presentation.Infrastructure
{
    public enum SkinColor
    {
        White,
        Black
    }
}
