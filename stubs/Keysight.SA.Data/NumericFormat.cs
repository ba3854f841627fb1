// Stand-in for the instrument's number formats: "I<n>" is engineering notation with n significant
// digits and an SI prefix ("26.5 G"), "A<n>" is fixed-point with n decimals ("-10.00000 "); other
// formats are the .NET ones, in the invariant culture.
using System;
using System.Globalization;

namespace Keysight.SA.Data
{
    internal class NumericFormat : IFormatProvider, ICustomFormatter
    {
        public static readonly NumericFormat Instance = new NumericFormat();

        private static readonly string[] Prefixes = { "f", "p", "n", "\u00B5", "m", "", "k", "M", "G", "T" };

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            int digits;
            if (arg is double && !string.IsNullOrEmpty(format) && format.Length > 1
                && int.TryParse(format.Substring(1), out digits))
            {
                var value = (double)arg;
                if (format[0] == 'I')
                    return Engineering(value, digits);
                if (format[0] == 'A')
                    return value.ToString("F" + digits, CultureInfo.InvariantCulture) + " ";
            }
            var formattable = arg as IFormattable;
            return formattable != null ? formattable.ToString(format, CultureInfo.InvariantCulture) : Convert.ToString(arg, CultureInfo.InvariantCulture);
        }

        private static string Engineering(double value, int digits)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
                return value.ToString(CultureInfo.InvariantCulture) + " ";
            var exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3) * 3;
            exponent = Math.Max(-15, Math.Min(12, exponent));
            var mantissa = value / Math.Pow(10, exponent);
            return mantissa.ToString("G" + digits, CultureInfo.InvariantCulture) + " " + Prefixes[exponent / 3 + 5];
        }
    }
}
