// Stand-in for the instrument's window state: a window shown in its place, or maximized over the others.
namespace Agilent.SA.Types
{
    public enum WindowState
    {
        Normal,
        Maximized
    }
}
