// Stand-in for the framework's file browser: the page a save/recall page switches to. The user picks a folder
// and a file name; the browser calls its configuration's CommitAction with the file's full path.
using System.IO;
using System.Linq;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class FileBrowserViewModel : DialogPageViewModel
    {
        public FileBrowserViewModel(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
        }

        public FileBrowserConfiguration Configuration { get; set; }

        public bool MultipleFileSelection { get; set; }

        /// <summary>
        /// Chooses a file: a relative name lies in the first system folder (the default one), and a name to save
        /// without extension gets the default extension (else the filter's).
        /// </summary>
        public void Commit(string fileName)
        {
            var folder = Configuration.SystemPaths != null ? Configuration.SystemPaths.Select(p => p.Path).FirstOrDefault() : null;
            var path = Path.GetFullPath(Path.Combine(folder ?? string.Empty, fileName));
            if (Configuration.Mode == FileBrowserConfiguration.SaveRecallMode.Save && !Path.HasExtension(path))
                path += Configuration.DefaultExtension ?? Configuration.FileFilterExtension;
            Configuration.CommitAction(path);
        }
    }
}
