/*
 * Tests the dialog view model's Undo and Redo action values, and a table page that shows whichever
 * local data table its index parameter selects. Each test builds a Measurement over the instrument
 * data and a Setup dialog. The dialog and the pages share one ServiceContext.
 */
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class DialogTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly ServiceContext _context = new ServiceContext();
        private readonly Measurement _meas;
        private readonly DialogViewModelEx _dialog;

        public DialogTests()
        {
            _meas = new Measurement(_inst.Data, new MeasurementInfo("Swept SA"));
            _dialog = new DialogViewModelEx(_meas, null, new Locator("Setup"), _context);
        }

        [Fact]
        public void Dialog_and_page_undo_redo_buttons_follow_the_undo_manager()
        {
            var span = _inst.Add("Span", new NumericParameter("Span", 1e6, "Hz"));
            var page = new DialogPageViewModelEx(_meas, _dialog, new Locator("Setup", "Page"), _context);
            // Undo and Redo are exposed as action values in the dialog's Values collection.
            var undo = (LocalActionValue)_dialog.Values["Undo"];
            var redo = (LocalActionValue)_dialog.Values["Redo"];

            // With no history, Undo is read-only, and invoking it anyway does not throw.
            Assert.True(undo.IsReadOnly);
            undo.Invoke();
            // The recorded change enables Undo, and its tooltip comes from the change's
            // description function.
            _inst.UndoRedo.TransactChange(span, () => "Span", () => span.Value = 2e6, true);
            Assert.False(undo.IsReadOnly);
            Assert.Equal("Span", undo.ToolTipFunc());

            // Undo restores 1e6, leaves nothing further to undo and enables Redo, which reapplies
            // 2e6.
            undo.Invoke();
            Assert.Equal(1e6, span.Value);
            Assert.True(undo.IsReadOnly);
            Assert.False(redo.IsReadOnly);
            redo.Invoke();
            Assert.Equal(2e6, span.Value);

            // After disposal, the final Undo empties the history, yet the button stays enabled
            // because it no longer follows the undo manager.
            _dialog.Dispose();
            page.Dispose();
            _inst.UndoRedo.Undo();
            Assert.False(undo.IsReadOnly);
        }

        [Fact]
        public void A_table_page_shows_the_table_its_index_parameter_selects()
        {
            var band = _inst.Add("Band", new Parameter("Band", 0));
            var page = new BandTablePage(_meas, _dialog, band, _context);
            var low = new LocalDataTable("Low");
            var high = new LocalDataTable("High");
            // Tables are registered under the index values 0 and 1.
            page.AddLocalDataTable(0, low);
            page.AddLocalDataTable(1, high);

            page.DataTableRoot.ServiceContext = _context; // as the view showing the page does
            ((IViewValueLifecycleNotifications)page.DataTableRoot).Attach();
            Assert.Same(low, page.DataTableRoot.Value);
            // Index 1 selects the high table. Index 7 has no table, so the root value becomes
            // null.
            band.Value = 1;
            Assert.Same(high, page.DataTableRoot.Value);
            band.Value = 7;
            Assert.Null(page.DataTableRoot.Value);
            // Each added table is also reachable in Values under its own name.
            Assert.Same(high, page.Values["High"]);
        }

        private class BandTablePage : DialogTablePageViewModel
        {
            /// <summary>
            /// The page passes a fixed Setup/Bands locator to the base, takes the band parameter as
            /// its IndexParameter and then calls Initialize.
            /// </summary>
            public BandTablePage(IMeasurementEx meas, IViewModel parent, IParameter index, ServiceContext context)
                : base(meas, parent, new Locator("Setup", "Bands"), context)
            {
                IndexParameter = index;
                Initialize();
            }
        }
    }
}
