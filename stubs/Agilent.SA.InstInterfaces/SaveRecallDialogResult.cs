// Stand-in for the framework's answer of a save/open dialog.
namespace Agilent.SA.InstInterfaces
{
    public enum SaveRecallDialogResult
    {
        OK,
        Cancel
    }
}
