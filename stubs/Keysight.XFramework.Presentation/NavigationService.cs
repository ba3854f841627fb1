// Stand-in for the framework's navigation service over the view tree of a root view model. Selecting
// a panel deactivates the one selected before and activates it; a change of the selected result set or
// result is told to every view model of the tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Keysight.XFramework.Presentation
{
    public class NavigationService : INavigationService
    {
        private IViewModel _selectedResult;

        public NavigationService(IViewModel root)
        {
            Root = root;
        }

        public IViewModel Root { get; private set; }
        public IViewModel SelectedPanel { get; private set; }
        public IViewModel SelectedResultSet { get; private set; }

        public IViewModel SelectedResult
        {
            get { return _selectedResult; }
            set
            {
                if (_selectedResult == value)
                    return;
                var change = new SelectionChangeInfo(LocatorOf(value), LocatorOf(_selectedResult));
                _selectedResult = value;
                Tell(vm => vm.NotifySelectedResultChanged(change));
            }
        }

        public IViewModel GetViewModel(Locator locator)
        {
            return Tree().FirstOrDefault(vm => Equals(vm.ViewLocator, locator));
        }

        public void Select(Locator locator)
        {
            var viewModel = GetViewModel(locator);
            if (viewModel is ResultSetViewModel)
            {
                SelectMainPanel(viewModel, true);
            }
            else if (viewModel is ResultViewModel)
            {
                SelectedResult = viewModel;
            }
            else if (viewModel != null && viewModel != SelectedPanel)
            {
                (SelectedPanel as ViewModelBase)?.Deactivate();
                SelectedPanel = viewModel;
                (viewModel as ViewModelBase)?.Activate();
            }
        }

        public void SelectMainPanel(IViewModel mainPanel, bool activate)
        {
            if (SelectedResultSet == mainPanel)
                return;
            var previous = SelectedResultSet;
            SelectedResultSet = mainPanel;
            if (activate)
            {
                (previous as ViewModelBase)?.Deactivate();
                (mainPanel as ViewModelBase)?.Activate();
            }
            var change = new SelectionChangeInfo(LocatorOf(mainPanel), LocatorOf(previous));
            Tell(vm => vm.NotifySelectedResultSetChanged(change));
        }

        private static Locator LocatorOf(IViewModel viewModel)
        {
            return viewModel != null ? viewModel.ViewLocator : null;
        }

        private void Tell(Action<ViewModelBase> notify)
        {
            foreach (var viewModel in Tree().OfType<ViewModelBase>().ToList())
                notify(viewModel);
        }

        private IEnumerable<IViewModel> Tree()
        {
            var pending = new Stack<IViewModel>();
            if (Root != null)
                pending.Push(Root);
            while (pending.Count > 0)
            {
                var viewModel = pending.Pop();
                yield return viewModel;
                var node = viewModel as ViewModelBase;
                if (node != null)
                {
                    foreach (var child in node.ChildViewModels.Reverse())
                        pending.Push(child);
                }
            }
        }
    }
}
