/*
 * Resolves a provider's parameter by key from a dictionary that can itself be replaced, and
 * re-resolves whenever the dictionary provider reports a change. The base class applies an
 * optional key map once in Initialize and then resolves; while attached, it also listens to the
 * dictionary provider. One derived provider swaps in the parameter stored under the key. Another
 * keeps a shadow parameter in step with one element of a list parameter. A generic base fetches a
 * collection and leaves index handling to UpdateIndex.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
    /// <summary>
    /// Implements IParamProvider for an IParameter directly contained in a IDataDictionary. 
    /// </summary>
    public abstract class ParamSetProviderBase: ParamProviderBase
    {
        protected IUiDataProvider<IDataDictionary> _dictionary;
        protected string _key;

        protected ParamSetProviderBase(IParamOwner owner, IUiDataProvider<IDataDictionary> data, string key, bool useValueChanged = false) : base(owner, useValueChanged)
        {
            AssertUtil.DebugAssert(DebugAssertKey, data!=null);
            AssertUtil.DebugAssert(DebugAssertKey, key!=null);

            _dictionary = data;
            _key = key;            
        }

        protected ParamSetProviderBase(IParamOwner owner, ParamSetProviderBase another) : base(owner, another)
        {
            AssertUtil.DebugAssert(DebugAssertKey, another != null);
            _dictionary = another._dictionary;
            _key = another._key;
        }

        protected virtual void Initialize(IDictionary<string, string> map = null)
        {
            // The key is remapped before the first lookup. NewProvider calls Initialize right
            // after construction, so every lookup made from OnDictionaryChanged uses the mapped
            // key.
            if ((map != null) && (map.ContainsKey(_key)))
                _key = map[_key];

            OnDictionaryChanged(_dictionary, null);
        }

        protected override void Subscribe()
        {
            // The base hooks the current parameter first. The re-resolve below then runs with a
            // positive reference count, so swapping to a different parameter moves the handlers
            // across.
            base.Subscribe();
            if (_dictionary != null)
            {
                _dictionary.Attach(OnDictionaryChanged, Owner);
                OnDictionaryChanged(_dictionary, null);
            }
        }
        protected override void UnSubscribe()
        {
            base.UnSubscribe();
            if (_dictionary != null)
            {
                // Only the dictionary listener is removed here; the parameter handlers were
                // removed by the base call.
                _dictionary.Detach(OnDictionaryChanged);
            }
        }

        protected abstract void OnDictionaryChanged(object sender, EventArgs eventArgs);
    }

    public class SimpleSetProvider : ParamSetProviderBase
    {
        public static SimpleSetProvider NewProvider(IParamOwner owner, IUiDataProvider<IDataDictionary> data, string key, IDictionary<string, string> map = null, bool useValueChanged = false)
        {
            var newProvider = new SimpleSetProvider(owner, data, key, useValueChanged);
            newProvider.Initialize(map);
            return newProvider;
        }

        protected SimpleSetProvider(IParamOwner owner, IUiDataProvider<IDataDictionary> data, string key, bool useValueChanged = false) : base(owner, data, key, useValueChanged)
        {
        }

        protected SimpleSetProvider(IParamOwner owner, SimpleSetProvider another) 
            : base(owner, another)
        {
        }

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new SimpleSetProvider(owner, this);
        }

        protected override void OnDictionaryChanged(object sender, EventArgs eventArgs)
        {
            if ((_dictionary != null) && (_key != null))
            {
                SwapParameter(SafeGetParam<IParameter>(_dictionary.Data, _key));
            }
        }
    }   

    public class ListElementSetProvider : ParamSetProviderBase, IIndexProvider
    {
        /// <summary>
        /// List parameter found under the key. The base class's Parameter is the shadow that stands
        /// for the element at _activeIndex.
        /// </summary>
        private IListParameter _listParam;
        private int _activeIndex;
        #region Constructors
        public static ListElementSetProvider NewProvider(IParamOwner owner, IUiDataProvider<IDataDictionary> data, string key, int activeIndex, IParameter shadowParam, IDictionary<string, string> map = null, bool useValueChanged = false)
        {
            var newProvider = new ListElementSetProvider(owner, data, key, activeIndex, shadowParam, useValueChanged);
            newProvider.Initialize(map);
            return newProvider;
        }

        protected ListElementSetProvider(IParamOwner owner, IUiDataProvider<IDataDictionary> data, string key, int activeIndex, IParameter shadowParam, bool useValueChanged = false)
            : base(owner, data, key, useValueChanged)
        {
            // This lookup uses the key before Initialize applies the map; Initialize then fetches
            // the list again with the mapped key.
            _listParam = SafeGetParam<IListParameter>(_dictionary.Data, _key);
            // Runs through ConditionalInvoke and SetActiveIndex, so it can be deferred by the
            // owner's dispatcher. It is ignored when it equals the current index or lies outside
            // the list.
            ActiveIndex = activeIndex;
            SwapParameter(shadowParam);
        }

        protected ListElementSetProvider(IParamOwner owner, ListElementSetProvider another)
            : base(owner, another)
        {
            _activeIndex = another._activeIndex;
            _listParam = another._listParam;
        }

        #endregion

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new ListElementSetProvider(owner, this);
        }
        
        #region IIndexProvider implementation
        public int ActiveIndex
        {
            get { return _activeIndex; }
            set { ConditionalInvoke(() => SetActiveIndex(value)); }
        }

        private void SetActiveIndex(int index)
        {
            // Out-of-range or unchanged indices are dropped without notice: with a three-element
            // list, 3 and -1 both leave the index as it was.
            if (index == _activeIndex || _listParam == null || index < 0 || index >= _listParam.Value.Length)
                return;
            
            _activeIndex = index;
            ListProviderUtil.SyncFromListParam(Parameter, _listParam, ActiveIndex);
        }
        #endregion

        protected override void OnDictionaryChanged(object sender, EventArgs eventArgs)
        {
            if ((_dictionary != null) && (_key != null))
            {
                // The handler is removed from the old list before the new one is fetched, so
                // repeated dictionary changes leave it hooked once, on the current list. This also
                // runs from Initialize, so the handler is hooked before any attach.
                if (_listParam != null)
                    _listParam.ValueChanged -= ListParamChanged;
                _listParam = SafeGetParam<IListParameter>(_dictionary.Data, _key);
                ListProviderUtil.SyncFromListParam(Parameter, _listParam, ActiveIndex);
                if (_listParam != null)
                    _listParam.ValueChanged += ListParamChanged;
            }
        }

        protected override void UnSubscribe()
        {
            base.UnSubscribe();
            if (_listParam != null)
                _listParam.ValueChanged -= ListParamChanged;
        }

        protected override void ValueChangedHandler(object sender, EventArgs e)
        {
            // Pushes the shadow's change into the list element before the base notification. This
            // happens even while StopUpdate suppresses that notification.
            ListProviderUtil.SyncToListParam(Parameter, _listParam, ActiveIndex);
            base.ValueChangedHandler(sender, e);
        }

        void ListParamChanged(object sender, EventArgs eventArgs)
        {
            // List changes flow the other way, from the list element into the shadow.
            ListProviderUtil.SyncFromListParam(Parameter, _listParam, ActiveIndex);
        }
    }


    public abstract class ArraySetProviderBase<TParam, TIndex>: ParamSetProviderBase where TParam: class
    {
        protected TIndex _index;
        protected TParam _collection;
        
        protected ArraySetProviderBase(IParamOwner owner, IUiDataProvider<IDataDictionary> data, string key, TIndex index, bool useValueChanged = false)
            : base(owner, data, key, useValueChanged)
        {
            _index = index;
            _collection = null;
        }
        
        protected ArraySetProviderBase(IParamOwner owner, ArraySetProviderBase<TParam, TIndex> another)
            : base(owner, another)
        {
            AssertUtil.DebugAssert(DebugAssertKey, another != null);
            _index = another._index;
            _collection = another._collection;                      
        }

        /// <summary>
        /// Each dictionary change fetches the collection again and then reapplies the index;
        /// _collection stays null until the first resolve.
        /// </summary>
        protected override void OnDictionaryChanged(object sender, EventArgs eventArgs)
        {
            if ((_dictionary != null) && (_key != null))
            {
                _collection = SafeGetParam<TParam>(_dictionary.Data, _key);
                OnIndexChanged(_index, null);
            }
        }

        /// <summary>
        /// The sender and arguments are ignored; UpdateIndex runs through the owner's dispatcher.
        /// </summary>
        protected void OnIndexChanged(object sender, EventArgs eventArgs)
        {
            ConditionalInvoke(UpdateIndex);
        }
        protected abstract void UpdateIndex();
    }

}
