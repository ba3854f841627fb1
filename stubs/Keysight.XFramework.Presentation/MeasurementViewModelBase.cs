// Stand-in for the framework's measurement view model: the screen of a measurement. Its result sets
// (views) are its main panels, its hardkey panels are the panels the front-panel keys open, and its
// annotation panel and the graph and numeric-field annotation switches are shown while on. When the
// measurement is selected, a result set becomes the main panel and the panel SelectionChanging names is
// selected. User-defined result sets are clones of a result set under a new name, with its layout and the
// results of its windows, shown once made; SerializeUserDefinedResultSets writes them as XML (type, name, layout, and the
// locator of each window's result) and DeserializeUserDefinedResultSets makes them again, with blank
// results for windows whose result is gone.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class MeasurementViewModelBase : ViewModelBase
    {
        private readonly List<ResultSetViewModel> _resultSets = new List<ResultSetViewModel>();
        private int _userDefinedIndex;

        public MeasurementViewModelBase(object model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
            ShowGraphAnnotations = new LocalValue<bool>("ShowGraphAnnotations") { Value = true };
            ShowNumericField = new LocalValue<bool>("ShowNumericField") { Value = true };
            AddValue(ShowGraphAnnotations);
            AddValue(ShowNumericField);
        }

        public AnnotationPanelViewModel AnnotationPanel { get; private set; }
        public LocalValue<bool> ShowGraphAnnotations { get; private set; }
        public LocalValue<bool> ShowNumericField { get; private set; }

        public IEnumerable<IViewModel> HardkeyPanels
        {
            get { return ChildViewModels.Where(c => c is HardkeyPanelViewModel || c is CollectionHardkeyPanelViewModel); }
        }

        /// <summary>The results of the measurement: its own and those its result sets show.</summary>
        public IEnumerable<ResultViewModel> Results
        {
            get { return ChildViewModels.OfType<ResultViewModel>().Concat(_resultSets.SelectMany(r => r.Results)).Distinct(); }
        }

        protected void AddResultView(ResultSetViewModel resultSet)
        {
            _resultSets.Add(resultSet);
        }

        public virtual void MeasurementSelected()
        {
            var navigation = NavigationService;
            if (navigation == null)
                return;
            if (!_resultSets.Contains(navigation.SelectedResultSet) && _resultSets.Count > 0)
                navigation.SelectMainPanel(_resultSets[0], true);
            var panel = SelectionChanging(null);
            if (panel != null)
                navigation.Select(panel);
        }

        public virtual void MeasurementUnselected()
        {
        }

        /// <summary>The panel to select when the measurement is selected (none: the selection stays).</summary>
        protected virtual Locator SelectionChanging(Locator previousSelection)
        {
            return previousSelection;
        }

        /// <summary>A front-panel key pressed while the measurement is shown; a measurement that acts on it sets Handled.</summary>
        public virtual void FrontPanelKeyPress(FrontPanelKeyPressEventArgs args)
        {
        }

        /// <summary>
        /// Makes a user-defined result set of that name with the original's layout and results, and shows it;
        /// an original whose layout was being edited goes back to its own.
        /// </summary>
        public ResultSetViewModel CloneResultSet(ResultSetViewModel original, string name)
        {
            var clone = CloneResultSetHelper(original.GetType(), Model, ++_userDefinedIndex, name, original);
            _resultSets.Add(clone);
            if (original.Layout.Value != null)
                clone.SetLayout(original.Layout.Value.Root.ToString(), original.GetContents());
            if (original.IsDirty.Value)
                original.ResetLayout(false);
            var navigation = NavigationService;
            if (navigation != null)
                navigation.SelectMainPanel(clone, true);
            return clone;
        }

        /// <summary>Makes the user-defined result set (over the model, as child "UserDefinedResultSet[index]") and adds it.</summary>
        protected virtual ResultSetViewModel CloneResultSetHelper(Type type, object model, int index, string name, ResultSetViewModel originalResultSet)
        {
            var locator = index == -1 ? ViewLocator.CreateChild("UserDefinedResultSet") : ViewLocator.CreateChild("UserDefinedResultSet", index);
            var clone = (ResultSetViewModel)Activator.CreateInstance(type, model, this, locator, ServiceContext);
            clone.IsUserDefined.Value = true;
            clone.Name.Value = name;
            clone.ResultSetName = name;
            clone.LayoutChanged += OnLayoutChanged;
            clone.IsDirty.Changed += OnIsDirtyChanged;
            AddChild(clone);
            return clone;
        }

        /// <summary>Removes a result set; when it was the main panel, the first result set left becomes it.</summary>
        public virtual void RemoveResultSet(ResultSetViewModel resultSet)
        {
            _resultSets.Remove(resultSet);
            RemoveChild(resultSet);
            var navigation = NavigationService;
            if (navigation != null && navigation.SelectedResultSet == resultSet && _resultSets.Count > 0)
                navigation.SelectMainPanel(_resultSets[0], true);
        }

        protected virtual void OnLayoutChanged(object sender, LayoutEventArgs e)
        {
        }

        protected virtual void OnIsDirtyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>A result for a window that shows none.</summary>
        public virtual ResultViewModel CreateBlankResult()
        {
            var blank = new ResultViewModel(this, ViewLocator.CreateChild("BlankResult"), ServiceContext);
            AddChild(blank);
            return blank;
        }

        public XElement SerializeUserDefinedResultSets()
        {
            return new XElement("UserResultSets", _resultSets.Where(r => r.IsUserDefined.Value).Select(r =>
                new XElement("ResultSet",
                    new XAttribute("Type", r.GetType().FullName + ", " + r.GetType().Assembly.GetName().Name),
                    new XAttribute("Name", r.Name.Value ?? string.Empty),
                    new XAttribute("Layout", r.Layout.Value != null ? r.Layout.Value.Root.ToString() : string.Empty),
                    r.GetContents().Select(c => new XElement("Window", new XAttribute("Result", c != null ? c.ViewLocator.ToString() : string.Empty))))));
        }

        public void DeserializeUserDefinedResultSets(XElement userResultSets, Func<string, Type> getType)
        {
            foreach (var element in userResultSets.Elements("ResultSet"))
            {
                var type = getType((string)element.Attribute("Type"));
                if (type == null)
                    continue;
                var resultSet = CloneResultSetHelper(type, Model, ++_userDefinedIndex, (string)element.Attribute("Name"), null);
                _resultSets.Add(resultSet);
                var layout = (string)element.Attribute("Layout");
                if (!string.IsNullOrEmpty(layout))
                {
                    var contents = element.Elements("Window").Select(w => FindResult((string)w.Attribute("Result")) ?? CreateBlankResult()).ToList();
                    resultSet.SetLayout(layout, contents);
                }
            }
        }

        protected override void ChildAdded(IViewModel child)
        {
            var annotationPanel = child as AnnotationPanelViewModel;
            if (annotationPanel != null)
                AnnotationPanel = annotationPanel;
            base.ChildAdded(child);
        }

        private ResultViewModel FindResult(string locator)
        {
            return Results.FirstOrDefault(r => r.ViewLocator.ToString() == locator);
        }
    }
}
