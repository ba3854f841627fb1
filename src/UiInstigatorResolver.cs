/*
 * Turns a mixed set of items into one IMultiUiInstigators; the items can be data objects, view
 * values, UI instigators, lookup keys and nested collections of these. Resolve walks each item
 * through ResolveMany, which recurses into collections and looks strings up in Data through
 * ResolveKey. It sorts everything else into two groups created on first use: data objects go into
 * _params, and instigators go into _general, with view values first wrapped in
 * ViewValueEventAdapter. The groups are kept between calls, so a later Resolve also returns the
 * items from earlier calls.
 */
namespace Xsa.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Agilent.SA.InstInterfaces;
    using Keysight.SA.Data;
    using Keysight.XFramework.Common;

    public class UiInstigatorResolver
    {
        private ParamInstigators _params = null;
        private GeneralUiInstigators _general = null;

        public UiInstigatorResolver(IDataDictionary data, IDictionary<string, string> map, bool useSafeGet = true, bool includeMetaChanges = false)
        {
            Data = data;
            Map = map;
            UseSafeGet = useSafeGet;
            IncludeMetaChanges = includeMetaChanges;
        }

        public IDataDictionary Data { get; private set; }
        public IDictionary<string, string> Map { get; private set; }
        public bool UseSafeGet { get; private set; }
        public bool IncludeMetaChanges { get; private set; }

        public IMultiUiInstigators Resolve(IEnumerable<object> items)
        {
            foreach (object item in items)
            {
                ResolveMany(item);
            }

            // For example, one data object and one IUiInstigator make both groups non-null, so a
            // UiInstigatorList holding both is returned. Only data objects returns the
            // ParamInstigators group itself, and no items returns an empty UiInstigatorList.
            IEnumerable<IMultiUiInstigators> list = new List<IMultiUiInstigators>() { _params, _general }.WhereNonNull();
            if (list.Count() == 1)
            {
                return list.FirstOrDefault();
            }
            else
            { 
                UiInstigatorList instigatorList = new UiInstigatorList();
                if(list.Count() > 1) 
                {
                    instigatorList.AddRange(list);
                }
                return instigatorList;
            }
        }

        private void ResolveMany(object item)
        {
            if (item == null)
            {
                return;
            }
            // IParameterArray is tested before IEnumerable<object>, and IDataObject before
            // IViewValue, so an object implementing both is handled by the earlier branch.
            if (item is IParameterArray)
            {
                foreach (object node in (IParameterArray)item)
                {
                    ResolveMany(node);
                }
            }
            else if (item is IEnumerable<object>)
            {
                foreach (object node in (IEnumerable<object>)item)
                {
                    ResolveMany(node);
                }
            }
            else if (item is IDataObject)
            {
                Add(item as IDataObject);
            }
            else if (item is IViewValue)
            {
                Add(item as IViewValue);
            }
            else if (item is IUiInstigator)
            {
                Add(item as IUiInstigator);
            }
            else if (item is string)
            {
                ResolveKey(item as string);
            }
            else
            {
                // Any other type, such as a boxed number, throws NotSupportedException, which
                // aborts the whole Resolve but keeps the groups filled so far.
                throw new NotSupportedException();
            }
        }

        private void ResolveKey(string key)
        {
            if (key == null)
                return;
                
            // Map translates an alias into a data key, and a key missing from Map is used
            // unchanged. With Map {Freq: CenterFreq}, for example, the key Freq reads CenterFreq.
            if (Map != null && Map.ContainsKey(key))
            {
                key = Map[key];
            }

            // An entry that is not an IScpiFactoryObject becomes null through the as cast and is
            // then skipped. A found object is sorted by its runtime type like any other item.
            ResolveMany(UseSafeGet ? Data.SafeGet<IScpiFactoryObject>(key) : Data[key] as IScpiFactoryObject);
        }

        private void Add(IDataObject item)
        {
            if(item == null)
            {
                return;
            }
            
            if (_params == null)
            {
                _params = new ParamInstigators(IncludeMetaChanges);
            }

            _params.Add(item);
        }

        private void Add(IViewValue item)
        {
            if (item == null)
            {
                return;
            }

            // The adapter carries IncludeMetaChanges, so a view value's metadata changes reach
            // handlers only when the resolver was built with that flag.
            Add(new ViewValueEventAdapter(item, IncludeMetaChanges));
        }

        private void Add(IUiInstigator item)
        {
            if (item == null)
            {
                return;
            }

            if (_general == null)
            {
                _general = new GeneralUiInstigators();
            }

            _general.Add(item);
        }
    }
}
