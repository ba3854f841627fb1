// Stand-in for the framework's selection change: the locator selected now and the one selected before.
namespace Keysight.XFramework.Presentation
{
    public class SelectionChangeInfo
    {
        public SelectionChangeInfo(Locator selection, Locator previousSelection)
        {
            Selection = selection;
            PreviousSelection = previousSelection;
        }

        public Locator Selection { get; private set; }
        public Locator PreviousSelection { get; private set; }
    }
}
