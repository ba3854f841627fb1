/*
 * Checks how wrapper columns turn a row index into a cell that wraps a view value. The source is a
 * fixed list indexed by row, a function of the row, or a key list whose entry for the row is
 * looked up in a ViewValueCollection. Numeric and enum columns give NumericCellViewValue and
 * EnumCellViewValue cells. A converter set on the column becomes the cell's converter, and a
 * column with no source gives a null cell.
 */
using System;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation.Generic;
using Xsa.Presentation.Tests.Support;
using Xsa.Presentation.Tests.Values;
using Xunit;

namespace Xsa.Presentation.Tests.Tables
{
    [Collection(StandInInstrument.Collection)]
    public class WrapperColumnTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();

        /// <summary>
        /// Casts to CellViewValue, so it throws for a cell of any other type; the numeric and enum
        /// cells pass through it too.
        /// </summary>
        private static IViewValue ContentOf(IViewValue cell)
        {
            return ((CellViewValue)cell).Content;
        }

        [Fact]
        public void Wrapper_columns_wrap_the_view_value_of_each_row_from_a_list_a_function_or_keys()
        {
            var first = new LocalValue<string>("First");
            var second = new LocalValue<string>("Second");
            var levels = new[] { new NumericParamValue(new NumericParameter("L0", -10, "dBm")) };
            var values = new ViewValueCollection();
            values.Add("Peak", new EnumParamValue(new EnumParameter<Detector>("D0")));
            values.Add("Sample", new EnumParamValue(new EnumParameter<Detector>("D1")));

            // Row 1 of the list (first, second) gives second.
            var plain = new ViewValueWrapperColumn("Text", first, second).CreateCell(1);
            var numeric = new NumericViewValueWrapperColumn("Level", row => levels[row]).CreateCell(0);
            // Row 1 picks the second key, "Sample", which is then looked up in values.
            var byKey = new EnumViewValueWrapperColumn("Detector", values, "Peak", "Sample").CreateCell(1);

            Assert.Same(second, ContentOf(plain));
            Assert.IsType<NumericCellViewValue>(numeric);
            Assert.Same(levels[0], ContentOf(numeric));
            Assert.Same(values["Sample"], ContentOf(Assert.IsType<EnumCellViewValue>(byKey)));
        }

        [Fact]
        public void A_column_converter_replaces_the_one_of_each_content()
        {
            var level = new NumericParamValue(new NumericParameter("L0", -10, "dBm")) { Converter = DefaultConverter.Default };
            var converter = new NumericConverter(UnitTerminations.DbmUnits);

            var cell = new NumericViewValueWrapperColumn("Level", level) { Converter = converter }.CreateCell(0);

            Assert.Same(converter, cell.Converter);
            // The content keeps DefaultConverter.Default; only the cell uses the column's
            // converter.
            Assert.Same(DefaultConverter.Default, level.Converter);
        }

        [Fact]
        public void No_cell_without_a_getter_a_list_or_a_function()
        {
            Assert.Null(new ViewValueWrapperColumn("Text").CreateCell(0));
            // The casts choose which constructor receives the null.
            Assert.Null(new ViewValueWrapperColumn("Text", (Func<int, IViewValue>)null).CreateCell(0));
            Assert.Null(new ViewValueWrapperColumn("Text", (IViewValue[])null).CreateCell(0));
            // A null collection with keys also counts as no source.
            Assert.Null(new ViewValueWrapperColumn("Text", null, "Key").CreateCell(0));
        }

        [Fact]
        public void A_row_past_the_list_throws_and_a_key_the_collection_lacks_gives_a_cell_without_content()
        {
            var values = new ViewValueCollection();
            values.Add("Peak", new LocalValue<string>("Peak"));

            // A list of one value has no row 1.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ViewValueWrapperColumn("Text", new LocalValue<string>("Only")).CreateCell(1));
            var missing = new ViewValueWrapperColumn("Text", values, "Peak", "Sample").CreateCell(1);

            // The cell itself is made; only its content is null when the key is missing from the
            // collection.
            Assert.Null(ContentOf(missing));
        }
    }
}
