// Stand-in for the instrument's front panel: the keyboard layout fitted ("4U", "6U").
namespace Agilent.SA.InstInterfaces
{
    public interface IFrontPanelService
    {
        string KeyboardLayout { get; }
    }
}
