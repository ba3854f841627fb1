/*
 * Static helpers for presentation code: null-tolerant lookups into a ValuesInfo, shortcuts for
 * building view values, lifecycle handling of a ValueModifier held in a caller's field, adding
 * view values to a view model by key, and building cascading list nodes from enum values.
 * GetModifier and SetModifier keep a fixed order: a modifier is registered before it is attached
 * and detached before it is unregistered. Attach and detach happen only while the view value
 * IsAttached. The by-name helpers all funnel into AddValuesByName, where a null include list means
 * every key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Agilent.SA.InstInterfaces;
using Agilent.SA.Application.ResourceCatalog;
using Keysight.XFramework.Controls;
using Keysight.XFramework.Presentation;
using Keysight.XFramework.Common;
using Agilent.SA.Utils;

namespace Xsa.Presentation
{
    public static class ValueUtils
    {
        private static object _syncRoot = new Object();

        /// <summary>
        /// Returns null rather than throwing when no ValuesInfo is given, so callers such as
        /// GetAutoValue can pass the result straight on.
        /// </summary>
        public static IDictionary<string, string> KeyMap(ValuesInfo valuesInfo)
        {
            if (valuesInfo != null)
            {
                return valuesInfo.KeyMap;
            }

            return null;
        }

        /// <summary>
        /// Creates plain auto value that also takes care of info type associations.
        /// </summary>
        public static BooleanParamValue GetAutoValue(IDataDictionary data, string name, ValuesInfo valuesInfo = null)
        {
            // The key map is null when valuesInfo is omitted. The value gets the AutoMan label
            // type and the Auto label text.
            return new BooleanParamValue(data, name, KeyMap(valuesInfo)) {
                InitLabelType = BoolLabelType.AutoMan,
                LabelFunc = SoftpanelResources.Methods.Auto
            };
        }

        public static bool IsKeyVisible(string name, ValuesInfo info = null)
        {
            // Keys are visible by default: false is returned only when info exists, has an entry
            // for name, and that entry is false. For example, a null info or an unknown key yields
            // true.
            if (info == null || !info.VisibleState.ContainsKey(name) || info.VisibleState[name])
            {
                return true;
            }
            return false;
        }

        public static Func<string> GetLabelFunc(string name, ValuesInfo info = null)
        {
            // Returns null when info is null or has no label function for name.
            if (info != null)
            {
                if (info.LabelFuncs.ContainsKey(name))
                {
                    return info.LabelFuncs[name];
                }
            }
            return null;
        }

        public static IMultiUiInstigators ResolveInstigators(IEnumerable<object> items, IDataDictionary data, IDictionary<string, string> map, bool useSafeGet = true, bool includeMetaChanges = false)
        {
            // A new resolver is built on every call, and the two flags are passed to it unchanged.
            var resolver = new UiInstigatorResolver(data, map, useSafeGet, includeMetaChanges);
            return resolver.Resolve(items);
        }

        public static DependencyValue LocaleValue {
            get {
                // Builds a new DependencyValue on each get, bound to the system "Locale" entry.
                // The as cast leaves locale null if that entry is not an IStringParameter.
                var svc = InstrumentServiceProvider.GetService<ISystemDataService>();
                var locale = svc["Locale"] as Keysight.SA.Data.IStringParameter;

                // ChangedAction is an empty lambda, so a change triggers no action from this value
                // itself.
                return new DependencyValue(null, "Culture", locale) {
                    ChangedAction = () => {},
                };
            }
        }

        /// <summary>
        /// Returns a specified value, initializing with modifier if it's null.
        /// </summary>
        /// <typeparam name="TValue">Type of the object the field is defined in.</typeparam>
        /// <param name="modifier">Modifier instance that should be a non-null value. This is a ref parameter for performance.</param>
        public static ValueModifier<TValue> GetModifier<TValue>(this TValue viewValue, ref ValueModifier<TValue> modifier) where TValue : class, IViewValueLifecycleStatus, IUiDispatchService
        {
            // Captures the modifier made by the factory, if the factory runs, so the code below
            // can tell whether that modifier was the one stored.
            ValueModifier<TValue> newModifier = null;
            // EnsureInitialized runs the factory only while the field is null and stores the
            // result with a compare-exchange. Under concurrent calls the factory can run more than
            // once, but only one result is kept and returned.
            System.Threading.LazyInitializer.EnsureInitialized<ValueModifier<TValue>>(ref modifier, () => {
                newModifier = new ValueModifier<TValue>();
                newModifier.Register(viewValue);
                if (viewValue.IsAttached) {
                    newModifier.Attach(viewValue);
                }
                return newModifier;
            });

            // clean up if value was replaced (eg via value info modifier).
            if (newModifier != null && newModifier != modifier) {
                if (viewValue.IsAttached) {
                    newModifier.Detach();
                }
                newModifier.Unregister(viewValue);
            }

            return modifier;
        }

        /// <summary>
        /// Sets a value, assigning to the null field instead if it's passed as null.
        /// </summary>
        /// <typeparam name="TValue">Type of the object the field is defined in.</typeparam>
        /// <param name="modifier">Modifier instance that can be null. This is a ref parameter for performance.</param>
        public static void SetModifier<TValue>(this TValue viewValue, ref ValueModifier<TValue> modifier, ValueModifier<TValue> newModifier) where TValue : class, IViewValueLifecycleStatus, IUiDispatchService
        {
            var oldModifier = modifier;
            // The field is updated before the old modifier is torn down, so the new one is already
            // in the field while the old one is detached and unregistered.
            modifier = newModifier;

            if (oldModifier != null) {
                if (viewValue.IsAttached) {
                    oldModifier.Detach();
                }
                oldModifier.Unregister(viewValue);
            }

            // Passing null clears the field and registers nothing. Passing the instance already
            // stored detaches and unregisters it, then registers and attaches it again.
            if (modifier != null) {
                modifier.Register(viewValue);
                if (viewValue.IsAttached) {
                    modifier.Attach(viewValue);
                }
            }
        }

        public static IEnumerable<T> Append<T>(this IEnumerable<T> target, T item)
        {
            // Deferred: target is not read until the result is enumerated, and the item comes
            // after all its elements. A null target fails only at that point.
            foreach (T t in target) {
                yield return t;
            }
            yield return item;
        }

        public static void IncludeValuesByName(this ViewModelBase viewModel, IViewDataEx viewData, params string[] includeKeys)
        {
            // An empty params array reaches AddValuesByName as an empty include list and adds
            // nothing, not all values.
            viewModel.AddValuesByName(viewData, includeKeys: includeKeys);
        }

        public static void IncludeValuesByName(this ViewModelBase viewModel, IViewDataEx viewData, IList<string> includeKeys)
        {
            // Without this check, a null list would make AddValuesByName add every value. Here a
            // null or empty list adds nothing.
            if (includeKeys != null && includeKeys.Count > 0)
                viewModel.AddValuesByName(viewData, includeKeys: includeKeys);
        }

        public static void AddAllValuesExcept(this ViewModelBase viewModel, IViewDataEx viewData, params string[] excludeKeys)
        {
            // With no include list, every key of viewData.Values is taken except the excluded
            // ones, and an empty exclusion list adds them all.
            viewModel.AddValuesByName(viewData, excludeKeys);
        }

        public static void AddAllValuesExcept(this ViewModelBase viewModel, IViewDataEx viewData, IList<string> excludeKeys)
        {
            viewModel.AddValuesByName(viewData, excludeKeys);
        }

        public static void AddValuesByName(this ViewModelBase viewModel, IViewDataEx viewData, IList<string> excludeKeys = null, IList<string> includeKeys = null)
        {
            // default to all values if not specified
            var allKeys = includeKeys ?? viewData.Values.Keys;
            // Prepare temp value to optimize performance.
            // Note that above "includeKeys ?? viewData.Values.Keys" should not be assigned to IList<string> because it needs run-time conversion.
            IViewValue viewValue = null;
            // Contains is checked for each key, which is a linear search for a list, so the cost
            // grows with the size of both lists.
            foreach (var key in allKeys) {
                if (excludeKeys == null || !excludeKeys.Contains(key)) {
                    viewValue = viewData.Values[key];
                    // views can symbolicially overlap keys
                    if (viewValue != null) {
                        viewModel.AddValue(viewValue);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same list so that calls can be chained.
        /// </summary>
        public static XCascadingListNode AddEnumNodes(this XCascadingListNode list, params Enum[] enumValues)
        {
            foreach (var val in enumValues) {
                list.Add(GenOneCascadingListNode(val));
            }
            return list;
        }

        public static IEnumerable<XCascadingListNode> GenCascadingListNodes(params Enum[] enumValues)
        {
            // The cast selects the IReadOnlyList overload. Without it, the Enum[] argument would
            // bind to this params overload again and recurse.
            return GenCascadingListNodes((IReadOnlyList<Enum>)enumValues);
        }

        public static IEnumerable<XCascadingListNode> GenCascadingListNodes(IReadOnlyList<Enum> enumValues)
        {
            // Select is deferred, so nodes are created on each enumeration of the result, and a
            // second pass yields new node instances.
            return enumValues.Select(value => GenOneCascadingListNode(value));
        }

        public static XCascadingListNode GenOneCascadingListNode(Enum enumValue)
        {
            // The label is a lambda over the captured enum value, so GetGuiName runs when the node
            // asks for its text rather than when the node is created.
            return new XCascadingListNode(enumValue, () => enumValue.GetGuiName(), null);
        }
    }
}
