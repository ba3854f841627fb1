/*
 * Provides the shared machinery by which an owner follows one instrument parameter. A reference
 * count decides subscription: the first AttachParam hooks the parameter's value and enabled events
 * and notifies the owner. The detach whose decrement returns 1 unhooks them. Swapping parameters
 * runs through the owner's dispatcher and moves event handlers from the old parameter to the new
 * one only while attached. The swap also copies the new parameter's enabled state into the owner's
 * read-only flag, then tells the owner to refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Controls.Infrastructure;

namespace Xsa.Presentation
{
    public abstract class ParamProviderBase: IParamProvider, IRefCountDiag
    {
        protected static readonly string DebugAssertKey = "ParamProvider";
        protected IParamOwner _owner;
        protected IParameter _parameter;

        /// <summary>
        /// Number of outstanding AttachParam calls; handlers are hooked when it turns positive.
        /// </summary>
        protected int _refCount;

        public abstract IParamProvider Clone(IParamOwner owner);

        protected ParamProviderBase(IParamOwner owner, bool useValueChanged = false)
        {
            AssertUtil.DebugAssert(DebugAssertKey, owner != null);
            _owner = owner;
            UseValueChanged = useValueChanged;
            StopUpdate = false;
            UseParamEnabled = true;
            Undoable = true; // default to true unless it is a SaveRecall parameter.
        }
        
        /// <summary>
        /// Copies the current parameter and flags but not the reference count, so a clone starts
        /// detached and subscribes only when it is itself attached. A null owner keeps the source's
        /// owner.
        /// </summary>
        protected ParamProviderBase(IParamOwner owner, ParamProviderBase another)
        {
            AssertUtil.DebugAssert(DebugAssertKey, another != null);
            _owner = owner ?? another._owner;
            _parameter = another._parameter;
            UseValueChanged = another.UseValueChanged;
            StopUpdate = another.StopUpdate;
            UseParamEnabled = another.UseParamEnabled;
            Undoable = another.Undoable;
        }

        protected virtual void Initialize(IParameter parameter)
        {
            SwapParameter(parameter);
        }

        public IParamOwner Owner
        {
            get { return _owner; }
        }

        public bool UseValueChanged { get; protected set; }

        protected void SwapParameter(IParameter parameter)
        {
            if (_parameter == parameter)
                return;

            ConditionalInvoke(() => DoSwapParameter(parameter));
        }
        protected void DoSwapParameter(IParameter parameter)
        {
            if (_parameter == parameter)
                return;

            // Old handlers are unhooked only while attached, because nothing was hooked otherwise.
            if (_parameter != null && _refCount>0)
                UnSubscribe();

            _parameter = parameter;

            if ((_parameter != null) && (Owner != null))
            {
                Owner.IsReadOnly = !_parameter.Enabled;
                // The lambda reads _parameter when called, so the message follows whichever
                // parameter is swapped in at that time.
                Owner.DisabledMessageFunc = () => _parameter.DisabledErrorMessage;
            }

            if (_parameter != null)
            {
                if (_refCount > 0)
                    Subscribe();
                // SetUndoableDefault can only clear Undoable, so swapping from a Setting parameter
                // to another parameter leaves undo off.
                SetUndoableDefault();            
            }

            if (Owner != null)
                Owner.NotifyParamChange();
        }

        public bool IsAttached
        {
            get { return _refCount > 0; }
        }

        public virtual void AttachParam()
        {
            // Interlocked keeps the count consistent across threads. Only the 0-to-1 transition
            // subscribes, so nested attaches share one set of handlers.
            if (Interlocked.Increment(ref _refCount) == 1)
            {
                Subscribe();
            }
        }

        protected virtual void Subscribe()
        {
            if (Parameter != null)
            {
                if (UseValueChanged)
                {
                    Parameter.ValueChanged += ValueChangedHandler;
                }
                else
                    Parameter.AfterValueChanged += ValueChangedHandler;
                Parameter.EnabledChanged += EnabledChangedHandler;
                // Called once with null arguments, so the owner's read-only state matches the
                // parameter before any enabled change arrives.
                EnabledChangedHandler(null, null);
            }
            if (Owner != null)
                Owner.NotifyParamAttach();
        }

        public virtual void DetachParam()
        {
            // The decrement helper is given a floor of zero; handlers are unhooked only when it
            // returns 1.
            int refCount = UIHelper.BoundedInterlockedDerement(ref _refCount, 0);
            if (refCount == 1)
            {
                UnSubscribe();
            }
        }
        
        protected virtual void UnSubscribe()
        {
            if (Parameter != null)
            {
                if (UseValueChanged)
                {
                    Parameter.ValueChanged -= ValueChangedHandler;
                }
                else
                    Parameter.AfterValueChanged -= ValueChangedHandler;
                Parameter.EnabledChanged -= EnabledChangedHandler;
            }
            if (Owner != null)
                Owner.NotifyParamDetach();
        }
        
        public IParameter Parameter
        {
            get { return _parameter; }
        }

        public bool StopUpdate { get; set; }

        public bool UseParamEnabled { get; set; }
        
        public bool Undoable { get; set; }

        int IRefCountDiag.RefCount
        {
            get { return _refCount; }
        }
        
        protected virtual void ValueChangedHandler(object sender, EventArgs e)
        {
            if (!StopUpdate && (Owner != null))
                Owner.NotifyParamChange();
        }

        protected void EnabledChangedHandler(object sender, EventArgs e)
        {
            // With UseParamEnabled off, enabled changes no longer drive IsReadOnly, though
            // DoSwapParameter still sets it on every swap.
            if (!UseParamEnabled)
                return;

            if ((Owner != null) && (Parameter != null))
                Owner.IsReadOnly = !Parameter.Enabled;
        }
        
        protected static TParam SafeGetParam<TParam>(IDataDictionary data, string key, IDictionary<string, string> map = null) where TParam: class
        {
            AssertUtil.DebugAssert(DebugAssertKey, data != null);
            AssertUtil.DebugAssert(DebugAssertKey, key != null);
            // Keys absent from the map pass through unchanged. With a map from "A" to "B", key "A"
            // looks up "B" and key "C" looks up "C".
            string mappedKey = map != null && map.ContainsKey(key) ? map[key] : key;
            return data.SafeGet<TParam>(mappedKey);
        }

        private void SetUndoableDefault()
        {
            // Parameters whose save and recall type includes Setting are taken out of undo.
            if (Parameter != null && Parameter.SaveRecallType.HasFlag(SaveRecallType.Setting))
            {
                Undoable = false;
            }
        }

        #region Substitute for Infragistic's conditional invoke

        protected void ConditionalInvoke(Action action)
        {
            // Without an owner, the action runs inline on the caller's thread.
            if (null != Owner)
                Owner.ConditionalDispatch(action);
            else
                action();
        }
        #endregion
    }
}
