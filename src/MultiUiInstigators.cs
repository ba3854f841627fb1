/*
 * Groups several sources of change events so that one EventHandler can be attached to or detached
 * from all of them at once. MultiUiInstigatorsBase keeps the sources in a list and loops over it,
 * leaving the per-source subscription to subclasses. ParamInstigators hooks data objects' value
 * events and, optionally, their enabled events; GeneralUiInstigators forwards to each
 * IUiInstigator; UiInstigatorList forwards to nested groups, so groups can be stacked.
 * ViewValueEventAdapter turns a view value's Changed and MetadataChanged events into
 * NotifyDataChanged calls.
 */
namespace Xsa.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Agilent.SA.InstInterfaces;
    using Keysight.SA.Data;
    using Keysight.XFramework.Common;

    public abstract class MultiUiInstigatorsBase<TSender> : IMultiUiInstigators where TSender : class
    {
        protected ICollection<TSender> _instigators = new List<TSender>();

        public MultiUiInstigatorsBase(bool includeMetaChanges = false)
        {
            IncludeMetaChanges = includeMetaChanges;
        }

        public bool IncludeMetaChanges { get; private set; }

        /// <summary>
        /// The dispatcher is passed on to every source, though ParamInstigators does not use it.
        /// </summary>
        public void Attach(EventHandler handler, IUiDispatchService dispatcher = null)
        {
            foreach (TSender instigator in _instigators)
            {
                AttachSingle(instigator, handler, dispatcher);
            }
        }

        public void Detach(EventHandler handler)
        {
            foreach (TSender instigator in _instigators)
            {
                DetachSingle(instigator, handler);
            }
        }

        protected abstract void AttachSingle(TSender instigator, EventHandler handler, IUiDispatchService dispatcher);

        protected abstract void DetachSingle(TSender instigator, EventHandler handler);

        public virtual bool Contains(object instigator)
        {
            TSender sender = instigator as TSender;

            return sender != null && _instigators.Contains(sender);
        }
        
        /// <summary>
        /// There is no duplicate check, so a source added twice gets AttachSingle and DetachSingle
        /// called for it twice.
        /// </summary>
        public void Add(TSender instigator)
        {
            _instigators.Add(instigator);
        }

        public void AddRange(IEnumerable<TSender> collection)
        {
            foreach(TSender item in collection)
            {
                Add(item);
            }
        }
    }

    public class ParamInstigators : MultiUiInstigatorsBase<IDataObject>
    {
        public ParamInstigators(bool includeMetaChanges = false)
            : base(includeMetaChanges)
        {
        }

        protected override void AttachSingle(IDataObject instigator, EventHandler handler, IUiDispatchService dispatcher)
        {
            // Removing the handler before adding it keeps it subscribed only once, even when the
            // same object is attached twice or appears twice in the list.
            instigator.AfterValueChanged -= handler;
            instigator.AfterValueChanged += handler;
            // With IncludeMetaChanges set, each instigator must also be an IScpiFactoryObject, or
            // the cast throws InvalidCastException.
            if (IncludeMetaChanges)
            {
                ((IScpiFactoryObject)instigator).EnabledChanged -= handler;
                ((IScpiFactoryObject)instigator).EnabledChanged += handler;
            }
        }

        protected override void DetachSingle(IDataObject instigator, EventHandler handler)
        {
            instigator.AfterValueChanged -= handler;
            if (IncludeMetaChanges)
            {
                ((IScpiFactoryObject)instigator).EnabledChanged -= handler;
            }
        }
    }

    public class ViewValueEventAdapter : UiEventAdapterBase
    {
        IViewValue _viewValue;
        bool _includeMetaChanges;

        public ViewValueEventAdapter(IViewValue viewValue, bool includeMetaChanges)
        {
            _viewValue = viewValue;
            _includeMetaChanges = includeMetaChanges;
        }

        protected override void Subscribe()
        {
            _viewValue.Changed += ChangedHandler;
            if (_includeMetaChanges)
            {
                _viewValue.MetadataChanged += ChangedHandler;
            }

            // A view value that implements the lifecycle interface is told that a listener has
            // attached; the Detach call in Unsubscribe balances this.
            IViewValueLifecycleNotifications notifier = _viewValue as IViewValueLifecycleNotifications;
            if (notifier != null)
            {
                notifier.Attach();
            }
        }

        protected override void Unsubscribe()
        {
            _viewValue.Changed -= ChangedHandler;
            if (_includeMetaChanges)
            {
                _viewValue.MetadataChanged -= ChangedHandler;
            }

            IViewValueLifecycleNotifications notifier = _viewValue as IViewValueLifecycleNotifications;
            if (notifier != null)
            {
                notifier.Detach();
            }
        }

        /// <summary>
        /// Value changes and metadata changes both end in the same NotifyDataChanged call, so
        /// listeners cannot tell them apart.
        /// </summary>
        private void ChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyDataChanged();
        }
    }

    public class GeneralUiInstigators : MultiUiInstigatorsBase<IUiInstigator>
    {
        public GeneralUiInstigators()
            : base()
        {
        }

        protected override void AttachSingle(IUiInstigator instigator, EventHandler handler, IUiDispatchService dispatcher)
        {
            instigator.Attach(handler, dispatcher);
        }

        protected override void DetachSingle(IUiInstigator instigator, EventHandler handler)
        {
            instigator.Detach(handler);
        }
    }

    public class UiInstigatorList : MultiUiInstigatorsBase<IMultiUiInstigators>
    {
        public UiInstigatorList()
            : base()
        {
        }

        protected override void AttachSingle(IMultiUiInstigators instigator, EventHandler handler, IUiDispatchService dispatcher)
        {
            instigator.Attach(handler, dispatcher);
        }

        protected override void DetachSingle(IMultiUiInstigators instigator, EventHandler handler)
        {
            instigator.Detach(handler);
        }

        /// <summary>
        /// A nested group counts as containing the object if any of its child groups contains it.
        /// The base check would instead compare the object against the child groups themselves.
        /// </summary>
        public override bool Contains(object instigator)
        {
            return _instigators.Any(x => x.Contains(instigator));
        }
    }
}
