// Stand-in for the instrument's list parameter: the value is a ListValue, compared element by element;
// its text form is the elements joined by commas.
using System;
using System.Globalization;
using System.Linq;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public class ListParameter : Parameter, IListParameter
    {
        public ListParameter(string key = null, ListValue value = null, object elementType = null)
            : base(key, value ?? new ListValue(new object[0]))
        {
            ElementType = elementType;
        }

        public new ListValue Value
        {
            get { return (ListValue)base.Value; }
            set { base.Value = value; }
        }

        public object ElementType { get; set; }

        protected override object Coerce(object value)
        {
            var array = value as Array;
            return array != null ? new ListValue(array) : (ListValue)value;
        }

        protected override string Format(object value)
        {
            var list = (ListValue)value;
            return string.Join(",", list.ToArray().Cast<object>().Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)));
        }

        protected override object Parse(string text)
        {
            return new ColumnData<string>(string.IsNullOrEmpty(text) ? new string[0] : text.Split(','));
        }
    }
}
