/*
 * Extends the read-only LocalLabel with an attach count that ties a ValueModifier's lifetime to
 * whether anything is attached. Attach and Detach change the count with interlocked operations and
 * attach or detach the modifier only at the edges of that count. The modifier is read and replaced
 * through ValueUtils. Metadata notifications, modifier assignment and ConditionalDispatch calls
 * all pass through ValueUtilities.ConditionalInvoke.
 */
namespace Xsa.Presentation
{
    using System;
    using System.Threading;
    using Agilent.SA.InstInterfaces;
    using Keysight.XFramework.Common;
    using Keysight.XFramework.Controls.Infrastructure;
    using Keysight.XFramework.Presentation;            

    /// <summary>
    /// Represents a read only label. 
    /// </summary>
    public class LocalLabelEx : LocalLabel, IViewValueLifecycleStatus, IViewValueLifecycleNotifications, IViewValueServices, IUiDispatchService
    {
        private int _attachCount;
        private ValueModifier<LocalLabelEx> _modifier;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name">the tag for this label</param>
        public LocalLabelEx(string name)
            : base(name)
        {
        }

        protected override void OnMetadataChanged()
        {
            ValueUtilities.ConditionalInvoke(this, () =>
                {
                    base.OnMetadataChanged();
                });
        }

        protected override void Attach()
        {
            base.Attach();
            // Only the step from zero to one attaches the modifier, so a second listener attaching
            // does not attach it again.
            if (Interlocked.Increment(ref _attachCount) == 1)
            {
                if (_modifier != null)
                {
                    _modifier.Attach(this);
                }
            }
        } 

        protected override void Detach()
        {
            base.Detach();
            // The modifier is detached only when this call returns 1, with 0 passed as the bound
            // to UIHelper.BoundedInterlockedDerement.
            int previousAttachCount = UIHelper.BoundedInterlockedDerement(ref _attachCount, 0);
            if (previousAttachCount == 1)
            {
                if (_modifier != null)
                {
                    _modifier.Detach();
                }
            }
        }

        public bool IsAttached
        {
            get { return _attachCount > 0; }
        }

        void IUiDispatchService.ConditionalDispatch(Action action)
        {
            ValueUtilities.ConditionalInvoke(this, action);
        }

        /// <summary>
        /// The value modifier used to update this control.
        /// </summary>
        public ValueModifier<LocalLabelEx> Modifier
        {
            get
            {
                return ValueUtils.GetModifier(this, ref _modifier);
            }
            set
            {
                ValueUtilities.ConditionalInvoke(this, () =>
                {
                    ValueUtils.SetModifier(this, ref _modifier, value);
                });
            }
        }
    }
}
