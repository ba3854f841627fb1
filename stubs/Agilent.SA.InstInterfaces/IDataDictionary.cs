// Stand-in for the instrument's data dictionary: the parameters, arrays and actions of a measurement or of the system, by key.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public interface IDataDictionary
    {
        /// <summary>The item under the key; a missing key throws KeyNotFoundException.</summary>
        object this[string key] { get; }

        IEnumerable<string> Keys { get; }

        bool Contains(string key);

        /// <summary>The item under the key, or null when the key is missing or the item is of another kind.</summary>
        T SafeGet<T>(string key) where T : class;
    }
}
