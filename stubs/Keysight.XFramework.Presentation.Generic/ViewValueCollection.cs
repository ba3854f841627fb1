// Stand-in for the framework's view value collection: values by name, in the order they were added;
// adding under a name that exists replaces the value. A view data's collection detaches its values with it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation.Generic
{
    public class ViewValueCollection : IViewValueCollection
    {
        private readonly List<string> _keys = new List<string>();
        private readonly Dictionary<string, IViewValue> _values = new Dictionary<string, IViewValue>();

        public ViewValueCollection()
        {
        }

        /// <summary>The collection of a view data; its owner and service context serve the views only.</summary>
        public ViewValueCollection(IViewData owner, ServiceContext serviceContext)
        {
        }

        public IViewValue this[string key]
        {
            get
            {
                IViewValue value;
                return key != null && _values.TryGetValue(key, out value) ? value : null;
            }
        }

        public IEnumerable<string> Keys
        {
            get { return _keys.ToList(); }
        }

        public bool ContainsKey(string key)
        {
            return key != null && _values.ContainsKey(key);
        }

        public void Add(IViewValue value)
        {
            Add(value.Name, value);
        }

        public void Add(string key, IViewValue value)
        {
            if (!_values.ContainsKey(key))
                _keys.Add(key);
            _values[key] = value;
        }

        /// <summary>Detaches every value (their parameters' events are released).</summary>
        public void Detach()
        {
            foreach (var value in this.OfType<IViewValueLifecycleNotifications>())
                value.Detach();
        }

        public IEnumerator<IViewValue> GetEnumerator()
        {
            return _keys.Select(k => _values[k]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
