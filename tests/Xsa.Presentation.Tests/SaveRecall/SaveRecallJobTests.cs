using System.IO;
using System.Linq;
using System.Threading;
using Agilent.SA.Serialize;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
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
        public void StateSavedToAFileIsRecalledFromIt()
        {
            using (var host = new SaveRecallHost())
            {
                host.CenterFrequency.Value = 2.5e9;
                var save = host.Open(dialog => new SaveStateViewModel(host.ViewData, dialog, new Locator("Save", "State"), host.Context));
                SaveRecallHost.Browse(save, "SaveStateSaveToFile").Commit("bench");
                host.CenterFrequency.Value = 1e9;
                var recall = host.OpenRecall<RecallStateViewModel>();
                var file = Path.Combine(host.Service.GetStateDefaultDirectory(null), "bench.state");
                SaveRecallHost.Browse(recall, "RecallStateRecallFromFile").Commit(file);

                Assert.Equal(2.5e9, host.CenterFrequency.Value);
                Assert.Equal(file, host.Application.LastStatePath);
                Assert.False(save.GetAncestor<DialogViewModel>().IsActive);
                Assert.False(recall.GetAncestor<DialogViewModel>().IsActive);
            }
        }

        [Fact]
        public void TraceSavedWithTheStateIsRecalledIntoTheChosenTrace()
        {
            using (var host = new SaveRecallHost())
            {
                var traces = host.Serializer(DataContainerType.Trace);
                traces.SetValues(2, new[] { -50.0 });
                traces.SetValues(3, new[] { -61.5 }, new[] { -62.5 });
                host.SelectedTrace.Value = 3;
                var save = host.Open(dialog => new SaveStateTraceViewModel(host.ViewData, dialog, new Locator("Save", "TraceState"), host.Context));
                SaveRecallHost.Browse(save, "SaveStateSaveToFile").Commit("trace3");
                host.SelectedTrace.Value = 5;
                var recall = host.OpenRecall<RecallStateTraceViewModel>();
                var file = Path.Combine(host.Service.GetStateDefaultDirectory(null), "trace3.trace");
                SaveRecallHost.Browse(recall, "RecallStateRecallFromFile").Commit(file);

                Assert.Equal(TraceWAll.Trace3, host.TraceSave.Value);
                Assert.Equal(TraceWOAll.Trace5, host.TraceRecall.Value);
                Assert.Equal(traces.GetValues(3), traces.GetValues(5));
                Assert.DoesNotContain("[Trace 2]", File.ReadAllLines(file));
            }
        }

        [Fact]
        public void StateSavedToARegisterIsDatedAndRecalled()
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
                Assert.Equal(saved.ToString("MMM dd yyyy  hh:mm tt"), ((LocalStringValue)save.Values["RegisterDate2"]).Value);
                Assert.Equal(" ", ((LocalStringValue)save.Values["RegisterDate3"]).Value);
                Assert.Equal(TraceWAll.State_TracesWithAllData, host.TraceSave.Value);
                Assert.Equal(3e9, host.CenterFrequency.Value);
                Assert.Equal(4, host.SelectedTrace.Value);
                Assert.False(recall.GetAncestor<DialogViewModel>().IsActive);
            }
        }

        [Fact]
        public void RegisterCountsFollowTheLicenceThatNamesNone()
        {
            using (var host = new SaveRecallHost())
            {
                var state = host.OpenRecall<RecallStateViewModel>();
                var trace = host.OpenRecall<RecallStateTraceViewModel>();

                Assert.NotNull(state.Values["Register6"]);
                Assert.Null(state.Values["Register7"]);
                Assert.NotNull(trace.Values["Register16"]);
                Assert.DoesNotContain(state.Values.Keys.Concat(trace.Values.Keys), key => key.StartsWith("RegisterName"));
            }
        }

        [Fact]
        public void ScreenConfigurationSavedIsRecalled()
        {
            using (var host = new SaveRecallHost())
            {
                host.CenterFrequency.Value = 4e9;
                var save = host.Open(dialog => host.Internal<DialogPageViewModel>("Xsa.Presentation.SaveVirtualViewVM", host.ViewData, dialog, new Locator("Save", "ScreenConfig"), host.Context));
                SaveRecallHost.Browse(save, "SaveVirtualViewsToFile").Commit("layout");
                host.CenterFrequency.Value = 1e9;
                var recall = host.OpenRecall<DialogPageViewModel>(page => page.Values["RecallVirtualViewsFromFile"] != null);
                var file = Path.Combine(host.Service.ScreenConfigDefaultDirectory, "layout.screen");
                SaveRecallHost.Browse(recall, "RecallVirtualViewsFromFile").Commit(file);

                Assert.True(SpinWait.SpinUntil(() => (double)host.CenterFrequency.Value == 4e9, 5000));
                Assert.Equal(file + " saved.", host.Dialogs.Shown.Single().Message);
            }
        }

        [Fact]
        public void ResultsAndTracesAreExportedAndATraceImported()
        {
            using (var host = new SaveRecallHost())
            {
                var results = host.Serializer(DataContainerType.MeasResults);
                var traces = host.Serializer(DataContainerType.Trace);
                results.SetValues(2, new[] { 1e9, -20.5 });
                traces.SetValues(2, new[] { -70.25 }, new[] { -71.0 });
                host.SelectedTrace.Value = 2;
                var saveResult = host.Open(dialog => new SaveSingleMeasurementResultViewModel(host.ViewData, dialog, new Locator("Save", "MeasData"), host.Context, 2));
                SaveRecallHost.Browse(saveResult, "SaveMeasDataSaveToFile").Commit("peaks");
                var saveTrace = host.Open(dialog => new SaveRecallTraceMeasDataViewModel(host.ViewData, dialog, new Locator("Save", "Trace"), host.Context, true));
                SaveRecallHost.Browse(saveTrace, "SaveMeasDataSaveToFile").Commit("spectrum");
                host.SelectedTrace.Value = 4;
                var import = host.OpenRecall<RecallMeasDataTraceViewModel>();
                var traceFile = Path.Combine(traces.FolderDirectory, "spectrum.csv");
                SaveRecallHost.Browse(import, "RecallMeasDataRecallFromFile").Commit(traceFile);

                Assert.Equal(new[] { "1000000000,-20.5" }, File.ReadAllLines(Path.Combine(results.FolderDirectory, "peaks.csv")));
                Assert.Equal(traces.GetValues(2), traces.GetValues(4));
                Assert.Equal(TraceWOAll.Trace4, host.TraceRecall.Value);
                Assert.Equal(traceFile, traces.LastFilePath);
            }
        }
    }
}
