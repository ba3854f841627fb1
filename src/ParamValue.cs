namespace Xsa.Presentation
{
	using System;
	using System.Collections.Generic;
	using Agilent.SA.InstInterfaces;
	using Agilent.SA.SystemInternal;
	using Agilent.SA.Utils;
	using Keysight.SA.Data;
	using Keysight.XFramework.Common;
	using Keysight.XFramework.Presentation;

	/// <summary>
	/// A EHS-specific presentation data class built on top of IParamProvider.
	/// </summary>
	public abstract class ParamValue : ValueMetadataBase, IViewValue, System.ComponentModel.INotifyPropertyChanged, IViewValueLifecycleStatus, IViewValueLifecycleNotifications, IViewValueServices, IParamOwner, IUiDispatchService, ICloneable, IRefCountDiag, IUpdateControl
	{
		/// <summary>
		/// Debug assert key for this class.
		/// </summary>
		protected static readonly string DebugAssertKey = "ParamValue";

		/// <summary>
		/// A delegate for the parameter provider.
		/// </summary>
		protected IParamProvider _provider;
		/// <summary>
		/// Undo/redo manager.
		/// </summary>
		protected IUndoRedoManager _urm;

		/// <summary>
		/// EHS-specific "transaction" param changed callback.
		/// </summary>
		public Action OnChange;

		private ValueConverter _converter;
		private ValueModifier<ParamValue> _modifier;

		/// <summary>
		/// The native type of the parameter value.
		/// </summary>
		public abstract Type Type { get; }

		/// <summary>
		/// Abstract clone.
		/// </summary>
		/// <returns>Clone of this.</returns>
		public abstract ParamValue Clone();

		/// <summary>
		/// default constructor.
		/// </summary>
		protected ParamValue()
			: base(null)
		{
			// May come back null; the Value setter fetches it again before use.
			_urm = InstrumentServiceProvider.GetService<IUndoRedoManager>();

			RecordDependentChanges = true;
		}

		/// <summary>
		/// Normal key constructor.
		/// </summary>
		/// <param name="data">Produces therequested parameter/param array/set.</param>
		/// <param name="key">Identifies this parameter/param array/set.</param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		protected ParamValue(IDataDictionary data, string key, IDictionary<string, string> map = null)
			: this()
		{
			_provider = SimpleParamProvider.NewProvider(this, data, key, map);
			// Name is the unmapped key, even when the map redirects the lookup.
			Name = key;
		}

		/// <summary>
		/// Single parameter value constructor.
		/// </summary>
		/// <param name="param">Parameter to be wrapped for access.</param>
		/// <param name="mapKey">An optional remapping key to use.</param>
		protected ParamValue(IParameter param, string mapKey = null)
			: this()
		{
			_provider = SimpleParamProvider.NewProvider(this, param);
			// Name takes mapKey when given, otherwise the parameter's key, or null when both are
			// null.
			Name = mapKey ?? (param != null ? param.Key : mapKey);
		}

		/// <summary>
		/// Parameter array, set with explicit index, constructor.
		/// </summary>
		/// <param name="paramArray">Parameter array to be wrapped for access.</param>
		/// <param name="activeIndex">Explicit array index for access.</param>
		/// <param name="mapKey">An optional remapping key to use.</param>
		protected ParamValue(IParameterArray paramArray, int activeIndex, string mapKey = null)
			: this()
		{
			_provider = IndexedArrayElementProvider.NewProvider(this, paramArray, activeIndex);
			Name = mapKey ?? (paramArray != null ? paramArray.Key : mapKey);
		}

		/// <summary>
		/// Parameter array, set with parameter defining active index, constructor.
		/// </summary>
		/// <param name="paramArray">Parameter array to be wrapped for access.</param>
		/// <param name="indexParam">Parameter containing array index for access.</param>
		/// <param name="mapKey">An optional remapping key to use.</param>
		protected ParamValue(IParameterArray paramArray, IParameter indexParam, string mapKey = null)
			: this()
		{
			_provider = ArrayElementProvider.NewProvider(this, paramArray, indexParam);
			Name = mapKey ?? (paramArray != null ? paramArray.Key : mapKey);
		}

		/// <summary>
		/// Parameter array, set with explicit index, with wrapping of provider data on fetch, constructor.
		/// </summary>
		/// <param name="data">Produces therequested parameter array/set.</param>
		/// <param name="key">Identifies this parameter array/set.</param>
		/// <param name="activeIndex">Explicit array index for access.</param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		protected ParamValue(IDataDictionary data, string key, int activeIndex, IDictionary<string, string> map = null)
			: this()
		{
			_provider = IndexedArrayElementProvider.NewProvider(this, data, key, activeIndex, map);
			Name = key;
		}

        /// <summary>
        /// Parameter array, set with parameter defining active index, with wrapping of provider data on fetch, constructor.
        /// </summary>
        /// <param name="data">Produces therequested parameter array/set.</param>
        /// <param name="key">Identifies this parameter array/set.</param>
        /// <param name="indexParam">Parameter containing array index for access.</param>
        /// <param name="map">Optional indirecting or remapping for 'key'.</param>
        protected ParamValue(IDataDictionary data, string key, IParameter indexParam, IDictionary<string, string> map = null)
			: this()
		{
			_provider = ArrayElementProvider.NewProvider(this, data, key, indexParam, map);
			Name = key;
		}

		/// <summary>
		/// Parameter array, set with ui data provider defining active index, with wrapping of provider data on fetch, constructor.
		/// </summary>
		/// <param name="data">Produces therequested parameter array/set.</param>
		/// <param name="key">Identifies this parameter array/set.</param>
		/// <param name="indexer">Index provider.</param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		protected ParamValue(IDataDictionary data, string key, IUiDataProvider<int> indexer, IDictionary<string, string> map = null)
			: this()
		{
			_provider = MappedArrayElementProvider.NewProvider(this, data, key, indexer, map);
			Name = key;
		}

        /// <summary>
        /// Constructor for results that are the elements of a list.
        /// </summary>
        /// <param name="listParam">List parameter that contains 'parameter'.</param>
        /// <param name="activeIndex">Index of parameter element in list.</param>
        /// <param name="parameter">Actual result value to interact with.</param>
        /// <param name="mapKey">Original parameter key prior to any mapping step (Option).</param>
        protected ParamValue(IListParameter listParam, int activeIndex, IParameter parameter, string mapKey = null)
            : this()
		{
			_provider = ListElementProvider.NewProvider(this, listParam, activeIndex, parameter);
			Name = mapKey ?? (listParam != null ? listParam.Key : mapKey);
		}

		/// <summary>
		/// Two-dimension data constructor, single parameter.
		/// </summary>
		/// <param name="data">Produces therequested parameter/param array/set.</param>
		/// <param name="key">Identifies this parameter/param array/set.</param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		protected ParamValue(IUiDataProvider<IDataDictionary> data, string key, IDictionary<string, string> map = null)
			: this()
		{
			_provider = SimpleSetProvider.NewProvider(this, data, key, map);
			Name = key;
		}

		/// <summary>
		/// Two-dimension data constructor, indexed parameter array/single parameter(set).
		/// </summary>
		/// <param name="data">Produces therequested parameter/param array/set.</param>
		/// <param name="key">Identifies this parameter/param array/set.</param>
		/// <param name="index">
		/// Index of parameter array in complementary indexed-parameter(set);
		/// The current '-1' index indicates inactive plot,
		/// and will default to '0' so as not to blow up
		/// one might want to re-write read-only concepts,
		/// but, really, who.....
		/// </param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		protected ParamValue(IUiDataProvider<IDataDictionary> data, string key, int index, IDictionary<string, string> map = null)
			: this()
		{
			_provider = IndexedArraySetProvider.NewProvider(this, data, key, index, map);
			Name = key;
		}

		/// <summary>
		/// Two-dimension data constructor, mapped parameter array.
		/// </summary>
		/// <param name="data">Produces therequested parameter/param array/set.</param>
		/// <param name="key">Identifies this parameter/param array/set.</param>
		/// <param name="indexer">
		/// Index of parameter array in complementary indexed-parameter(set);
		/// The current '-1' index indicates inactive plot,
		/// and will default to '0' so as not to blow up
		/// one might want to re-write read-only concepts,
		/// but, really, who.....
		/// </param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		protected ParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<int> indexer, IDictionary<string, string> map = null)
			: this()
		{
			_provider = MappedArraySetProvider.NewProvider(this, data, key, indexer, map);
			Name = key;
		}

		/// <summary>
		/// Constructor that protects against index out-of-bounds when acquiring target parameter.
		/// </summary>
		/// <param name="data">Produces therequested parameter/param array/set.</param>
		/// <param name="key">Identifies this parameter/param array/set.</param>
		/// <param name="defaultKey">Identifies default parameter array/set.</param>
		/// <param name="indexer">
		/// Index of parameter array in complementary indexed-parameter(set);
		/// The current '-1' index indicates inactive plot,
		/// and will default to '0' so as not to blow up
		/// one might want to re-write read-only concepts,
		/// but, really, who.....
		/// </param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		protected ParamValue(IUiDataProvider<IDataDictionary> data, string key, string defaultKey, IUiDataProvider<int> indexer, IDictionary<string, string> map = null)
			: this()
		{
			_provider = SafeMappedArraySetProvider.NewProvider(this, data, key, defaultKey, indexer, map);
			Name = key;
		}

		/// <summary>
		/// Two-dimension data constructor, mapped parameter array.
		/// </summary>
		/// <param name="data">Will produce the parameter array/set - probably the host of 'key'.</param>
		/// <param name="key">Identifies this parameter/param array/set.</param>
		/// <param name="indexer">Provides row/column access into the indexed list parameter.</param>
		/// <param name="shadowParam">Parameter that "mirrors"/routes value change requests to the referenced target.</param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		protected ParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<ITwoDimIndex> indexer, IParameter shadowParam, IDictionary<string, string> map = null)
			: this()
		{
			_provider = MappedListArraySetProvider.NewProvider(this, data, key, indexer, shadowParam, map);
			Name = key;
		}

		/// <summary>
		/// Shallow copy constructor
		/// </summary>
		/// <param name="another">ParamAdapter of target type to be cloned.</param>
		protected ParamValue(ParamValue another)
			: base(another)
		{
			// Capture key factors, shallow
			_provider = another._provider.Clone(this);
			_urm = another._urm;
			RecordDependentChanges = another.RecordDependentChanges;
			_converter = another._converter;
			// Assigned through the property, so the setter's dispatch and ValueUtils.SetModifier
			// run for the copy.
			Modifier = another._modifier;
		}

		/// <summary>
		/// Active index of the parameter to be accessed.
		/// Relevant for parameter arrays (probably redundant
		/// for sets).
		/// </summary>
		public int ActiveIndex
		{
			get
			{
				var indexProvider = _provider as IIndexProvider;
				AssertUtil.DebugAssert(DebugAssertKey, indexProvider != null, "", "", null);
				// Returns -1 when the provider has no index; in that case the setter ignores the
				// value.
				return indexProvider != null ? indexProvider.ActiveIndex : -1;
			}
			set
			{
				var indexProvider = _provider as IIndexProvider;
				AssertUtil.DebugAssert(DebugAssertKey, indexProvider != null, "", "", null);
				if (indexProvider != null)
				{
					indexProvider.ActiveIndex = value;
				}
			}
		}

		/// <summary>
		/// The delegate's parameter.
		/// </summary>
		public IParameter Parameter
		{
			get
			{
				return _provider != null ? _provider.Parameter : null;
			}
		}

		/// <summary>
		/// Indicates whether undo/redo is to be handled at this level.
		/// </summary>
		public virtual bool Undoable
		{
			get
			{
				return _provider != null ? _provider.Undoable : false;
			}
			set
			{
				if (_provider != null)
				{
					_provider.Undoable = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether change notifications are suppressed.
		/// </summary>
		public bool StopUpdate
		{
			get
			{
				// With no provider, updates read as stopped, Undoable as false and UseParamEnabled
				// as true.
				return _provider != null ? _provider.StopUpdate : true;
			}
			set
			{
				if (_provider != null)
				{
					_provider.StopUpdate = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether value get/set should be modified by Enabled.
		/// </summary>
		public bool UseParamEnabled
		{
			get
			{
				return _provider != null ? _provider.UseParamEnabled : true;
			}
			set
			{
				if (_provider != null)
				{
					_provider.UseParamEnabled = value;
				}
			}
		}

		/// <summary>
		/// EHS parameter value formatted string.
		/// </summary>
		public virtual string ValueAsString
		{
			get
			{
				// Requires a parameter. Unlike Value, this bypasses undo recording and the Enabled
				// check.
				return Parameter.FormattedValue;
			}
			set
			{
				Parameter.FormattedValue = value;
			}
		}

		/// <summary>
		/// Indicates whether dependent changes are recorded with an undoable change.
		/// </summary>
		public bool RecordDependentChanges { get; set; }

		/// <summary>
		/// EHS parameter value.
		/// </summary>
		public virtual object Value
		{
			get
			{
				return GetValue();
			}

			set
			{
				// Refetched lazily when the service was unavailable at construction.
				if (_urm == null)
				{
					_urm = InstrumentServiceProvider.GetService<IUndoRedoManager>();
				}
				if (Undoable)
				{
					// The set runs inside the undo transaction. The last argument is the inverse
					// of RecordDependentChanges, so true here passes false.
					_urm.TransactChange(Parameter, LabelFunc, () => CheckedSetValue(value), !RecordDependentChanges);
				}
				else
				{
					CheckedSetValue(value);
				}
			}
		}

		private void CheckedSetValue(object newValue)
		{
			try
			{
				// A disabled parameter ignores the set without error.
				if (Parameter.Enabled)
				{
					SetValue(newValue);
				}
			}
			catch (Keysight.Ccl.Api.UI.ConstraintException e)
			{
				// Constraint violations are logged, not rethrown, so the caller and the undo
				// transaction see no exception; other exceptions still propagate.
				MessageLogger.Instance.PublishException(e);
			}
		}

		/// <summary>
		/// Value get implementation in derived classes.
		/// </summary>
		/// <returns>The value of the parameter as an object.</returns>
		protected virtual object GetValue()
		{
			return Parameter.Value;
		}

		/// <summary>
		/// Value set implementation in derived classes.
		/// </summary>
		/// <param name="newValue">The new value for the parameter.</param>
		protected virtual void SetValue(object newValue)
		{
			Parameter.Value = newValue;
		}

		/// <summary>
		/// The converter to use for this ParamValue. Can be overloaded
		/// to do conversion depending on the target type.
		/// </summary>
		public virtual ValueConverter Converter
		{
			get
			{
				return _converter;
			}
			set
			{
				_converter = value;
				OnMetadataChanged();
			}
		}

		/// <summary>
		/// EHS parameter change event.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler Changed;
		/// <summary>
		/// WPF infrastructure property change event.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// PropertyChanged and Changed share one invocation list, so WPF bindings and EHS
				// listeners get the same notifications.
				Changed += value;
			}
			remove
			{
				Changed -= value;
			}
		}

		void IParamOwner.NotifyParamChange()
		{
			NotifyParamChange();
		}

		/// <summary>
		/// Indicates the subject parameter has changed.
		/// </summary>
		protected void NotifyParamChange()
		{
			// The OnChange callback runs before Changed listeners are notified.
			HandleOnChange();
			NotifyChange();
		}

		void IParamOwner.NotifyParamAttach()
		{
			NotifyParamAttach();
		}

		/// <summary>
		/// Specific actions at attach.
		/// </summary>
		protected virtual void NotifyParamAttach()
		{
			if (_modifier != null)
			{
				_modifier.Attach(this);
			}
		}

		void IParamOwner.NotifyParamDetach()
		{
			NotifyParamDetach();
		}

		/// <summary>
		/// Specific actions at detach.
		/// </summary>
		protected virtual void NotifyParamDetach()
		{
			if (_modifier != null)
			{
				_modifier.Detach();
			}
		}

		void IUiDispatchService.ConditionalDispatch(Action action)
		{
			this.ConditionalInvoke(action);
		}

		private void HandleOnChange()
		{
			this.ConditionalInvoke(() =>
			{
				var onChange = OnChange;
				if (onChange != null)
				{
					onChange.Invoke();
				}
			});
		}

		/// <summary>
		/// EHS "parameter change" callback.
		/// </summary>
		public void NotifyChange()
		{
			this.ConditionalInvoke(() =>
			{
				var changed = Changed;
				if (changed != null)
				{
					// An empty property name tells WPF listeners that all properties may have
					// changed.
					changed.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(string.Empty));
				}
			});
		}

		void IViewValueLifecycleNotifications.Refresh()
		{
			NotifyRefresh();
		}

		/// <summary>
		/// Any refresh indication is processed here.
		/// </summary>
		protected virtual void NotifyRefresh()
		{
		}

		void IViewValueLifecycleNotifications.Attach()
		{
			if (_provider != null)
			{
				_provider.AttachParam();
			}

			// Notifies after attaching so bound views read the current value; Detach raises
			// nothing.
			NotifyChange();
		}

		void IViewValueLifecycleNotifications.Detach()
		{
			if (_provider != null)
			{
				_provider.DetachParam();
			}
		}

		/// <summary>
		/// Indicates whether the parameter is attached.
		/// </summary>
		public bool IsAttached
		{
			get
			{
				return _provider != null ? _provider.IsAttached : false;
			}
		}

		/// <summary>
		/// ICloneable concrete, direct referral to Clone.
		/// </summary>
		/// <returns>A clone of the target data.</returns>
		object ICloneable.Clone()
		{
			return Clone();
		}

		int IRefCountDiag.RefCount
		{
			get
			{
				return _provider != null ? _provider.RefCount : 0;
			}
		}

		/// <summary>
		/// Safe access to _modifier lazy creation.
		/// </summary>
		public ValueModifier<ParamValue> Modifier
		{
			get
			{
				return ValueUtils.GetModifier(this, ref _modifier);
			}

			set
			{
				this.ConditionalInvoke(() => ValueUtils.SetModifier(this, ref _modifier, value));
			}
		}

		/// <summary>
		/// Overlay for pretty debugging.
		/// </summary>
		/// <returns>String rep of the managed parameter.</returns>
		public override string ToString()
		{
			// Gives "Name (TypeName)", or "(null) (TypeName)" when Name is null.
			return string.Format("{0} ({1})", Name ?? "(null)", GetType().Name);
		}

		bool IParamOwner.IsReadOnly
		{
			get
			{
				return IsReadOnly;
			}
			set
			{
				IsReadOnly = value;
			}
		}

		Func<string> IParamOwner.DisabledMessageFunc
		{
			get
			{
				return DisabledMessageFunc;
			}

			set
			{
				DisabledMessageFunc = value;
			}
		}

		/// <summary>
		/// Enables dynamic parameter swap.
		/// </summary>
		/// <param name="param">Swap target.</param>
		public void SafeSwapParam(IParameter param)
		{
			var swapProvider = _provider as ISwapSimpleParam;
			AssertUtil.DebugAssert(DebugAssertKey, swapProvider != null, "", "", null);
			// Requires a provider implementing ISwapSimpleParam. Otherwise the debug assert fires
			// and the call dereferences null.
			swapProvider.SafeSwapParam(param);
		}

		/// <summary>
		/// Enables dynamic parameter mapping.
		/// </summary>
		/// <typeparam name="TParam">Type of parameter object.</typeparam>
		/// <param name="data">Produces the parameter or param set containing the required parameter.</param>
		/// <param name="key">Identifies this parameter/param array/set.</param>
		/// <param name="map">Optional indirecting or remapping for 'key'.</param>
		public void SafeSwapParam<TParam>(IDataDictionary data, string key, IDictionary<string, string> map = null)
			where TParam : class, IParameter
		{
			var swapProvider = _provider as ISwapSimpleParam;
			AssertUtil.DebugAssert(DebugAssertKey, swapProvider != null, "", "", null);
			// The same precondition applies: only providers implementing ISwapSimpleParam can swap
			// by key.
			swapProvider.SafeSwapParam<TParam>(data, key, map);
		}
	}
}
