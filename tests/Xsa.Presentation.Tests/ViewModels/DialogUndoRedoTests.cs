using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class DialogUndoRedoTests
    {
        [Fact]
        public void Dialog_and_page_undo_redo_buttons_follow_the_undo_manager()
        {
            var inst = new StandInInstrument();
            var span = inst.Add("Span", new NumericParameter("Span", 1e6, "Hz"));
            var context = new ServiceContext();
            var meas = new Measurement(inst.Data, new MeasurementInfo("Swept SA"));
            var dialog = new DialogViewModelEx(meas, null, new Locator("Setup"), context);
            var page = new DialogPageViewModelEx(meas, dialog, new Locator("Setup", "Page"), context);
            var undo = (LocalActionValue)dialog.Values["Undo"];
            var redo = (LocalActionValue)dialog.Values["Redo"];

            Assert.True(undo.IsReadOnly);
            undo.Invoke();
            inst.UndoRedo.TransactChange(span, () => "Span", () => span.Value = 2e6, true);
            Assert.False(undo.IsReadOnly);
            Assert.Equal("Span", undo.ToolTipFunc());

            undo.Invoke();
            Assert.Equal(1e6, span.Value);
            Assert.True(undo.IsReadOnly);
            Assert.False(redo.IsReadOnly);
            redo.Invoke();
            Assert.Equal(2e6, span.Value);

            dialog.Dispose();
            page.Dispose();
            inst.UndoRedo.Undo();
            Assert.False(undo.IsReadOnly);
        }
    }
}
