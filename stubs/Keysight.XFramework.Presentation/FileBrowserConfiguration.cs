// Stand-in for the framework's file browser setup: what the browser offers and what it calls with the chosen file.
using System;

namespace Keysight.XFramework.Presentation
{
    public class FileBrowserConfiguration
    {
        public enum SaveRecallMode
        {
            Save,
            Recall
        }

        public SaveRecallMode Mode { get; set; }
        public string Prefix { get; set; }
        public int FileIndex { get; set; }
        public string DefaultExtension { get; set; }
        public string FileFilterExtension { get; set; }
        public string[] FileFilterDescriptions { get; set; }
        public int DefaultFileFilterIndex { get; set; }

        /// <summary>Called by the browser with the full path of the chosen file.</summary>
        public Action<string> CommitAction { get; set; }

        public FileBrowserShortcutCollection UserPaths { get; set; }
        public FileBrowserShortcutCollection SystemPaths { get; set; }
        public string[] IgnoreDrivesWithVolumeLabel { get; set; }
        public string PathUIShortName { get; set; }
        public string NoFileFoundMessage { get; set; }
        public string ScanningDrivesMessage { get; set; }
        public string SystemShortcutsTitle { get; set; }
    }
}
