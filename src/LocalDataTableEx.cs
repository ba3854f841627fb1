/*
 * Extends LocalDataTable with an optional ValueModifier that follows the table's lifecycle. A
 * modifier present when the table attaches is attached to it, and it is detached after the table
 * detaches. The modifier is read through ValueUtils.GetModifier and replaced through
 * ValueUtils.SetModifier. Replacement and ConditionalDispatch both go through
 * ValueUtilities.ConditionalInvoke.
 */
using System;

using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    // ReSharper disable once MemberCanBeInternal
    public class LocalDataTableEx : LocalDataTable, IViewValueLifecycleStatus, IViewValueLifecycleNotifications,
        IViewValueServices, Agilent.SA.InstInterfaces.IUiDispatchService
    {
        private ValueModifier<LocalDataTableEx> _modifier;

        public LocalDataTableEx(string name)
            : base(name)
        {
        }

        protected override void Attach()
        {
            // The base attach runs first, so the modifier attaches to a table that is already
            // attached.
            base.Attach();

            if (_modifier != null)
            {
                _modifier.Attach(this);
            }
        }

        protected override void Detach()
        {
            base.Detach();

            if (_modifier != null)
            {
                _modifier.Detach();
            }
        }

        void Agilent.SA.InstInterfaces.IUiDispatchService.ConditionalDispatch(Action action)
        {
            ValueUtilities.ConditionalInvoke(this, action);
        }

        public ValueModifier<LocalDataTableEx> Modifier
        {
            get { return ValueUtils.GetModifier(this, ref _modifier); }
            set
            {
                ValueUtilities.ConditionalInvoke(this, () => ValueUtils.SetModifier(this, ref _modifier, value));
            }
        }

        /// <summary>
        /// Exposes the inherited IsAttached through the lifecycle status interface.
        /// </summary>
        bool IViewValueLifecycleStatus.IsAttached => IsAttached;
    }
}
