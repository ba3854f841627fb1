// Stand-in for the framework's number parser: a number followed by optional unit text ("30 GHz", "-10dBm").
using System.Globalization;
using System.Text.RegularExpressions;

namespace Keysight.XFramework.Common
{
    public static class NumericParser
    {
        public static bool Parse(string text, ValueConverterCulture culture, out double value, out string unit)
        {
            value = 0;
            unit = string.Empty;
            var info = culture.ToCultureInfo();
            var separator = Regex.Escape(info.NumberFormat.NumberDecimalSeparator);
            var match = Regex.Match(text ?? string.Empty,
                @"^\s*([+-]?(\d+(" + separator + @"\d*)?|" + separator + @"\d+)([eE][+-]?\d+)?)\s*(.*?)\s*$");
            if (!match.Success || !double.TryParse(match.Groups[1].Value, NumberStyles.Float, info, out value))
                return false;
            unit = match.Groups[5].Value;
            return true;
        }
    }
}
