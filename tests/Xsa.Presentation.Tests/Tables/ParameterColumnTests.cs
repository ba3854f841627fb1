/*
 * Exercises parameter-array and parameter-list columns, where each row binds an existing parameter
 * rather than a copy. Numeric cells format and write through to the array element. On/off and
 * boolean columns make enum cells with On/Off or custom labels. Enum columns restrict choices to
 * EnumEntries or EnumLabels. A single-parameter column shows one parameter on every row, and a key
 * function is read again for each new cell. A frequency array column makes a LocalPersistent
 * shadow for an added row.
 */
using System.Collections.Generic;
using System.Linq;
using Keysight.SA.Data;
using Xsa.Presentation.Tests.Support;
using Xsa.Presentation.Tests.Values;
using Xunit;

namespace Xsa.Presentation.Tests.Tables
{
    [Collection(StandInInstrument.Collection)]
    public class ParameterColumnTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();

        /// <summary>
        /// A new array on each read, so one test cannot alter the list another compares against.
        /// </summary>
        private static object[] PeakAndSample
        {
            get { return new object[] { Detector.Peak, Detector.Sample }; }
        }

        [Fact]
        public void Array_columns_make_numeric_on_off_boolean_and_enum_cells_over_one_element_and_a_frequency_row_can_be_added()
        {
            var atten = _inst.Add("Atten", new ParameterArray("Atten",
                new NumericParameter("A0", 0, "dB"), new NumericParameter("A1", 10, "dB"), new NumericParameter("A2", 20, "dB")));
            _inst.Add("TraceOn", new ParameterArray("TraceOn", new BooleanParameter("T0"), new BooleanParameter("T1", true)));
            var detectors = _inst.Add("Det", new ParameterArray("Det", new EnumParameter<Detector>("D0"), new EnumParameter<Detector>("D1")));

            // FormatString is applied to element 1, so 10 shows as 10.0 dB.
            var numeric = (NumericCellViewValue)new TableNumericViewParameterArrayColumn("Atten", _inst.Data) { FormatString = "{0:F1} dB" }.CreateCell(1);
            Assert.Equal("10.0 dB", numeric.ValueAsString);
            numeric.Value = 5.0;
            // The cell writes straight into the array element.
            Assert.Equal(5.0, atten[1].Value);

            var onOff = new TableOnOffViewParameterArrayColumn("TraceOn", _inst.Data).CreateCell(1);
            // On/off columns make an enum cell over true and false rather than a numeric one.
            Assert.IsType<EnumCellViewValue>(onOff);
            Assert.Equal(true, onOff.Value);
            Assert.Equal("On", onOff.Converter.ConvertToString(true));
            // The label functions replace On and Off, so false shows Hidden.
            var shown = new TableBooleanViewParameterArrayColumn("TraceOn", _inst.Data) { TrueLabelFunc = () => "Shown", FalseLabelFunc = () => "Hidden" };
            Assert.Equal("Hidden", shown.CreateCell(0).Converter.ConvertToString(false));

            var detector = (EnumCellViewValue)new TableEnumViewParameterArrayColumn("Det", _inst.Data)
            {
                EnumType = typeof(Detector), EnumEntries = PeakAndSample, TreeInfo = "tree"
            }.CreateCell(1);
            // Only Peak and Sample are offered, in that order.
            Assert.Equal(PeakAndSample, detector.Values.Select(m => m.Value));
            Assert.Equal("tree", detector.TreeInfo);
            detector.Value = Detector.Sample;
            Assert.Equal(Detector.Sample, detectors[1].Value);

            // An added frequency row gets a shadow keyed by the column name. NaN is stored as
            // given, with no clamping or rejection.
            var added = (NumericParamValue)new TableNumericViewFreqParameterArrayColumn("Freq", _inst.Data).CreateCellForLocalAdd();
            var shadow = Assert.IsType<FrequencyParameter>(added.Parameter);
            Assert.Equal("Freq", shadow.Key);
            Assert.Equal(SaveRecallTypes.LocalPersistent, shadow.SaveRecallType);
            added.Value = double.NaN;
            Assert.Equal(double.NaN, shadow.Value);
        }

        [Fact]
        public void A_single_enum_column_shows_the_same_parameter_on_every_row()
        {
            var detector = _inst.Add("Detector", new EnumParameter<Detector>("Detector"));
            var column = new TableEnumViewParameterColumn("Detector", _inst.Data) { EnumEntries = PeakAndSample };

            var first = (EnumCellViewValue)column.CreateCell(0);
            // Rows 0 and 7 bind the same Detector parameter, so the row index does not matter.
            var eighth = (EnumCellViewValue)column.CreateCell(7);
            eighth.Value = Detector.Sample;

            Assert.Equal(Detector.Sample, detector.Value);
            // The first row reads the value written through the eighth, which shows they share one
            // parameter.
            Assert.Equal(Detector.Sample, first.Value);
            Assert.Equal(PeakAndSample, first.Values.Select(m => m.Value));
        }

        [Fact]
        public void Parameter_list_columns_give_row_i_the_ith_parameter()
        {
            var spans = new List<IParameter> { new NumericParameter("Span0", 1e6, "Hz"), new NumericParameter("Span1", 2e6, "Hz") };
            var flags = new List<IParameter> { new BooleanParameter("Flag0"), new BooleanParameter("Flag1", true) };

            // Row 1 binds spans[1] itself, not a copy.
            var span = (CellViewValue)new TableNumericViewParameterListColumn("Span", spans).CreateCell(1);
            var flag = new TableOnOffViewParameterListColumn("Flag", flags).CreateCell(1);

            Assert.Same(spans[1], ((NumericParamValue)span.Content).Parameter);
            Assert.Equal("Span", span.Name);
            Assert.Equal(true, flag.Value);
            Assert.Equal("Off", flag.Converter.ConvertToString(false));
        }

        [Fact]
        public void A_key_function_picks_the_array_each_time_a_cell_is_made()
        {
            _inst.Add("Ref1", new ParameterArray("Ref1", new NumericParameter("R10", 1)));
            _inst.Add("Ref2", new ParameterArray("Ref2", new NumericParameter("R20", 2)));
            var key = "Ref1";
            // KeynameFunction is called at each CreateCell. Changing key after the first cell
            // moves later cells to Ref2, while the first cell stays on Ref1.
            var column = new TableNumericViewParameterArrayColumn("Ref", _inst.Data) { KeynameFunction = () => key };

            var first = column.CreateCell(0);
            key = "Ref2";

            Assert.Equal((1.0, 2.0), ((double)first.Value, (double)column.CreateCell(0).Value));
        }

        [Fact]
        public void Enum_columns_given_labels_offer_only_the_labelled_members_under_those_labels()
        {
            _inst.Add("Detector", new EnumParameter<Detector>("Detector"));
            _inst.Add("Det", new ParameterArray("Det", new EnumParameter<Detector>("D0")));
            // Only Sample is labelled, as Smp.
            var labels = new[] { new KeyValuePair<object, LabelProvider>(Detector.Sample, new LabelProvider("Smp")) };

            var single = new TableEnumViewParameterColumn("Detector", _inst.Data) { EnumLabels = labels }.CreateCell(0);
            var element = (EnumCellViewValue)new TableEnumViewParameterArrayColumn("Det", _inst.Data) { EnumType = typeof(Detector), EnumLabels = labels }.CreateCell(0);

            Assert.Equal("Smp", single.Converter.ConvertToString(Detector.Sample));
            Assert.Equal("Smp", element.Converter.ConvertToString(Detector.Sample));
            // The element column offers only the labelled member.
            Assert.Equal(new object[] { Detector.Sample }, element.Values.Select(m => m.Value));
        }
    }
}
