// Stand-in for the instrument's integer parameter: the value is held inside [MinValue, MaxValue].
using System;
using System.Globalization;

namespace Keysight.SA.Data
{
    public class IntParameter : Parameter, IIntParameter
    {
        private int _min = int.MinValue;
        private int _max = int.MaxValue;

        public IntParameter()
            : this(null)
        {
        }

        public IntParameter(string key, int value = 0)
            : base(key, value)
        {
            DefaultValue = value;
        }

        public new int Value
        {
            get { return (int)base.Value; }
            set { base.Value = value; }
        }

        public int DefaultValue { get; set; }

        public int MinValue
        {
            get { return _min; }
            set { _min = value; Value = Value; }
        }

        public int MaxValue
        {
            get { return _max; }
            set { _max = value; Value = Value; }
        }

        protected override object Coerce(object value)
        {
            return Math.Min(Math.Max(Convert.ToInt32(value, CultureInfo.InvariantCulture), _min), _max);
        }

        protected override object Parse(string text)
        {
            return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
