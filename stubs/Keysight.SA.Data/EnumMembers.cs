// Stand-in for the instrument's member list of an enum parameter: in order, keyed by the enum value;
// it enumerates DictionaryEntry items whose Value is the EnumMemberInfo.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Keysight.SA.Data
{
    public class EnumMembers : IEnumerable
    {
        private readonly OrderedDictionary _members = new OrderedDictionary();

        public EnumMemberInfo this[object enumValue]
        {
            get { return enumValue != null ? (EnumMemberInfo)_members[enumValue] : null; }
        }

        public EnumMemberInfo AddMember(object enumValue, bool enabled = true)
        {
            var info = new EnumMemberInfo(enumValue, enabled);
            _members[enumValue] = info;
            return info;
        }

        public IEnumerable<EnumMemberInfo> GetEnumMemberInfo()
        {
            return _members.Values.Cast<EnumMemberInfo>().ToList();
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            return _members.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
