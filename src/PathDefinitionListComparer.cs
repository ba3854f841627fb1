/*
 * Treats two shortcut collections as equal when they hold the same shortcuts the same number of
 * times, in any order. Each shortcut is reduced to the single-shortcut comparer's hash string.
 * Equality counts those strings, and the collection hash string joins them after sorting, so order
 * does not change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Keysight.XFramework.Presentation;


namespace Xsa.Presentation
{
    public class PathDefinitionListComparer : IEqualityWithHashStringComparer<FileBrowserShortcutCollection>
    {
        public bool Equals(FileBrowserShortcutCollection x, FileBrowserShortcutCollection y)
        {
            if ((x == null) && (y == null))
            {
                return true;
            }
            if (x == null)
            {
                return false;
            }
            if (y == null)
            {
                return false;
            }
            if (x.Count != y.Count)
            {
                return false;
            }
            // Tally each hash string in x, and y must then use up every tally. Since the counts
            // are already known to match, a y item missing from x or beyond x's tally returns
            // false. For example, x = [A, A, B] and y = [A, B, B] fails on the second B.
            Dictionary<string, int> itemCount = new Dictionary<string, int>();
            foreach (FileBrowserShortcut pathDef in x)
            {
                string hashString = _pathDefinitionComparer.GetHashString(pathDef);
                itemCount[hashString] = itemCount.TryGetValue(hashString, out int count) ? count + 1 : 1;
            }
            foreach (FileBrowserShortcut pathDef in y)
            {
                string hashString = _pathDefinitionComparer.GetHashString(pathDef);
                if (!itemCount.ContainsKey(hashString))
                {
                    return false;
                }
                if (itemCount[hashString] == 0)
                {
                    return false;
                }
                itemCount[hashString]--;
            }
            return true;
        }

        public int GetHashCode(FileBrowserShortcutCollection obj)
        {
            return this.GetHashString(obj).GetHashCode();
        }

        public string GetHashString(FileBrowserShortcutCollection obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            StringBuilder strb = new StringBuilder();
            strb.Append(obj.Count);
            strb.Append('|');
            int i = 0;
            // Ordinal sorting makes the string independent of item order, and the leading count
            // and index prefixes keep items apart.
            foreach (string pathDefHash in obj.Select(_pathDefinitionComparer.GetHashString).OrderBy(h => h, StringComparer.Ordinal))
            {
                strb.AppendFormat("{0}:", i);
                strb.Append(pathDefHash);
                strb.Append('|');
                i++;
            }
            return strb.ToString();
        }
        #region Private Fields
        PathDefinitionComparer _pathDefinitionComparer = new PathDefinitionComparer();
        #endregion
    }
}
