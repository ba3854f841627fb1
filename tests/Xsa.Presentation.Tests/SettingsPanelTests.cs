/*
 * Checks the shortcut text serializer and the two shortcut comparers, with no instrument services.
 * A list round-trips through the versioned text form with null entries, null names and empty names
 * kept apart. An unknown version yields an empty list and a logged warning. List equality ignores
 * order but counts duplicates. Comparing single shortcuts uses both name and path.
 */
using System.Linq;
using Agilent.SA.SystemInternal;
using Keysight.XFramework.Presentation;
using Xsa.Presentation;
using Xunit;

namespace Xsa.Presentation.Tests
{
    public class SettingsPanelTests
    {
        /// <summary>
        /// Builds a collection from name and path pairs; CreateUserShortcut takes the path first
        /// and the name second.
        /// </summary>
        private static FileBrowserShortcutCollection Shortcuts(params (string name, string path)[] items)
        {
            var list = new FileBrowserShortcutCollection();
            foreach (var (name, path) in items)
            {
                list.Add(FileBrowserShortcut.CreateUserShortcut(path, name));
            }
            return list;
        }

        [Fact]
        public void Shortcuts_round_trip_through_the_text_format()
        {
            // A normal, a null and an empty name, plus a null entry inserted at index 1, make four
            // entries that must all come back in place.
            var list = Shortcuts(("Data", "/home/u/data"), (null, "/tmp"), ("", "/e"));
            list.Insert(1, null);

            string text = PathDefinitionStringSerializer.Serialize(list);
            var back = PathDefinitionStringSerializer.Deserialize(text);

            // The text starts with version 1 and a bar.
            Assert.StartsWith("1|", text);
            Assert.Equal(4, back.Count);
            Assert.Null(back[1]);
            Assert.Equal(("Data", "/home/u/data"), (back[0].Name, back[0].Path));
            Assert.Null(back[2].Name);
            Assert.Equal(string.Empty, back[3].Name);
            Assert.True(new PathDefinitionListComparer().Equals(list, back));
        }

        [Fact]
        public void Unknown_version_gives_an_empty_list_and_a_warning()
        {
            int before = MessageLogger.Instance.Entries.Count;

            // Version 7 is unknown, so the fields after the bar are not read.
            var back = PathDefinitionStringSerializer.Deserialize("7|'a'\t'b'");

            Assert.Empty(back);
            lock (MessageLogger.Instance.Entries)
            {
                Assert.Contains(MessageLogger.Instance.Entries.Skip(before), e => e.Key.Contains("Unknown serialization version 7"));
            }
            // An empty string gives null rather than an empty list, and serializing null gives an
            // empty string.
            Assert.Null(PathDefinitionStringSerializer.Deserialize(""));
            Assert.Equal(string.Empty, PathDefinitionStringSerializer.Serialize(null));
        }

        [Fact]
        public void List_equality_ignores_order_and_counts_duplicates()
        {
            var comparer = new PathDefinitionListComparer();
            // a and reordered hold the same shortcuts with the same counts. other has the same
            // names but two B and one A, so the counts and not just membership must decide.
            var a = Shortcuts(("A", "/a"), ("B", "/b"), ("A", "/a"));
            var reordered = Shortcuts(("B", "/b"), ("A", "/a"), ("A", "/a"));
            var other = Shortcuts(("B", "/b"), ("B", "/b"), ("A", "/a"));

            Assert.True(comparer.Equals(a, reordered));
            Assert.Equal(comparer.GetHashCode(a), comparer.GetHashCode(reordered));
            Assert.False(comparer.Equals(a, other));
            // A shorter list made only of members of a also differs.
            Assert.False(comparer.Equals(a, Shortcuts(("A", "/a"))));
            // One null side is unequal, while two nulls are equal.
            Assert.False(comparer.Equals(a, null));
            Assert.True(comparer.Equals(null, null));
        }

        [Fact]
        public void Shortcut_comparer_compares_name_and_path()
        {
            var comparer = new PathDefinitionComparer();
            var a = FileBrowserShortcut.CreateUserShortcut("/a", "A");

            Assert.True(comparer.Equals(a, FileBrowserShortcut.CreateUserShortcut("/a", "A")));
            Assert.False(comparer.Equals(a, FileBrowserShortcut.CreateUserShortcut("/b", "A")));
            Assert.False(comparer.Equals(a, FileBrowserShortcut.CreateUserShortcut("/a", null)));
            // A null path and an empty path give different hash strings, so they are not merged.
            Assert.NotEqual(comparer.GetHashString(FileBrowserShortcut.CreateUserShortcut(null, "A")), comparer.GetHashString(FileBrowserShortcut.CreateUserShortcut("", "A")));
        }
    }
}
