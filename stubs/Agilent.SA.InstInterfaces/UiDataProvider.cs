// Stand-in for the framework's data provider: setting Data to a new value notifies the attached handlers.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public class UiDataProvider<T> : UiEventAdapterBase, IUiDataProvider<T>
    {
        private T _data;

        public UiDataProvider(T data = default(T))
        {
            _data = data;
        }

        public T Data
        {
            get { return _data; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_data, value))
                    return;
                _data = value;
                NotifyDataChanged();
            }
        }

        protected override void Subscribe()
        {
        }

        protected override void Unsubscribe()
        {
        }
    }
}
