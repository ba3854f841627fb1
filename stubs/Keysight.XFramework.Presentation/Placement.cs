// Stand-in for the framework's placement of a message box on the screen.
namespace Keysight.XFramework.Presentation
{
    public enum Placement
    {
        Center,
        CenterOnParent
    }
}
