/*
 * Keeps an editable list of choices for a local value of type T and raises a metadata change
 * whenever that list is edited. The nested EnumValues collection holds EnumMemberInfo entries and
 * calls the callback it was given after each of its mutating methods. The outer class passes
 * OnMetadataChanged as that callback and exposes the same collection both publicly and as
 * IEnumViewValue.Values. When T is an enum, the list is filled from its members at construction;
 * otherwise it starts empty and callers fill it.
 */
namespace Xsa.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Keysight.XFramework.Common;
    using Keysight.XFramework.Presentation;

    public class LocalEnumValueEx<T> : LocalValueEx<T>, IEnumViewValue
    {
        private EnumValues _values;

        public LocalEnumValueEx(string name)
            : base(name)
        {
            // The collection must exist before AutoLoadValues runs, because each Add invokes the
            // callback. An enum with three members therefore raises three metadata changes during
            // construction.
            _values = new EnumValues(OnMetadataChanged);
            if (typeof(T).IsEnum)
                AutoLoadValues();
        }

        IEnumerable<EnumMemberInfo> IEnumViewValue.Values
        {
            get { return _values; }
        }

        public EnumValues Values
        {
            get { return _values; }
        }

        private void AutoLoadValues()
        {
            foreach (object item in Enum.GetValues(typeof(T)))
            {
                _values.Add(new EnumMemberInfo(item, true, true, ""));
            }
        }

        public class EnumValues : IReadOnlyList<EnumMemberInfo>
        {
            private Action _changedCallback;
            private List<EnumMemberInfo> _items;

            public EnumValues(Action changedCallback)
            {
                _items = new List<EnumMemberInfo>();
                _changedCallback = changedCallback;
            }

            /// <summary>
            /// Each mutating method below invokes the callback once, after the list has changed. A
            /// batch passed to AddRange or UpdateRange notifies once, while a loop of Add calls
            /// notifies once per item.
            /// </summary>
            public void Add(EnumMemberInfo item)
            {
                _items.Add(item);
                _changedCallback.Invoke();
            }

            public void AddRange(IEnumerable<EnumMemberInfo> allResults)
            {
                _items.AddRange(allResults);
                _changedCallback.Invoke();
            }

            public void AddRange(IEnumerable<string> allResults)
            {
                _items.AddRange(allResults.Select((i) => { return new EnumMemberInfo(i, true, true, ""); }));
                _changedCallback.Invoke();
            }

            /// <summary>
            /// Replaces the whole list with a single notification, where Clear followed by AddRange
            /// would notify twice.
            /// </summary>
            public void UpdateRange(IEnumerable<string> allResults)
            {
                _items.Clear();
                _items.AddRange(allResults.Select((i) => { return new EnumMemberInfo(i, true, true, ""); }));
                _changedCallback.Invoke();
            }

            public void Clear()
            {
                _items.Clear();
                _changedCallback.Invoke();
            }

            public void Remove(EnumMemberInfo item)
            {
                _items.Remove(item);
                _changedCallback.Invoke();
            }

            public void Remove(string item)
            {
                // Matches on the string form of each entry's Value and removes the first match.
                // When nothing matches, First throws InvalidOperationException and the callback is
                // never reached.
                _items.Remove(_items.First((i) => { return i.Value.ToString() == item; }));
                _changedCallback.Invoke();
            }

            public void RemoveAt(int index)
            {
                _items.RemoveAt(index);
                _changedCallback.Invoke();
            }

            public void RemoveRange(int index, int count)
            {
                _items.RemoveRange(index, count);
                _changedCallback.Invoke();
            }

            public int Count
            {
                get { return _items.Count; }
            }

            public EnumMemberInfo this[int index]
            {
                get { return _items[index]; }
            }
            
            /// <summary>
            /// Finds the first entry whose Value equals the given T by object.Equals, so entries
            /// added as strings are found only when T is string. Throws InvalidOperationException
            /// when no entry matches.
            /// </summary>
            public EnumMemberInfo this[T enumValue]
            {
                get
                {
                    return _items.First((item)=>
                    {
                        return object.Equals(item.Value, enumValue);
                    });
                }
            }
            
            public System.Collections.Generic.IEnumerator<EnumMemberInfo> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _items.GetEnumerator();
            }
        }
    }
}
