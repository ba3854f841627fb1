// Stand-in for the framework's default converter: the value's own text form, parsed back to the requested type.
using System;

namespace Keysight.XFramework.Common
{
    public class DefaultConverter : ValueConverter
    {
        public static readonly ValueConverter Default = new DefaultConverter();

        public string ConvertToString(object value, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
        {
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, culture.ToCultureInfo()) : Convert.ToString(value) ?? string.Empty;
        }

        public object ConvertFromString(string value, Type type, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
        {
            if (type == typeof(string) || type == typeof(object))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            return Convert.ChangeType(value, type, culture.ToCultureInfo());
        }
    }
}
