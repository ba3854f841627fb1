// Stand-in for the framework's named view values of a view model or view data.
using System.Collections.Generic;

namespace Keysight.XFramework.Common
{
    public interface IViewValueCollection : IEnumerable<IViewValue>
    {
        /// <summary>The value under the key, or null.</summary>
        IViewValue this[string key] { get; }

        IEnumerable<string> Keys { get; }

        bool ContainsKey(string key);
    }
}
