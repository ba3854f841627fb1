/*
 * Converts a shortcut collection to and from a versioned text form: a version number, a bar, then
 * one line per shortcut with the encoded name and path separated by a tab. Decoding reads the
 * version prefix and parses only version 1. Any other version is logged as a warning and yields an
 * empty collection. Null entries are written as a marker line and restored as null.
 */
using System;
using System.Diagnostics;
using System.Text;
using Keysight.XFramework.Presentation;

using Agilent.SA.SystemInternal;


namespace Xsa.Presentation
{
    public static class PathDefinitionStringSerializer
    {
        private const char VersionSeparator = '|';

        private const char V1PathSeparator = '\n';
        private const char V1FieldSeparator = '\t';
        private const string V1NullPathValue = "<null path>";
        private const string V1NullFieldValue = "<null>";
        private const string V1EmptyFieldValue = "<empty>";
        private const string V1FieldQuote = "'";

        /// <summary>
        /// A null collection gives an empty string, which Deserialize turns back into null.
        /// </summary>
        public static string Serialize(FileBrowserShortcutCollection pathDefs)
        {
            if (pathDefs == null)
            {
                return string.Empty;
            }
            StringBuilder strb = new StringBuilder();
            strb.Append(1);
            strb.Append(VersionSeparator);
            bool first = true;
            foreach (FileBrowserShortcut pathDef in pathDefs)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    // Separators go only between entries, so an empty collection serializes to
                    // just "1|".
                    strb.Append(V1PathSeparator);
                }
                if (pathDef == null)
                {
                    strb.Append(V1NullPathValue);
                    continue;
                }
                strb.Append(EncodeFieldStringV1(pathDef.Name));
                strb.Append(V1FieldSeparator);
                strb.Append(EncodeFieldStringV1(pathDef.Path));
            }
            return strb.ToString();
        }

        public static FileBrowserShortcutCollection Deserialize(string encodedPathDefs)
        {
            // Null or empty input gives null, while a version prefix with no entries, such as
            // "1|", gives an empty collection.
            if (string.IsNullOrEmpty(encodedPathDefs))
            {
                return null;
            }
            FileBrowserShortcutCollection pathDefs = new FileBrowserShortcutCollection();
            string justPathDefs;
            int serializationVersion = GetVersion(encodedPathDefs, out justPathDefs);
            if (serializationVersion == 1)
            {
                if (!string.IsNullOrEmpty(justPathDefs))
                {
                    DeserializeV1(justPathDefs, pathDefs);
                }
            }
            else
            {
                string msg = string.Format("Unknown serialization version {0}. Could not extract FileBrowserShortcutCollection from: {1}{2}", serializationVersion, Environment.NewLine, justPathDefs);
                MessageLogger.Instance.PublishData(msg, EventLogEntryType.Warning);
            }
            return pathDefs;
        }

        private static int GetVersion(string encodedPathDefs, out string justPathDefs)
        {
            int version;
            justPathDefs = encodedPathDefs;
            // A missing separator or one at index 0 means no version, returned as 0, and the whole
            // input is kept for the warning message. A non-numeric prefix also gives 0. For
            // example, "1|x" gives version 1 and remainder "x".
            int verSeparator = encodedPathDefs.IndexOf(VersionSeparator);
            if (verSeparator < 1)
            {
                return 0;
            }
            string verString = encodedPathDefs.Substring(0, verSeparator);
            justPathDefs = encodedPathDefs.Substring(verSeparator + 1);
            version = 0;
            if (!int.TryParse(verString, out version))
            {
                return 0;
            }
            return version;
        }

        private static void DeserializeV1(string encodedPathDefs, FileBrowserShortcutCollection pathDefs)
        {
            if (string.IsNullOrEmpty(encodedPathDefs))
            {
                return;
            }
            string[] paths = encodedPathDefs.Split(V1PathSeparator);
            foreach (string path in paths)
            {
                // Empty lines are skipped, lines with fewer than two tab-separated fields are
                // dropped silently, and any fields beyond the second are ignored.
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }
                if (path == V1NullPathValue)
                {
                    pathDefs.Add(null);
                    continue;
                }
                string[] fields = path.Split(V1FieldSeparator);
                if (fields.Length < 2)
                {
                    continue;
                }
                FileBrowserShortcut pathDef = null;
                // Field 0 holds the encoded name and field 1 the path, as Serialize writes them;
                // they are passed here as field 1 then field 0.
                pathDef = FileBrowserShortcut.CreateUserShortcut(DecodeFieldStringV1(fields[1]), DecodeFieldStringV1(fields[0]));
                pathDefs.Add(pathDef);
            }
        }

        private static string EncodeFieldStringV1(string value)
        {
            if (value == null)
            {
                return V1NullFieldValue;
            }
            if (value == string.Empty)
            {
                return V1EmptyFieldValue;
            }
            return V1FieldQuote + value + V1FieldQuote;
        }

        /// <summary>
        /// An empty field decodes to null rather than empty, and only the empty tag yields an empty
        /// string. A quoted value loses one quote at each end, so 'abc' becomes abc, while an
        /// unquoted value is returned as is.
        /// </summary>
        private static string DecodeFieldStringV1(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            if (value == V1NullFieldValue)
            {
                return null;
            }
            if (value == V1EmptyFieldValue)
            {
                return string.Empty;
            }
            if (value.StartsWith(V1FieldQuote) && value.EndsWith(V1FieldQuote))
            {
                value = value.Substring(V1FieldQuote.Length, value.Length - 2 * (V1FieldQuote.Length));
            }
            return value;
        }
    }
}
