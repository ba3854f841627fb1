// Stand-in for the instrument's text parameter.
namespace Keysight.SA.Data
{
    public class StringParameter : Parameter, IStringParameter
    {
        public StringParameter(string key = null, string value = "")
            : base(key, value)
        {
        }

        public new string Value
        {
            get { return (string)base.Value; }
            set { base.Value = value; }
        }

        protected override object Coerce(object value)
        {
            return value != null ? value.ToString() : null;
        }
    }
}
