// Stand-in for the instrument's typed reads of a data dictionary.
using Keysight.SA.Data;

namespace Agilent.SA.InstInterfaces
{
    public static class DataDictionaryExtensions
    {
        /// <summary>The value under the key (the item itself, or a parameter's value), or default(T).</summary>
        public static T SafeGetValue<T>(this IDataDictionary data, string key) where T : struct
        {
            var item = data.SafeGet<object>(key);
            var param = item as IParameter;
            var value = param != null ? param.Value : item;
            return value is T ? (T)value : default(T);
        }
    }
}
