// Stand-in for the framework's kinds of change to a result set's layout.
namespace Keysight.XFramework.Presentation
{
    public enum LayoutChange
    {
        AddNodes,
        RemoveNode,
        Clear
    }
}
