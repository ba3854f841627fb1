// Stand-in for the framework's result value: a read-only view value that shows a measurement result.
// A control attaches it while it shows it (Attached/Detached); Refresh tells the control the value
// changed, RefreshMetadata that its label or state did.
using System;
using System.ComponentModel;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class ResultValue : ValueMetadataBase, IViewValue, IViewValueLifecycleNotifications
    {
        private object _value;

        public ResultValue(string name)
            : base(name)
        {
            IsReadOnly = true;
        }

        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                Refresh();
            }
        }

        public string ValueAsString
        {
            get { return (Converter ?? DefaultConverter.Default).ConvertToString(_value); }
            set { throw new NotSupportedException("A result value is read-only."); }
        }

        public Type Type
        {
            get { return _value != null ? _value.GetType() : typeof(object); }
        }

        public ValueConverter Converter { get; set; }

        public event PropertyChangedEventHandler Changed;

        protected virtual void Attached()
        {
        }

        protected virtual void Detached()
        {
        }

        protected virtual void Refresh()
        {
            Changed?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        public new virtual void RefreshMetadata()
        {
            base.RefreshMetadata();
        }

        void IViewValueLifecycleNotifications.Attach()
        {
            Attached();
        }

        void IViewValueLifecycleNotifications.Detach()
        {
            Detached();
        }

        void IViewValueLifecycleNotifications.Refresh()
        {
            Refresh();
        }

        void IViewValueLifecycleNotifications.RefreshMetadata()
        {
            RefreshMetadata();
        }
    }
}
