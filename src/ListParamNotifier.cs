/*
 * Turns each Changed event of a ListParamValue into a Reset collection notification, so
 * collection-bound views reload the whole list rather than individual items.
 */
using System.Collections.Specialized;

namespace Xsa.Presentation
{
    public class ListParamNotifier : System.Collections.Specialized.INotifyCollectionChanged
    {
        private readonly ListParamValue _listParamValue;
        public ListParamNotifier(ListParamValue listParamValue,string mapKey = null)
        {
            _listParamValue = listParamValue;
            // A null list value is accepted; the notifier then never raises anything.
            if (_listParamValue != null)
            {
                _listParamValue.Changed += ListParamValueOnChanged;
               
            }
        }

        private void ListParamValueOnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Reset carries no item detail, since Changed does not say which elements changed.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

        }

       public event NotifyCollectionChangedEventHandler CollectionChanged;
 


		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Copies the handler to a local before the null check and the call.
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
				handler(this, e);
        }
    }
}
