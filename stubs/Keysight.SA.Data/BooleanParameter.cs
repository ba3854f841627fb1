// Stand-in for the instrument's on/off parameter: its text form is "On"/"Off"; it parses on/off, 1/0 and true/false.
using System;

namespace Keysight.SA.Data
{
    public class BooleanParameter : Parameter, IBooleanParameter
    {
        public BooleanParameter(string key = null, bool value = false)
            : base(key, value)
        {
        }

        public new bool Value
        {
            get { return (bool)base.Value; }
            set { base.Value = value; }
        }

        protected override object Coerce(object value)
        {
            return Convert.ToBoolean(value);
        }

        protected override string Format(object value)
        {
            return (bool)value ? "On" : "Off";
        }

        protected override object Parse(string text)
        {
            switch ((text ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "on": case "1": case "true": return true;
                case "off": case "0": case "false": return false;
                default: throw new FormatException("Not an on/off value: " + text);
            }
        }
    }
}
