// Stand-in for the framework's local choice value: one of the members of T (an enum), kept by the
// view layer; OnChange is called with the new value when it changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class LocalEnumValue<T> : LocalValue<T>, IEnumViewValue
    {
        public LocalEnumValue(string name)
            : base(name)
        {
        }

        public T Default
        {
            set { Value = value; }
        }

        public Action<T> OnChange { get; set; }

        public IEnumerable<EnumMemberInfo> Values
        {
            get
            {
                return typeof(T).IsEnum
                    ? Enum.GetValues(typeof(T)).Cast<object>().Select(v => new EnumMemberInfo(v, true, true))
                    : Enumerable.Empty<EnumMemberInfo>();
            }
        }

        protected override void OnChanged()
        {
            base.OnChanged();
            OnChange?.Invoke(Value);
        }
    }
}
