// Stand-in for the instrument's parameter: keeps its value in memory and raises ValueChanged, then
// AfterValueChanged, when the value changes, and EnabledChanged when it is enabled or disabled.
using System;
using System.Globalization;

namespace Keysight.SA.Data
{
    public class Parameter : IParameter
    {
        private object _value;
        private bool _enabled = true;

        public Parameter(string key = null, object value = null)
        {
            Key = key;
            _value = value;
            SaveRecallType = SaveRecallType.State;
        }

        public string Key { get; set; }

        public object Value
        {
            get { return _value; }
            set
            {
                var newValue = Coerce(value);
                if (Equals(_value, newValue))
                    return;
                _value = newValue;
                ValueChanged?.Invoke(this, EventArgs.Empty);
                AfterValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string FormattedValue
        {
            get { return Format(_value); }
            set { Value = Parse(value); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string DisabledErrorMessage { get; set; }

        public SaveRecallType SaveRecallType { get; set; }

        public event EventHandler ValueChanged;
        public event EventHandler AfterValueChanged;
        public event EventHandler EnabledChanged;

        /// <summary>Turns a value to store into the parameter's own type and range.</summary>
        protected virtual object Coerce(object value)
        {
            return value;
        }

        protected virtual string Format(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        protected virtual object Parse(string text)
        {
            return text;
        }

        public override string ToString()
        {
            return Key + "=" + FormattedValue;
        }
    }
}
