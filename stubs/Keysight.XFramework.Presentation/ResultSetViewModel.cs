// Stand-in for the framework's result set view model: a layout of windows (see ResultSetLayout) and the
// results shown in them, its name, and its dirty, user-defined, annotation and edit-mode state.
// Naming the result set looks its view info up (SetViewInfo); adding and removing results is told to
// ResultAdded and ResultRemoved. Setting a layout tells LayoutChanged that windows were added; the layout
// and its results as they were when last set, or when the result set was last made clean (IsDirty false),
// are what ResetLayout goes back to. A zoomed result set shows its selected window alone.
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
        private string _savedLayout;
        private List<ResultViewModel> _savedContents = new List<ResultViewModel>();

        public ResultSetViewModel(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
            IsDirty = new LocalValue<bool>("IsDirty");
            IsUserDefined = new LocalValue<bool>("IsUserDefined");
            AnnotationEnabled = new LocalValue<bool>("AnnotationEnabled") { Value = true };
            Layout = new LocalValue<ResultSetLayout>("Layout");
            IsDirty.Changed += (sender, e) =>
            {
                if (!IsDirty.Value)
                    SaveLayout();
            };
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

        public bool IsZoomed { get; private set; }

        public event EventHandler<EditModeEventArgs> EditModeChanged;

        public event EventHandler<LayoutEventArgs> LayoutChanged;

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
            SetLayout(text, null);
        }

        /// <summary>Sets the layout and the results its windows show, in order (blank windows for nulls), then tells LayoutChanged.</summary>
        internal void SetLayout(string text, IList<ResultViewModel> contents)
        {
            var layout = ResultSetLayout.Parse(text);
            var leaves = layout.Root.Leaves.ToList();
            for (int i = 0; contents != null && i < contents.Count && i < leaves.Count; i++)
            {
                if (contents[i] == null)
                    continue;
                if (!_results.Contains(contents[i]))
                    AddResult(contents[i]);
                leaves[i].Content = contents[i];
            }
            Layout.Value = layout;
            SaveLayout();
            LayoutChanged?.Invoke(this, new LayoutEventArgs(LayoutChange.AddNodes));
        }

        /// <summary>The results the windows show, in order (null for a blank window).</summary>
        internal List<ResultViewModel> GetContents()
        {
            return GetLeafNodes().Select(GetResultViewModel).ToList();
        }

        public void SetIsZoomed(bool isZoomed)
        {
            IsZoomed = isZoomed;
            NotifyOfPropertyChange(() => IsZoomed);
        }

        /// <summary>Goes back to the layout last set or made clean; with unzoom, the result set is unzoomed too.</summary>
        public void ResetLayout(bool unzoom)
        {
            if (unzoom)
                SetIsZoomed(false);
            if (_savedLayout == null)
                return;
            var contents = _savedContents;
            foreach (var result in _results.Except(contents).ToList())
                RemoveResult(result);
            SetLayout(_savedLayout, contents);
            IsDirty.Value = false;
        }

        private void SaveLayout()
        {
            if (Layout.Value == null)
                return;
            _savedLayout = Layout.Value.Root.ToString();
            _savedContents = GetContents();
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

        public void RemoveResult(UndockablePaneViewModel pane)
        {
            var result = pane as ResultViewModel;
            if (result == null || !_results.Remove(result))
                return;
            foreach (var leaf in GetLeafNodes().Where(n => n.Content == result))
                leaf.Content = null;
            ResultRemoved(result);
        }

        public ResultViewModel GetResultViewModel(LayoutNode node)
        {
            return node != null ? node.Content as ResultViewModel : null;
        }

        /// <summary>The result in the window of that number (from 1), or null.</summary>
        public ResultViewModel GetResultByOrdinal(int ordinal)
        {
            return GetResultViewModel(GetLeafNodes().FirstOrDefault(n => n.Ordinal == ordinal));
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
