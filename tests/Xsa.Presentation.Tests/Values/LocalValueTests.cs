/*
 * Checks local view values, which hold their own value rather than a parameter. It covers stepping
 * of LocalIntValue and LocalDoubleValueEx, member lists of LocalEnumValueEx, text entry of
 * LocalStringValueEx and the read-only LocalLabelEx. It also checks that a local value's modifier
 * runs once however often it is attached.
 */
using System.Linq;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class LocalValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();

        [Fact]
        public void Local_values_step_keep_their_choices_and_labels_and_attach_their_modifier_once()
        {
            // Step(1) raises 1234 to 1334 and StepDown takes it back, so one step here is 100.
            var count = new LocalIntValue("Count") { Range = new DoubleRange(0, 1e6, 0), Value = 1234 };
            count.Step(1);
            Assert.Equal(1334, count.Value);
            count.StepDown();
            Assert.Equal(1234, count.Value);

            var detector = new LocalEnumValueEx<Detector>("Detector");
            Assert.Equal(new object[] { Detector.Peak, Detector.Average, Detector.Sample }, detector.Values.Select(m => m.Value));
            // Members can be looked up by their value.
            Assert.Equal(Detector.Sample, detector.Values[Detector.Sample].Value);

            var views = new LocalEnumValueEx<string>("Views");
            var probe = new ViewValueProbe(views);
            views.Values.UpdateRange(new[] { "Normal", "Zoom" });
            Assert.Equal(2, views.Values.Count);
            // Replacing the list with two entries raises one metadata change.
            Assert.Equal(1, probe.MetadataChanged);

            var title = new LocalStringValueEx("Title");
            ((IViewValue)title).ValueAsString = "Trace 1";
            Assert.Equal("Trace 1", title.Value);

            var label = new LocalLabelEx("Header") { Label = "Spectrum" };
            // A label is read-only and shows its Label as its text.
            Assert.True(label.IsReadOnly);
            Assert.Equal("Spectrum", label.ValueAsString);

            var runs = 0;
            title.Modifier.AddAction(v => runs++);
            ((IViewValueLifecycleNotifications)title).Attach();
            ((IViewValueLifecycleNotifications)title).Attach();
            // Two Attach calls give one run of the action added before them.
            Assert.Equal(1, runs);
            Assert.True(title.IsAttached);
        }

        [Fact]
        public void An_integer_without_a_range_steps_by_one_at_least()
        {
            var count = new LocalIntValue("Count");

            count.StepUp();

            // Without a range the step is 1, from 0 to 1.
            Assert.Equal(1, count.Value);
        }

        [Fact]
        public void A_local_double_steps_with_the_arrow_keys_and_the_knob()
        {
            var level = new LocalDoubleValueEx("Level") { Range = new DoubleRange(0, 1, 2), Value = 0.5 };

            level.StepUp();
            // 0.5 + 0.01.
            Assert.Equal(0.51, level.Value, 9);
            level.StepLeft();
            level.StepLeft();
            // Two left steps of 0.01 each take 0.51 to 0.49.
            Assert.Equal(0.49, level.Value, 9);
            level.StepRight();
            level.StepDown();
            // StepRight and StepDown together leave 0.49 where it was.
            Assert.Equal(0.49, level.Value, 9);

            var free = new LocalDoubleValueEx("Free");
            free.StepUp();
            // With no range a step is 1.0.
            Assert.Equal(1.0, free.Value);
        }

        [Fact]
        public void A_label_modifier_runs_on_its_first_attach_only()
        {
            var label = new LocalLabelEx("Header");
            var runs = 0;
            label.Modifier.AddAction(l => l.Label = "Run " + ++runs);
            var view = (IViewValueLifecycleNotifications)label;

            view.Attach();
            view.Attach();
            view.Detach();

            Assert.Equal("Run 1", label.Label);
            // After two Attach calls and one Detach the label is still attached, and the modifier
            // ran only on the first attach.
            Assert.True(label.IsAttached);
        }
    }
}
