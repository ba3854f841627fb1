// Stand-in for the framework's local view value: a datum kept by the view layer itself (not an
// instrument parameter); its text goes through its converter; Changed is raised when it changes.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Keysight.XFramework.Common
{
    public class LocalValue<T> : ValueMetadataBase, IViewValue, IViewValueLifecycleNotifications, INotifyPropertyChanged
    {
        private T _value;
        private ValueConverter _converter;

        public LocalValue(string name)
            : base(name)
        {
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (Equals(_value, value))
                    return;
                _value = value;
                OnChanged();
            }
        }

        public ValueConverter Converter
        {
            get { return _converter; }
            set { _converter = value; OnMetadataChanged(); }
        }

        public Type Type
        {
            get { return typeof(T); }
        }

        string IViewValue.ValueAsString
        {
            get { return (Converter ?? DefaultConverter.Default).ConvertToString(Value); }
            set { Value = (T)(Converter ?? DefaultConverter.Default).ConvertFromString(value, typeof(T)); }
        }

        object IViewValue.Value
        {
            get { return Value; }
            set { Value = value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
        }

        public event PropertyChangedEventHandler Changed;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { Changed += value; }
            remove { Changed -= value; }
        }

        protected virtual void OnChanged()
        {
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
            OnChanged();
        }
    }
}
