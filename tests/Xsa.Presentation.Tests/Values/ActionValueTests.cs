/*
 * Checks ActionValue. An undoable action whose argument list holds a parameter and a constant
 * calls its callback with the parameter's current value and the constant, and leaves an undo item
 * named after the action. An action without Undoable runs either its ImmediateAction or its plain
 * Action and leaves no undo item. As a view value, an action reports its name as Value, refuses
 * writes and raises one metadata change on attach.
 */
using System;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class ActionValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly NumericParameter _freq;

        public ActionValueTests()
        {
            // The constructor runs once per test, so each test starts with Freq at 1e9 Hz.
            _freq = _inst.Add("Freq", new NumericParameter("Freq", 1e9, "Hz"));
        }

        [Fact]
        public void An_undoable_action_passes_parameter_values_to_its_callback_and_can_be_undone()
        {
            object[] received = null;
            // The callback gets 1e9, the value of _freq rather than the parameter, followed by 2;
            // it then doubles the frequency to 2e9.
            var action = new ActionValue("Double", new object[] { _freq, 2 })
            {
                Undoable = true,
                ImmediateAction = new ImmediateAction(new Action<double, int>((f, n) =>
                {
                    received = new object[] { f, n };
                    _freq.Value = f * n;
                }))
            };

            action.Invoke();

            Assert.Equal(new object[] { 1e9, 2 }, received);
            Assert.Equal(2e9, _freq.Value);
            Assert.Equal("Double", _inst.UndoRedo.UndoItem.Name);
            // Undo restores 1e9 because the change made inside the callback was recorded under the
            // action.
            _inst.UndoRedo.Undo();
            Assert.Equal(1e9, _freq.Value);
        }

        [Fact]
        public void A_direct_action_runs_its_callback_or_its_plain_action_outside_the_undo_manager()
        {
            var calls = 0;
            new ActionValue("Callback") { ImmediateAction = new ImmediateAction(new Action(() => calls++)) }.Invoke();
            new ActionValue("Plain") { Action = () => calls += 10 }.Invoke();

            // 1 from the callback plus 10 from the plain action; 11 shows that each ran once.
            Assert.Equal(11, calls);
            Assert.False(_inst.UndoRedo.CanUndo);
        }

        [Fact]
        public void An_action_has_no_value_to_set_and_refreshes_its_metadata_on_attach()
        {
            IViewValue action = new ActionValue("Preset");
            var probe = new ViewValueProbe(action);

            ((IViewValueLifecycleNotifications)action).Attach();

            Assert.Equal(1, probe.MetadataChanged);
            Assert.Equal("Preset", action.Value);
            Assert.Throws<NotSupportedException>(() => action.Value = 1);
        }
    }
}
