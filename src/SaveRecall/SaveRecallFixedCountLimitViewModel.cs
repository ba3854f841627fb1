namespace Xsa.Presentation.SaveRecall
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using Agilent.SA.Application.ResourceCatalog;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Serialize;
    using Agilent.SA.SystemInternal;
    using Agilent.SA.Types;

    using Keysight.SA.Data;
    using Keysight.XFramework.Common;
    using Keysight.XFramework.Presentation;

    using XSA.Core;

    /// <summary>
    /// The view model for the fixed number of limits Save/Recall panel.
    /// </summary>
    /// <remarks>This is the base. Specialized versions for saving or recalling can be derived from this.</remarks>
    [View(typeof(SaveRecallLimitBaseView))]
    public abstract class SaveRecallFixedCountLimitViewModel : SaveRecallBaseViewModel
    {
        #region Fields

        protected const string FileActionSettingName = "LimitsFileActionSetting";
        protected const string SelectionValueName = "SelectedLimitValue";

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is zero-based.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is zero-based, <c>false</c> if the first valid value is 1.
        /// </value>
        public bool ZeroBased { get; private set; }

        /// <summary>
        /// Gets the number of limits.
        /// </summary>
        /// <value>
        /// The number of limits supported.
        /// </value>
        public int NumberOfLimits { get; private set; }

        /// <summary>
        /// Gets the selection label function.
        /// </summary>
        /// <value>
        /// The selection label function.
        /// </value>
        protected Func<string> SelectionLabelFunc { get; private set; }

        /// <summary>
        /// Gets the limit selected.
        /// </summary>
        /// <value>
        /// The limit selected.
        /// </value>
        protected IIntParameter LimitSelected { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveRecallFixedCountLimitViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewLocator">The view locator.</param>
        /// <param name="serviceContext">The service context.</param>
        /// <param name="numberOfLimits">The number of limits.</param>
        /// <param name="zeroBased">if set to <c>true</c> [zero based].</param>
        /// <param name="selectionLabelFunc">The selection label function.</param>
        public SaveRecallFixedCountLimitViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, 
            int numberOfLimits, bool zeroBased = false, Func<string> selectionLabelFunc = null)
            : base(model, parent, viewLocator, serviceContext)
        {
            this.NumberOfLimits = numberOfLimits;
            this.ZeroBased = zeroBased;

            // Without a caller-supplied label, the generic limit-selection label is used.
            this.SelectionLabelFunc = selectionLabelFunc ?? new Func<string>(SoftpanelResources.Methods.SelectLimit);

            // Directory, save, recall and last-info lookups for every limit panel use this
            // container type.
            this.DataContainerType = DataContainerType.LimitLines;

            // The class is abstract, so derived panels call Initialize from their own
            // constructors, and that call chains up to this one.
            if (this.GetType() == typeof(SaveRecallFixedCountLimitViewModel))
            {
                this.Initialize();
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected void Initialize()
        {
            base.Initialize();

            // initialize the mask selection
            this.LimitSelected = this.InitializeLimitSelectedParameter();
            var labels = new List<KeyValuePair<object, LabelProvider>>();
            var start = this.ZeroBased ? 0 : 1;
            // Both branches give NumberOfLimits entries. With 6 limits, zero-based values run 0..5
            // and one-based values run 1..6; both show as 1..6. With 0 limits the list is empty.
            var end = this.ZeroBased ? this.NumberOfLimits - 1 : this.NumberOfLimits;

            for (var i = start; i <= end; i++)
            {
                labels.Add(new KeyValuePair<object, LabelProvider>(i, new LabelProvider(this.GetSelectedValueLabel(i))));
            }

            this.AddValue(SelectionValueName, new EnumParamValue(this.LimitSelected, labels) { LabelFunc = this.SelectionLabelFunc});
            this.Name.GetFunction = SoftpanelResources.Methods.Limit;  
        }

        /// <summary>
        /// Converts the value to the index value to be shown on the screen.
        /// </summary>
        /// <remarks>This allows us to have collections like the mask, which is 0-7 on the screen, but [1..8] for display.</remarks>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected virtual int ToLabelIndex(int value)
        {
            // For a zero-based collection, value 0 is labelled 1. One-based values are shown
            // unchanged.
            return this.ZeroBased ? value + 1 : value;
        }

        /// <summary>
        /// Gets the minimum valid value for the limit number.
        /// </summary>
        /// <value>
        /// The minimum numeric value for the limit number.
        /// </value>
        protected virtual int MinValue
        {
            // This comes from the parameter. For a reused parameter it can differ from the range
            // the labels cover.
            get { return this.LimitSelected.MinValue; }
        }

        /// <summary>
        /// Gets the maximum valid value for the limit number.
        /// </summary>
        /// <value>
        /// The maximum numeric value for the limit number.
        /// </value>
        protected virtual int MaxValue
        {
            get { return this.LimitSelected.MaxValue; }
        }

        /// <summary>
        /// Gets the name of the selected value.
        /// </summary>
        /// <remarks>For mask, this is "Mask xx", where xx is the label index.</remarks>
        /// <param name="index">The 0-based index value.</param>
        /// <returns>The label for the selected value.</returns>
        protected virtual string GetSelectedValueLabel(int index)
        {
            // The label uses the display index, so a zero-based value of 0 appears as limit 1.
            return string.Format(SoftpanelResources.LimitFormat, this.ToLabelIndex(index));
        }

        /// <summary>
        /// Initializes the mask selected parameter.
        /// </summary>
        /// <remarks>This calls for a "factory" pattern, where we create a specialized subclass for each mask/limit. I could see this mask (no pun indented).</remarks>
        /// <returns></returns>
        protected virtual IIntParameter InitializeLimitSelectedParameter()
        {
            const string LIMIT_SELECTED_SETTING_NAME = "SelectedLimit";
            const string LIMIT_SELECTED_XSER = "SaveRecallLimitSelected"; // Set to a unique key, in case we need to split this into multiple files (Fusion)

            // An existing "SelectedLimit" parameter in the view data is reused, so the selection
            // is shared. Its bounds are kept as they are, not set from NumberOfLimits or
            // ZeroBased. A missing key or another type gives null and a local parameter.
            IIntParameter selected = this.ViewData.Data[LIMIT_SELECTED_SETTING_NAME] as IIntParameter;
            if (selected == null)
            {
                selected = new IntParameter();
                selected.Key = LIMIT_SELECTED_XSER;
                // The bounds of the new parameter match the label range built in Initialize.
                selected.MinValue = this.ZeroBased ? 0 : 1;
                selected.MaxValue = this.ZeroBased ? this.NumberOfLimits - 1 : this.NumberOfLimits;
            }

            return selected;
        }
        #endregion

        #region Overridden Methods
        protected override void UpdateWithLastInfo(FileBrowserConfiguration fileBrowserConfiguration)
        {
            if (fileBrowserConfiguration == null)
            {
                return;
            }

            // A null configuration is ignored and the service is not called.
            this._saveRecallServiceWpf.GetDataInfo(fileBrowserConfiguration, this.DataContainerType);
        }

        protected override string DefaultExtension => ".csv";
        protected override SaveRecallKind FileKind => SaveRecallKind.Limit;
        #endregion

    }

    /// <summary>
    /// The view model for the fixed number of limits Save panel.
    /// </summary>
    public class SaveFixedCountLimitViewModel : SaveRecallFixedCountLimitViewModel
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFixedCountLimitViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewLocator">The view locator.</param>
        /// <param name="serviceContext">The service context.</param>
        /// <param name="numberOfLimits">The number of limits.</param>
        /// <param name="zeroBased">if set to <c>true</c> [zero based].</param>
        /// <param name="selectionLabelFunc">The selection label function.</param>
        public SaveFixedCountLimitViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, int numberOfLimits, bool zeroBased = false,
            Func<string> selectionLabelFunc = null)
            : base(model, parent, viewLocator, serviceContext, numberOfLimits, zeroBased, selectionLabelFunc)
        {
            // Initialize runs for this exact type only. It chains the shared limit setup before
            // adding the save panel.
            if (this.GetType() == typeof(SaveFixedCountLimitViewModel))
            {
                this.Initialize();
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected void Initialize()
        {
            base.Initialize();

            // initialize the save recall panel
            this.InitializeSaveRecallPanel("SaveLimitsSaveRecallPanel", FileActionSettingName, SoftpanelResources.Methods.SaveAs_Slider);
        }
        #endregion

        #region Overridden Methods
        protected override void SaveFile(string fullFileName)
        {
            try
            {
                // The selection is converted to the service's zero-based index. For example,
                // one-based 3 becomes 2, and zero-based 3 stays 3.
                var limitIndex = this.LimitSelected.Value;
                
                if (!this.ZeroBased)
                {
                    limitIndex--; // The service functions are always zero based
                }
                
                this._saveRecallServiceWpf.ExportDataToFile(ref fullFileName, this.DataContainerType, limitIndex);
            }
            catch (Exception ex)
            {
                MessageLogger.Instance.PublishException("Error saving " + fullFileName, ex, EventLogEntryType.Error);
            }

            // Closes even when the export threw; failures are only logged.
            this.Close();
        }

        protected override bool IsSave => true;

        #endregion
    }

    /// <summary>
    /// The view model for the fixed number of limits Recall panel.
    /// </summary>
    public class RecallFixedCountLimitViewModel : SaveRecallFixedCountLimitViewModel
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RecallFixedCountLimitViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewLocator">The view locator.</param>
        /// <param name="serviceContext">The service context.</param>
        /// <param name="numberOfLimits">The number of limits.</param>
        /// <param name="zeroBased">if set to <c>true</c> [zero based].</param>
        /// <param name="selectionLabelFunc">The selection label function.</param>
        public RecallFixedCountLimitViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext,
            int numberOfLimits, bool zeroBased = false, Func<string> selectionLabelFunc = null)
            : base(model, parent, viewLocator, serviceContext, numberOfLimits, zeroBased, selectionLabelFunc)
        {

            // Initialize runs for this exact type only. It chains the shared limit setup before
            // adding the recall panel.
            if (this.GetType() == typeof(RecallFixedCountLimitViewModel))
            {
                this.Initialize();
            }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected void Initialize()
        {
            base.Initialize();

            // initialize the save recall panel
            this.InitializeSaveRecallPanel("RecallLimitSaveRecallPanel", FileActionSettingName, SoftpanelResources.Methods.RecallFrom);
        }
        #endregion

        #region Overridden Methods
        protected override void RecallFile(string fullFileName)
        {
            // Closes before importing; an import failure is only logged.
            this.Close();

            try
            {
                // Same conversion as on save: a one-based selection drops by one before the
                // service call.
                var limitIndex = this.LimitSelected.Value;

                if (!this.ZeroBased)
                {
                    limitIndex--; // The service functions are always zero based
                }

                this._saveRecallServiceWpf.ImportDataFromFile(fullFileName, this.DataContainerType, limitIndex);
            }
            catch (Exception ex)
            {
                MessageLogger.Instance.PublishException("Error recalling " + fullFileName, ex, EventLogEntryType.Error);
            }
        }

        protected override bool IsSave => false;

        #endregion
    }
}
