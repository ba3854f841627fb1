// Stand-in for the framework's message box: its text, buttons, placement and how long it stays.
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
        public Placement Placement { get; set; }
        public int SecondsUntilAutoClose { get; set; }
        public bool TakeFocus { get; set; }
    }
}
