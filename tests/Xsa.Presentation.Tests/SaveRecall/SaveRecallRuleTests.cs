using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Keysight.Ccl.Api;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.SaveRecall;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.SaveRecall
{
    /// <summary>The rules and error paths the save/recall jobs rest on.</summary>
    [Collection(StandInInstrument.Collection)]
    public class SaveRecallRuleTests
    {
        [Fact]
        public void A_data_page_turns_only_its_own_serializer_to_its_direction()
        {
            using (var host = new SaveRecallHost())
            {
                // Trace is put in Recall first, so a page that reset every serializer, not just
                // its own, would be caught by the assertion below.
                host.Serializer(DataContainerType.Trace).Mode = SerializerMode.Recall;

                host.Open(dialog => new SaveAmpCorViewModel(host.ViewData, dialog, new Locator("Save", "Correction"), host.Context));

                Assert.Equal(SerializerMode.Recall, host.Serializer(DataContainerType.Trace).Mode);
                // Opening the correction page turns its own serializer to Save.
                Assert.Equal(SerializerMode.Save, host.Serializer(DataContainerType.AmplitudeCorrection).Mode);
            }
        }

        [Fact]
        public void Register_dates_follow_only_their_own_kind_of_register()
        {
            using (var host = new SaveRecallHost())
            {
                // Both pages stay open at once, so the state page can observe a save made from the
                // trace-state page.
                var state = host.Open(dialog => new SaveStateViewModel(host.ViewData, dialog, new Locator("Save", "State"), host.Context));
                var trace = host.Open(dialog => new SaveStateTraceViewModel(host.ViewData, dialog, new Locator("Save", "TraceState"), host.Context));
                ((LocalActionValue)trace.Values["Register2"]).Invoke();
                // This is read after the trace-state page saved register 2. The state page's date
                // is expected to still be a single space, the blank it shows for a register of its
                // own kind that was not saved.
                var afterTraceSave = ((LocalStringValue)state.Values["RegisterDate2"]).Value;
                // A state save to the same register number is what should change the date.
                host.Service.SaveStateToRegister(2, ".state");

                Assert.Equal(" ", afterTraceSave);
                Assert.NotEqual(" ", ((LocalStringValue)state.Values["RegisterDate2"]).Value);
            }
        }

        [Fact]
        public void Disabled_kinds_of_data_are_refused_with_an_error()
        {
            using (var host = new SaveRecallHost())
            {
                // With MPA not ready, choosing MPA corrections and invoking the file action must
                // be refused.
                host.MpaReady.Value = false;
                // Mask 2 holds data, so the null LastFilePath at the end is not explained by an
                // empty container.
                host.Serializer(DataContainerType.Mask).SetValues(2, new[] { 1.0 });
                var corrections = host.Open(dialog => new SaveAmpCorViewModel(host.ViewData, dialog, new Locator("Save", "Correction"), host.Context));
                SaveRecallHost.Choose(corrections, "AvailableDataTypes", CorrectionType.MpaCorrections);
                ((LocalActionValue)corrections.Values["CorrectionsFileActionSetting"]).Invoke();
                var masks = host.Open(dialog => new MaskViewModel(host.ViewData, dialog, new Locator("Save", "Mask"), host.Context, true));
                SaveRecallHost.Choose(masks, "AvailableMaskTypes", MaskKind.Lower);
                var browser = SaveRecallHost.Browse(masks, "MasksFileActionSetting");
                // The lower mask is turned off only after the browser opened, so the refusal has
                // to happen at commit time.
                host.LowerMask.Value = false;
                browser.Commit("lower");

                // After the refusal, the test expects AmpcorSelected to read 9 and the corrections
                // page to still be the dialog's current page.
                Assert.Equal(9, host.AmpcorSelected.Value);
                Assert.Same(corrections, corrections.GetAncestor<DialogViewModel>().CurrentPage);
                // One error per refused request, in the order the requests were made: the MPA
                // refusal as a syntax error, then the mask refusal as a mass storage error.
                Assert.Equal(new[] { (ScpiStatusNumber.SyntaxErrorNotAllowed, "MPA is not connected and ready"), (ScpiStatusNumber.MassStorageError, "Lower not available with current settings") },
                    host.Instrument.Messages.Errors.Select(e => ((ScpiStatusNumber)e.Key, e.Value)));
                Assert.Null(host.Serializer(DataContainerType.Mask).LastFilePath);
            }
        }

        [Fact]
        public void A_service_gone_at_commit_is_reported_and_the_page_closes()
        {
            using (var host = new SaveRecallHost())
            {
                // The page is built by its type name through the host rather than by a constructor
                // call.
                var page = host.Open(dialog => host.Internal<DialogPageViewModel>("Xsa.Presentation.SaveVirtualViewVM", host.ViewData, dialog, new Locator("Save", "ScreenConfig"), host.Context));
                var browser = SaveRecallHost.Browse(page, "SaveVirtualViewsToFile");
                // The service is unregistered after the browser opened, so it is missing only at
                // commit.
                InstrumentServiceProvider.Unregister<ISaveRecallService>();
                browser.Commit("layout");

                // Exactly one dialog is shown, with OK as its only button and the missing-service
                // message.
                Assert.Equal(("Could not find required save/recall service", DialogButtons.OK), (host.Dialogs.Shown.Single().Message, host.Dialogs.Shown.Single().Buttons));
                // The dialog is no longer active, so the page closed after the report.
                Assert.False(page.GetAncestor<DialogViewModel>().IsActive);
            }
        }
    }
}
