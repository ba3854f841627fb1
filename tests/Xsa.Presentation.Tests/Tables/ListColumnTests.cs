/*
 * Exercises the list-backed table columns, which show each element of a ListParameter through a
 * per-cell shadow parameter. The tests check that the shadow takes the column name as key, the
 * LocalPersistent type, and the limits and step of the element template, and that editing a cell
 * writes back into the list. Amplitude shadows take the Y axis unit and follow instrument
 * impedance. RefreshAllContents resyncs cells made earlier. A column over a data provider reads
 * whichever dictionary is current when a cell is made.
 */
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Tables
{
    [Collection(StandInInstrument.Collection)]
    public class ListColumnTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();

        /// <summary>
        /// Gives the cell a service context and sends the Attach notification a shown cell would
        /// get; following the impedance depends on this.
        /// </summary>
        private static CellViewValue Attached(IViewValue cell)
        {
            var result = (CellViewValue)cell;
            result.ServiceContext = new ServiceContext();
            ((IViewValueLifecycleNotifications)result).Attach();
            return result;
        }

        /// <summary>
        /// The cell's content is a ParamValue, and its Parameter is the per-cell shadow.
        /// </summary>
        private static T ShadowOf<T>(IViewValue cell)
        {
            return (T)((ParamValue)((CellViewValue)cell).Content).Parameter;
        }

        [Fact]
        public void A_list_column_gives_each_element_a_shadow_parameter_with_the_list_limits_and_lets_rows_be_added()
        {
            var element = new FrequencyParameter { MinValue = 10, MaxValue = 100e6, StepProvider = new FixedStepProvider(1e3) };
            var list = new ListParameter("Freqs", new ListValue(new[] { 1e6, 2e6, 3e6 }), element);
            var column = new TableListFreqParameterColumn("Freq", _inst.Data, list);

            // Row 2 is the third element, 3e6.
            var cell = Attached(column.CreateCell(2));
            var shadow = ShadowOf<FrequencyParameter>(cell);
            Assert.Equal(3e6, cell.Value);
            // The shadow's key is the column name Freq, and its limits are the element's 10 and
            // 100e6.
            Assert.Equal(("Freq", SaveRecallTypes.LocalPersistent, 10.0, 100e6), (shadow.Key, shadow.SaveRecallType, shadow.MinValue, shadow.MaxValue));
            Assert.Same(element.StepProvider, shadow.StepProvider);
            // Writing the cell replaces element 2 in the list and leaves the other elements as
            // they were.
            cell.Value = 4e6;
            Assert.Equal(new[] { 1e6, 2e6, 4e6 }, list.Value.ToArray());

            Assert.True(column.AllowAdd);
            // A row to be added gets its own FrequencyParameter with the template's maximum and
            // frequency units.
            var added = (NumericParamValue)column.CreateCellForLocalAdd();
            Assert.IsType<FrequencyParameter>(added.Parameter);
            Assert.Equal(100e6, ((INumericParameter)added.Parameter).MaxValue);
            Assert.Equal(Units.ParseWithoutSemantics(UnitTerminations.FrequencyTerminations), added.Units);
        }

        [Fact]
        public void An_amplitude_shadow_takes_the_y_axis_unit_and_follows_the_instrument_impedance_while_shown()
        {
            var impedance = _inst.Add("Impedance", new ImpedanceParameter("Impedance", 75));
            var yUnit = _inst.Add("Y Axis Unit", new AmplitudeUnitParameter("Y Axis Unit"));
            var levels = new ListParameter("Levels", new ListValue(new[] { -10.0, -20.0 }), new AmplitudeParameter());

            var cell = Attached(new TableListAmplitudeParameterColumn("Level", _inst.Data, levels).CreateCell(1));
            var shadow = ShadowOf<AmplitudeParameter>(cell);
            Assert.Same(yUnit, shadow.AmplitudeUnit);
            Assert.Equal("{0:A5}dBm", shadow.FormatString);
            // Impedance starts at the instrument's 75 and follows its change to 50 because the
            // cell is attached.
            Assert.Equal(75.0, shadow.Impedance.Value);
            impedance.Value = 50.0;
            Assert.Equal(50.0, shadow.Impedance.Value);
        }

        [Fact]
        public void Refreshing_a_text_column_resyncs_every_row_it_made_even_out_of_order()
        {
            var names = new ListParameter("Names", new ColumnData<string>(new[] { "a", "b", "c", "d" }));
            // The factory supplies the shadow parameter for each text cell.
            var column = new TableListStringParameterColumn("Name", _inst.Data, names, () => new StringParameter());
            // Only the row 3 cell is made, without rows 0 to 2, so the refresh must reach a cell
            // made out of order.
            var last = ShadowOf<IStringParameter>(column.CreateCell(3));
            Assert.Equal(("d", "Name", SaveRecallTypes.LocalPersistent), (last.Value, last.Key, last.SaveRecallType));

            // The whole list value is replaced, and the refresh carries z into the last row's
            // shadow.
            names.Value = new ColumnData<string>(new[] { "a", "b", "c", "z" });
            column.RefreshAllContents();

            Assert.Equal("z", last.Value);
        }

        [Fact]
        public void A_list_column_over_a_data_provider_reads_the_list_the_current_data_holds()
        {
            var wide = new DataDictionary { { "Freqs", new ListParameter("Freqs", new ListValue(new[] { 1e6, 2e6 }), new FrequencyParameter { MaxValue = 5e6 }) } };
            var narrow = new DataDictionary { { "Freqs", new ListParameter("Freqs", new ListValue(new[] { 7e3, 8e3 }), new FrequencyParameter { MaxValue = 9e3 }) } };
            // The column looks up Freqs in whatever dictionary the provider holds when a cell is
            // made.
            var data = new UiDataProvider<IDataDictionary>(wide);
            var column = new TableListNumericParameterColumn("Freq", _inst.Data, data, "Freqs", () => new FrequencyParameter());

            var before = column.CreateCell(1);
            // Switching the provider's data affects only cells made afterward, so before keeps the
            // wide list's value and limit.
            data.Data = narrow;
            var after = column.CreateCell(1);

            Assert.Equal((2e6, 5e6), ((double)before.Value, ShadowOf<INumericParameter>(before).MaxValue));
            Assert.Equal((8e3, 9e3), ((double)after.Value, ShadowOf<INumericParameter>(after).MaxValue));
        }
    }
}
