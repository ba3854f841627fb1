// Stand-in for the framework's on/off converter: false and true labels (and notes, shown for the extended text).
using System;

namespace Keysight.XFramework.Common
{
    public class BoolConverter : ValueConverter
    {
        public BoolConverter()
            : this(null, null)
        {
        }

        public BoolConverter(string falseLabel, string trueLabel)
            : this(falseLabel, trueLabel, null, null)
        {
        }

        public BoolConverter(string falseLabel, string trueLabel, string falseNote, string trueNote)
        {
            FalseLabel = string.IsNullOrEmpty(falseLabel) ? bool.FalseString : falseLabel;
            TrueLabel = string.IsNullOrEmpty(trueLabel) ? bool.TrueString : trueLabel;
            FalseNote = falseNote;
            TrueNote = trueNote;
        }

        public string FalseLabel { get; private set; }
        public string TrueLabel { get; private set; }
        public string FalseNote { get; private set; }
        public string TrueNote { get; private set; }

        public string ConvertToString(object value, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
        {
            var on = Convert.ToBoolean(value);
            if (parameter is ValueConverterFormatFlag && (ValueConverterFormatFlag)parameter == ValueConverterFormatFlag.Extended)
                return (on ? TrueNote : FalseNote) ?? string.Empty;
            return on ? TrueLabel : FalseLabel;
        }

        public object ConvertFromString(string value, Type type, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
        {
            if (string.Equals(value, TrueLabel, StringComparison.CurrentCultureIgnoreCase))
                return true;
            if (string.Equals(value, FalseLabel, StringComparison.CurrentCultureIgnoreCase))
                return false;
            return bool.Parse(value);
        }
    }
}
