using System;
using System.IO;
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
    /// <summary>Folders of the screen's own files.</summary>
    public static class SaveRecallHelper
    {
        /// <summary>
        /// The folder of the user-defined view layouts: "userview" in the user folder of the save/recall files
        /// (the system setting that names it, else the user's documents).
        /// </summary>
        public static string GetUserViewDefaultDirectory()
        {
            var settings = InstrumentServiceProvider.GetService<ISystemSettingsService>();
            // If there is no settings service or the setting is empty, it falls back to an "XSA"
            // folder under the user's documents.
            var userDirectory = settings != null ? settings.GetSetting<string>(SaveRecallServiceBase.UserDirectorySettingName, null) : null;
            if (string.IsNullOrEmpty(userDirectory))
            {
                userDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "XSA");
            }
            // "userview" is appended whichever folder was chosen.
            return Path.Combine(userDirectory, "userview");
        }
    }
}
