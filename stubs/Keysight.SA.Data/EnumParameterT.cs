// Stand-in for the instrument's typed enum parameter.
namespace Keysight.SA.Data
{
    public class EnumParameter<T> : EnumParameter, IEnumParameter<T>
        where T : struct
    {
        public EnumParameter(string key = null)
            : base(typeof(T), key)
        {
        }

        public new T Value
        {
            get { return (T)base.Value; }
            set { base.Value = value; }
        }
    }
}
