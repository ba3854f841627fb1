/*
 * Acts as a subscription-only view value: the associated parameters are resolved into one
 * instigator group when it is built, hooked when the UI first attaches, and the caller-supplied
 * ChangedAction runs whenever any of them changes. Attach and Detach keep a reference count, so
 * the group is hooked on the first attach and unhooked when the count returns to zero. Change
 * notifications pass through ConditionalInvoke before ChangedAction runs. Nearly all IViewValue
 * metadata throws NotSupportedException, and Value reads as null.
 */
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using Agilent.SA.InstInterfaces;

namespace Xsa.Presentation
{
    /// <summary>
    /// A View Value used only as place-holder used to subscribe.
    /// It's main use is to subscribed to UI changed events
    /// It has a cunstomized changed action that can be invoked from the subscriber objects.
    /// </summary>

    public class DependencyValue : IViewValue, INotifyPropertyChanged, IViewValueLifecycleNotifications, IViewValueServices, IRefCountDiag, IUiDispatchService
    {
        /// <summary>
        /// Instigator group built from the associated parameters. A clone copies the reference, so
        /// the clone hooks and unhooks the same group.
        /// </summary>
        protected IMultiUiInstigators DependentParameters;

        #region Constructors

        // clone ctor
        private DependencyValue(DependencyValue another)
        {
            // Copies only the name and the instigator group. The clone's ref count starts at zero
            // and its ChangedAction is null, so a clone needs its own action before it is useful.
            Name = another.Name;
            DependentParameters = another.DependentParameters;
        }

        public DependencyValue(IDataDictionary data, string name, params object[] associatedParams)
            : this(data, name, true, associatedParams) { }
        /// <summary>
        /// useSafeGet is forwarded to the resolver. The overload above always passes true.
        /// </summary>
        public DependencyValue(IDataDictionary data, string name, bool useSafeGet = true, params object[] associatedParams)
        {
            Name = name;
            DependentParameters = ValueUtils.ResolveInstigators(associatedParams, data, null, useSafeGet, false);
        }
        #endregion

        #region IValue implementation
        public string Name { get; private set; } // Name of the value holder. In this case a global name using standard co-ordinates, i.e. '/AMP/title'.

        #region metadata

        string IViewValue.Label => throw new NotSupportedException();

        string IViewValue.LabelNote => throw new NotSupportedException();

        string IViewValue.ToolTip => throw new NotSupportedException();

        public bool IsReadOnly => throw new NotSupportedException();

        bool IViewValue.IsVisible => throw new NotSupportedException();

        public VisibilityType Visibility => throw new NotSupportedException();

        string IViewValue.ValueAsString
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        object IViewValue.Value
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        Type IViewValue.Type => throw new NotSupportedException();

        string IViewValue.DisabledMessage => throw new NotSupportedException();

        ValueConverter IViewValue.Converter => throw new NotSupportedException();

        object IViewValue.Style => throw new NotSupportedException();
        #endregion

        public void Refresh()
        {
        }
        #endregion

        #region attaching, detataching, notifications

        int _refCount;

        int IRefCountDiag.RefCount
        {
            get { return _refCount; }
        }

        public virtual void Attach()
        {
            // Only the step up from zero hooks the parameters, so repeated attaches add no
            // duplicate handlers. Every attach still runs ChangedAction once, so each new
            // subscriber picks up the current state.
            if (_refCount == 0)
            {
                DependentParameters.Attach(DependentValueChanged,this); //adding it to the attached params
            }
            Interlocked.Increment(ref _refCount);
            ChangedAction?.Invoke();
        }

        public virtual void Detach()
        {
            // The guard keeps the count from going below zero when Detach is called more often
            // than Attach. The parameters are unhooked whenever the count reads zero afterwards.
            if (_refCount != 0)
            {
                Interlocked.Decrement(ref _refCount);
            }
            if (_refCount == 0)
            {
                DependentParameters.Detach(DependentValueChanged);
            }
        }

        protected void DependentValueChanged(object sender, EventArgs e)
        {
            // A parameter change runs ChangedAction through ConditionalInvoke. The same route is
            // exposed to callers as ConditionalDispatch.
            this.ConditionalInvoke(() =>
            {
                ChangedAction?.Invoke();
            });
        }
        public Action ChangedAction { get; set; }

        #endregion

        public void RefreshMetadata() { }

        public IUiServiceProvider ServiceContext { get; set; }// Needed by automation list implementation.

        // Change events we don't plan to use.
        public event PropertyChangedEventHandler Changed;
        public event PropertyChangedEventHandler MetadataChanged;
        public event PropertyChangedEventHandler PropertyChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } } // Only implementing to avoid compile error.

        void IUiDispatchService.ConditionalDispatch(Action action)
        {
            this.ConditionalInvoke(action);
        }

        public DependencyValue Clone()
        {
            return new DependencyValue(this);
        }
    }//endof DependencyValue class
}
