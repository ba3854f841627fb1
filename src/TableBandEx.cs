/*
 * Gives a TableBand the same modifier handling as LocalDataTableEx. An assigned ValueModifier is
 * attached after the band attaches and detached after it detaches. ConditionalDispatch and
 * modifier replacement both go through ValueUtilities.ConditionalInvoke.
 */
using System;

using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public class TableBandEx : TableBand, IViewValueLifecycleStatus, IViewValueLifecycleNotifications,
        IViewValueServices, Agilent.SA.InstInterfaces.IUiDispatchService
    {
        private ValueModifier<TableBandEx> _modifier;

        /// <summary>
        /// The constructor is protected, so this band is only created through a derived class.
        /// </summary>
        protected TableBandEx(string name)
            : base(name)
        {
        }

        protected override void Attach()
        {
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

        public ValueModifier<TableBandEx> Modifier
        {
            get { return ValueUtils.GetModifier(this, ref _modifier); }
            set
            {
                ValueUtilities.ConditionalInvoke(this, () => ValueUtils.SetModifier(this, ref _modifier, value));
            }
        }

        bool IViewValueLifecycleStatus.IsAttached => IsAttached;
    }
}
