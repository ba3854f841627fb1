/*
 * Tests the Modifier of a NumericParamValue, which holds actions that reset properties of the
 * value when trigger parameters change. Actions run when the value attaches and again on each
 * trigger change while attached. They do not run while the instrument's DisplayEnable is false or
 * after the value detaches. NewValue gives every value its own ServiceContext, and the clone test
 * gives the copy one too.
 */
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class ValueModifierTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly NumericParameter _freq;
        private readonly BooleanParameter _locked;

        public ValueModifierTests()
        {
            _freq = _inst.Add("Freq", new NumericParameter("Freq", 1e9, "Hz"));
            _locked = _inst.Add("Locked", new BooleanParameter("Locked", true));
        }

        private NumericParamValue NewValue()
        {
            return new NumericParamValue(_freq) { ServiceContext = new ServiceContext() };
        }

        [Fact]
        public void A_modifier_reruns_when_its_trigger_changes_but_not_while_the_display_is_off()
        {
            var value = NewValue();
            // The trigger is named by key in the instrument data. Attaching runs the action once,
            // so IsReadOnly is already true because Locked starts true.
            value.Modifier.AddAction(_inst.Data, v => v.IsReadOnly = _locked.Value, "Locked");
            ((IViewValueLifecycleNotifications)value).Attach();
            Assert.True(value.IsReadOnly);

            _locked.Value = false;
            Assert.False(value.IsReadOnly);

            // With the display off, the trigger change does not rerun the action, so IsReadOnly
            // stays false although Locked is true again.
            _inst.DisplayEnable.Value = false;
            _locked.Value = true;
            Assert.False(value.IsReadOnly);
            _inst.DisplayEnable.Value = true;
        }

        [Fact]
        public void An_action_added_while_attached_runs_at_once_and_a_detached_value_is_left_alone()
        {
            var value = NewValue();
            var view = (IViewValueLifecycleNotifications)value;
            view.Attach();
            var runs = 0;
            // Adding an action to an attached value runs it at once, so runs is 1.
            value.Modifier.AddAction(v => runs++, _locked);
            Assert.Equal(1, runs);

            view.Detach();
            // While detached, the trigger change is ignored.
            _locked.Value = false;
            Assert.Equal(1, runs);

            // Re-attaching runs the action again (2), and after that trigger changes rerun it (3).
            view.Attach();
            Assert.Equal(2, runs);
            _locked.Value = true;
            Assert.Equal(3, runs);
        }

        [Fact]
        public void Values_sharing_a_modifier_are_all_updated_and_a_replaced_modifier_lets_go()
        {
            var value = NewValue();
            value.Modifier.AddAction(v => v.Label = _locked.Value ? "Locked" : "Free", _locked);
            // The clone shares the modifier, so one trigger change relabels both attached values.
            var copy = (NumericParamValue)value.Clone();
            copy.ServiceContext = new ServiceContext();
            ((IViewValueLifecycleNotifications)value).Attach();
            ((IViewValueLifecycleNotifications)copy).Attach();

            _locked.Value = false;
            Assert.Equal(new[] { "Free", "Free" }, new[] { value.Label, copy.Label });

            // Clearing the modifier on the original stops its updates. The copy keeps the shared
            // modifier and follows Locked back to "Locked".
            value.Modifier = null;
            _locked.Value = true;
            Assert.Equal(new[] { "Free", "Locked" }, new[] { value.Label, copy.Label });
        }
    }
}
