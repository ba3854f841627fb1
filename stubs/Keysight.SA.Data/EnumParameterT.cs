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

        /// <summary>A parameter of the view layer; its value is part of the state only when inState.</summary>
        public EnumParameter(bool inState)
            : base(typeof(T))
        {
            if (!inState)
                SaveRecallType = SaveRecallType.None;
        }

        public new T Value
        {
            get { return (T)base.Value; }
            set { base.Value = value; }
        }

        public new T DefaultValue
        {
            get { return (T)base.DefaultValue; }
            set { base.DefaultValue = value; }
        }
    }
}
