using System;
using System.Collections.Generic;
using System.ComponentModel;
using EnumMemberInfoList = System.Collections.Generic.List<Keysight.XFramework.Common.EnumMemberInfo>;
using Agilent.SA.Utils;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation {
    /// <summary>
    /// Wraps a ViewValue object and replaces columString property set by its ITableColumn. 
    /// </summary>
    public class CellViewValue :
        ITableCell, IViewValueLifecycleNotifications, IViewValueServices {
        #region Members - Instance

        /// <summary>
        /// Meaningful only once _visibilityOverridden is true; until then Visibility passes
        /// Content.Visibility straight through.
        /// </summary>
        private VisibilityType _visibility;
        private bool _visibilityOverridden;

        // The converter to return to in this class to allow controlling the 
        // converter independent of base class
        private ValueConverter _converter;

        // To prevent multiple event subscriptions, properties raise PropertyChanged
        // after the first subscriber is attached and lower when the last one is removed.
        private PropertyChangedEventRepeater _changedRepeater;
        private PropertyChangedEventRepeater _metadataChangedRepeater;

        protected static readonly string DebugAssertKey = "ViewValueWrapperColumn";

        #endregion Members - Instance

        #region Constructors/Destructor

        public CellViewValue(TableColumnBase column, IViewValue content) {
            AssertUtil.DebugAssert(DebugAssertKey, column != null);
            AssertUtil.DebugAssert(DebugAssertKey, content != null);

            Column = column;
            Content = content;


            // The add and remove lambdas read Content when they run, so Content must already be
            // assigned here. Content is only ever set in this constructor.
            this._changedRepeater = new PropertyChangedEventRepeater(
                this,
                handler => Content.Changed += handler,
                handler => Content.Changed -= handler);

            this._metadataChangedRepeater = new PropertyChangedEventRepeater(
                this,
                handler => Content.MetadataChanged += handler,
                handler => Content.MetadataChanged -= handler);
        }


        #endregion Constructors/Destructor

        #region Properties - public - IViewValue

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public IViewValue Content { get; private set; }

        /// <summary>
        /// Forwards to TableCell
        /// </summary>
        public TableColumnBase Column { get; private set; }

        /// <summary>
        /// Forwards to TableCell.
        /// </summary>
        public ITableRow OwnerRow { get; set; }

        /// <summary>
        /// Forwards to ViewValue, can return null.
        /// </summary>
        public string Name { get { return this.Content.Name; } }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public string Label { get { return this.Content.Label; } }

        /// <summary>
        /// Forwards to ViewValue, can return null.
        /// </summary>
        public string LabelNote { get { return this.Content.LabelNote; } }

        /// <summary>
        /// Forwards to ViewValue, can return null;
        /// </summary>
        public string ToolTip { get { return this.Content.ToolTip; } }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public bool IsReadOnly {
            // Read-only state follows the possibly overridden Visibility, combined with the
            // content's own flag.
            get { return ValueUtilities.VisibilityTypeToReadOnly(Visibility, Content.IsReadOnly); }
        }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public bool IsVisible {
            get { return ValueUtilities.VisibilityTypeToVisible(Visibility); }
        }

        /// <summary>
        /// Calculated internally unless overridden using the Visibility setter.
        /// </summary>
        public VisibilityType Visibility {
            get {
                if (this._visibilityOverridden) {
                    var isVisible = ValueUtilities.VisibilityTypeToVisible(this._visibility);
                    // The extra OR keeps a read-only content read-only whatever the override says,
                    // so an override can hide a cell or make it read-only but can never make a
                    // read-only content editable.
                    var isReadOnly = ValueUtilities.VisibilityTypeToReadOnly(this._visibility, Content.IsReadOnly)
                                     || Content.IsReadOnly;

                    return ValueUtilities.ConvertToVisibilityType(isVisible, isReadOnly, this._visibility);
                } else {
                    return Content.Visibility;
                }

            }
            // Setting Visibility latches the override for the life of this wrapper; nothing here
            // clears _visibilityOverridden, so Content.Visibility is no longer consulted, though
            // Content.IsReadOnly still is.
            set {
                this._visibility = value;
                this._visibilityOverridden = true;
            }
        }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public string ValueAsString {
            get { return Content.ValueAsString; }
            set { Content.ValueAsString = value; }
        }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public object Value {
            get { return Content.Value; }
            set { Content.Value = value; }
        }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public Type Type { get { return Content.Type; } }


        /// <summary>
        /// Forwards to Viewvalue unless overridden using the Converter setter.
        /// </summary>
        public ValueConverter Converter {
            get {
                // A null converter means no override, so assigning null restores the content's
                // converter.
                if (this._converter == null) {
                    return Content.Converter;
                }
                return this._converter;
            }
            set {
                this._converter = value;
            }
        }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public object Style { get { return Content.Style; } }

        /// <summary>
        /// Returns the disabled message calculated from the Column if it exists, otherwise it returns from
        /// the content (via ViewValue).
        /// </summary>
        public string DisabledMessage {
            get {
                // The column function is keyed by the owning row's index, so it only applies once
                // the cell has been placed in a row; before that the content's message is used.
                if (this.OwnerRow != null && this.Column != null && this.Column.CellDisabledMessageFunction != null) {
                    return this.Column.CellDisabledMessageFunction(this.OwnerRow.RowIndex);
                } else {
                    return Content.DisabledMessage;
                }
            }
        }

        public event PropertyChangedEventHandler Changed {
            add { this._changedRepeater.Attach(value); }
            remove { this._changedRepeater.Detach(value); }
        }

        public event PropertyChangedEventHandler MetadataChanged {
            add { this._metadataChangedRepeater.Attach(value); }
            remove { this._metadataChangedRepeater.Detach(value); }
        }

        #endregion Properties - public - IViewValue

        #region Events - public - implements INotifyPropertyChanged

        /// <summary>
        /// Forwards to ViewValue.Changed, ignores priority.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            // PropertyChanged is an alias for Changed, so both share one repeater and a handler
            // added through one can be removed through the other.
            add { this.Changed += value; }
            remove { this.Changed -= value; }
        }

        #endregion Events - public - implements INotifyPropertyChanged

        #region Methods - internal - IViewValueLifeCycleNotifications

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        void IViewValueLifecycleNotifications.Refresh() {
            // Content that does not implement the lifecycle interface makes this a no-op; the same
            // holds for Attach, Detach and RefreshMetadata.
            var content = this.Content as IViewValueLifecycleNotifications;
            if (content != null) {
                content.Refresh();
            }
        }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        void IViewValueLifecycleNotifications.Attach() {
            var content = this.Content as IViewValueLifecycleNotifications;
            if (content != null) {
                content.Attach();
            }
        }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        void IViewValueLifecycleNotifications.Detach() {
            var content = this.Content as IViewValueLifecycleNotifications;
            if (content != null) {
                content.Detach();
            }
        }

        void IViewValueLifecycleNotifications.RefreshMetadata() {

            // The column's per-row visibility is applied to this cell before the content refreshes
            // its own metadata.
            this.RefreshCellMetadata();

            var content = this.Content as IViewValueLifecycleNotifications;
            if (content != null) {
                content.RefreshMetadata();
            }
        }

        #endregion Methods - internal - IViewValueLifeCycleNotifications

        public void RefreshCellMetadata() {

            // All three of OwnerRow, Column and the column's CellVisibilityFunction must be
            // present; otherwise nothing changes and any earlier override stays. When they are
            // present, this goes through the Visibility setter and so turns the override on for
            // good.
            if (this.OwnerRow != null && this.Column != null && this.Column.CellVisibilityFunction != null) {
                this.Visibility = this.Column.CellVisibilityFunction(this.OwnerRow.RowIndex);
            }
        }

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        public IUiServiceProvider ServiceContext {
            // Returns null when the content does not implement IViewValueServices; in that case
            // the setter silently does nothing.
            get { return (this.Content as IViewValueServices)?.ServiceContext; }
            set { var content = this.Content as IViewValueServices; if (content != null) { content.ServiceContext = value; } }
        }

        #region Methods - public - overrides Object

        /// <summary>
        /// Forwards to ViewValue.
        /// </summary>
        /// <returns> string representation of ViewValue.</returns>
        public override string ToString() {
            return this.Content.ToString();
        }
        #endregion Methods - public - overrides Object
    }

    /// <summary>
    /// Wraps an EnumViewValueWrapper that is either in its own right a wrapper
    /// or an actual ViewValue.
    /// </summary>
    public class EnumCellViewValue : CellViewValue, IEnumViewValue, IEnumTreeInfoOwner {
        public EnumCellViewValue(TableColumnBase column, IEnumViewValue content) : base(column, content) {
        }

        /// <summary>
        /// The cast cannot fail, because the only constructor accepts an IEnumViewValue and the
        /// base Content is set only there.
        /// </summary>
        protected new IEnumViewValue Content {
            get { return (IEnumViewValue)base.Content; }
        }

        public IEnumerable<EnumMemberInfo> Values {
            get {
                return this.Content.Values;
            }
        }

        /// <summary>
        /// Stored on this wrapper and not forwarded to the content.
        /// </summary>
        public object TreeInfo { get; set; }
    }

    /// <summary>
    /// Wraps an NumericViewValue that is either in its own right a wrapper
    /// or an actual ViewValue.
    /// </summary>
    public class NumericCellViewValue : CellViewValue, INumericViewValue {
        public NumericCellViewValue(TableColumnBase column, INumericViewValue content) : base(column, content) {
        }

        /// <summary>
        /// The cast is safe for the same reason as in EnumCellViewValue: the constructor only takes
        /// an INumericViewValue.
        /// </summary>
        protected new INumericViewValue Content { get { return (INumericViewValue)base.Content; } }

        public void GetValueAsString(out string valueAsString, out string unitAsString) {
            this.Content.GetValueAsString(out valueAsString, out unitAsString);
        }

        public void Step(int steps) {
            this.Content.Step(steps);
        }

        public void StepUp() {
            this.Content.StepUp();
        }

        public void StepDown() {
            this.Content.StepDown();
        }

        public void StepRight() {
            this.Content.StepRight();
        }

        public void StepLeft() {
            this.Content.StepLeft();
        }

        public Units Units { get { return this.Content.Units; } }
    }
}
