// Stand-in for the instrument's whole-number parameter: a numeric parameter whose value is rounded to a
// whole number; seen as an IIntParameter (a selection number) it reads and writes ints inside its limits.
using System;

namespace Keysight.SA.Data
{
    public class IntParameter : NumericParameter, IIntParameter
    {
        public IntParameter(string key = null, int value = 0)
            : base(key, value)
        {
            DefaultValue = value;
        }

        int IIntParameter.Value
        {
            get { return Convert.ToInt32(Value); }
            set { Value = value; }
        }

        public int DefaultValue { get; set; }

        int IIntParameter.MinValue
        {
            get { return (int)Math.Max(MinValue, int.MinValue); }
            set { MinValue = value; }
        }

        int IIntParameter.MaxValue
        {
            get { return (int)Math.Min(MaxValue, int.MaxValue); }
            set { MaxValue = value; }
        }

        protected override object Coerce(object value)
        {
            return Math.Round((double)base.Coerce(value));
        }
    }
}
