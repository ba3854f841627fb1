// Stand-in for the instrument's display themes.
namespace Agilent.SA.Types
{
    public enum Themes
    {
        Default,
        Light,
        Printing,
        Dark,
        Blue,
        Custom
    }
}
