/*
 * Array-set providers whose selected element follows an external index data provider rather than a
 * stored number. The shared base attaches the index-change handler to that provider in Subscribe
 * and detaches it in UnSubscribe. MappedArraySetProvider picks an array element by the integer
 * index. SafeMappedArraySetProvider first swaps in a named default parameter while that index is
 * negative. MappedListArraySetProvider picks a list parameter by the primary index and copies the
 * element at the secondary index to and from a shadow parameter, keeping a value-changed handler
 * on the chosen list while subscribed.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
    public abstract class MappedArraySetProviderBase<TParam, TIndexData> : ArraySetProviderBase<TParam, IUiDataProvider<TIndexData>>
        where TParam:class
    {
        protected MappedArraySetProviderBase(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data,
            string key,
            IUiDataProvider<TIndexData> index,
            bool useValueChanged = false)
            : base(owner, data, key, index, useValueChanged)
        {
            // The check runs only in debug builds; Subscribe, UnSubscribe and UpdateIndex still
            // guard against a null index provider.
            AssertUtil.DebugAssert(DebugAssertKey, index!=null);
        }

        protected MappedArraySetProviderBase(
            IParamOwner owner,
            MappedArraySetProviderBase<TParam, TIndexData> another)
            : base(owner, another) { }

        protected override void Subscribe()
        {
            base.Subscribe();

            if (_index != null)
            {
                _index.Attach(OnIndexChanged, Owner);
                // Calling the handler right after attaching picks up the index the provider
                // already holds, without waiting for its first change.
                OnIndexChanged(_index, null);
            }
        }

        protected override void UnSubscribe()
        {
            base.UnSubscribe();

            // Detaching mirrors the attach in Subscribe, so index changes stop reaching this
            // provider after unsubscribing.
            if (_index != null) _index.Detach(OnIndexChanged);
        }
    }

    public class MappedArraySetProvider : MappedArraySetProviderBase<IParameterArray, int>
    {
        public static MappedArraySetProvider NewProvider(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data,
            string key,
            IUiDataProvider<int> index,
            IDictionary<string, string> map=null,
            bool useValueChanged = false)
        {
            MappedArraySetProvider ap =
                new MappedArraySetProvider(owner, data, key, index, useValueChanged);

            ap.Initialize(map);

            return ap;
        }

         protected MappedArraySetProvider(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data,
            string key,
            IUiDataProvider<int> index,
            bool useValueChanged = false)
             : base(owner, data, key, index, useValueChanged) { }

        protected MappedArraySetProvider(
            IParamOwner owner,
            MappedArraySetProvider another)
            : base(owner, another) { }

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new MappedArraySetProvider(owner, this);
        }

        protected override void UpdateIndex()
        {
            // A negative index means nothing is selected, so the current parameter is kept.
            if (_index == null || _index.Data < 0 || _collection == null) return;

            SwapParameter(_collection[_index.Data]);
        }
    }

    public class SafeMappedArraySetProvider : MappedArraySetProvider
    {
        /// <summary>
        /// Name of a dictionary entry used as the parameter while the index is negative; Initialize
        /// may replace it with its mapped name.
        /// </summary>
        private string _defaultKey;

        public static SafeMappedArraySetProvider NewProvider(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data,
            string key,
            string defaultKey,
            IUiDataProvider<int> index,
            IDictionary<string, string> map=null,
            bool useValueChanged = false)
        {
            SafeMappedArraySetProvider ap =
                new SafeMappedArraySetProvider(owner, data, key, defaultKey, index, useValueChanged);
            ap.Initialize(map);
            return ap;
        }

        protected SafeMappedArraySetProvider(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data,
            string key,
            string defaultKey,
            IUiDataProvider<int> index,
            bool useValueChanged = false)
            : base(owner, data, key, index, useValueChanged)
        {
            AssertUtil.DebugAssert(DebugAssertKey, defaultKey != null);
            _defaultKey = defaultKey;
        }

        protected SafeMappedArraySetProvider(
            IParamOwner owner,
            SafeMappedArraySetProvider another)
            : base(owner, another)
        {
            AssertUtil.DebugAssert(DebugAssertKey, another!=null);
            // Copying the field keeps any key translation the source already applied in
            // Initialize.
            _defaultKey = another._defaultKey;
        }

        /// <summary>
        /// The default key is translated before base initialization, so UpdateIndex looks up the
        /// mapped name. For example, with map {"Def":"Def2"} and default key "Def", the lookup uses
        /// "Def2".
        /// </summary>
        protected override void Initialize(IDictionary<string, string> map=null)
        {
            // Translate if in map
            if (map!=null && map.ContainsKey(_defaultKey))
                _defaultKey = map[_defaultKey];
            base.Initialize(map);
        }

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new SafeMappedArraySetProvider(owner, this);
        }

        protected override void UpdateIndex()
        {
            // With a negative index the default parameter is swapped in; base.UpdateIndex then
            // returns early on that same negative index, so the default stays. With an index of 0
            // or more, base.UpdateIndex swaps in the array element instead.
            if (_index != null && _index.Data < 0 && _dictionary != null && _defaultKey != null)
            {
                SwapParameter(SafeGetParam<IParameter>(_dictionary.Data, _defaultKey, null));
            }

            base.UpdateIndex();
        }
    }

    public class MappedListArraySetProvider : MappedArraySetProviderBase<IListParameterArray, ITwoDimIndex>
    {
        public static MappedListArraySetProvider NewProvider(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data,
            string key,
            IUiDataProvider<ITwoDimIndex> index,
            IParameter shadowParam,
            IDictionary<string, string> map=null,
            bool useValueChanged = false)
        {
            MappedListArraySetProvider nap =
                new MappedListArraySetProvider(owner, data, key, index, useValueChanged);
            nap.Initialize(shadowParam, map);
            return nap;
        }

        protected MappedListArraySetProvider(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data, 
            string key,
            IUiDataProvider<ITwoDimIndex> index,
            bool useValueChanged = false)
            : base(owner, data, key, index, useValueChanged) { _list=null; }

        protected MappedListArraySetProvider(
            IParamOwner owner,
            MappedListArraySetProvider another)
            : base(owner, another)
        {
            // The copy refers to the same list instance; the copy adds its own handler to that
            // list only when it subscribes.
            _list=another._list;
        }
        protected virtual void Initialize(
            IParameter shadowParam,
            IDictionary<string, string> map=null)
        {
            AssertUtil.DebugAssert(DebugAssertKey, shadowParam!=null);
            
            // The shadow parameter becomes the provider's Parameter and stays it; UpdateIndex
            // later copies list values into it rather than swapping parameters.
            SwapParameter(shadowParam);
            base.Initialize(map);
        }

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new MappedListArraySetProvider(owner, this);
        }

        protected override void ValueChangedHandler(object sender, EventArgs e)
        {
            // The shadow parameter's value is pushed into the list element at the secondary index
            // before the base handler runs.
            ConditionalInvoke(() =>
                ListProviderUtil.SyncToListParam(Parameter, _list, _index.Data.Secondary));
            base.ValueChangedHandler(sender, e);
        }

        private void AfterListParamChanged(object sender, EventArgs eventArgs)
        {
            // Pulls the list element at the secondary index into the shadow parameter when the
            // list itself changes.
            ConditionalInvoke(
                () => ListProviderUtil.SyncFromListParam(Parameter, _list, _index.Data.Secondary));
        }

        /// <summary>
        /// The list currently chosen by the primary index, or null before the first valid
        /// selection.
        /// </summary>
        public IListParameter _list;

        protected override void UpdateIndex()
        {
            // Any negative component, or a missing collection, leaves the current list and shadow
            // value unchanged.
            if (_index == null
                || _index.Data.Primary < 0
                || _index.Data.Secondary < 0
                || _collection == null)
            return;

            // The handler moves only while attached, so at most one list carries it; when not
            // attached, Subscribe adds it later.
            if (_list != _collection[_index.Data.Primary])
            {
                if (IsAttached && _list!=null) _list.AfterValueChanged -= AfterListParamChanged;
                _list = _collection[_index.Data.Primary];
                if (IsAttached && _list!=null) _list.AfterValueChanged += AfterListParamChanged;
            }
            // The sync runs even when the list is unchanged, because only the secondary index may
            // have moved.
            ListProviderUtil.SyncFromListParam(Parameter, _list, _index.Data.Secondary);
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            if (_list != null)
            {
                _list.AfterValueChanged += AfterListParamChanged;
                // An immediate sync after attaching brings the shadow parameter up to date with
                // the list's current value.
                AfterListParamChanged(_list, null);
            }
        }

        protected override void UnSubscribe()
        {
            base.UnSubscribe();

            if (_list != null)
            {
                _list.AfterValueChanged -= AfterListParamChanged;
            }
        }

    }
}
