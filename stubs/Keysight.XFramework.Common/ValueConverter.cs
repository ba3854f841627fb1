// Stand-in for the framework's value converter: a value to its text and back.
using System;

namespace Keysight.XFramework.Common
{
    public interface ValueConverter
    {
        string ConvertToString(object value, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null);

        object ConvertFromString(string value, Type type, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null);
    }
}
