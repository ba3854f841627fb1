// Stand-in for the framework's typed conversion helper, and the culture of a conversion.
using System.Globalization;

namespace Keysight.XFramework.Common
{
    public static class ValueConverterExtensions
    {
        public static T ConvertFromString<T>(this ValueConverter converter, string value, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
        {
            return (T)converter.ConvertFromString(value, typeof(T), culture, parameter);
        }

        public static CultureInfo ToCultureInfo(this ValueConverterCulture culture)
        {
            return culture == ValueConverterCulture.InvariantCulture ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
        }
    }
}
