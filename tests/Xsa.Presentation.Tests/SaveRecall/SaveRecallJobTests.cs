/*
 * Runs each save and recall job end to end on a fresh SaveRecallHost. A test seeds parameters or
 * serializer slots, saves through a page's file browser or register button, changes the
 * instrument, recalls, and compares what came back. Commit takes a bare name when saving and a
 * full path when recalling, and those paths come from the service's or serializer's folders, so
 * they also check where and under which extension files land. The tests share one xUnit collection
 * and so run one at a time, while each host registers services in the static
 * InstrumentServiceProvider.
 */
using System.IO;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using System.Linq;
using System.Threading;
using Agilent.SA.Serialize;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Common.SaveRecall;
using Xsa.Presentation.SaveRecall;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.SaveRecall
{
    /// <summary>The save/recall jobs, each through the dialogs' own pages and the file browser they switch to.</summary>
    [Collection(StandInInstrument.Collection)]
    public class SaveRecallJobTests
    {
        [Fact]
        public void State_saved_to_a_file_is_recalled_from_it()
        {
            using (var host = new SaveRecallHost())
            {
                host.CenterFrequency.Value = 1234567890.0;
                var save = host.Open(dialog => new SaveStateViewModel(host.ViewData, dialog, new Locator("Save", "State"), host.Context));
                // The name bench is saved as bench.state in the state default directory, the path
                // that the recall below commits.
                SaveRecallHost.Browse(save, "SaveStateSaveToFile").Commit("bench");
                host.CenterFrequency.Value = 1e9;
                var recall = host.OpenRecall<RecallStateViewModel>();
                var file = Path.Combine(host.Service.GetStateDefaultDirectory(null), "bench.state");
                SaveRecallHost.Browse(recall, "RecallStateRecallFromFile").Commit(file);

                Assert.Equal(1234567890.0, host.CenterFrequency.Value);
                Assert.Equal(file, host.Application.LastStatePath);
                // Both dialogs close once their browser commits.
                Assert.False(save.GetAncestor<DialogViewModel>().IsActive);
                Assert.False(recall.GetAncestor<DialogViewModel>().IsActive);
            }
        }

        [Fact]
        public void Trace_saved_with_the_state_is_recalled_into_the_chosen_trace()
        {
            using (var host = new SaveRecallHost())
            {
                var traces = host.Serializer(DataContainerType.Trace);
                // Slot 2 is seeded only to be left out: the file saved for trace 3 must hold no
                // [Trace 2] section.
                traces.SetValues(2, new[] { -50.0 });
                traces.SetValues(3, new[] { -61.5 }, new[] { -62.5 });
                host.SelectedTrace.Value = 3;
                var save = host.Open(dialog => new SaveStateTraceViewModel(host.ViewData, dialog, new Locator("Save", "TraceState"), host.Context));
                SaveRecallHost.Browse(save, "SaveStateSaveToFile").Commit("trace3");
                host.SelectedTrace.Value = 5;
                var recall = host.OpenRecall<RecallStateTraceViewModel>();
                var file = Path.Combine(host.Service.GetStateDefaultDirectory(null), "trace3.trace");
                SaveRecallHost.Browse(recall, "RecallStateRecallFromFile").Commit(file);

                // The save takes SelectedTrace 3 into TraceSave as Trace3, and the recall uses
                // SelectedTrace 5 to give Trace5.
                Assert.Equal(TraceWAll.Trace3, host.TraceSave.Value);
                Assert.Equal(TraceWOAll.Trace5, host.TraceRecall.Value);
                Assert.Equal(traces.GetValues(3), traces.GetValues(5));
                Assert.DoesNotContain("[Trace 2]", File.ReadAllLines(file));
            }
        }

        [Fact]
        public void State_saved_to_a_register_is_dated_and_recalled()
        {
            using (var host = new SaveRecallHost())
            {
                host.CenterFrequency.Value = 3e9;
                var save = host.Open(dialog => new SaveStateViewModel(host.ViewData, dialog, new Locator("Save", "State"), host.Context));
                ((LocalActionValue)save.Values["Register2"]).Invoke();
                host.CenterFrequency.Value = 1e9;
                host.SelectedTrace.Value = 4;
                var recall = host.OpenRecall<RecallStateViewModel>();
                ((LocalActionValue)recall.Values["Register2"]).Invoke();

                var saved = host.Service.GetRegisterSavedDateTime(2, ".state");
                // Register2 saves at once, with no browser. Its label is the saved time formatted
                // as MMM dd yyyy, two spaces, then hh:mm tt, while an unused register such as 3
                // shows a single space.
                Assert.Equal(saved.ToString("MMM dd yyyy  hh:mm tt"), ((LocalStringValue)save.Values["RegisterDate2"]).Value);
                Assert.Equal(" ", ((LocalStringValue)save.Values["RegisterDate3"]).Value);
                // Saving to a register sets TraceSave to state with all trace data.
                Assert.Equal(TraceWAll.State_TracesWithAllData, host.TraceSave.Value);
                Assert.Equal(3e9, host.CenterFrequency.Value);
                // The recall brings back the center frequency of 3e9 but leaves SelectedTrace at
                // 4, the value set after the save.
                Assert.Equal(4, host.SelectedTrace.Value);
                Assert.False(recall.GetAncestor<DialogViewModel>().IsActive);
            }
        }

        [Fact]
        public void Register_counts_follow_the_licence_that_names_none()
        {
            using (var host = new SaveRecallHost())
            {
                var state = host.OpenRecall<RecallStateViewModel>();
                var trace = host.OpenRecall<RecallStateTraceViewModel>();

                // The state page offers registers 1 to 6 and the trace page reaches 16; Values
                // returns null for a name the page lacks, and with this host's platform data
                // neither page has RegisterName values.
                Assert.NotNull(state.Values["Register6"]);
                Assert.Null(state.Values["Register7"]);
                Assert.NotNull(trace.Values["Register16"]);
                Assert.DoesNotContain(state.Values.Keys.Concat(trace.Values.Keys), key => key.StartsWith("RegisterName"));
            }
        }

        [Fact]
        public void Screen_configuration_saved_is_recalled()
        {
            using (var host = new SaveRecallHost())
            {
                host.CenterFrequency.Value = 4e9;
                // SaveVirtualViewVM is internal, so Internal creates it by name with the same four
                // arguments the public pages take.
                var save = host.Open(dialog => host.Internal<DialogPageViewModel>("Xsa.Presentation.SaveVirtualViewVM", host.ViewData, dialog, new Locator("Save", "ScreenConfig"), host.Context));
                SaveRecallHost.Browse(save, "SaveVirtualViewsToFile").Commit("layout");
                host.CenterFrequency.Value = 1e9;
                // The recall page is found by its RecallVirtualViewsFromFile value rather than by
                // its type.
                var recall = host.OpenRecall<DialogPageViewModel>(page => page.Values["RecallVirtualViewsFromFile"] != null);
                var file = Path.Combine(host.Service.ScreenConfigDefaultDirectory, "layout.screen");
                SaveRecallHost.Browse(recall, "RecallVirtualViewsFromFile").Commit(file);

                // The recalled frequency may arrive after Commit returns, so SpinUntil waits up to
                // 5 seconds for 4e9.
                Assert.True(SpinWait.SpinUntil(() => (double)host.CenterFrequency.Value == 4e9, 5000));
                // The only dialog shown across save and recall is the save's confirmation: the
                // file path followed by " saved.".
                Assert.Equal(file + " saved.", host.Dialogs.Shown.Single().Message);
            }
        }

        [Fact]
        public void Results_and_traces_are_exported_and_a_trace_imported()
        {
            using (var host = new SaveRecallHost())
            {
                var results = host.Serializer(DataContainerType.MeasResults);
                var traces = host.Serializer(DataContainerType.Trace);
                results.SetValues(2, new[] { 1e9, -20.5 });
                traces.SetValues(2, new[] { -70.25 }, new[] { -71.0 });
                host.SelectedTrace.Value = 2;
                // The page is built with 2 as its last argument; slot 2's single row is exported
                // as one CSV line, with 1e9 printed as 1000000000.
                var saveResult = host.Open(dialog => new SaveSingleMeasurementResultViewModel(host.ViewData, dialog, new Locator("Save", "MeasData"), host.Context, 2));
                SaveRecallHost.Browse(saveResult, "SaveMeasDataSaveToFile").Commit("peaks");
                var saveTrace = host.Open(dialog => new SaveRecallTraceMeasDataViewModel(host.ViewData, dialog, new Locator("Save", "Trace"), host.Context, true));
                SaveRecallHost.Browse(saveTrace, "SaveMeasDataSaveToFile").Commit("spectrum");
                host.SelectedTrace.Value = 4;
                var import = host.OpenRecall<RecallMeasDataTraceViewModel>();
                // Exported traces go to the trace serializer's folder as .csv, and the import
                // reads spectrum.csv back into SelectedTrace 4.
                var traceFile = Path.Combine(traces.FolderDirectory, "spectrum.csv");
                SaveRecallHost.Browse(import, "RecallMeasDataRecallFromFile").Commit(traceFile);

                Assert.Equal(new[] { "1000000000,-20.5" }, File.ReadAllLines(Path.Combine(results.FolderDirectory, "peaks.csv")));
                Assert.Equal(traces.GetValues(2), traces.GetValues(4));
                Assert.Equal(TraceWOAll.Trace4, host.TraceRecall.Value);
                Assert.Equal(traceFile, traces.LastFilePath);
            }
        }

        [Fact]
        public void Amplitude_and_multiport_corrections_are_saved_and_recalled()
        {
            using (var host = new SaveRecallHost())
            {
                var ampcor = host.Serializer(DataContainerType.AmplitudeCorrection);
                var mpa = host.Serializer(DataContainerType.MpaCorrection);
                ampcor.SetValues(3, new[] { 1e6, 0.5 }, new[] { 2e6, 1.5 });
                mpa.SetValues(12, new[] { 5e9, -3.0 });
                host.AmpcorSelected.Value = 3;
                host.MpaSaveSelection.Value = 12;
                var save = host.Open(dialog => new SaveAmpCorViewModel(host.ViewData, dialog, new Locator("Save", "Correction"), host.Context));
                SaveRecallHost.Browse(save, "CorrectionsFileActionSetting").Commit("ampcor3");
                // The first commit closed the dialog, so it is activated again before the data
                // type is switched.
                save.GetAncestor<DialogViewModel>().Activate();
                // Amplitude corrections are the default type; after Choose switches to
                // MpaCorrections, the save takes MpaSaveSelection 12.
                Assert.Equal("Amplitude Corrections", save.Values["AvailableDataTypes"].ValueAsString);
                SaveRecallHost.Choose(save, "AvailableDataTypes", CorrectionType.MpaCorrections);
                SaveRecallHost.Browse(save, "CorrectionsFileActionSetting").Commit("mpa12");
                host.AmpcorSelected.Value = 5;
                var recall = host.OpenRecall<RecallAmpCorViewModel>();
                // Recalling with AmpcorSelected at 5 copies slot 3's two rows into slot 5.
                SaveRecallHost.Browse(recall, "CorrectionsFileActionSetting").Commit(Path.Combine(ampcor.FolderDirectory, "ampcor3.csv"));

                Assert.Equal(ampcor.GetValues(3), ampcor.GetValues(5));
                Assert.Equal(new[] { "5000000000,-3" }, File.ReadAllLines(Path.Combine(mpa.FolderDirectory, "mpa12.csv")));
            }
        }

        [Fact]
        public void Correction_group_saved_is_recalled()
        {
            using (var host = new SaveRecallHost())
            {
                var group = host.Serializer(DataContainerType.CorrectionSentinel);
                // The group lives in slot 0; after saving, slot 0 is overwritten with one value so
                // that the recall has something to restore.
                group.SetValues(0, new[] { 1.0, 30e6, 2.5 }, new[] { 2.0, 1e9, 4.0 });
                var save = host.Open(dialog => new SaveRecallCorrectionGroupViewModel(host.ViewData, dialog, new Locator("Save", "CorrectionGroup"), host.Context, true));
                SaveRecallHost.Browse(save, "CorrectionsFileActionSetting").Commit("emc");
                var saved = group.GetValues(0);
                group.SetValues(0, new[] { 0.0 });
                var recall = host.OpenRecall<SaveRecallCorrectionGroupViewModel>();
                SaveRecallHost.Browse(recall, "CorrectionsFileActionSetting").Commit(Path.Combine(group.FolderDirectory, "emc.csv"));

                Assert.Equal(saved, group.GetValues(0));
                Assert.False(recall.GetAncestor<DialogViewModel>().IsActive);
            }
        }

        [Fact]
        public void Limit_lines_and_masks_are_saved_and_recalled()
        {
            using (var host = new SaveRecallHost())
            {
                var limits = host.Serializer(DataContainerType.LimitLines);
                var masks = host.Serializer(DataContainerType.Mask);
                limits.SetValues(2, new[] { 1e9, -10.0 });
                masks.SetValues(1, new[] { 2e9, -40.0 });
                // SelectedLimit maps to the serializer slot one lower: limit 3 saves slot 2, and
                // recalling with limit 5 fills slot 4.
                host.SelectedLimit.Value = 3;
                var saveLimit = host.Open(dialog => new SaveFixedCountLimitViewModel(host.ViewData, dialog, new Locator("Save", "Limit"), host.Context, 6));
                SaveRecallHost.Browse(saveLimit, "LimitsFileActionSetting").Commit("limit3");
                // The save mask page starts on Upper, mask 1, the slot seeded above.
                var saveMask = host.Open(dialog => new MaskViewModel(host.ViewData, dialog, new Locator("Save", "Mask"), host.Context, true));
                SaveRecallHost.Browse(saveMask, "MasksFileActionSetting").Commit("upper");
                host.SelectedLimit.Value = 5;
                var recallLimit = host.OpenRecall<RecallFixedCountLimitViewModel>();
                SaveRecallHost.Browse(recallLimit, "LimitsFileActionSetting").Commit(Path.Combine(limits.FolderDirectory, "limit3.csv"));
                var recallMask = host.OpenRecall<MaskViewModel>();
                // Choosing Lower sends the recall into mask 2, so slot 2 ends up equal to slot 1.
                SaveRecallHost.Choose(recallMask, "AvailableMaskTypes", MaskKind.Lower);
                SaveRecallHost.Browse(recallMask, "MasksFileActionSetting").Commit(Path.Combine(masks.FolderDirectory, "upper.mask"));

                Assert.Equal(limits.GetValues(2), limits.GetValues(4));
                Assert.Equal(masks.GetValues(1), masks.GetValues(2));
            }
        }

        [Fact]
        public void Source_waveform_saved_as_a_sequence_is_recalled_as_a_segment()
        {
            using (var host = new SaveRecallHost())
            {
                var sourceFrequency = host.AddInternalSource();
                sourceFrequency.Value = 2e9;
                host.CenterFrequency.Value = 3e9;
                // The page saves the source waveform as a sequence, wave.seq in the sequence
                // default directory.
                var save = host.Open(dialog => new SaveRecallInternalSourceWaveformViewModel(host.ViewData, dialog, new Locator("Save", "waveformSegment"), host.Context, true, SourceWaveformType.Sequence));
                SaveRecallHost.Browse(save, "SourceWaveformFileAction").Commit("wave");
                sourceFrequency.Value = 1e9;
                host.CenterFrequency.Value = 1e9;
                var recall = host.OpenRecall<SaveRecallInternalSourceWaveformViewModel>();
                SaveRecallHost.Browse(recall, "SourceWaveformFileAction").Commit(Path.Combine(host.Service.GetSequenceDefaultDirectory(null), "wave.seq"));

                // The recall restores the source frequency of 2e9 but not the center frequency,
                // which stays at its changed 1e9.
                Assert.Equal(2e9, sourceFrequency.Value);
                Assert.Equal(1e9, host.CenterFrequency.Value);
            }
        }

        [Fact]
        public void File_browser_offers_prefix_number_extension_and_the_current_applications_folder()
        {
            using (var host = new SaveRecallHost())
            {
                // Even with a second application present, the state browser lists a single system
                // path: the current application's state folder, under its long name.
                host.Applications.Add(new InstrumentApplication("PNOISE", "Phase Noise", new DataDictionary()) { Order = 1 });
                var stateFolder = host.Service.GetStateDefaultDirectory(null);
                Directory.CreateDirectory(stateFolder);
                // An existing State_0004 file makes the browser suggest index 5 for the next file.
                File.WriteAllText(Path.Combine(stateFolder, "State_0004.state"), string.Empty);
                // The results browser's default extension, .txt, matches this last file path.
                host.Serializer(DataContainerType.MeasResults).LastFilePath = "/results/last.txt";

                var state = SaveRecallHost.Browse(host.Open(dialog => new SaveStateViewModel(host.ViewData, dialog, new Locator("Save", "State"), host.Context)), "SaveStateSaveToFile").Configuration;
                var results = SaveRecallHost.Browse(host.Open(dialog => new SaveSingleMeasurementResultViewModel(host.ViewData, dialog, new Locator("Save", "MeasData"), host.Context)), "SaveMeasDataSaveToFile").Configuration;

                Assert.Equal(("State_", 5, ".state", "SA"), (state.Prefix, state.FileIndex, state.FileFilterExtension, state.PathUIShortName));
                Assert.Equal(FileBrowserConfiguration.SaveRecallMode.Save, state.Mode);
                Assert.Equal((stateFolder, "Spectrum Analyzer"), (state.SystemPaths.Single().Path, state.SystemPaths.Single().Name));
                Assert.Equal("No State files found", state.NoFileFoundMessage);
                // Results use the serializer prefix MeasR with an underscore appended.
                Assert.Equal(("MeasR_", ".txt"), (results.Prefix, results.DefaultExtension));
            }
        }

        [Fact]
        public void User_shortcuts_stay_in_step_between_the_browser_and_the_system_data()
        {
            using (var host = new SaveRecallHost())
            {
                var page = host.Open(dialog => new SaveStateViewModel(host.ViewData, dialog, new Locator("Save", "State"), host.Context));
                var browser = SaveRecallHost.Browse(page, "SaveStateSaveToFile");
                // Committing with a user shortcut writes it into the Shortcuts system parameter,
                // and setting that parameter later updates the UserPaths of a browser that is
                // already open.
                browser.Configuration.UserPaths = new FileBrowserShortcutCollection { FileBrowserShortcut.CreateUserShortcut("/data/usb", "USB") };
                browser.Commit("one");
                var mirrored = host.Shortcuts.Value;
                var reopened = host.Open(dialog => new SaveStateViewModel(host.ViewData, dialog, new Locator("Save", "State"), host.Context));
                var config = SaveRecallHost.Browse(reopened, "SaveStateSaveToFile").Configuration;
                host.Shortcuts.Value = "1|'Lab'\t'/lab'";

                Assert.Equal("1|'USB'\t'/data/usb'", mirrored);
                Assert.Equal(("Lab", "/lab"), (config.UserPaths.Single().Name, config.UserPaths.Single().Path));
            }
        }

        [Fact]
        public void Recall_dialog_offers_what_the_instrument_has_and_undoes_its_changes()
        {
            using (var host = new SaveRecallHost())
            {
                host.AmpcorAllowed.Value = false;
                host.AddInternalSource();
                // Unlike MeasurementRecallViewModel, this plain dialog lists only the four pages
                // asserted below, in that order, with the waveform page last; AddInternalSource
                // registers the source that page works on.
                var dialog = new RecallViewModel(host.ViewData, null, new Locator("Recall"), host.Context, false, true);
                dialog.Activate();
                // The change goes through the undo system while the dialog is open, so Undo names
                // it in its tooltip and reverts it to 1e9.
                host.Instrument.UndoRedo.TransactChange(host.CenterFrequency, () => "Center Freq", () => host.CenterFrequency.Value = 2e9, true);
                var undo = (LocalActionValue)dialog.Values["Undo"];
                var tip = undo.ToolTip;
                undo.Invoke();

                Assert.Equal(new[] { "RecallStateViewModel", "RecallVirtualViewVM", "RecallAmpCorViewModel", "SaveRecallInternalSourceWaveformViewModel" },
                    dialog.ChildViewModels.Select(child => child.GetType().Name));
                Assert.Equal("Center Freq", tip);
                Assert.Equal(1e9, host.CenterFrequency.Value);
                // With its one change undone, Undo turns read-only and Redo becomes available.
                Assert.True(undo.IsReadOnly);
                Assert.False(((LocalActionValue)dialog.Values["Redo"]).IsReadOnly);
            }
        }
    }
}
