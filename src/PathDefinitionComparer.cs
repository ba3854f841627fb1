/*
 * Compares file browser shortcuts by name and path using ordinal string equality. It builds a hash
 * string from the same two fields so that equal shortcuts hash alike. The list comparer reuses
 * that string to count shortcuts.
 */
using System.Text;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public class PathDefinitionComparer : IEqualityWithHashStringComparer<FileBrowserShortcut>
    {
        public bool Equals(FileBrowserShortcut x, FileBrowserShortcut y)
        {
            // Two nulls compare equal, and a null shortcut hashes to the empty string.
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
            if (x.Name != y.Name)
            {
                return false;
            }
            if (x.Path != y.Path)
            {
                return false;
            }
            return true;
        }

        public int GetHashCode(FileBrowserShortcut obj)
        {
            return this.GetHashString(obj).GetHashCode();
        }

        public string GetHashString(FileBrowserShortcut obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            StringBuilder strb = new StringBuilder();
            strb.Append(this.GetFieldString(obj.Name));
            strb.Append('|');
            strb.Append(this.GetFieldString(obj.Path));
            return strb.ToString();
        }

        /// <summary>
        /// Null, empty and other text get distinct tags, so a null name and an empty name do not
        /// collide. For example, name "a" with a null path gives 'a'|&lt;null&gt;.
        /// </summary>
        private string GetFieldString(string value)
        {
            if (value == null)
            {
                return "<null>";
            }
            if (value == string.Empty)
            {
                return "<empty>";
            }
            return "'" + value + "'";
        }
    }
}
