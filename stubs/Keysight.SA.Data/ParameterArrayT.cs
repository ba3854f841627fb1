// Stand-in for the instrument's parameter array: holds its elements in memory; subscribing to its
// EnabledChanged subscribes to the elements'.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Keysight.SA.Data
{
    public class ParameterArray<TParam> : IParameterArray
        where TParam : class, IParameter
    {
        protected readonly List<TParam> _items;

        public ParameterArray(string key, IEnumerable<TParam> items)
        {
            Key = key;
            _items = items.ToList();
        }

        public string Key { get; private set; }

        public int Size
        {
            get { return _items.Count; }
        }

        public TParam this[int index]
        {
            get { return _items[index]; }
        }

        IParameter IParameterArray.this[int index]
        {
            get { return _items[index]; }
        }

        public event EventHandler EnabledChanged
        {
            add { _items.ForEach(p => p.EnabledChanged += value); }
            remove { _items.ForEach(p => p.EnabledChanged -= value); }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
