/*
 * Handles saving and recalling mask data for panels whose available mask kinds are listed by an
 * enum type argument. Both file operations read the entry currently selected in the base data view
 * model and pass its file type and data index to the save/recall service. A disabled entry posts a
 * mass storage error with the entry's own message and does not reach the service. Service failures
 * are logged rather than rethrown.
 */
namespace Xsa.Presentation.SaveRecall
{
    using System;
    using System.Diagnostics;

    using Agilent.SA.Application.ResourceCatalog;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.SystemInternal;
    using Agilent.SA.Types;
    using Agilent.SA.Utils;

    using Keysight.Ccl.Api;
    using Keysight.XFramework.Common;
    using Keysight.XFramework.Presentation;

    using XSA.Core;

    /// <summary>
    /// The base view model for the Save/Recall mask panel
    /// </summary>
    /// <typeparam name="MaskEnum">The type of the mask enum.</typeparam>
    [View(typeof(SaveRecallMaskBaseView))]
    public abstract class SaveRecallMaskBaseViewModel<MaskEnum> : SaveRecallBaseDataViewModel<MaskEnum>
        where MaskEnum : struct, IConvertible, IComparable, IFormattable
    {
        #region Fields

        protected const string MaskFileActionSettingName = "MasksFileActionSetting";
        /// <summary>
        /// Returned through DataTypeSettingName, so the base class uses this setting name for the
        /// list of mask types.
        /// </summary>
        protected const string MaskTypeSettingName = "AvailableMaskTypes";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveRecallMaskBaseViewModel{MaskEnum}" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewLocator">The view locator.</param>
        /// <param name="serviceContext">The service context.</param>
        public SaveRecallMaskBaseViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            :
            base(model, parent, viewLocator, serviceContext)
        {
            // The where clause still admits non-enum structs such as int, so this debug-only
            // assertion is the only check that the type argument is an enum.
            AssertUtil.DebugAssert(this.GetType().Name, typeof(MaskEnum).IsEnum, typeof(MaskEnum).Name + " must be an Enum type!");

            if (this.GetType() == typeof(SaveRecallMaskBaseViewModel<MaskEnum>))
            {
                this.Initialize();
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            base.Initialize();

            // This Panel Is MEAS MASK
            this.Name.GetFunction = SoftpanelResources.Methods.Mask;
        }

        #endregion

        #region Overridden Methods
        protected override SaveRecallKind FileKind => SaveRecallKind.Mask;
        protected override string DataTypeSettingName => MaskTypeSettingName;

        /// <summary>
        /// The disabled-entry branch returns before Close, so the save panel stays open after the
        /// error is posted.
        /// </summary>
        protected override void SaveFile(string fullFileName)
        {
            try
            {
                SaveRecallDataTypeEntry<MaskEnum> entry = this.SelectedEntry;

                if (!entry.IsEnabled)
                {
                    IMessageService messageService = InstrumentServiceProvider.GetService<IMessageService>();
                    messageService.PostErrorMsg(ScpiStatusNumber.MassStorageError, entry.DisabledMessage);
                    return;
                }

                // The file name is passed by ref, so the service may change it, and a later
                // failure message shows the changed name.
                this._saveRecallServiceWpf.ExportDataToFile(ref fullFileName, entry.FileType, entry.DataIndex);
            }
            catch (Exception ex)
            {
                // Because the exception is swallowed here, the panel still closes after a failed
                // export.
                MessageLogger.Instance.PublishException("Error saving " + fullFileName, ex, EventLogEntryType.Error);
            }

            this.Close();
        }

        /// <summary>
        /// Unlike SaveFile, the panel closes before anything is checked, so a disabled entry or a
        /// failed import leaves it closed, with only the error message or the log entry showing.
        /// </summary>
        protected override void RecallFile(string fullFileName)
        {
            this.Close();

            try
            {
                SaveRecallDataTypeEntry<MaskEnum> entry = this.SelectedEntry;

                if (!entry.IsEnabled)
                {
                    IMessageService messageService = InstrumentServiceProvider.GetService<IMessageService>();
                    // Posted under the mass storage error status, using the text the entry
                    // provides for its disabled state.
                    messageService.PostErrorMsg(ScpiStatusNumber.MassStorageError, entry.DisabledMessage);
                    return;
                }

                this._saveRecallServiceWpf.ImportDataFromFile(fullFileName, entry.FileType, entry.DataIndex);
            }
            catch (Exception ex)
            {
                MessageLogger.Instance.PublishException("Error recalling " + fullFileName, ex, EventLogEntryType.Error);
            }
        }
        #endregion
    }
}
