/*
 * Extends an equality comparer with a method that gives an object's hash as a string.
 */
using System.Collections.Generic;

namespace Xsa.Presentation
{
    public interface IEqualityWithHashStringComparer<T> : IEqualityComparer<T>
    {
        string GetHashString(T obj);
    }
}
