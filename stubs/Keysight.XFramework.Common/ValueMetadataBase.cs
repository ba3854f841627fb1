// Stand-in for the framework's view value metadata: name, label (fixed or computed), note, tool tip,
// visible and read-only state, disabled message and style; MetadataChanged is raised when they change.
using System;
using System.ComponentModel;

namespace Keysight.XFramework.Common
{
    public abstract class ValueMetadataBase : IViewValueServices
    {
        private string _label;
        private Func<string> _labelFunc;
        private string _labelNote;
        private Func<string> _labelNoteFunc;
        private string _toolTip;
        private bool _isVisible = true;
        private bool _isReadOnly;
        private Func<string> _disabledMessageFunc;
        private object _style;

        /// <summary>Takes a name (a string or null), or another value whose metadata is copied.</summary>
        protected ValueMetadataBase(object nameOrSource)
        {
            var another = nameOrSource as ValueMetadataBase;
            if (another == null)
            {
                Name = (string)nameOrSource;
                return;
            }
            Name = another.Name;
            _label = another._label;
            _labelFunc = another._labelFunc;
            _labelNote = another._labelNote;
            _labelNoteFunc = another._labelNoteFunc;
            _toolTip = another._toolTip;
            _isVisible = another._isVisible;
            _isReadOnly = another._isReadOnly;
            _disabledMessageFunc = another._disabledMessageFunc;
            _style = another._style;
        }

        public string Name { get; protected set; }

        public string Label
        {
            get { return _labelFunc != null ? _labelFunc() : _label; }
            set { _label = value; OnMetadataChanged(); }
        }

        public Func<string> LabelFunc
        {
            get { return _labelFunc; }
            set { _labelFunc = value; OnMetadataChanged(); }
        }

        public string LabelNote
        {
            get { return _labelNoteFunc != null ? _labelNoteFunc() : _labelNote; }
            set { _labelNote = value; OnMetadataChanged(); }
        }

        public Func<string> LabelNoteFunc
        {
            get { return _labelNoteFunc; }
            set { _labelNoteFunc = value; OnMetadataChanged(); }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; OnMetadataChanged(); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible == value)
                    return;
                _isVisible = value;
                OnMetadataChanged();
            }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly == value)
                    return;
                _isReadOnly = value;
                OnMetadataChanged();
            }
        }

        public VisibilityType Visibility
        {
            get { return !IsVisible ? VisibilityType.Collapsed : IsReadOnly ? VisibilityType.ReadOnly : VisibilityType.Visible; }
            set
            {
                IsVisible = value == VisibilityType.Visible || value == VisibilityType.ReadOnly;
                IsReadOnly = value == VisibilityType.ReadOnly;
            }
        }

        public Func<string> DisabledMessageFunc
        {
            get { return _disabledMessageFunc; }
            set { _disabledMessageFunc = value; OnMetadataChanged(); }
        }

        public string DisabledMessage
        {
            get { return _disabledMessageFunc != null ? _disabledMessageFunc() : null; }
        }

        public object Style
        {
            get { return _style; }
            set { _style = value; OnMetadataChanged(); }
        }

        public IUiServiceProvider ServiceContext { get; set; }

        public event PropertyChangedEventHandler MetadataChanged;

        /// <summary>Re-reads the computed metadata: raises MetadataChanged.</summary>
        public void RefreshMetadata()
        {
            OnMetadataChanged();
        }

        protected virtual void OnMetadataChanged()
        {
            RaiseMetadataChanged();
        }

        protected virtual void RaiseMetadataChanged()
        {
            MetadataChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}
