// Stand-in for the framework's sequence helpers.
using System.Collections.Generic;
using System.Linq;

namespace Keysight.XFramework.Common
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> WhereNonNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.Where(x => x != null);
        }
    }
}
