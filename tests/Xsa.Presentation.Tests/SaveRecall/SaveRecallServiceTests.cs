using System.IO;
using System.Linq;
using Agilent.SA.Serialize;
using Agilent.SA.SystemInternal;
using Keysight.Ccl.Api;
using Keysight.SA.Data;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.SaveRecall
{
    [Collection(StandInInstrument.Collection)]
    public class SaveRecallServiceTests
    {
        [Fact]
        public void Data_exchange_updates_the_serializer_only_when_it_succeeds()
        {
            using (var host = new SaveRecallHost())
            {
                var traces = host.Serializer(DataContainerType.Trace);
                // Register 2 holds two rows of two values; export writes one comma-separated line
                // per row.
                traces.SetValues(2, new[] { 1.5, -20.25 }, new[] { 2.5, -30.0 });
                // Both names are passed by ref: a successful export rewrites the name to the full
                // path, while a failed one leaves it as given.
                string file = "spectrum", missing = "empty";

                Assert.True(host.Service.ExportDataToFile(ref file, DataContainerType.Trace, 2));
                // Register 5 was never filled, so this export fails.
                Assert.False(host.Service.ExportDataToFile(ref missing, DataContainerType.Trace, 5));

                Assert.Equal(Path.Combine(traces.FolderDirectory, "spectrum.csv"), file);
                // -30.0 comes out as -30 in the file.
                Assert.Equal(new[] { "1.5,-20.25", "2.5,-30" }, File.ReadAllLines(file));
                Assert.Equal(file, traces.LastFilePath);
                // The states record register 2 as the last saved trace register.
                Assert.Equal(2, host.States.LastSaved(DataContainerType.Trace).Value.Value);
                Assert.Equal("empty", missing);
                Assert.False(File.Exists(Path.Combine(traces.FolderDirectory, "empty.csv")));
                // Only the failed export queued an error, and it is a mass storage error.
                Assert.Equal(ScpiStatusNumber.MassStorageError, host.Instrument.Messages.Errors.Single().Key);

                // Importing the exported file into register 3 copies register 2's values.
                Assert.True(host.Service.ImportDataFromFile(file, DataContainerType.Trace, 3));
                // The .old file does not exist, so register 4 stays null and LastFilePath keeps
                // the exported path.
                Assert.False(host.Service.ImportDataFromFile(file + ".old", DataContainerType.Trace, 4));

                Assert.Equal(traces.GetValues(2), traces.GetValues(3));
                Assert.Null(traces.GetValues(4));
                Assert.Equal(file, traces.LastFilePath);
            }
        }

        [Fact]
        public void Data_info_takes_mode_prefix_number_and_extension_from_the_serializer()
        {
            using (var host = new SaveRecallHost())
            {
                var limits = host.Serializer(DataContainerType.LimitLines);
                // Limit_0007.csv exists on disk while LastFilePath names Limit_0007.txt, so the
                // test can tell which file GetDataInfo takes the number and extension from.
                Directory.CreateDirectory(limits.FolderDirectory);
                File.WriteAllText(Path.Combine(limits.FolderDirectory, "Limit_0007.csv"), "1,2");
                limits.LastFilePath = Path.Combine(limits.FolderDirectory, "Limit_0007.txt");
                var config = new FileBrowserConfiguration
                {
                    Mode = FileBrowserConfiguration.SaveRecallMode.Recall,
                    Prefix = "Old_",
                    FileFilterDescriptions = new[] { "CSV (*.csv)", "Text (*.txt)" },
                };

                host.Service.GetDataInfo(config, DataContainerType.LimitLines);
                var unchanged = host.Service.GetDataInfo(new FileBrowserConfiguration { Prefix = "Mine_" }, DataContainerType.ScreenConfig);

                Assert.Equal(SerializerMode.Recall, limits.Mode);
                // The caller's Old_ prefix is replaced by the serializer's Limit_, and the index
                // is one past 7.
                Assert.Equal(("Limit_", 8), (config.Prefix, config.FileIndex));
                // The extension follows LastFilePath (.txt), not the file on disk, and picks
                // filter index 1, the second description.
                Assert.Equal((".txt", ".txt", 1), (config.DefaultExtension, config.FileFilterExtension, config.DefaultFileFilterIndex));
                // For ScreenConfig the configuration keeps its own prefix and a zero index.
                Assert.Equal(("Mine_", 0), (unchanged.Prefix, unchanged.FileIndex));
            }
        }

        [Fact]
        public void Shortcuts_are_mirrored_once_each_way()
        {
            using (var host = new SaveRecallHost())
            {
                int changes = 0;
                // Counts every setting change that the mirroring raises.
                host.Settings.Changed += name => changes++;

                // Version 1 text with quoted fields: a shortcut named A with path /x.
                host.Shortcuts.Value = "1|'A'\t'/x'";
                var mirrored = host.Settings.GetSetting<FileBrowserShortcutCollection>("UserPaths", null);
                // The same shortcut in unquoted form. Across this write, the one above and the
                // SetSetting below, only two changes are expected in all.
                host.Shortcuts.Value = "1|A\t/x";
                var paths = new FileBrowserShortcutCollection { FileBrowserShortcut.CreateUserShortcut("/y", "B") };
                host.Settings.SetSetting("UserPaths", paths);

                Assert.Equal(("A", "/x"), (mirrored.Single().Name, mirrored.Single().Path));
                Assert.Equal(2, changes);
                // Setting UserPaths writes the list back into the system value in the serializer's
                // text form.
                Assert.Equal(PathDefinitionStringSerializer.Serialize(paths), host.Shortcuts.Value);

                // With the shortcuts system value removed, a newly made service must still take a
                // UserPaths change without throwing.
                host.Instrument.SystemData.Remove("SaveRecallShortcuts");
                using (new SaveRecallServiceWpf(host.Context))
                    host.Settings.SetSetting("UserPaths", paths);
            }
        }

        [Fact]
        public void A_listener_that_rewrites_the_shortcuts_does_not_start_a_second_mirroring()
        {
            using (var host = new SaveRecallHost())
            {
                int changes = 0;
                // The handler rewrites the system value from inside the change event. This must
                // not start a second mirroring: only one change is counted, and the setting keeps
                // A rather than Z.
                host.Settings.Changed += name =>
                {
                    changes++;
                    host.Shortcuts.Value = "1|'Z'\t'/z'";
                };

                host.Shortcuts.Value = "1|'A'\t'/x'";

                Assert.Equal(1, changes);
                Assert.Equal("A", host.Settings.GetSetting<FileBrowserShortcutCollection>("UserPaths", null).Single().Name);
            }
        }

        [Fact]
        public void Entry_points_that_show_the_old_dialogs_refuse()
        {
            using (var host = new SaveRecallHost())
            {
                // Entries are counted from here on, so earlier log entries are ignored.
                int before = MessageLogger.Instance.Entries.Count;

                Assert.False(host.Service.SaveStateToFile(true));
                Assert.False(host.Service.ExportDataToFile(DataContainerType.Trace, 1));
                Assert.False(host.Service.ImportDataFromFile(DataContainerType.Trace, 1));
                Assert.False(host.Service.RecallStateFromFile(true));

                // One disabled-for-WPF entry per refused call.
                Assert.Equal(4, MessageLogger.Instance.Entries.Skip(before).Count(e => e.Key.Contains("is disabled for the Touchscreen (WPF) UI")));
                // No file appeared under the user directory; a directory that does not exist
                // counts as empty.
                Assert.Empty(Directory.Exists(host.UserDirectory) ? Directory.GetFiles(host.UserDirectory, "*", SearchOption.AllDirectories) : new string[0]);
            }
        }
    }
}
