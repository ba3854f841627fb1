using System.Collections.Generic;
using System.Text;
using Keysight.XFramework.Presentation;
using Xsa.Presentation;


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
            Dictionary<string, bool> itemCount = new Dictionary<string, bool>();
            foreach (FileBrowserShortcut pathDef in x)
            {
                itemCount.Add(_pathDefinitionComparer.GetHashString(pathDef), false);
            }
            foreach (FileBrowserShortcut pathDef in y)
            {
                string hashString = _pathDefinitionComparer.GetHashString(pathDef);
                if (!itemCount.ContainsKey(hashString))
                {
                    return false;
                }
                if (itemCount[hashString])
                {
                    return false;
                }
                itemCount[hashString] = true;
            }
            return true;
        }

        public int GetHashCode(FileBrowserShortcutCollection obj)
        {
            string hashString = this.GetHashString(obj);
            int hashCode = hashString.GetHashCode();
            return hashCode;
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
            foreach (FileBrowserShortcut pathDef in obj)
            {
                strb.AppendFormat("{0}:", i);
                strb.Append(_pathDefinitionComparer.GetHashString(pathDef));
                strb.Append('|');
                i++;
            }
            string hash = strb.ToString();
            return hash;
        }
        #region Private Fields
        PathDefinitionComparer _pathDefinitionComparer = new PathDefinitionComparer();
        #endregion
    }
}
