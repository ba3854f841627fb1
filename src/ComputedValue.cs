namespace Xsa.Presentation
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using Agilent.SA.InstInterfaces;
	using Keysight.SA.Data;
	using Keysight.XFramework.Common;
	using Keysight.XFramework.Controls.Infrastructure;
	using Keysight.XFramework.Presentation;

	/// <summary>
	/// A EHS-specific computed value.
	/// </summary>
	/// <typeparam name="T">The type of the computed value.</typeparam>
	public class ComputedValue<T> : ValueMetadataBase, IViewValue, System.ComponentModel.INotifyPropertyChanged, IViewValueLifecycleStatus, IViewValueLifecycleNotifications, IViewValueServices, IRefCountDiag, IUpdateControl, IUiDispatchService
	{
		private IMultiUiInstigators _dependentParameters;
		private bool _stopUpdate;
		private int _refCount;
		private ValueModifier<ComputedValue<T>> _modifier;

		/// <summary>
		/// Define data-mapped constructor for computed value
		/// </summary>
		/// <param name="data">Provides the parameter summed in the 'Value' method.</param>
		/// <param name="name">Display name for instance.</param>
		/// <param name="map">'Data' key to actual key map.</param>
		/// <param name="associatedParams">Paramerter key or parameter object list for calculations.</param>
		public ComputedValue(IDataDictionary data, string name, IDictionary<string, string> map = null, params object[] associatedParams)
			: base(name)
		{
			Converter = DefaultConverter.Default;
			// This constructor always resolves with safe get, so an invalid key yields null
			// instead of throwing.
			_dependentParameters = ValueUtils.ResolveInstigators(associatedParams, data, map, true, false);
		}

		/// <summary>
		/// Define non-mapped constructor for computed value
		/// </summary>
		/// <param name="data">Provides the parameter summed in the 'Value' method.</param>
		/// <param name="name">Display name for instance.</param>
		/// <param name="useSafeGet">When true, invalid lookup yields 'null'; when false, exceptions result.</param>
		/// <param name="associatedParams">Paramerter key or parameter object list for calculations.</param>
		public ComputedValue(IDataDictionary data, string name, bool useSafeGet, params object[] associatedParams)
			: base(name)
		{
			_dependentParameters = ValueUtils.ResolveInstigators(associatedParams, data, null, useSafeGet, false);
		}

		/// <summary>
		/// Formatted string version of the computed value
		/// </summary>
		public string ValueAsString
		{
			get
			{
				var value = Value;
				// A null value shows as an empty string. Setting ValueAsString or Value does
				// nothing.
				return value != null ? value.ToString() : string.Empty;
			}
			set
			{
			}
		}

		/// <summary>
		/// The computed value.
		/// </summary>
		public object Value
		{
			get
			{
				try
				{
					// With no GetFunction the value is null. An exception from it is logged and
					// swallowed, and default(T) is returned: null for reference types, 0 for int.
					return GetFunction != null ? (object)GetFunction() : null;
				}
				catch (Exception e)
				{
					Agilent.SA.SystemInternal.MessageLogger.Instance.PublishException(e);
				}

				return default(T);
			}

			set
			{
			}
		}

		/// <summary>
		/// Type of computed data.
		/// </summary>
		public Type Type
		{
			get
			{
				return typeof(string);
			}
		}

		/// <summary>
		/// Value to string converter for this ValueAsString.
		/// </summary>
		public ValueConverter Converter
		{
			get;
			set;
		}

		/// <summary>
		/// A member quality indicating whether value access is suppressed, i.e. prevents changed notification requests from causing visual updates.
		/// </summary>
		bool IUpdateControl.StopUpdate
		{
			get
			{
				return _stopUpdate;
			}
			set
			{
				// Clearing StopUpdate raises one Changed so bindings catch up on changes dropped
				// while stopped. Metadata notifications dropped meanwhile are not replayed.
				_stopUpdate = value;
				if (!_stopUpdate)
				{
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Common notification for computed value
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler Changed;

		/// <summary>
		/// WPF subscription for property changes
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// PropertyChanged and Changed share one handler list, so a handler added through
				// either name is called on every Changed.
				Changed += value;
			}
			remove
			{
				Changed -= value;
			}
		}

		/// <summary>
		/// WPF infrastructure refresh method..
		/// </summary>
		public void Refresh()
		{
		}

		/// <summary>
		/// Number of active attachments.
		/// </summary>
		int IRefCountDiag.RefCount
		{
			get
			{
				return _refCount;
			}
		}

		/// <summary>
		/// Attach to facilitate onChange logic
		/// </summary>
		public void Attach()
		{
			// Only the attach from 0 to 1 subscribes to the dependents and the modifier. Every
			// attach raises Changed so the new subscriber gets the current value.
			if (Interlocked.Increment(ref _refCount) == 1)
			{
				_dependentParameters.Attach(DependentValueChanged, this);
				if (_modifier != null)
				{
					_modifier.Attach(this);
				}
			}

			OnChanged();
		}

		/// <summary>
		/// Detach to facilitate onChange logic
		/// </summary>
		public void Detach()
		{
			int previousRefCount = UIHelper.BoundedInterlockedDerement(ref _refCount, 0);
			// Unsubscribes only when the decrement started from 1, that is, when the last
			// attachment is released.
			if (previousRefCount == 1)
			{
				_dependentParameters.Detach(DependentValueChanged);
				if (_modifier != null)
				{
					_modifier.Detach();
				}
			}
		}

		private void DependentValueChanged(object sender, EventArgs e)
		{
			// Changes made while updates are stopped are dropped, not queued.
			if (_stopUpdate)
			{
				return;
			}

			OnChanged();
		}

		/// <summary>
		/// On value change, raises the Changed event.
		/// </summary>
		protected virtual void OnChanged()
		{
			this.ConditionalInvoke(() =>
			{
				var changed = Changed;
				if (changed != null)
				{
					// An empty property name tells WPF bindings that all properties may have
					// changed.
					changed.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(string.Empty));
				}
			});
		}

		/// <summary>
		/// Suppresses metadata change handling while updates are stopped.
		/// </summary>
		protected override void OnMetadataChanged()
		{
			if (!_stopUpdate)
			{
				base.OnMetadataChanged();
			}
		}

		/// <summary>
		/// Suppresses metadata change notification while updates are stopped.
		/// </summary>
		protected override void RaiseMetadataChanged()
		{
			if (!_stopUpdate)
			{
				base.RaiseMetadataChanged();
			}
		}

		/// <summary>
		/// "Getter" for value.
		/// </summary>
		public Func<T> GetFunction
		{
			get;
			set;
		}

		/// <summary>
		/// Whether event registered
		/// </summary>
		public bool IsAttached
		{
			get
			{
				return _refCount > 0;
			}
		}

		void IUiDispatchService.ConditionalDispatch(Action action)
		{
			this.ConditionalInvoke(action);
		}

		/// <summary>
		/// Lazy accessor that gets created upon acquire request
		/// </summary>
		public ValueModifier<ComputedValue<T>> Modifier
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
	}
}
