/*
 * Holds per-key settings for presenting values: excluded keys, key remapping, labels, enum types
 * and entries, read-only and visible flags, callbacks, units, view models and other items, each in
 * its own string-keyed collection. The collections are created with the object and can have their
 * contents changed but cannot be replaced. Clone returns a copy with new collections, in which the
 * enum entry lists and label dictionaries are copied one level deeper while the stored values
 * themselves are shared.
 */
using System;
using System.Collections.Generic;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// Information about value types and take-out data
    /// </summary>
    public class ValuesInfo
    {
        /// <summary>
        /// One instance serves every reader of Empty; Clone gives a separate instance to change.
        /// </summary>
        static readonly ValuesInfo _emptyInfo = new ValuesInfo();

        public ValuesInfo()
        {
            // Most collections are kept sorted by key, while the enum lists, enum label
            // dictionaries and view models use unsorted dictionaries.
            ExcludeKeys = new SortedSet<string>();
            KeyMap = new SortedList<string, string>();
            LabelFuncs = new SortedList<string, Func<string>>();
            EnumTypes = new SortedList<string, Type>();
            EnumTypeLists = new Dictionary<string, List<object>>();
            EnumTypeDictionary = new Dictionary<string, Dictionary<object, LabelProvider>>();
            ReadOnlyState = new SortedList<string, bool>();
            VisibleState = new SortedList<string, bool>();
            Callbacks = new SortedList<string, Delegate>();
            MiscItems = new SortedList<string, object>();
            Units = new SortedList<string, Units>();
            ViewModels = new Dictionary<string, IViewModel>();
        }

        /// <summary>
        /// Used by Clone; copies each collection into a new one, so adding or removing keys on the
        /// copy leaves the source unchanged.
        /// </summary>
        ValuesInfo(ValuesInfo info)
        {
            ExcludeKeys = new SortedSet<string>(info.ExcludeKeys);
            KeyMap = new SortedList<string, string>(info.KeyMap);
            LabelFuncs = new SortedList<string, Func<string>>(info.LabelFuncs);
            EnumTypes = new SortedList<string, Type>(info.EnumTypes);
            EnumTypeLists = new Dictionary<string, List<object>>();
            // Enum lists and label dictionaries are copied per key so their contents can be edited
            // on their own; delegates, types, view models and other objects remain the same
            // instances.
            foreach (var kv in info.EnumTypeLists)
            {
                EnumTypeLists.Add(kv.Key, new List<object>(kv.Value));
            }
            EnumTypeDictionary = new Dictionary<string, Dictionary<object, LabelProvider>>();
            foreach (var kv in info.EnumTypeDictionary)
            {
                EnumTypeDictionary.Add(kv.Key, new Dictionary<object, LabelProvider>(kv.Value));
            }
            ReadOnlyState = new SortedList<string, bool>(info.ReadOnlyState);
            VisibleState = new SortedList<string, bool>(info.VisibleState);
            Callbacks = new SortedList<string, Delegate>(info.Callbacks);
            MiscItems = new SortedList<string, object>(info.MiscItems);
            Units = new SortedList<string, Units>(info.Units);
            ViewModels = new Dictionary<string, IViewModel>(info.ViewModels);
        }

        #region Public properties

        /// <summary>
        /// Private setters keep each collection the one made at construction; callers change the
        /// contents, not the reference.
        /// </summary>
        public ISet<string> ExcludeKeys { get; private set; }

        public IDictionary<string, string> KeyMap { get; private set; }

        public IDictionary<string, Func<string>> LabelFuncs { get; private set; }

        public IDictionary<string, bool> ReadOnlyState { get; private set; }

        public IDictionary<string, bool> VisibleState { get; private set; }

        public IDictionary<string, Type> EnumTypes { get; private set; }

        public IDictionary<string, List<object>> EnumTypeLists { get; private set; }

        public IDictionary<string, Dictionary<object, LabelProvider>> EnumTypeDictionary { get; private set; }

        public IDictionary<string, Delegate> Callbacks { get; private set; }

        public IDictionary<string, object> MiscItems { get; private set; }

        public IDictionary<string, Units> Units { get; private set; }

        public IDictionary<string, IViewModel> ViewModels { get; private set; }

        #endregion // Public properties

        #region Methods

        public ValuesInfo Clone()
        {
            return new ValuesInfo(this);
        }

        #endregion // Methods

        #region Static properties

        public static ValuesInfo Empty
        {
            get { return _emptyInfo; }
        }

        #endregion // Static properties
    }
}
