// Stand-in for the framework's layout change of a result set: what changed, and the window concerned (if one).
using System;

namespace Keysight.XFramework.Presentation
{
    public class LayoutEventArgs : EventArgs
    {
        public LayoutEventArgs(LayoutChange layoutChange, LayoutNode node = null)
        {
            LayoutChange = layoutChange;
            Node = node;
        }

        public LayoutChange LayoutChange { get; private set; }
        public LayoutNode Node { get; private set; }
    }
}
