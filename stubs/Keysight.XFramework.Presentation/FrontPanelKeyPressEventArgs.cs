// Stand-in for the framework's front-panel key press: the key, and whether a view model handled it.
using System;

namespace Keysight.XFramework.Presentation
{
    public class FrontPanelKeyPressEventArgs : EventArgs
    {
        public FrontPanelKeyPressEventArgs(FPKey key)
        {
            Key = key;
        }

        public FPKey Key { get; private set; }
        public bool Handled { get; set; }
    }
}
