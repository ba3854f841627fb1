// Stand-in for the framework's view model base: keeps its view values by name, its children, its place
// in the view tree (parent and locator), its model, and whether it is active, in memory.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Threading;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation.Generic;

namespace Keysight.XFramework.Presentation
{
    public class ViewModelBase : IViewModel, INotifyPropertyChanged, IDisposable
    {
        private readonly ViewValueCollection _values = new ViewValueCollection();
        private readonly List<IViewModel> _children = new List<IViewModel>();

        public ViewModelBase()
            : this(null, null, null, null)
        {
        }

        public ViewModelBase(ServiceContext serviceContext)
            : this(null, null, null, serviceContext)
        {
        }

        public ViewModelBase(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : this(null, parent, viewLocator, serviceContext)
        {
        }

        public ViewModelBase(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
        {
            Model = model;
            Parent = parent;
            ViewLocator = viewLocator ?? new Locator();
            ServiceContext = serviceContext;
            Name = new LocalStringValue("Name");
            LongDescription = new LocalStringValue("LongDescription");
            Navigable = new LocalValue<bool>("Navigable") { Value = true };
        }

        public IViewValueCollection Values
        {
            get { return _values; }
        }

        public IViewModel Parent { get; private set; }
        public Locator ViewLocator { get; private set; }
        public ServiceContext ServiceContext { get; private set; }

        /// <summary>The data the view model shows (a view data, for the measurement's view models).</summary>
        public object Model { get; set; }

        /// <summary>The view showing the view model, once the host made one.</summary>
        public object View { get; set; }

        public LocalStringValue Name { get; private set; }
        public LocalStringValue LongDescription { get; private set; }
        public LocalValue<bool> Navigable { get; private set; }

        public bool IsNavigable
        {
            get { return Navigable.Value; }
        }

        public bool IsActive { get; private set; }

        public IEnumerable<IViewModel> ChildViewModels
        {
            get { return _children; }
        }

        public INavigationService NavigationService
        {
            get { return GetService<INavigationService>(); }
        }

        public IDialogService DialogService
        {
            get { return GetService<IDialogService>(); }
        }

        /// <summary>The UI dispatcher of the service context, else the dispatcher of the calling thread.</summary>
        public Dispatcher Dispatcher
        {
            get { return GetService<Dispatcher>() ?? Dispatcher.CurrentDispatcher; }
        }

        /// <summary>The view class named by the view model's [View] attribute.</summary>
        protected virtual Type ViewType
        {
            get
            {
                var attribute = GetType().GetCustomAttribute<ViewAttribute>(true);
                return attribute != null ? attribute.ViewType : null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Subclasses add their values here; the framework's own (Name, ...) exist from construction.</summary>
        protected void Initialize()
        {
        }

        public void AddValue(IViewValue value)
        {
            _values.Add(value.Name, value);
        }

        public void AddValue(string key, IViewValue value)
        {
            _values.Add(key, value);
        }

        public void AddChild(IViewModel child)
        {
            _children.Add(child);
            ChildAdded(child);
        }

        /// <summary>
        /// Creates a child of type T under the name, with this view model's model (when T takes one), this view
        /// model as parent, the child locator and this service context, and adds it.
        /// </summary>
        public T AddChild<T>(string name, bool isNavigable = true) where T : class, IViewModel
        {
            var child = (T)CreateChild(typeof(T), ViewLocator.CreateChild(name));
            var childBase = child as ViewModelBase;
            if (childBase != null)
                childBase.Navigable.Value = isNavigable;
            AddChild(child);
            return child;
        }

        public T GetService<T>() where T : class
        {
            return ServiceContext != null ? ServiceContext.Get<T>() : null;
        }

        /// <summary>The nearest view model of type T above this one, or null.</summary>
        public T GetAncestor<T>() where T : class
        {
            for (var parent = Parent; parent != null; parent = (parent as ViewModelBase)?.Parent)
            {
                var ancestor = parent as T;
                if (ancestor != null)
                    return ancestor;
            }
            return null;
        }

        public virtual void Activate(ViewModelActivationInfo info = null)
        {
            if (IsActive)
                return;
            IsActive = true;
            Activated(View);
        }

        internal void Deactivate()
        {
            if (!IsActive)
                return;
            IsActive = false;
            Deactivated(View);
        }

        /// <summary>Refreshes the view values of the view model and of its children (a display update).</summary>
        protected virtual void Refresh()
        {
            foreach (var value in _values.OfType<IViewValueLifecycleNotifications>())
                value.Refresh();
            foreach (var child in _children.OfType<ViewModelBase>().ToList())
                child.Refresh();
        }

        internal void RemoveChild(IViewModel child)
        {
            _children.Remove(child);
        }

        protected virtual void Activated(object view)
        {
        }

        protected virtual void Deactivated(object view)
        {
        }

        protected virtual void ChildAdded(IViewModel child)
        {
        }

        protected virtual void OnSelectedResultChanged(SelectionChangeInfo e)
        {
        }

        protected virtual void OnSelectedResultSetChanged(SelectionChangeInfo e)
        {
        }

        internal void NotifySelectedResultChanged(SelectionChangeInfo e)
        {
            OnSelectedResultChanged(e);
        }

        internal void NotifySelectedResultSetChanged(SelectionChangeInfo e)
        {
            OnSelectedResultSetChanged(e);
        }

        protected void NotifyOfPropertyChange<T>(Expression<Func<T>> property)
        {
            var member = property.Body as MemberExpression;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(member != null ? member.Member.Name : string.Empty));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Disposes the children with their parent.</summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposing)
                return;
            foreach (var child in _children.OfType<IDisposable>())
                child.Dispose();
        }

        private object CreateChild(Type type, Locator locator)
        {
            foreach (var withModel in new[] { true, false })
            {
                var leading = withModel ? new[] { Model, this, locator, ServiceContext } : new object[] { this, locator, ServiceContext };
                foreach (var ctor in type.GetConstructors())
                {
                    var parameters = ctor.GetParameters();
                    if (parameters.Length < leading.Length || parameters.Skip(leading.Length).Any(p => !p.IsOptional))
                        continue;
                    if (!leading.Select((arg, i) => Fits(parameters[i].ParameterType, arg)).All(fits => fits))
                        continue;
                    var args = leading.Concat(parameters.Skip(leading.Length).Select(p => p.DefaultValue)).ToArray();
                    return ctor.Invoke(args);
                }
            }
            throw new MissingMethodException(type.FullName + " has no constructor taking (model,) parent, locator and service context.");
        }

        private static bool Fits(Type parameterType, object arg)
        {
            return arg == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(arg);
        }
    }
}
