using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using System;
using System.Collections.Generic;

namespace Xsa.Presentation
{
    /// <summary>
    /// Abstract base class of a parameter provider that provides an element from a parameter array.  
    /// It keeps track of the active index defined in a sibling index param in the same Parameter Window.  
    /// It will only sync with the index if it is in the same window (Param Panel or Param Tree).
    /// </summary>
    public abstract class ArrayElementProviderBase : ParamProviderBase
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="owner">The owner of this object.</param>
        /// <param name="useValueChanged">Whether or not to use value changed updates for this object.</param>
        protected ArrayElementProviderBase(
            IParamOwner owner,
            bool useValueChanged = false)
            : base(owner, useValueChanged)
        {
            ParameterArray = null;
        }

        /// <summary>
        /// Clone ctor.
        /// </summary>
        /// <param name="owner">The owner of the cloned value.</param>
        /// <param name="another">The other value</param>
        protected ArrayElementProviderBase(IParamOwner owner, ArrayElementProviderBase another)
            : base(owner, another)
        {
            AssertUtil.DebugAssert(DebugAssertKey, another != null);

            // No need to subscribe to anything yet. This will be done in
            // the base class when this instance is attached.
            ParameterArray = another.ParameterArray;
        }

        /// <summary>
        /// Initializes this object.
        /// </summary>
        /// <param name="paramArray">The parameter array object.</param>
        protected virtual void Initialize(IParameterArray paramArray)
        {
            AssertUtil.DebugAssert(DebugAssertKey, paramArray != null);
            ParameterArray = paramArray;
        }

        /// <summary>
        /// Initializes object with key to param in a dictionary.
        /// </summary>
        /// <param name="data">Dictionary of parameters.</param>
        /// <param name="key">Key to one of the parameters in the dictionary.</param>
        /// <param name="map">Map of the names of the parameters</param>
        protected virtual void Initialize(IDataDictionary data, string key, IDictionary<string, string> map = null)
        {
            // Resolves the array through the optional name map. ParameterArray may stay null if
            // the key does not resolve, which SetActiveIndex tolerates.
            ParameterArray = ParamProviderBase.SafeGetParam<IParameterArray>(data, key, map);
        }

        /// <summary>
        /// Gets the bound parameter array.
        /// </summary>
        protected IParameterArray ParameterArray { get; private set; }

        /// <summary>
        /// Called to set the active index.  Do nothing if index is less than 0 or the parameter array is null.
        /// </summary>
        /// <param name="index">The index.</param>
        protected virtual void SetActiveIndex(int index)
        {
            // Negative indices and an unbound array are ignored, and the current element stays in
            // place. No upper-bound check is made here.
            if (index < 0 || ParameterArray == null)
            {
                return;
            }
            this.SwapParameter(this.ParameterArray[index]);
        }
    }

    /// <summary>
    /// An ArrayElementProvider that compares the current Index with an explicitly set IndexProvider.  Useful when you 
    /// need to see an array element value while modifying the index.
    /// </summary>
    public class IndexedArrayElementProvider : ArrayElementProviderBase, IIndexProvider
    {
        /// <summary>
        /// Creates a new provider.
        /// </summary>
        /// <param name="owner">The owner of the param provider.</param>
        /// <param name="paramArray">The parameter array that contain the elements to be provided.</param>
        /// <param name="activeIndex">The index of the active index.</param>
        /// <param name="useValueChanged">Whether or not to use the exprimental Value Changed updates.</param>
        public static IndexedArrayElementProvider NewProvider(IParamOwner owner,
            IParameterArray paramArray, int activeIndex, bool useValueChanged = false)
        {
            // Constructors are protected; these factories guarantee Initialize runs before the
            // provider is handed out.
            var provider = new IndexedArrayElementProvider(owner, useValueChanged);
            provider.Initialize(paramArray, activeIndex);
            return provider;
        }

        /// <summary>
        /// Creates a new provider.
        /// </summary>
        /// <param name="owner">The owner of the param provider.</param>
        /// <param name="data">The parameter dictionary.</param>
        /// <param name="key">The parameter dictionary key for the parameter array that contain the elements to be provided.</param>
        /// <param name="activeIndex">The index of the active index.</param>
        /// <param name="map">The map for the parameters, or null if no map is used.</param>
        /// <param name="useValueChanged">Whether or not to use the exprimental Value Changed updates.</param>
        public static IndexedArrayElementProvider NewProvider(IParamOwner owner,
            IDataDictionary data, string key, int activeIndex, IDictionary<string, string> map = null,
            bool useValueChanged = false)
        {
            var provider = new IndexedArrayElementProvider(owner, useValueChanged);
            provider.Initialize(data, key, activeIndex, map);
            return provider;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="owner">The owner of the param provider.</param>
        /// <param name="useValueChanged">Whether or not to use the exprimental Value Changed updates.</param>
        protected IndexedArrayElementProvider(
            IParamOwner owner,
            bool useValueChanged = false)
            : base(owner, useValueChanged)
        {
            // Starts at -1 so that a first Initialize with index 0 is not treated as "unchanged"
            // by SetActiveIndex and does perform the swap.
            _activeIndex = -1;
        }

        /// <summary>
        /// Clone ctor.
        /// </summary>
        /// <param name="owner">The owner of the cloned value.</param>
        /// <param name="another">The other value</param>
        protected IndexedArrayElementProvider(IParamOwner owner, IndexedArrayElementProvider another)
            : base(owner, another)
        {
            AssertUtil.DebugAssert(DebugAssertKey, another != null);
            // The clone starts on the same index, so its first SetActiveIndex with that index does
            // not swap.
            _activeIndex = another._activeIndex;
        }

        /// <summary>
        /// Initializes this object.
        /// </summary>
        /// <param name="paramArray">The parameter array object.</param>
        /// <param name="activeIndex">The index of the initial active index.</param>
        protected virtual void Initialize(IParameterArray paramArray, int activeIndex)
        {
            AssertUtil.DebugAssert(ParamProviderBase.DebugAssertKey, activeIndex >= 0);
            // The array must be bound before ActiveIndex is set. Otherwise the swap is skipped
            // while the index is still recorded.
            base.Initialize(paramArray);
            this.ActiveIndex = activeIndex;
        }

        /// <summary>
        /// Initializes object with key to param in a dictionary.
        /// </summary>
        /// <param name="data">Dictionary of parameters.</param>
        /// <param name="key">Key to one of the parameters in the dictionary.</param>
        /// <param name="activeIndex">The index of the initial active index.</param>
        /// <param name="map">Map of the names of the parameters</param>
        protected virtual void Initialize(IDataDictionary data, string key, int activeIndex, IDictionary<string, string> map = null)
        {
            AssertUtil.DebugAssert(ParamProviderBase.DebugAssertKey, activeIndex >= 0);
            // Same ordering rule: bind the array from the dictionary first, then apply the index.
            base.Initialize(data, key, map);
            this.ActiveIndex = activeIndex;
        }

        #region integer param implementation

        /// <summary>
        /// Gets/sets the active index value.
        /// </summary>
        public int ActiveIndex
        {
            get
            {
                return _activeIndex;
            }

            set
            {
                // Routed through ConditionalInvoke like other changes on this provider, not
                // applied inline.
                this.ConditionalInvoke(() => this.SetActiveIndex(value));
            }
        }

        protected override void SetActiveIndex(int index)
        {
            // Re-setting the current index is a no-op, so repeated sets do not re-swap the
            // parameter.
            if (index == _activeIndex)
            {
                return;
            }

            base.SetActiveIndex(index);
            // Recorded even when the base ignored the call (negative index or null array).
            // Repeating the same index afterwards therefore does nothing.
            _activeIndex = index;
        } 
        #endregion

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new IndexedArrayElementProvider(owner, this);
        }

        private int _activeIndex;
    }

    /// <summary>
    /// A parameter value that provides the value of an element in a parameter array.
    /// It keeps track of the active index defined in a sibling index param in the same Parameter Window.  
    /// It will only sync with the index if it is in the same window (Param Panel or Param Tree).
    /// </summary>
    public class ArrayElementProvider : ArrayElementProviderBase
    {
        /// <summary>
        /// Creates a new provider.
        /// </summary>
        /// <param name="owner">The owner of the param provider.</param>
        /// <param name="data">The parameter dictionary.</param>
        /// <param name="key">The parameter dictionary key for the parameter array that contain the elements to be provided.</param>
        /// <param name="indexParam">The index of the active index.</param>
        /// <param name="map">The map for the parameters, or null if no map is used.</param>
        /// <param name="useValueChanged">Whether or not to use the exprimental Value Changed updates.</param>
        public static ArrayElementProvider NewProvider(IParamOwner owner,
            IDataDictionary data, string key, IParameter indexParam, IDictionary<string, string> map = null,
            bool useValueChanged = false)
        {
            var provider = new ArrayElementProvider(owner, useValueChanged);
            provider.Initialize(data, key, indexParam, map);
            return provider;
        }

        /// <summary>
        /// Creates a new provider.
        /// </summary>
        /// <param name="owner">The owner of the param provider.</param>
        /// <param name="paramArray">The parameter array that contain the elements to be provided.</param>
        /// <param name="indexParam">The index of the active index.</param>
        /// <param name="useValueChanged">Whether or not to use the exprimental Value Changed updates.</param>
        public static ArrayElementProvider NewProvider(IParamOwner owner,
            IParameterArray paramArray, IParameter indexParam, bool useValueChanged = false)
        {
            var provider = new ArrayElementProvider(owner, useValueChanged);
            provider.Initialize(paramArray, indexParam);
            return provider;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="owner">The owner of the param provider.</param>
        /// <param name="useValueChanged">Whether or not to use the exprimental Value Changed updates.</param>
        protected ArrayElementProvider(
            IParamOwner owner,
            bool useValueChanged = false)
            : base(owner, useValueChanged)
        {
            IndexParameter = null;
        }

        /// <summary>
        /// Clone ctor.
        /// </summary>
        /// <param name="owner">The owner of the cloned value.</param>
        /// <param name="another">The other value</param>
        protected ArrayElementProvider(IParamOwner owner, ArrayElementProvider another)
            : base(owner, another)
        {
            AssertUtil.DebugAssert(DebugAssertKey, another != null);

            // No need to subscribe to anything yet. This will be done in
            // the base class when this instance is attached.
            this.IndexParameter = another.IndexParameter;
        }

        /// <summary>
        /// Initializes this object.
        /// </summary>
        /// <param name="paramArray">The parameter array object.</param>
        /// <param name="indexParam">The index parameter object.</param>
        protected virtual void Initialize(IParameterArray paramArray, IParameter indexParam)
        {
            AssertUtil.DebugAssert(DebugAssertKey, indexParam != null);
            base.Initialize(paramArray);
            this.IndexParameter = indexParam;
            // Syncs to the index parameter's current value right away. Change events are only
            // hooked later in Subscribe, when attached.
            AfterIndexParamChanged(IndexParameter, null);
        }

        /// <summary>
        /// Initializes object with key to param in a dictionary.
        /// </summary>
        /// <param name="data">Dictionary of parameters.</param>
        /// <param name="key">Key to one of the parameters in the dictionary.</param>
        /// <param name="indexParam">The index parameter object.</param>
        /// <param name="map">Map of the names of the parameters</param>
        protected virtual void Initialize(IDataDictionary data, string key, IParameter indexParam, IDictionary<string, string> map = null)
        {
            AssertUtil.DebugAssert(DebugAssertKey, indexParam != null);
            base.Initialize(data, key, map);
            this.IndexParameter = indexParam;
            // Same immediate sync as the array overload, after the dictionary lookup has bound the
            // array.
            AfterIndexParamChanged(IndexParameter, null);
        }

        /// <summary>
        /// Gets the index parameter object.
        /// </summary>
        public IParameter IndexParameter { get; private set; }

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new ArrayElementProvider(owner, this);
        }

        private void AfterIndexParamChanged(object sender, EventArgs eventArgs)
        {
            if (IndexParameter != null)
            {
                // Value must be a boxed int; unboxing any other type, such as long or double,
                // throws InvalidCastException.
                this.ConditionalInvoke(() => this.SetActiveIndex((int)IndexParameter.Value));
            }
        }

        protected void IndexParamEnabledChanged(object sender, EventArgs e)
        {
            // The enabled state of the index parameter only drives read-only when UseParamEnabled
            // is set.
            if (!UseParamEnabled)
            {
                return;
            }
            if (IndexParameter != null && Owner != null)
            {
                // The owner becomes read-only whenever the index parameter is disabled.
                Owner.IsReadOnly = !IndexParameter.Enabled;
            }
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            if (IndexParameter != null)
            {
                // Hooked after base.Subscribe so base subscriptions are in place before the
                // handlers below are run.
                IndexParameter.AfterValueChanged += AfterIndexParamChanged;
                IndexParameter.EnabledChanged += IndexParamEnabledChanged;

                // Both handlers are run once after hooking so that enabled state and active index
                // catch up with changes made while unsubscribed.
                IndexParamEnabledChanged(IndexParameter, null);
                AfterIndexParamChanged(IndexParameter, null);
            }
        }

        protected override void UnSubscribe()
        {
            base.UnSubscribe();

            if (IndexParameter != null)
            {
                // Must remove exactly the handlers added in Subscribe, or the index parameter
                // keeps this provider alive and keeps driving it.
                IndexParameter.AfterValueChanged -= AfterIndexParamChanged;
                IndexParameter.EnabledChanged -= IndexParamEnabledChanged;
            }
        }
    }
}
