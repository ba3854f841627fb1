// Stand-in for the framework's result set view model: a layout of windows (see ResultSetLayout) and the
// results shown in them, its name, and its dirty, user-defined, annotation and edit-mode state.
// Naming the result set looks its view info up (SetViewInfo); adding and removing results is told to
// ResultAdded and ResultRemoved.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class ResultSetViewModel : ViewModelBase
    {
        private readonly List<ResultViewModel> _results = new List<ResultViewModel>();
        private string _resultSetName;
        private bool _editMode;
        private EditModeType _editModeConfiguration;

        public ResultSetViewModel(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
            IsDirty = new LocalValue<bool>("IsDirty");
            IsUserDefined = new LocalValue<bool>("IsUserDefined");
            AnnotationEnabled = new LocalValue<bool>("AnnotationEnabled") { Value = true };
            Layout = new LocalValue<ResultSetLayout>("Layout");
        }

        public string ResultSetName
        {
            get { return _resultSetName; }
            set
            {
                _resultSetName = value;
                SetViewInfo(value);
            }
        }

        public LocalValue<bool> IsDirty { get; private set; }
        public LocalValue<bool> IsUserDefined { get; private set; }
        public LocalValue<bool> AnnotationEnabled { get; private set; }
        public LocalValue<ResultSetLayout> Layout { get; private set; }

        public IEnumerable<ResultViewModel> Results
        {
            get { return _results; }
        }

        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                if (_editMode == value)
                    return;
                _editMode = value;
                EditModeChanged?.Invoke(this, new EditModeEventArgs(value));
            }
        }

        public event EventHandler<EditModeEventArgs> EditModeChanged;

        public void SetEditModeConfiguration(EditModeType editModeType)
        {
            _editModeConfiguration = editModeType;
        }

        public EditModeType GetEditModeConfiguration()
        {
            return _editModeConfiguration;
        }

        public void SetLayoutFromText(string text)
        {
            Layout.Value = ResultSetLayout.Parse(text);
        }

        public void ResizeChildren(params GridLength[] sizes)
        {
            Layout.Value.Root.ResizeChildren(sizes);
        }

        public void ResizeChildren(GridLength[] sizes, int childIndex)
        {
            Layout.Value.Root.Children[childIndex].ResizeChildren(sizes);
        }

        /// <summary>The windows of the layout, in order (none before a layout is set).</summary>
        public IEnumerable<LayoutNode> GetLeafNodes()
        {
            return Layout.Value != null ? Layout.Value.Root.Leaves : Enumerable.Empty<LayoutNode>();
        }

        /// <summary>Adds a result; what it returns is the content of the window that shows it.</summary>
        public object AddResult(ResultViewModel result)
        {
            _results.Add(result);
            ResultAdded(result);
            return result;
        }

        public void RemoveResult(ResultViewModel result)
        {
            if (!_results.Remove(result))
                return;
            foreach (var leaf in GetLeafNodes().Where(n => n.Content == result))
                leaf.Content = null;
            ResultRemoved(result);
        }

        /// <summary>Replaces the results: the windows of the layout show them in order.</summary>
        public void SetResults(List<ResultViewModel> results)
        {
            foreach (var result in _results.ToList())
                RemoveResult(result);
            var leaves = GetLeafNodes().ToList();
            for (int i = 0; i < results.Count; i++)
            {
                var content = AddResult(results[i]);
                if (i < leaves.Count)
                    leaves[i].Content = content;
            }
        }

        protected virtual void SetViewInfo(string viewName)
        {
        }

        public virtual void ResultAdded(ResultViewModel rvm)
        {
        }

        public virtual void ResultRemoved(ResultViewModel rvm)
        {
        }

        public class EditModeEventArgs : EventArgs
        {
            public EditModeEventArgs(bool editMode)
            {
                EditMode = editMode;
            }

            public bool EditMode { get; private set; }
        }
    }
}
