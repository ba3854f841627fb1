/*
 * Runs modify actions on view values when their trigger parameters change. Each action is stored
 * with instigators resolved from its triggers together with the global DisplayEnable parameter. On
 * the first Attach every instigator group is hooked and each action applied; on the last Detach
 * they are unhooked. Changes are ignored while the display is disabled. Otherwise they are
 * marshalled through the first registered owner that has a ServiceContext, and every matching
 * action then runs on each attached owner. The owner list is swapped copy-on-write with
 * compare-exchange, so concurrent Register and Unregister calls retry instead of overwriting each
 * other.
 */
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Controls.Infrastructure;
using Keysight.XFramework.Presentation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Xsa.Presentation
{
    public class ValueModifier<TValue> where TValue : class, IViewValueLifecycleStatus, IUiDispatchService
    {
        #region class ModifierEntry

        public class ModifierEntry<TArg>
        {
            public ModifierEntry(IMultiUiInstigators instigators, Action<TArg> action)
            {
                Instigators = instigators;
                ModifyAction = action;
            }

            public IMultiUiInstigators Instigators { get; private set; }
            public Action<TArg> ModifyAction { get; private set; }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Counted per modifier, not per owner: the first Attach subscribes, and later ones only
        /// refresh the owner that is attaching.
        /// </summary>
        int _attachCount;

        // The lists are thread safe, using Volatile to get the value, and in the setter it
        // replaces the instance ONLY if the default value has not changed since the calcualation was done.
        // (using the atomic CompareExchange method).
        IList<ModifierEntry<TValue>> _modifyActions = new List<ModifierEntry<TValue>>(1);
        IList<TValue> _owners = new List<TValue>(1);

        #endregion

        #region Ctors
        public ValueModifier()
        {
            InitDisplayEnable();
        }

        public ValueModifier(IDataDictionary data, IDictionary<string,string> map, Action<TValue> modifyAction, params object[] actionTriggers) 
            : this()
        {
            AddAction(data, map, modifyAction, actionTriggers);
        }
        public ValueModifier(IDataDictionary data, Action<TValue> modifyAction, params object[] actionTriggers)
            : this(data, null, modifyAction, actionTriggers) { }

        public ValueModifier(Action<TValue> modifyAction, params object[] actionTriggers)
            : this(null, null, modifyAction, actionTriggers) { }

        #endregion

        #region DisposeCode
        /// <summary>
        /// Resolves the DisplayEnable system parameter once per closed generic type, because static
        /// fields of a generic class are separate for each TValue. Later calls return early.
        /// </summary>
        private static void InitDisplayEnable()
        {
            if (_displayEnableParam != null)
                return;

            ISystemDataService systemDataService = InstrumentServiceProvider.GetService<ISystemDataService>();
            IDataDictionary systemData = systemDataService.DataDictionary;
            _displayEnableParam = systemData.SafeGet<IBooleanParameter>("DisplayEnable"); //Similar to the IsVisible mechanism
            _displayEnable = _displayEnableParam.Value;
        }

        #endregion
        #region attach/detach

        static IBooleanParameter _displayEnableParam;
        static bool _displayEnable = true;

        /// <summary>
        /// Returns the first registered owner with a non-null ServiceContext. When there is none it
        /// returns null, and ChangedHandler then drops the change.
        /// </summary>
        TValue Dispatcher
        {
            get
            {
                TValue valueWithDispatch = null;
                var owners = Volatile.Read(ref _owners);
                for (int count = owners.Count, n = 0; n < count; n++)
                {
                    if (owners[n].ServiceContext != null)
                    {
                        valueWithDispatch = owners[n];
                        break;
                    }
                }
                return valueWithDispatch;
            }
        }

        public void Register(TValue owner)
        {
            if (owner == null)
                return;
            IList<TValue> owners = null;
            // Copy-on-write loop: a new list with the owner added is swapped in only if the field
            // still holds the list that was read. If another thread replaced it, CompareExchange
            // returns that list and the loop retries against it. Finding the owner already present
            // ends the loop, so an owner is not added twice.
            IList<TValue> currentOwners = Volatile.Read(ref _owners);
            do
            {
                owners = currentOwners;
                if (owners.Contains(owner))
                    break;
                var newOwners = new List<TValue>(owners) { owner };
                currentOwners = Interlocked.CompareExchange(ref _owners, newOwners, owners);
            }
            while (currentOwners != owners);
        }

        public void Unregister(TValue owner)
        {
            if (owner == null)
                return;
            IList<TValue> owners = null;
            IList<TValue> newOwners = null;
            IList<TValue> currentOwners = Volatile.Read(ref _owners);
            do
            {
                owners = currentOwners;
                if (!owners.Contains(owner))
                    break;
                // Filtering by reference removes the owner, with the same compare-exchange retry
                // as Register.
                newOwners = new List<TValue>(owners.Where(x => x != owner));
                currentOwners = Interlocked.CompareExchange(ref _owners, newOwners, owners);
            }
            while (currentOwners != owners);
        }
        // All class attach cycle from a given instance must be protected to avoid overlap. this is different from a reference counting.
        public void Attach(TValue owner)
        {
            var newCount = Interlocked.Increment(ref _attachCount);
            // Later attaches skip resubscribing and run every action directly on the new owner,
            // whether or not that owner reports IsAttached.
            if (newCount > 1) // this part is already attached, we are only expecting the new owner, to be refreshed. Attaching and detaching to the parameters might have a side effect on event orders and so on.
            {
                for (int count = _modifyActions.Count, n = 0; n < count; n++)
                {
                    _modifyActions[n].ModifyAction.Invoke(owner);
                }
                return;
            }
            _displayEnableParam.ValueChanged += DisplayEnabledHandler;
            // The static flag is re-read here because the parameter may have changed while nothing
            // was subscribed.
            _displayEnable = _displayEnableParam.Value;
            // We'll be attaching undynamic everything because the local variables won't change behind the scene.
            for (int count = _modifyActions.Count, n = 0; n < count; n++)
            {
                SubscribeAndDispatch(_modifyActions[n]);
            }
        }
        /// <summary>
        /// Detaches the modify actions from their instigators and from the display enable parameter
        /// once the last attachment is released.
        /// </summary>
        public void Detach()
        {
            // Any previous count of one or less unhooks every instigator group and the
            // DisplayEnable handler.
            var previousCount = UIHelper.BoundedInterlockedDerement(ref _attachCount, 0);
            if (previousCount > 1)
                return;

            for (int count = _modifyActions.Count, n = 0; n < count; n++)
            {
                _modifyActions[n].Instigators.Detach(ChangedHandler);
            }
            _displayEnableParam.ValueChanged -= DisplayEnabledHandler;
        }

        public void AddAction(Action<TValue> modifyAction, params object[] actionTriggers)
        {
            AddAction(null, null, modifyAction, actionTriggers);
        }
        public void AddAction(IDataDictionary data, Action<TValue> modifyAction, params object[] actionTriggers)
        {
            AddAction(data, null, modifyAction, actionTriggers);
        }

        public void AddAction(IDataDictionary data, IDictionary<string, string> map, Action<TValue> modifyAction, params object[] actionTriggers)
        {
            var instigators = GetInstigators(data, map, actionTriggers);
            var entry = new ModifierEntry<TValue>(instigators, modifyAction);

            // The entry is kept even while detached, so the next first Attach subscribes it along
            // with the rest.
            _modifyActions.Add(entry);

            // attach & dispatch the new action only if the modifier is already attached, otherwise it will be handled on next attach.
            if (_attachCount > 0)
            {
                SubscribeAndDispatch(entry);
            }
        }

        

        static IMultiUiInstigators GetInstigators(IDataDictionary data, IDictionary<string, string> map, object[] actionTriggers)
        {
            InitDisplayEnable();

            // DisplayEnable is passed along with the caller's triggers, so a DisplayEnable change
            // reaches ChangedHandler like any other trigger.
            return ValueUtils.ResolveInstigators(ValueUtils.Append(actionTriggers, _displayEnableParam), data, map);
        }

        void ChangedHandler(object sender, EventArgs e)
        {
            // While the display is disabled, changes are dropped rather than queued.
            if (!_displayEnable)
                return;

            var currentOwner = Dispatcher;
            if (currentOwner != null)
            {
                currentOwner.ConditionalInvoke(() => OnChanged(sender));
            }
        }

        void OnChanged(object sender)
        {
            for (int count = _modifyActions.Count, n = 0; n < count; n++)
            {
                // Only entries whose instigators include the changed parameter run. A parameter
                // shared by two entries runs both of their actions.
                if (_modifyActions[n].Instigators.Contains(sender))
                {
                    InvokeAllOwners(_modifyActions[n].ModifyAction);
                }
            }
        }

        void SubscribeAndDispatch(ModifierEntry<TValue> entry)
        {
            // Hooks using the current dispatching owner, then applies the action at once so that
            // owners start from current values.
            entry.Instigators.Attach(ChangedHandler, Dispatcher);
            InvokeAllOwners(entry.ModifyAction);
        }

        void InvokeAllOwners(Action<TValue> action)
        {
            IList<TValue> owners = Volatile.Read(ref _owners);
            for (int count = owners.Count, n = 0; n < count; n++)
            {
                // Detached owners are skipped here. A later Attach call applies every action to
                // the owner that is attaching.
                if (owners[n].IsAttached)
                    action(owners[n]);
            }
        }
        #endregion attach/detach

        // Global DisplayEnabled event handler
        static void DisplayEnabledHandler(object sender, EventArgs e)
        {
            // Shared by every modifier of this TValue: the static flag tracks the parameter's
            // current value.
            _displayEnable = _displayEnableParam.Value;
        }
    }
}
