namespace Xsa.Presentation.SaveRecall
{
    using System;
    using System.Diagnostics;

    using Agilent.SA.Application.ResourceCatalog;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.LogicalLicenseInterfaces;
    using Agilent.SA.Serialize;
    using Agilent.SA.SystemInternal;
    using Agilent.SA.Types;
    using Agilent.SA.Utils;

    using Keysight.SA.Data;
    using Keysight.XFramework.Common;
    using Keysight.XFramework.Presentation;

    using XSA.Core;

    /// <summary>
    /// View model base for save recall panels that support named registers.
    /// </summary>
    public abstract class SaveRecallRegisterBaseViewModel : SaveRecallBaseViewModel
    {
        /// <summary>
        /// Every switch on this enum has an asserting default with a fallback, so a new member must
        /// be added to each of them.
        /// </summary>
        protected enum RegisterTypeEnum
        {
            State,
            Trace
        }

        #region Fields

        private object _stateLock = new object();
        private IStringParameterArray _registerNames;
        private string[] _registerDates;
        private bool _subscribedToRegisterEvents;

        #endregion

        #region Properties

        /// <summary>
        /// Abstract property that the derived classes must implement that determines the register type.
        /// </summary>
        protected abstract RegisterTypeEnum RegisterType { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveRecallRegisterBaseViewModel" /> class.
        /// </summary>
        /// <param name="viewData">The view data.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewLocator">The view locator.</param>
        /// <param name="serviceContext">The service context.</param>
        public SaveRecallRegisterBaseViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
                : base(viewData, parent, viewLocator, serviceContext)
        {
            // The class is abstract, so derived panels call Initialize from their own
            // constructors.
            if (this.GetType() == typeof(SaveRecallRegisterBaseViewModel))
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

            // Get the state register names data and hook up the additional data values
            ISystemDataService dataService = InstrumentServiceProvider.GetService<ISystemDataService>();
            // Without the data service, or if the key holds another type, _registerNames stays
            // null and no name values are added, even when names are licensed.
            if (dataService != null)
            {
                this._registerNames = dataService.DataDictionary[this.RegisterNamesKey] as IStringParameterArray;
            }

            // add the controls for each register
            int maxCount = this.MaxRegisterCount;
            this._registerDates = new string[maxCount];

            bool supportsNames = this.RegisterNamesSupported;
                
            // The loop is zero-based, but the values are named from 1 (Register1, RegisterName1,
            // RegisterDate1). The name array is indexed register - 1.
            for (var register = 0; register < maxCount; register++)
            {
                // names only supported on the X-Series apps that have LAN
                if (supportsNames)
                {
                    this.AddRegisterNames(register + 1);
                }

                this.AddRegisterActions(register + 1);
                this.AddRegisterDate(register + 1);
            }
        }
        #endregion

        #region Overridden Functions
        protected override SaveRecallKind FileKind
        {
            get
            {
                switch (this.RegisterType)
                {
                    case RegisterTypeEnum.State: 
                        return SaveRecallKind.State;
                    case RegisterTypeEnum.Trace:
                        return SaveRecallKind.Trace;
                    default:
                        AssertUtil.DebugAssert("SaveRecallRegisterBasePanelInfo", false, $"Kind get() cannot determine the file kind for value {this.RegisterType}. Please update code!", "");
                        return SaveRecallKind.State;
                }
            }
        }

        /// <summary>
        /// The file extension is the register suffix, ".state" or ".trace".
        /// </summary>
        protected override string DefaultExtension => this.Suffix;

        protected override void UpdateWithLastInfo(FileBrowserConfiguration fileBrowserConfiguration)
        {
            this._saveRecallServiceWpf.GetLastStateInfo(fileBrowserConfiguration);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Gets the suffix associated with the current register type.
        /// </summary>
        protected string Suffix
        {
            get
            {
                switch (this.RegisterType)
                {
                    case RegisterTypeEnum.State:
                        return ".state";
                    case RegisterTypeEnum.Trace:
                        return ".trace";
                    default:
                        AssertUtil.DebugAssert("SaveRecallRegisterBasePanelInfo", false, $"Suffix get() cannot determine the file suffix for value {this.RegisterType}. Please update code!", "");
                        return ".state";
                }
            }
        }
        /// <summary>
        /// Gets the max register count associated with the current register type.
        /// </summary>
        protected int MaxRegisterCount
        {
            get
            {
                switch (this.RegisterType)
                {
                    case RegisterTypeEnum.State:
                        // State registers are 6 without the named-register license and 16 with it.
                        // Trace registers are 16 either way.
                        if (LicensedRegisterCountInfo.StateNamedRegistersSupported == false)
                            return 6;
                        else
                            return 16;
                    case RegisterTypeEnum.Trace:
                        if (LicensedRegisterCountInfo.TraceNamedRegistersSupported == false)
                            return 16;
                        else
                            return 16;                       

                    default:
                        AssertUtil.DebugAssert("SaveRecallRegisterBasePanelInfo", false, $"MaxRegisterCount get() cannot determine the count for value {this.RegisterType}. Please update code!", "");
                        // Unknown register types assert in debug builds and fall back to 5.
                        return 5;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if register name are supported in the GUI.
        /// </summary>
        protected bool RegisterNamesSupported
        {
            get
            {
                switch (this.RegisterType)
                {
                    case RegisterTypeEnum.State:
                        // Register names are shown only when the license for this register type
                        // allows them.
                        return LicensedRegisterCountInfo.StateNamedRegistersSupported;
                    case RegisterTypeEnum.Trace:
                        return LicensedRegisterCountInfo.TraceNamedRegistersSupported;
                    default:
                        AssertUtil.DebugAssert("SaveRecallRegisterBasePanelInfo", false, $"MaxRegisterCount get() cannot determine the count for value {this.RegisterType}. Please update code!", "");
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the max supporting up to 16 named keys
        /// </summary>
        protected bool SupportsNamedRegisters
        {
            get
            {
                switch (this.RegisterType)
                {
                    case RegisterTypeEnum.State:
                        return true;
                    case RegisterTypeEnum.Trace:
                        return true;
                    default:
                        AssertUtil.DebugAssert("SaveRecallRegisterBasePanelInfo", false, $"SupportsNamedKeys get() cannot determine support for value {this.RegisterType}. Please update code!", "");
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets the key for the named register data (if supported)
        /// </summary>
        protected string RegisterNamesKey
        {
            get
            {
                switch (this.RegisterType)
                {
                    case RegisterTypeEnum.State:
                        return "StateRegisterNames";
                    case RegisterTypeEnum.Trace:
                        return "TraceRegisterNames";
                    default:
                        AssertUtil.DebugAssert("SaveRecallRegisterBasePanelInfo", false, $"RegisterNamesKey get() cannot determine the key for value {this.RegisterType}. Please update code!", "");
                        return "TraceRegisterNames";
                }
            }
        }

        /// <summary>
        /// Adds the register names for either state or register for applications that support it.
        /// </summary>
        /// <param name="register">The register (1 based).</param>
        private void AddRegisterNames(int register)
        {
            if (this._registerNames != null)
            {
                // The value is bound to array element register - 1, under the name that
                // DoUpdateRegisterState looks up.
                StringParamValue value = new StringParamValue(this._registerNames, register - 1, $"RegisterName{register}")
                {
                    LabelFunc = SoftpanelResources.Methods.Name
                };
                this.AddValue(value);
            }
        }

        /// <summary>
        /// Adds the register recall action for applications with named registers.
        /// </summary>
        /// <param name="register">The register ( 1 based).</param>
        private void AddRegisterActions(int register)
        {
            // add action for saving/recalling the register
            this.AddValue(new LocalActionValue($"Register{register}")
            {
                LabelFunc = () => $"{SoftpanelResources.Register} {register}",
                Action = () => 
                {
                    if (this.IsSave)
                    {
                        this.OnSaveRegisterClick(register);
                    }
                    else
                    {
                        this.OnRecallRegisterClick(register);
                    }
                }
            });
        }

        /// <summary>
        /// Adds the register date value.
        /// </summary>
        /// <param name="register">The register.</param>
        private void AddRegisterDate(int register)
        {
            LocalStringValue value = new LocalStringValue($"RegisterDate{register}");
            value.Value = this.GetRegisterDateText(register);
            this.AddValue(value);
        }

        /// <summary>
        /// Get the text to display for the register date.
        /// </summary>
        /// <param name="register">The register.</param>
        /// <returns>System.String.</returns>
        private string GetRegisterDateText(int register)
        {
            // A register whose saved date is DateTime.MinValue shows a single space. Otherwise the
            // text is month abbreviation, two-digit day, year, two spaces, then 12-hour time with
            // AM/PM, using the current culture.
            string text = " ";
            DateTime date = this._saveRecallService.GetRegisterSavedDateTime(register, this.Suffix);

            if (date != DateTime.MinValue)
            {
                text = date.ToString("MMM dd yyyy  hh:mm tt");
            }
            return text;
        }

        /// <summary>
        /// Updates the state of the register.
        /// </summary>
        /// <param name="register">The register.</param>
        /// <param name="suffix">The suffix.</param>
        private void UpdateRegisterState(int register, string suffix)
        {
            // Events for the other register type are ignored; for example, a state panel ignores
            // ".trace" saves.
            if (suffix != this.Suffix)
            {
                return;
            }

            void action() => this.DoUpdateRegisterState(register);

            // If the dispatcher does not queue the update, it runs here on the calling thread, so
            // it happens exactly once either way.
            if (!UiDispatch.QueueIfOffUiThread(this, new Action(action)))
            {
                action();
            }
        }

        /// <summary>
        /// Refreshes the register states.
        /// </summary>
        private void RefreshRegisterStates()
        {
            void action()
            {
                for (int register = 1; register <= this.MaxRegisterCount; register++)
                {
                    this.DoUpdateRegisterState(register);
                }
            }

            if (!UiDispatch.QueueIfOffUiThread(this, new Action(action)))
            {
                action();
            }
        }

        /// <summary>
        /// Updates the UI state for the supplied register.
        /// </summary>
        /// <param name="register">The register.</param>
        private void DoUpdateRegisterState(int register)
        {
            // Register numbers outside 1..MaxRegisterCount are ignored. For example, a save to
            // register 10 does nothing when the state count is 6.
            if ((this._saveRecallService != null) && (1 <= register) && (register <= this.MaxRegisterCount))
            {
                // This uses the same condition as AddRegisterNames, so the RegisterName value
                // exists whenever this branch runs.
                if (this.RegisterNamesSupported && (this._registerNames != null))
                {
                    StringParamValue value = this.Values[$"RegisterName{register}"] as StringParamValue;
                    string name = this._registerNames[register - 1].Value;
                    // A null name leaves the shown name alone. The value is written only when the
                    // name differs.
                    if ((name != null) && (((string)(value.Value)) != name))
                    {
                        value.Value = name;
                    }
                }
                
                // The "RegisterDate{n}" name must match the one AddRegisterDate created.
                var dateValue = this.Values[$"RegisterDate{register}"] as LocalStringValue;
                var dateString = this.GetRegisterDateText(register);
                
                if (dateValue.Value != dateString)
                {
                    dateValue.Value = dateString;
                }
            }
        }

        /// <summary>
        /// Gets the number of registers for the current register type.
        /// </summary>
        /// <param name="regCounts">The register counts.</param>
        /// <returns>System.Int32.</returns>
        protected int GetRegisterGuiCount(LicensedRegisterCountInfo regCounts)
        {
            switch (this.RegisterType)
            {
                case RegisterTypeEnum.State:                    
                    return regCounts.StateRegisterGuiCount;
                    
                    
                case RegisterTypeEnum.Trace:                   
                    return regCounts.TraceRegisterGuiCount;
                   
                default:
                    AssertUtil.DebugAssert("SaveRecallRegisterBasePanelInfo", false, $"GetRegisterGuiCount() cannot determine the count for value {this.RegisterType}. Please update code!", "");
                    // Unknown register types assert in debug builds and fall back to 5.
                    return 5;
            }
        }

        #endregion
        #region Event Handlers
        /// <summary>
        /// Handles the OnClick event of the save register button.
        /// </summary>
        /// <param name="register">The register to save.</param>
        private void OnSaveRegisterClick(int register)
        {
            this.SetTraceSaveFlag();
            this._saveRecallService.SaveStateToRegister(register, this.Suffix);

            // The panel closes after the save call returns.
            this.Close();
        }

        /// <summary>
        /// Handles the OnClick event of the recall register button.
        /// </summary>
        /// <param name="register">The register to recall.</param>
        private void OnRecallRegisterClick(int register)
        {
            // see if we have a trace selected (always check each time - it may have been save/recalled)
            IIntParameter traceSelected = this.Data["SelectedTrace"] as IIntParameter;
            // -1 means there is no trace parameter. Only a value above -1 is restored after the
            // recall.
            int previousTraceSelected = -1;
            if (traceSelected != null)
            {
                previousTraceSelected = traceSelected.Value;
            }

            // close and recall the state - this will set the backing variable for the selected trace
            this.Close();

            this.SetTraceRecallFlag();
            this._saveRecallService.RecallStateFromRegister(register, this.Suffix);

            // if we have a selected trace, reselect it (closedloop has forced it )
            if (previousTraceSelected > -1)
            {
                traceSelected.Value = previousTraceSelected;
            }
        }
        #endregion

        #region Event Subscriptions
        /// <summary>
        /// Subscribes to register state saved events to update the UI.
        /// </summary>
        private void SubscribeToRegisterEvents()
        {
            // Whether to refresh is decided under the lock, and the refresh itself runs after the
            // lock is released.
            bool sendEvent = false;
            lock (this._stateLock)
            {
                // Activate and Opening both subscribe, so this flag keeps RegisterSaved from
                // getting a second handler. LeavePage and Closing both unsubscribe, and the second
                // call does nothing.
                if (!this._subscribedToRegisterEvents)
                {
                    IStateManager manager = InstrumentServiceProvider.GetService<IStateManager>();
                    // Without a state manager the flag stays false, so the next Activate or
                    // Opening tries again.
                    if (manager != null)
                    {
                        manager.RegisterSaved += this.UpdateRegisterState;
                        sendEvent = true;
                        this._subscribedToRegisterEvents = true;
                    }
                }
            }

            // The refresh runs outside the lock. It picks up registers saved while no handler was
            // attached.
            if (sendEvent)
            {
                this.RefreshRegisterStates();
            }
        }

        private void UnsubscribeFromRegisterEvents()
        {
            lock (this._stateLock)
            {
                if (this._subscribedToRegisterEvents)
                {
                    IStateManager manager = InstrumentServiceProvider.GetService<IStateManager>();
                    // If the manager is gone at this point, the flag stays set and the handler is
                    // not removed.
                    if (manager != null)
                    {
                        manager.RegisterSaved -= this.UpdateRegisterState;
                        this._subscribedToRegisterEvents = false;
                    }
                }
            }
        }

        #endregion

        #region Overridden functions to manage events

        /// <summary>
        /// Called when the vew model has been activated
        /// </summary>
        public override void Activate(ViewModelActivationInfo info = null)
        {
            base.Activate(info);
            this.SubscribeToRegisterEvents();
        }

        /// <summary>
        /// Called when leaving the page.
        /// </summary>
        public override void LeavePage()
        {
            // clean up resources
            this.UnsubscribeFromRegisterEvents();

            // let base clean up the rest
            base.LeavePage();
        }

        /// <summary>
        /// Called when opening the framework panel.
        /// </summary>
        public override void Opening()
        {
            base.Opening();
            this.SubscribeToRegisterEvents();
        }

        /// <summary>
        /// Called when the framework panel is closing.
        /// </summary>
        /// <param name="result">The result.</param>
        public override void Closing(DialogButtons result)
        {
            // clean up resources
            this.UnsubscribeFromRegisterEvents();

            // let base save state
            base.Closing(result);
        }
        #endregion
    }
}
