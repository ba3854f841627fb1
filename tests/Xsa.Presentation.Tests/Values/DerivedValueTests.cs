/*
 * Checks view values derived from instrument parameters. A ComputedValue recalculates from the
 * parameters it names and raises Changed when they change, and a DependencyValue runs its
 * ChangedAction. A TransformedParamValue maps a parameter's value through get and set functions.
 * StopUpdate holds back notices until it is cleared, a throwing computation yields the type's
 * default plus a log entry, and Detach stops the following.
 */
using System;
using System.Linq;
using Agilent.SA.SystemInternal;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class DerivedValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly NumericParameter _start;
        private readonly NumericParameter _stop;

        public DerivedValueTests()
        {
            // Start and Stop are registered anew for each test, at 1e6 and 3e6 Hz.
            _start = _inst.Add("Start", new NumericParameter("Start", 1e6, "Hz"));
            _stop = _inst.Add("Stop", new NumericParameter("Stop", 3e6, "Hz"));
        }

        [Fact]
        public void Computed_dependency_and_transformed_values_follow_their_parameters()
        {
            // Follows the parameters named Start and Stop in _inst.Data; GetFunction gives Stop
            // minus Start.
            var span = new ComputedValue<double>(_inst.Data, "Span", null, "Start", "Stop")
            {
                GetFunction = () => (double)_stop.Value - (double)_start.Value
            };
            var probe = new ViewValueProbe(span);
            span.Attach();
            // 3e6 - 1e6 = 2e6.
            Assert.Equal(2e6, span.Value);
            var changes = probe.Changed;
            _stop.Value = 5e6;
            Assert.Equal(changes + 1, probe.Changed);
            // After Stop moves to 5e6 the span is 4e6, shown as "4000000" with no unit or
            // grouping.
            Assert.Equal("4000000", span.ValueAsString);

            var runs = 0;
            var dependency = new DependencyValue(_inst.Data, "Redraw", "Start") { ChangedAction = () => runs++ };
            dependency.Attach();
            _start.Value = 2e6;
            // Two runs: one from Attach, as the detach test's single run shows, and one for the
            // change to 2e6.
            Assert.Equal(2, runs);

            var center = new TransformedParamValue<double>(_start, "CenterMHz")
            {
                GetFunction = p => (double)p.Value / 1e6,
                SetFunction = (p, v) => p.Value = v * 1e6
            };
            // Start is now 2e6, so the get function gives 2.0 MHz.
            Assert.Equal(2.0, center.Value);
            center.Value = 1.5;
            // The set function scales 1.5 MHz back to 1.5e6 Hz.
            Assert.Equal(1.5e6, _start.Value);
            Assert.False(center.Undoable);
            // A transformed value is not undoable by default, so the write left no undo item.
            Assert.False(_inst.UndoRedo.CanUndo);
        }

        [Fact]
        public void A_stopped_computed_value_is_silent_and_speaks_again_when_restarted()
        {
            var span = new ComputedValue<double>(_inst.Data, "Span", null, "Stop") { GetFunction = () => 0 };
            var probe = new ViewValueProbe(span);
            span.Attach();
            var control = (IUpdateControl)span;
            var changes = probe.Changed;

            control.StopUpdate = true;
            _stop.Value = 4e6;
            span.Label = "Span";
            // While stopped, neither the Stop change nor the label change raises Changed or
            // MetadataChanged.
            Assert.Equal(changes, probe.Changed);
            Assert.Equal(0, probe.MetadataChanged);

            control.StopUpdate = false;
            // Clearing StopUpdate raises exactly one Changed.
            Assert.Equal(changes + 1, probe.Changed);
        }

        [Fact]
        public void A_failing_computation_gives_the_default_and_is_logged()
        {
            // MessageLogger is one shared instance, so only entries added after this count are
            // searched.
            var logged = MessageLogger.Instance.Entries.Count;
            var value = new ComputedValue<int>(_inst.Data, "Broken", true, "Stop") { GetFunction = () => throw new InvalidOperationException("no data") };

            // The failing GetFunction gives default(int), 0.
            Assert.Equal(0, value.Value);
            Assert.Contains(MessageLogger.Instance.Entries.Skip(logged), e => e.Key.Contains("no data"));
        }

        [Fact]
        public void Detached_derived_values_no_longer_follow()
        {
            var span = new ComputedValue<double>(_inst.Data, "Span", null, "Stop") { GetFunction = () => 0 };
            var probe = new ViewValueProbe(span);
            var runs = 0;
            var dependency = new DependencyValue(_inst.Data, "Redraw", "Stop") { ChangedAction = () => runs++ };
            span.Attach();
            dependency.Attach();
            span.Detach();
            dependency.Detach();
            var changes = probe.Changed;

            _stop.Value = 4e6;

            Assert.Equal(changes, probe.Changed);
            // The single run comes from Attach; the change after Detach adds none.
            Assert.Equal(1, runs);
        }

        [Fact]
        public void A_transformed_value_needs_its_get_function()
        {
            var value = new TransformedParamValue<double>(_start, "Raw");

            // With no GetFunction set, reading Value throws.
            Assert.Throws<InvalidOperationException>(() => value.Value);
        }
    }
}
