// Stand-in for the instrument's front panel, with the keyboard layout the host reads from the instrument.
namespace Agilent.SA.InstInterfaces
{
    public class FrontPanelService : IFrontPanelService
    {
        public FrontPanelService(string keyboardLayout)
        {
            KeyboardLayout = keyboardLayout;
        }

        public string KeyboardLayout { get; private set; }
    }
}
