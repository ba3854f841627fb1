/*
 * Extends result values with attach counting, a pause switch and an optional ValueModifier. The
 * first Attached call attaches the modifier and the last Detached call detaches it, so the
 * modifier sees one attach per value however many times the UI binds it. While StopUpdate is set,
 * Refresh and RefreshMetadata do nothing. The cached subclass also freezes its label at the moment
 * updates stop.
 */
using System;
using Keysight.XFramework.Presentation;
using IViewValue = Keysight.XFramework.Common.IViewValue;
using Agilent.SA.InstInterfaces;
using System.Threading;
using Keysight.XFramework.Controls.Infrastructure;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public class ResultValueEx : ResultValue, IUpdateControl, IViewValueLifecycleStatus, IUiDispatchService
    {
        protected bool _stopUpdate = false;
        private int _attachCount;

        public ResultValueEx(string name) : base(name)
        {
        }

        protected override void Attached()
        {
            base.Attached();
            // An increment that returns one marks the first attach. The backing field is checked
            // directly, so nothing is attached if no modifier exists yet.
            if (Interlocked.Increment(ref _attachCount) == 1)
            {
                if (_modifier != null)
                    _modifier.Attach(this);
            }
        }

        protected override void Detached()
        {
            base.Detached();

            // The returned value is treated as the count before the decrement, so only the step
            // from one to zero detaches the modifier.
            var previousCount = UIHelper.BoundedInterlockedDerement(ref _attachCount, 0);
            if (previousCount == 1)
            {
                if (_modifier != null)
                    _modifier.Detach();
            }
        }

        #region IUpdateControl

        bool IUpdateControl.StopUpdate
        {
            get { return _stopUpdate; }
            set { SetStopUpdate(value); }
        }

        protected virtual void SetStopUpdate(bool doStopUpdate)
        {
            _stopUpdate = doStopUpdate;
        }

        #endregion

        protected override void Refresh()
        {
            if (_stopUpdate)
                return;

            base.Refresh();
        }

        public override void RefreshMetadata()
        {
            if (_stopUpdate)
                return;

            base.RefreshMetadata();
        }

        public bool IsAttached
        {
            get { return _attachCount > 0; }
        }

        void IUiDispatchService.ConditionalDispatch(Action action)
        {
            this.ConditionalInvoke(action);
        }

        #region Value Modification Code

        private ValueModifier<ResultValueEx> _modifier;
        public ValueModifier<ResultValueEx> Modifier
        {
            get
            {
                return ValueUtils.GetModifier(this, ref _modifier);
            }
            set
            {
                // To inform, we find ourselves disconnected from the UI, the setter is actually rarely used, 99% of the time, it's the
                // DataStore that call GetModifier to get to a valid modifier.
                this.ConditionalInvoke(() =>
                {
                    ValueUtils.SetModifier(this, ref _modifier, value);
                });
            }
        }
        #endregion
    }

    public class CachedResultValueEx : ResultValueEx, IViewValue
    {
        public CachedResultValueEx(string name) : base(name)
        {

        }

        public string CachedLabel { get; set; }

        protected override void SetStopUpdate(bool doStopUpdate)
        {
            // The snapshot reads Label, which already returns CachedLabel while stopped. Setting
            // true a second time therefore keeps the first snapshot, and setting false returns to
            // the live label.
            if (doStopUpdate)
                CachedLabel = Label;
            _stopUpdate = doStopUpdate;
        }


        /// <summary>
        /// Hides the base Label. Because the class re-implements IViewValue, calls through that
        /// interface reach this property, while calls through a ResultValueEx reference get the
        /// base label.
        /// </summary>
        public new string Label
        {
            get
            {
                if (_stopUpdate)
                    return CachedLabel;
                return base.Label;
            }
        }

    }
}
