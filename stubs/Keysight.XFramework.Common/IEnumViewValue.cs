// Stand-in for the framework's choice view value: its members with their enabled state.
using System.Collections.Generic;

namespace Keysight.XFramework.Common
{
    public interface IEnumViewValue : IViewValue
    {
        IEnumerable<EnumMemberInfo> Values { get; }
    }
}
