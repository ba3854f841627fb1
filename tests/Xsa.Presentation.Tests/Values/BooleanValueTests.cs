/*
 * Checks the labels and values of boolean view values. A BooleanParamValue labels true and false
 * according to its BoolLabelType and writes its parameter. A ListElementBooleanParamValue reads
 * one element of a list parameter. A LocalBoolValueEx builds a new converter when one of its label
 * functions is set.
 */
using System.Linq;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class BooleanValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();

        [Fact]
        public void A_toggle_shows_its_stock_labels_and_writes_the_parameter()
        {
            var on = _inst.Add("Averaging", new BooleanParameter("Averaging"));
            var value = new BooleanParamValue(on, BoolLabelType.OnOff);

            Assert.Equal("On", value.Converter.ConvertToString(true));
            Assert.Equal("Off", value.Converter.ConvertToString(false));
            // The members are listed true first, then false.
            Assert.Equal(new object[] { true, false }, value.Values.Select(m => m.Value));
            ((IViewValue)value).Value = true;
            Assert.True(on.Value);

            value.InitLabelType = BoolLabelType.YesNo;
            value.Converter = new BoolConverter("no", "yes");
            Assert.Equal("Yes", value.Converter.ConvertToString(true));
        }

        /// <summary>
        /// Each row gives a label type with its false and true text; None and TrueFalse both give
        /// "False" and "True".
        /// </summary>
        [Theory]
        [InlineData(BoolLabelType.None, "False", "True")]
        [InlineData(BoolLabelType.AutoMan, "Man", "Auto")]
        [InlineData(BoolLabelType.OnOff, "Off", "On")]
        [InlineData(BoolLabelType.EnableDisable, "Disabled", "Enabled")]
        [InlineData(BoolLabelType.YesNo, "No", "Yes")]
        [InlineData(BoolLabelType.TrueFalse, "False", "True")]
        [InlineData(BoolLabelType.AutoDetectManual, "Manual", "Auto Detect")]
        [InlineData(BoolLabelType.AutoRangeManual, "Manual", "Auto Range")]
        public void Each_label_type_gives_its_pair_of_labels(BoolLabelType type, string falseLabel, string trueLabel)
        {
            var value = new BooleanParamValue(new BooleanParameter("B"), type);

            Assert.Equal(falseLabel, value.Converter.ConvertToString(false));
            Assert.Equal(trueLabel, value.Converter.ConvertToString(true));
        }

        [Fact]
        public void A_list_element_toggle_reads_its_element()
        {
            var list = new ListParameter("States", new Keysight.Ccl.Api.UI.ListValue(new[] { false, true }));

            // Index 1 of the list (false, true) selects true; the value takes the name passed
            // first.
            var value = new ListElementBooleanParamValue("State", list, 1, new BooleanParameter("Shadow"));

            Assert.Equal(true, ((IViewValue)value).Value);
            Assert.Equal("State", value.Name);
        }

        [Fact]
        public void A_local_toggle_rebuilds_its_converter_when_a_label_changes()
        {
            var value = new LocalBoolValueEx("Local");
            var probe = new ViewValueProbe(value);

            value.TrueLabel = () => "Hold";
            // FalseLabelNote supplies the text for false in Extended format, while TrueLabel
            // supplies the normal text for true.
            value.FalseLabelNote = () => "Runs freely";

            Assert.Equal("Hold", value.Converter.ConvertToString(true));
            Assert.Equal("Runs freely", value.Converter.ConvertToString(false, ValueConverterCulture.CurrentCulture, ValueConverterFormatFlag.Extended));
            Assert.NotEqual(0, probe.MetadataChanged);
            // Unlike the BooleanParamValue members above, these come false first, then true.
            Assert.Equal(new object[] { false, true }, ((IEnumViewValue)value).Values.Select(m => m.Value));
        }
    }
}
