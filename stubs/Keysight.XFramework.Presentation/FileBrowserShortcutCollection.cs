// Stand-in for the framework's list of file browser shortcuts.
using System.Collections.ObjectModel;

namespace Keysight.XFramework.Presentation
{
    public class FileBrowserShortcutCollection : Collection<FileBrowserShortcut>
    {
    }
}
