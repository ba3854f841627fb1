// Stand-in for the framework's message box: its text, buttons, icon, placement, how long it stays and whether it is modal.
namespace Keysight.XFramework.Presentation
{
    public class XMessageBox
    {
        public XMessageBox()
        {
            Buttons = DialogButtons.OK;
        }

        public string Message { get; set; }
        public DialogButtons Buttons { get; set; }
        public MessageBoxIcon Icon { get; set; }
        public Placement Placement { get; set; }
        public int SecondsUntilAutoClose { get; set; }
        public bool TakeFocus { get; set; }
        public bool IsModal { get; set; }
    }
}
