// Stand-in for the instrument's data dictionary, filled in memory by the host (or a test).
using System.Collections;
using System.Collections.Generic;
using Keysight.SA.Data;

namespace Agilent.SA.InstInterfaces
{
    public class DataDictionary : IDataDictionary, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return _items[key]; }
            set { _items[key] = value; }
        }

        public IEnumerable<string> Keys
        {
            get { return _items.Keys; }
        }

        public void Add(string key, object item)
        {
            _items.Add(key, item);
        }

        /// <summary>Adds a parameter under its own key.</summary>
        public void Add(IParameter parameter)
        {
            _items.Add(parameter.Key, parameter);
        }

        public bool Remove(string key)
        {
            return _items.Remove(key);
        }

        public bool Contains(string key)
        {
            return key != null && _items.ContainsKey(key);
        }

        public T SafeGet<T>(string key) where T : class
        {
            object item;
            return key != null && _items.TryGetValue(key, out item) ? item as T : null;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
