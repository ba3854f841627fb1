// Stand-in for the instrument's enum parameter: starts at its first member; a value that is not a
// member, or a member that is disabled, is refused with a ConstraintException.
using System;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public class EnumParameter : Parameter, IEnumParameter
    {
        public EnumParameter(Type enumType, string key = null)
            : base(key)
        {
            EnumType = enumType;
            Members = new EnumMembers();
            foreach (var value in Enum.GetValues(enumType))
                Members.AddMember(value);
            foreach (var info in Members.GetEnumMemberInfo())
            {
                Value = info.EnumValue;
                break;
            }
            DefaultValue = Value;
        }

        /// <summary>The value a preset gives.</summary>
        public object DefaultValue { get; set; }

        public Type EnumType { get; private set; }

        public EnumMembers Members { get; private set; }

        public EnumMemberInfo GetEnumMemberInfo(Enum enumValue)
        {
            return Members[enumValue];
        }

        protected override object Coerce(object value)
        {
            var enumValue = value != null && !(value is string) ? Enum.ToObject(EnumType, value) : value;
            var info = Members[enumValue ?? string.Empty];
            if (info == null)
                throw new ConstraintException(string.Format("{0}: {1} is not a member", Key, value));
            if (!info.Enabled)
                throw new ConstraintException(info.DisabledErrorMessage ?? string.Format("{0}: {1} is disabled", Key, value));
            return enumValue;
        }

        protected override object Parse(string text)
        {
            return Enum.Parse(EnumType, text, true);
        }
    }
}
