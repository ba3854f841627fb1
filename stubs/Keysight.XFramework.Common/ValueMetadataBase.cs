// Stand-in for the framework's view value metadata: name, label (fixed or computed), computed note,
// visible and read-only state and disabled message (no tool tip or style); MetadataChanged is raised when they change.
using System;
using System.ComponentModel;

namespace Keysight.XFramework.Common
{
    public abstract class ValueMetadataBase : IViewValueServices
    {
        private string _label;
        private Func<string> _labelFunc;
        private Func<string> _labelNoteFunc;
        private bool _isVisible = true;
        private bool _isReadOnly;
        private Func<string> _disabledMessageFunc;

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
            _labelNoteFunc = another._labelNoteFunc;
            _isVisible = another._isVisible;
            _isReadOnly = another._isReadOnly;
            _disabledMessageFunc = another._disabledMessageFunc;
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
            get { return _labelNoteFunc != null ? _labelNoteFunc() : null; }
        }

        public Func<string> LabelNoteFunc
        {
            set { _labelNoteFunc = value; OnMetadataChanged(); }
        }

        public string ToolTip
        {
            get { return null; }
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
            get { return null; }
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
