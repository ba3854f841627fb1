// Stand-in for the instrument's list value: an immutable copy of an array, compared element by element.
using System;
using System.Linq;

namespace Keysight.Ccl.Api.UI
{
    public class ListValue : IEquatable<ListValue>
    {
        private readonly Array _items;

        public ListValue(Array items)
        {
            _items = (Array)items.Clone();
        }

        public int Length
        {
            get { return _items.Length; }
        }

        public object this[int index]
        {
            get { return _items.GetValue(index); }
        }

        /// <summary>A copy of the elements, typed as the array that the list was made from.</summary>
        public Array ToArray()
        {
            return (Array)_items.Clone();
        }

        public bool Equals(ListValue other)
        {
            return other != null && GetType() == other.GetType()
                && _items.Cast<object>().SequenceEqual(other._items.Cast<object>());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ListValue);
        }

        public override int GetHashCode()
        {
            return _items.Length;
        }
    }
}
