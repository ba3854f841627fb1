// Stand-in for the framework's file browser shortcut: a named folder shown in the file browser's path list.
namespace Keysight.XFramework.Presentation
{
    public class FileBrowserShortcut
    {
        public string Name { get; set; }
        public string Path { get; set; }

        public static FileBrowserShortcut CreateUserShortcut(string path, string name)
        {
            return new FileBrowserShortcut { Path = path, Name = name };
        }

        public static FileBrowserShortcut CreateSystemShortcut(string path, string name)
        {
            return new FileBrowserShortcut { Path = path, Name = name };
        }
    }
}
