/*
 * Checks two behaviours of result values: a cached value frozen through IUpdateControl keeps its
 * label and raises no change or metadata notice until updates restart, and a value's modifier
 * reacts to parameter changes only while the value is attached more times than detached.
 */
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class ResultValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();

        [Fact]
        public void A_result_value_stands_still_while_updates_are_stopped()
        {
            string level = "-10";
            var peak = new CachedResultValueEx("Peak") { LabelFunc = () => "Peak " + level + " dBm" };
            var probe = new ViewValueProbe(peak);
            var control = (IUpdateControl)peak;

            // While StopUpdate is true, the new label source, the new value and the metadata
            // refresh are all held back, so both probe counts stay at zero.
            control.StopUpdate = true;
            level = "-12";
            peak.Value = -12.0;
            peak.RefreshMetadata();
            var frozenLabel = ((IViewValue)peak).Label;
            var frozen = (probe.Changed, probe.MetadataChanged);
            // After updates restart the label reads the -12 level, and the whole sequence ends
            // with exactly one change counted and the value -13.
            control.StopUpdate = false;
            peak.Value = -13.0;

            Assert.Equal("Peak -10 dBm", frozenLabel);
            Assert.Equal((0, 0), frozen);
            Assert.Equal("Peak -12 dBm", ((IViewValue)peak).Label);
            Assert.Equal(1, probe.Changed);
            Assert.Equal(-13.0, ((IViewValue)peak).Value);
        }

        [Fact]
        public void The_modifier_runs_from_the_first_attach_until_the_last_detach()
        {
            var span = _inst.Add("Span", new NumericParameter("Span", 1e6, "Hz"));
            var value = new ResultValueEx("Span") { ServiceContext = new ServiceContext() };
            int runs = 0;
            value.Modifier = new ValueModifier<ResultValueEx>(v => runs++, span);
            var lifecycle = (IViewValueLifecycleNotifications)value;

            // Two attaches then one detach leave the value attached, and by then the modifier has
            // run twice; after the second and a surplus third detach, the change to 3e6 adds no
            // run and IsAttached is false.
            lifecycle.Attach();
            lifecycle.Attach();
            lifecycle.Detach();
            span.Value = 2e6;
            var whileAttached = runs;
            lifecycle.Detach();
            lifecycle.Detach();
            span.Value = 3e6;

            Assert.Equal(2, whileAttached);
            Assert.Equal(2, runs);
            Assert.False(value.IsAttached);
        }
    }
}
