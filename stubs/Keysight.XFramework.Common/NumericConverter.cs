// Stand-in for the framework's numeric converter: the number followed by the base unit of its unit set;
// text with an SI-prefixed unit ("1.5 kHz") is scaled back to the base unit.
using System;
using System.Globalization;

namespace Keysight.XFramework.Common
{
    public class NumericConverter : ValueConverter
    {
        public NumericConverter(Units units)
        {
            Units = units;
        }

        public Units Units { get; private set; }

        public string ConvertToString(object value, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
        {
            var text = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("G", culture.ToCultureInfo());
            var unit = Unit.BaseOf(Units);
            return unit.Length > 0 ? text + " " + unit : text;
        }

        public object ConvertFromString(string value, Type type, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
        {
            double number;
            string unit;
            if (!NumericParser.Parse(value, culture, out number, out unit))
                throw new FormatException("Not a number: " + value);
            return Convert.ChangeType(number * Unit.MultiplierOf(unit, Unit.BaseOf(Units)), type, CultureInfo.InvariantCulture);
        }
    }
}
