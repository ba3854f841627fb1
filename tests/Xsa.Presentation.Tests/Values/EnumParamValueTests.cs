/*
 * Checks EnumParamValue and related types over the Detector enum. Members carry their enabled
 * state, text converts to and from members, and typed and transformed variants keep the same
 * labels. Entry lists or label providers choose which members appear and what they are called.
 * Member text is picked by format flag or UI usage from the names in EnumGuiName. GenerateList
 * builds member lists in enum order, less excluded or disabled members, and LabelProvider and
 * EnumLabelProvider decide whether a text names a member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    // The texts are the soft-panel resources that EnumGuiName names; a name that is no resource gives the member name.
    public enum Detector
    {
        /// <summary>
        /// By the text theory below, the four names give the normal, brief, extended and hover-hint
        /// texts: "Peak Table", "Trace", "Marker Table" and "No data".
        /// </summary>
        [EnumGuiName("DataFile_PeakTable", "DataFile_Trace", "DataFile_MarkerTable", "NoData")]
        Peak,
        [EnumGuiName("NoSuchText", null, null, null)]
        Average,
        /// <summary>
        /// Sample has no attribute, so its text is its member name, "Sample".
        /// </summary>
        Sample
    }

    [Collection(StandInInstrument.Collection)]
    public class EnumParamValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly EnumParameter<Detector> _detector;

        public EnumParamValueTests()
        {
            _detector = _inst.Add("Detector", new EnumParameter<Detector>("Detector"));
            // The constructor runs per test, so Average starts disabled in every test of this
            // class.
            _detector.Members[Detector.Average].Enabled = false;
        }

        [Fact]
        public void The_members_come_with_their_enabled_state_and_labels_go_in_and_out()
        {
            // Built from the parameter's name in _inst.Data rather than from the parameter itself.
            var value = new EnumParamValue(_inst.Data, "Detector");

            Assert.Equal(new object[] { Detector.Peak, Detector.Average, Detector.Sample }, value.Values.Select(m => m.Value));
            Assert.Equal(new[] { true, false, true }, value.Values.Select(m => m.IsEnabled));
            // The parameter starts at Peak, shown by its normal text.
            Assert.Equal("Peak Table", value.ValueAsString);
            // The text "Sample" is parsed back to its member.
            value.ValueAsString = "Sample";
            Assert.Equal(Detector.Sample, _detector.Value);
            Assert.Equal(typeof(Detector), value.Type);
        }

        [Fact]
        public void A_typed_and_a_transformed_enum_value_keep_the_labels()
        {
            var typed = new EnumParamValue<Detector>(_detector, "Detector");
            typed.Value = Detector.Sample;
            Assert.Equal(Detector.Sample, typed.Value);

            var coupled = new BooleanParameter("Coupled", true);
            // Maps the boolean onto two members: true gives Peak, false gives Sample, and writing
            // Peak sets true.
            var transformed = new TransformedEnumParamValue<Detector>(coupled, "Coupling")
            {
                GetFunction = p => (bool)p.Value ? Detector.Peak : Detector.Sample,
                SetFunction = (p, v) => p.Value = v == Detector.Peak
            };
            // All three Detector members are offered, although only two can be reached through the
            // boolean.
            Assert.Equal(3, transformed.Values.Count());
            Assert.Equal("Peak Table", transformed.ValueAsString);
            transformed.Value = Detector.Sample;
            Assert.False((bool)coupled.Value);
            Assert.Equal("Sample", transformed.ValueAsString);
        }

        [Fact]
        public void A_member_enabled_while_attached_updates_the_choice_and_the_metadata()
        {
            var value = new EnumParamValue(_detector);
            var probe = new ViewValueProbe(value);
            // The member info is fetched before Attach, so the assertion checks that this same
            // object is updated.
            var average = value.GetMemberInfo(Detector.Average);
            ((IViewValueLifecycleNotifications)value).Attach();
            var changes = probe.MetadataChanged;

            _detector.Members[Detector.Average].Enabled = true;

            Assert.True(average.IsEnabled);
            // Enabling Average raises one metadata change.
            Assert.Equal(changes + 1, probe.MetadataChanged);
        }

        [Fact]
        public void Entries_and_label_providers_choose_the_members_and_their_texts()
        {
            var entries = new EnumParamValue(_detector, new object[] { Detector.Sample, Detector.Peak });
            // Only the listed members appear, in the order given rather than enum order.
            Assert.Equal(new object[] { Detector.Sample, Detector.Peak }, entries.Values.Select(m => m.Value));

            var labels = new EnumParamValue(_detector, new[]
            {
                new KeyValuePair<object, LabelProvider>(Detector.Peak, new LabelProvider("Max Hold")),
                new KeyValuePair<object, LabelProvider>(Detector.Sample, null)
            });
            // Peak shows the provider's "Max Hold"; Sample's null provider leaves its own text.
            Assert.Equal("Max Hold", labels.ValueAsString);
            labels.ValueAsString = "Sample";
            Assert.Equal(Detector.Sample, _detector.Value);
            labels.ValueAsString = "Max Hold";
            // "Max Hold" parses back to Peak.
            Assert.Equal(Detector.Peak, _detector.Value);
        }

        /// <summary>
        /// Brief and MenuHeader give the second name, RadioButtonLabel the first, Extended the
        /// third and HoverHint the fourth.
        /// </summary>
        [Theory]
        [InlineData(ValueConverterFormatFlag.Normal, "Peak Table")]
        [InlineData(ValueConverterFormatFlag.Brief, "Trace")]
        [InlineData(ValueConverterFormatFlag.Extended, "Marker Table")]
        [InlineData(UIUsage.HoverHint, "No data")]
        [InlineData(UIUsage.MenuHeader, "Trace")]
        [InlineData(UIUsage.RadioButtonLabel, "Peak Table")]
        public void The_text_of_a_member_depends_on_its_use(object use, string text)
        {
            var value = new EnumParamValue(_detector);

            Assert.Equal(text, value.Converter.ConvertToString(Detector.Peak, ValueConverterCulture.CurrentCulture, use));
        }

        [Fact]
        public void Member_lists_keep_the_enum_order_less_the_excluded_or_disabled_ones()
        {
            Assert.Equal(new object[] { Detector.Peak, Detector.Sample }, EnumParamValue.GenerateList<Detector>(new[] { Detector.Average }));
            Assert.Equal(new object[] { Detector.Peak, Detector.Sample }, EnumParamValue.GenerateList(typeof(Detector), new Enum[] { Detector.Average }));
            // With false, the disabled Average is left out; it was disabled in the constructor.
            Assert.Equal(new object[] { Detector.Peak, Detector.Sample }, EnumParamValue.GenerateList(_detector, false));
            // int is not an enum, so the list is empty.
            Assert.Empty(EnumParamValue.GenerateList(typeof(int)));
        }

        [Fact]
        public void A_label_matches_by_label_short_label_converter_or_member_name()
        {
            // An empty text does not match the label "X".
            Assert.False(new LabelProvider("X").IsLabelEqual("", null));
            // The third function is the short label, and a match on it counts.
            Assert.True(new LabelProvider(() => "Long", null, () => "Short").IsLabelEqual("Short", null));
            // A label function of the member is called with Detector.Sample and yields "Is
            // Sample".
            Assert.True(new LabelProvider(e => "Is " + e).IsLabelEqual("Is Sample", Detector.Sample));
            // "Trace", Peak's brief text, also matches.
            Assert.True(new EnumLabelProvider(Detector.Peak).IsLabelEqual("Trace", null));
            // The member name still matches when a label function gives another text.
            Assert.True(new EnumLabelProvider(Detector.Sample, () => "Smp").IsLabelEqual("Sample", null));
            Assert.False(new EnumLabelProvider(Detector.Sample).IsLabelEqual("Peak", null));
        }
    }
}
