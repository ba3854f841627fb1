// Stand-in for the instrument's enum parameter: the value is one of its members.
using System;

namespace Keysight.SA.Data
{
    public interface IEnumParameter : IParameter
    {
        EnumMembers Members { get; }

        object DefaultValue { get; set; }

        EnumMemberInfo GetEnumMemberInfo(Enum enumValue);
    }
}
