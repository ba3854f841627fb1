// Stand-in for the framework's change-source base: subscribes to its source on the first Attach,
// unsubscribes on the last Detach, and calls the attached handlers (through their dispatchers) on a change.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.SA.InstInterfaces
{
    public abstract class UiEventAdapterBase : IUiInstigator
    {
        private readonly List<KeyValuePair<EventHandler, IUiDispatchService>> _handlers = new List<KeyValuePair<EventHandler, IUiDispatchService>>();

        public void Attach(EventHandler handler, IUiDispatchService dispatcher = null)
        {
            bool first;
            lock (_handlers)
            {
                first = _handlers.Count == 0;
                _handlers.Add(new KeyValuePair<EventHandler, IUiDispatchService>(handler, dispatcher));
            }
            if (first)
                Subscribe();
        }

        public void Detach(EventHandler handler)
        {
            bool last;
            lock (_handlers)
            {
                var index = _handlers.FindIndex(x => x.Key == handler);
                if (index < 0)
                    return;
                _handlers.RemoveAt(index);
                last = _handlers.Count == 0;
            }
            if (last)
                Unsubscribe();
        }

        protected abstract void Subscribe();

        protected abstract void Unsubscribe();

        protected void NotifyDataChanged()
        {
            List<KeyValuePair<EventHandler, IUiDispatchService>> handlers;
            lock (_handlers)
                handlers = _handlers.ToList();
            foreach (var entry in handlers)
            {
                var handler = entry.Key;
                if (entry.Value != null)
                    entry.Value.ConditionalDispatch(() => handler(this, EventArgs.Empty));
                else
                    handler(this, EventArgs.Empty);
            }
        }
    }
}
