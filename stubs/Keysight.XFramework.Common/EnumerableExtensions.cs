// Stand-in for the framework's sequence helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Keysight.XFramework.Common
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source.ToList())
                action(item);
        }

        public static IEnumerable<T> WhereNonNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.Where(x => x != null);
        }
    }
}
