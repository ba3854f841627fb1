// Stand-in for the framework's local label: a read-only view value whose value is its label.
using System;
using System.ComponentModel;

namespace Keysight.XFramework.Common
{
    public class LocalLabel : ValueMetadataBase, IViewValue, IViewValueLifecycleNotifications, INotifyPropertyChanged
    {
        public LocalLabel(string name)
            : base(name)
        {
            IsReadOnly = true;
        }

        public string ValueAsString
        {
            get { return Label; }
            set { throw new NotSupportedException(); }
        }

        object IViewValue.Value
        {
            get { return Label; }
            set { throw new NotSupportedException(); }
        }

        public Type Type
        {
            get { return typeof(string); }
        }

        public ValueConverter Converter
        {
            get { return null; }
        }

        public event PropertyChangedEventHandler Changed;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { Changed += value; }
            remove { Changed -= value; }
        }

        /// <summary>The label is the value: a metadata change is also a value change.</summary>
        protected override void OnMetadataChanged()
        {
            base.OnMetadataChanged();
            Changed?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        protected virtual void Attach()
        {
        }

        protected virtual void Detach()
        {
        }

        void IViewValueLifecycleNotifications.Attach()
        {
            Attach();
        }

        void IViewValueLifecycleNotifications.Detach()
        {
            Detach();
        }

        void IViewValueLifecycleNotifications.Refresh()
        {
            OnMetadataChanged();
        }
    }
}
