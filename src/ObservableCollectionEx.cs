using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.Reflection;

namespace Xsa.Presentation
{
    /// <summary>
    /// Implements changed list event arguments that provide old items.
    /// </summary>
    public class NotifyCollectionChangedExEventArgs : NotifyCollectionChangedEventArgs
    {
        private IList _oldItems = null;

        /// <summary>
        /// Standard "Clear" event ctor.
        /// </summary>
        /// <param name="action">Event action.</param>
        public NotifyCollectionChangedExEventArgs(NotifyCollectionChangedAction action)
            : base(action)
        { }

        /// <summary>
        /// Standard "Add" event ctor.
        /// </summary>
        /// <param name="action">Event action.</param>
        /// <param name="items">List of items added.</param>
        public NotifyCollectionChangedExEventArgs(NotifyCollectionChangedAction action, IList items)
            : base(action, items)
        {
            _oldItems = items;
        }

        /// <summary>
        /// List items prior to the Add/Remove/Clear action.
        /// </summary>
        public new IList OldItems
        {
            get { return _oldItems; }
            set
            {
                _oldItems = value;
                try
                {
                    // Writes the base class's private "_oldItems" field so readers of the base
                    // OldItems also see the list. If that field is absent, SetValue on the null
                    // field throws and the catch absorbs it, so only this class's OldItems carries
                    // the value.
                    typeof(NotifyCollectionChangedEventArgs).GetField("_oldItems", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, value);
                }
                catch (Exception) { }
            }
        }
    }

    /// <summary>
    /// Extends ObservableCollection with 'Clear', 'Add', 'Remove' and CollectionChanged customizations.
    /// </summary>
    /// <typeparam name="T">Collection element type.</typeparam>
    public class ObservableCollectionEx<T> : ObservableCollection<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// Empty ctor.
        /// </summary>
        public ObservableCollectionEx()
        { }

        /// <summary>
        /// Ctor for list items.
        /// </summary>
        /// <param name="items">List items to be added.</param>
        public ObservableCollectionEx(IEnumerable<T> items) : base(items) { }

        /// <summary>
        /// True if editing a list that shouldn't change events either when making the list or when detaching from events.
        /// </summary>
        public bool IsEditing { get; private set; }

        /// <summary>
        /// Starts a multi-step add/remove - effectively, suppresses "ObservableCollectionChanged" until done.
        /// Do not call directly unless you intend to handle what would be provided as a "reset" by EndEdit.
        /// </summary>
        public void BeginEdit()
        {
            // Not a counter: nested BeginEdit calls collapse into one, and the first EndEdit ends
            // the edit.
            if (!IsEditing)
            {
                IsEditing = true;
            }
        }

        /// <summary>
        /// Ends a multi-step add/remove - clears edit state and provides "reset" event.
        /// </summary>
        public void EndEdit()
        {
            if (IsEditing)
            {
                IsEditing = false;
                // One Reset replaces all the per-item events suppressed during the edit; nothing
                // is raised if no edit was open.
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Adds a collection of items.
        /// </summary>
        /// <param name="items">Items to be added.</param>
        /// <remarks>Suppresses per item update notification - clients need to rebind.</remarks>
        public void AddRange(IEnumerable<T> items)
        {
            // Restoring the prior state keeps an enclosing BeginEdit in force. The final Reset is
            // then suppressed too, and EndEdit raises it later.
            bool wasEditing = IsEditing;
            IsEditing = true;
            // Do not pass this collection itself: adding while enumerating it throws. An empty
            // sequence still raises a Reset.
            foreach (var it in items)
            {
                Add(it);
            }

            IsEditing = wasEditing;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Removes a collection of items.
        /// </summary>
        /// <param name="items">Items to be removed.</param>
        /// <remarks>Suppresses per item update notification - clients need to rebind.</remarks>
        protected void RemoveRange(IEnumerable<T> items)
        {
            bool wasEditing = IsEditing;
            IsEditing = true;
            foreach (var it in items)
            {
                // Items not present are skipped. Passing this collection itself throws, because
                // removing invalidates its enumerator.
                Remove(it);
            }

            IsEditing = wasEditing;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Overrides the normal 'clear' so that we suppress per-item NotifyCollectionChanged events until the end of the process.
        /// </summary>
        protected override void ClearItems()
        {
            // Snapshot first; after base.ClearItems the collection is empty and the old items are
            // gone.
            var previousItems = this.ToList();
            bool wasEditing = IsEditing;
            IsEditing = true;
            base.ClearItems();
            IsEditing = wasEditing;

            OnCollectionChanged(new NotifyCollectionChangedExEventArgs(NotifyCollectionChangedAction.Reset) { OldItems = previousItems });
        }

        /// <summary>
        /// Unless muted due to edit/multi-part removal, will broadcast collection changes.
        /// </summary>
        /// <param name="e">Changed event arguments.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The base event always fires, including once per item during AddRange and
            // RemoveRange. Only this class's event and the INotifyCollectionChanged event, which
            // forwards to it, are muted while IsEditing.
            base.OnCollectionChanged(e);
            if (CollectionChanged != null && !IsEditing)
            {
                CollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Changed list event.
        /// </summary>
        public new event NotifyCollectionChangedEventHandler CollectionChanged;

        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add
            {
                CollectionChanged += value;
            }
            remove
            {
                CollectionChanged -= value;
            }
        }
    }
}
