// Stand-in for the instrument's whole-number parameter (a count, or a selection number: trace, register, correction):
// a value is rounded to a whole number held inside [MinValue, MaxValue]; its text form is the number.
using System;

namespace Keysight.SA.Data
{
    public class IntParameter : NumericParameter, IIntParameter
    {
        public IntParameter(string key = null, int value = 0)
            : base(key, value)
        {
            MinValue = int.MinValue;
            MaxValue = int.MaxValue;
            FormatString = "{0}";
            DefaultValue = value;
        }

        public int DefaultValue { get; set; }

        int IIntParameter.Value
        {
            get { return (int)Value; }
            set { Value = value; }
        }

        int IIntParameter.MinValue
        {
            get { return (int)MinValue; }
            set { MinValue = value; }
        }

        int IIntParameter.MaxValue
        {
            get { return (int)MaxValue; }
            set { MaxValue = value; }
        }

        protected override object Coerce(object value)
        {
            return (int)Math.Round((double)base.Coerce(value));
        }
    }
}
