// Stand-in for the instrument's whole-number parameter: a value is rounded to a whole number.
using System;

namespace Keysight.SA.Data
{
    public class IntParameter : NumericParameter
    {
        public IntParameter(string key = null, double value = 0)
            : base(key, value)
        {
        }

        protected override object Coerce(object value)
        {
            return Math.Round((double)base.Coerce(value));
        }
    }
}
