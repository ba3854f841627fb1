/*
 * Wraps an action as a view value. Invoke runs either an ImmediateAction's callback delegate, with
 * any argument values, or a plain Action, and when Undoable is set it does so inside one undo/redo
 * transaction. Reading Value or ValueAsString returns Name, and writing either throws. The change
 * events ignore subscribers. Attach and Detach calls are counted, so only the first attach and the
 * last detach reach the modifier or refresh the metadata.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Controls.Infrastructure;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// Generic implementation of an immediate action view value.
    /// </summary>
    public class ActionValue : ValueMetadataBase, IViewValue, INotifyPropertyChanged, IActionViewValue, IViewValueLifecycleStatus, IViewValueLifecycleNotifications, IViewValueServices, IUiDispatchService
    {
        /// <summary>
        /// argValues may be null, in which case the callback is invoked with no arguments. Items
        /// that are IParameter are read when the action runs, not here.
        /// </summary>
        public ActionValue(string key, System.Collections.IEnumerable argValues = null) : base(key)
        {
            _argValues = argValues;
        }

        /// <summary>
        /// Modifier is assigned through its property setter rather than copied straight into the
        /// field, so it goes through ConditionalInvoke and SetModifier. The attach count is not
        /// copied, so a clone starts detached.
        /// </summary>
        protected ActionValue(ActionValue another) : base(another)
        {
            _argValues = another._argValues;
            ImmediateAction = another.ImmediateAction;
            Action = another.Action;
            _undoable = another._undoable;
            Modifier = another._modifier;
        }

        public void Invoke()
        {
            if (Undoable)
            {
                // The change is recorded under Name with LabelFunc supplying the label, so
                // DoAction becomes one undo step.
                var undoRedoManager = InstrumentServiceProvider.GetService<IUndoRedoManager>();
                undoRedoManager.TransactChange(Name, this.LabelFunc, () =>
                {
                    DoAction();
                }, false);
            }
            else
            {
                DoAction();
            }
        }

        /// <summary>
        /// ImmediateAction takes precedence: when it is set, Action is not run, even if
        /// ImmediateAction has no CallbackDelegate.
        /// </summary>
        protected virtual void DoAction()
        {
            if (ImmediateAction != null)
            {
                if (ImmediateAction.CallbackDelegate != null)
                {
                    if (_argValues != null)
                    {
                        List<Object> valueList = new List<Object>();
                        // The arguments are enumerated again on every call, and each IParameter is
                        // replaced by its current Value. For example, args {parameter whose Value
                        // is 3, "x"} become DynamicInvoke(3, "x"). Their count and types must
                        // match the delegate, or DynamicInvoke throws.
                        foreach (var arg in _argValues)
                        {
                            if (arg is IParameter)
                                valueList.Add((arg as IParameter).Value);
                            else
                                valueList.Add(arg);
                        }
                        ImmediateAction.CallbackDelegate.DynamicInvoke(valueList.ToArray());
                    }
                    else
                    {
                        ImmediateAction.CallbackDelegate.DynamicInvoke();
                    }

                }
            }
            else if (this.Action != null)
            {
                this.Action();
            }
        }

        public ImmediateAction ImmediateAction { get; set; }
        public Action Action { get; set; }

        private System.Collections.IEnumerable _argValues;

        /// <summary>
        /// Binding to the value shows the action's name. Writes are rejected because an action has
        /// no settable value.
        /// </summary>
        object IViewValue.Value
        {
            get
            {
                return Name;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        string IViewValue.ValueAsString
        {
            get
            {
                return Name;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public Type Type
        {
            get { return typeof(System.Object); }
        }

        public ValueConverter Converter
        {
            get
            {
                return null;
            }
        }

        protected bool _undoable;
        public bool Undoable
        {
            get { return _undoable; }
            set { _undoable = value; }
        }

        // Old-school INotifyPropertyChanged support is no longer needed
        // because we now have an implementation of IViewValue.Value dependency
        // properties.
        public event PropertyChangedEventHandler Changed
        {
            // Do nothing because the AttachedCount will never change.
            add {   }
            remove { }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Do nothing because the AttachedCount will never change.
            add {   }
            remove {    }
        }

        public void Refresh()
        {
            // NO-OP.
        }

        void IViewValueLifecycleNotifications.Attach()
        {
            // Interlocked.Increment returns the new count, so only the 0-to-1 transition runs the
            // virtual Attach. For example, two attaches give counts 1 and 2, and only the first
            // one attaches the modifier.
            if (Interlocked.Increment(ref _attachCount) == 1)
            {
                Attach();
            }
        }

        /// <summary>
        /// With a modifier, the modifier attaches to this value; without one, the metadata is
        /// refreshed instead.
        /// </summary>
        protected virtual void Attach()
        {
            if (_modifier != null)
            {
                _modifier.Attach(this);
            }
            else
            {
                RefreshMetadata();
            }
        }

        void IViewValueLifecycleNotifications.Detach()
        {
            // The count is decremented with a floor of 0, and the value returned is the count
            // before the change. Only the 1-to-0 transition runs the virtual Detach.
            var previousCount = UIHelper.BoundedInterlockedDerement(ref _attachCount, 0);
            if (previousCount == 1)
            {
                Detach();
            }
        }

        protected virtual void Detach()
        {
            if (_modifier != null)
            {
                _modifier.Detach();
            }
        }

        public bool IsAttached
        {
            get { return _attachCount > 0; }
        }

        #region IUiDispatchService implementation

        void IUiDispatchService.ConditionalDispatch(Action action)
        {
            ValueUtilities.ConditionalInvoke(this, action);
        }

        #endregion


        #region IViewValueServices implementation

        public ValueModifier<ActionValue> Modifier
        {
            // The getter and the setter both pass the backing field by ref to the ValueUtils
            // helpers. The setter routes the change through ConditionalInvoke.
            get { return ValueUtils.GetModifier(this, ref _modifier); }
            set
            {
                ValueUtilities.ConditionalInvoke(this, () =>
                    ValueUtils.SetModifier(this, ref _modifier, value));
            }
        }

        #endregion

        private int _attachCount;
        private ValueModifier<ActionValue> _modifier;

        /// <summary>
        /// Delegates to the protected copy constructor, so the clone shares the same argument
        /// enumerable and delegates.
        /// </summary>
        public ActionValue Clone()
        {
            return new ActionValue(this);
        }
    }
}
