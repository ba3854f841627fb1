/*
 * Binds the instrument and display parameters of one measurement to dependency values, keeps its
 * result sets in a name-keyed dictionary and turns front-panel keys into panel navigation. Derived
 * types must call Initialize themselves; it registers the values, child panels and change
 * handlers, and most of those handlers marshal their work onto the dispatcher. The annotation
 * handlers share cached flags, so a global annotation switch can restore each category.
 * User-created views are written to a binary layout file whenever their layout, name or membership
 * changes, and RecallUserViewState rebuilds them from it. Activation attaches view-manager and
 * edit-mode handlers, deactivation detaches both, and disposal detaches the view-manager ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Controls.Infrastructure;
using Keysight.XFramework.Controls.Keypad;
using Keysight.XFramework.Presentation;
using Keysight.XFramework.Presentation.Infrastructure;
using Xsa.InstConfiguration;
using Xsa.Presentation.Common.ViewModels;
using Xsa.Presentation.SaveRecall;

namespace Xsa.Presentation
{
    public class MeasurementViewModelBaseEx : MeasurementViewModelBase, IMeasurementViewModel
    {
        #region public properties
        
        /// <summary>
        /// Taken from the view data in the constructor. Several methods cast it to IMeasurement to
        /// reach ParentApplication, whose name is part of the layout file name.
        /// </summary>
        public IMeasurementEx Measurement { get; private set; }
        protected IFrontPanelHandler Fphandler { get; private set; }
        protected SettingsPanelViewModel DefaultSettingsPanel { get; set; }
        /// <summary>
        /// Result sets by name. AddResultView adds entries with Dictionary.Add, so a repeated name
        /// throws; CloneResultSetHelper adds an entry only when the name is new. RemoveResultSet
        /// removes entries and UpdateResultSet rekeys them, and UpdateActiveResultView ignores any
        /// view name that is not a key here.
        /// </summary>
        private Dictionary<string, IViewModel> ResultViews { get; set; }

        /// <summary>
        /// Setting ViewData also assigns the base Model, so both always refer to the same view data
        /// object.
        /// </summary>
        protected MeasurementViewData ViewData
        {
            get
            {
                return _viewData;
            }
            set
            {
                _viewData = value;
                Model = _viewData;
            }
        }

        private ISystemSettingsService SystemSettingsService { get; set; }

        protected IDataDictionary Data { get; set; }

        protected IParameter ViewSwitchParameter { get; set; }

        #endregion

        #region private and protected members

        /// <summary>
        /// Dispatch priority for display timer callbacks, read from the registry once by the static
        /// constructor and shared by every instance.
        /// </summary>
        private static readonly DispatcherPriority _timerPriority;
        private MeasurementViewData _viewData;

        /// <summary>
        /// Periodically calls Refresh through the dispatcher. StartUpdate, StopUpdate and the
        /// DisplayEnable parameter start and stop it, and Dispose disposes it.
        /// </summary>
        protected DisplayTimer _updateTimer;
        /// <summary>
        /// Measurement parameter holding the active view name; its AfterValueChanged is subscribed
        /// only between MeasurementSelected and MeasurementUnselected.
        /// </summary>
        protected IStringParameter _activeViewNameParam;

        /// <summary>
        /// Mirror of the system DisplayEnable parameter; while it is false the timer is stopped and
        /// DoPreset does nothing.
        /// </summary>
        private bool _displayEnable;
        private IBooleanParameter _displayEnableParam;
        protected SaveViewModel SaveSettings;
        protected RecallViewModel RecallSettings;
        private bool _disposed = false;
        private IBooleanParameter _measBarVisibleParam;
        private IBooleanParameter _activeFuncVisibleParam;
        private IBooleanParameter _traceAnnotsVisibleParam;
        private IBooleanParameter _screenAnnotsVisibleParam;
        private IBooleanParameter _freqAnnotsVisibleParam;
        private IBooleanParameter _systemAnnotsVisibleParam;
        private IBooleanParameter _ampcorGroupBreakParam;
        /// <summary>
        /// Master annotation switch copied from the SystemAnnotations parameter; when false, every
        /// annotation category is forced hidden whatever the per-category flags below say.
        /// </summary>
        private bool _allAnnotations;
        /// <summary>
        /// Per-category values kept while the master switch is off, so that turning it back on
        /// restores each category to what the user last chose.
        /// </summary>
        protected bool _screenAnnotations;
        protected bool _traceAnnotations;
        protected bool _freqAnnotations;
        protected bool _activeFunction;
        protected bool _measBar;
        /// <summary>
        /// Per-label counter for generated user view names. GetUserViewName increments it, and a
        /// cancelled keyboard dialog decrements it but never below zero.
        /// </summary>
        private Dictionary<string, int> _userViewNumber;
        private LocalStringValue _userViewName;
        protected MeasurementViewAdapter _viewAdapter;
        /// <summary>
        /// Keys of the hashtables written to the layout file. View entries and result entries share
        /// the same Name and Label keys, and each result entry is stored inside its view entry
        /// under the result's name.
        /// </summary>
        private const string ViewName = "Name";
        private const string ViewLabel = "Label";
        private const string ResultName = "Name";
        private const string ResultLabel = "Label";
        /// <summary>
        /// Name of the parameter in Data holding the active view name; DoSelect also reads it
        /// directly from Measurement.DataDictionary.
        /// </summary>
        private const string ViewActiveResultName = "ActiveViewName";
        /// <summary>
        /// Top-level key whose value is the XML string of the user-defined result sets. That value
        /// is a string, not a hashtable, so the view walk in RecallUserViewState passes over it.
        /// </summary>
        private const string UserResultsSets = "UserResultSets";
        /// <summary>
        /// Extension of the layout file. The full name is the application name, a dot, the
        /// measurement name and this extension, so application A and measurement M give A.M.layout.
        /// </summary>
        private const string UserViewExt = ".layout";
        /// <summary>
        /// True only while RecallUserViewState rebuilds result sets from the file. During that time
        /// CloneResultSetHelper leaves the active view unchanged and OnLayoutChanged does not write
        /// the file back.
        /// </summary>
        private bool _recallUserViewState;


        /// <summary>
        /// Grows by one per blank result and is never reset, so every blank result gets a distinct
        /// locator and name.
        /// </summary>
        private int _blankResultCounter;
        /// <summary>
        /// Suppresses the layout save in OnLayoutChanged. It is set around the AddResult call that
        /// fills an empty leaf. A Clear layout change sets it without resetting it in that method,
        /// so saves stay off until the next empty leaf is filled.
        /// </summary>
        private bool _contentUpdating;

        /// <summary>
        /// Called after the Marker key navigates to the Marker panel, inside the same undo
        /// transaction when an undo manager exists.
        /// </summary>
        public Action MarkerHardkeyPressed;

        /// <summary>
        /// Reads the timer priority from the registry. A missing value, or one that is not a
        /// defined DispatcherPriority member, falls back to Normal; a stored 99, for example,
        /// yields Normal.
        /// </summary>
        static MeasurementViewModelBaseEx()
        {
            int priority;
            bool found = RegHelper.TryGetKeyValue<int>(RegistryKeys.Display, "MeasurementViewModelTimerPriority", out priority);
            if (found && Enum.IsDefined(typeof(DispatcherPriority), priority))
            {
                _timerPriority = (DispatcherPriority)priority;
            }
            else
            {
                _timerPriority = DispatcherPriority.Normal;
            }
        }

        /// <summary>
        /// Builds the shared state every other member relies on: the data dictionary, the
        /// measurement, the front-panel key mapper, the result-set dictionary, the name counters
        /// and the selected-window adapter.
        /// </summary>
        public MeasurementViewModelBaseEx(MeasurementViewData viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
            ViewData = viewData;
            Data = viewData.Data;
            Measurement = viewData.Measurement;
            Fphandler = new FrontPanelHandler();
            ResultViews = new Dictionary<string, IViewModel>();
            _userViewNumber = new Dictionary<string, int>();
            _viewAdapter = new MeasurementViewAdapter(Measurement);
            var dispatcher = Dispatcher;
            // The timer posts each Refresh through the dispatcher captured here, at the static
            // priority, so refreshes run on the thread that owns this view model. The lambda uses
            // the local copy rather than reading the Dispatcher property later.
            _updateTimer = new DisplayTimer(Refresh, update => dispatcher.BeginInvoke(update, _timerPriority));
            // Initialize runs here only for this exact type. A derived view model must call
            // Initialize itself, after its own constructor has set up anything the overridable
            // factories use.
            if (GetType() == typeof(MeasurementViewModelBaseEx))
                Initialize();
        }

        /// <summary>
        /// The _disposed guard makes the detach work run only once, even if Dispose is called
        /// repeatedly; base.Dispose is called every time.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && !_disposed)
            {
                _disposed = true;
                DisconnectEvents();
                if (SystemSettingsService != null)
                    SystemSettingsService.Changed -= SystemSettingsChanged;
                if (_activeViewNameParam != null)
                    _activeViewNameParam.AfterValueChanged -= OnActiveViewNameChanged;
                if (_updateTimer != null)
                    _updateTimer.Dispose();
            }
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Registers all values, children and handlers. Calling it on a disposed instance raises a
        /// debug assertion but still proceeds.
        /// </summary>
        protected void Initialize()
        {
            Trace.WriteLine("MeasVM Initialize " + this.GetHashCode() + " " + this.ToString() + DateTime.Now.ToLongTimeString());
            if (_disposed)
            {
                AssertUtil.DebugAssert("Initialize called on disposed object.");
            }

            base.Initialize();

            // One user menu manager instance is registered under both its class and its service
            // interface, so either lookup yields the same object.
            var saUserMenuManager = new SaUserMenuManager(ServiceContext);

            this.ServiceContext.Add<UserMenuManager>(saUserMenuManager);
            this.ServiceContext.Add<IUserMenuService>(saUserMenuManager);
            _activeViewNameParam = Data.SafeGet<IStringParameter>(ViewActiveResultName);
            // Publishes the active view name as a dependency value bound to the parameter fetched
            // just above.
            AddValue(new DependencyValue(Data, ViewActiveResultName, true, _activeViewNameParam));

            // DisplayEnable lives in the system data dictionary, not in this measurement's Data,
            // so all measurements share it.
            _displayEnableParam = InstrumentServiceProvider.GetService<ISystemDataService>().DataDictionary.SafeGet<IBooleanParameter>("DisplayEnable");
            _displayEnable = _displayEnableParam.Value;
            // The change callback refreshes the cached flag, then starts or stops the timer on the
            // UI thread; Dispatcher.Invoke blocks the notifying thread until the toggle has run.
            AddValue(new DependencyValue(InstrumentServiceProvider.GetService<ISystemDataService>().DataDictionary, "DisplayEnable", "DisplayEnable")
            {
                ChangedAction = () =>
                {
                    _displayEnable = _displayEnableParam.Value;

                    if (Dispatcher.CheckAccess())
                    {
                        OnDisplayEnableToggle();
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(OnDisplayEnableToggle));
                    }
                }
            });
            AddValue(new DependencyValue(Data, "WindowState", "WindowState")
            {
                ChangedAction = OnToggleWindowState
            });
            // Adds the user menu hardkey panel plus the save and recall panels built by the
            // overridable factories; FrontPanelKeyPress navigates to the UserMenu child by that
            // name.
            AddChild<UserMenuHardkeyViewModel>("UserMenu");
            SaveSettings = CreateSaveViewModel("Save");
            RecallSettings = CreateRecallViewModel("Recall");
            AddChild(SaveSettings);
            AddChild(RecallSettings);
            // Each annotation parameter is kept so its handler can read the value and set its
            // Enabled flag. The dependency value name differs from the parameter name;
            // ScreenAnnotState, for example, is published as GlobalAnnotsVisibility.
            _measBarVisibleParam = Data["MeasBarVisible"] as IBooleanParameter;
            AddValue(new DependencyValue(Data, "MeasBarVisible", true, "MeasBarVisible")
            {
                ChangedAction = OnToggleMeasBarVisibility
            });
            _screenAnnotsVisibleParam = Data["ScreenAnnotState"] as IBooleanParameter;
           
            AddValue(new DependencyValue(Data, "GlobalAnnotsVisibility", _screenAnnotsVisibleParam)
            {
                ChangedAction = OnToggleScreenAnnotVisibility
            });
            _activeFuncVisibleParam = Data["ActiveFunctionVisible"] as IBooleanParameter;
            AddValue(new DependencyValue(Data, "ActiveFuncVisibility", _activeFuncVisibleParam)
            {
                ChangedAction = OnToggleActiveFunctionVisibility
            });
            _traceAnnotsVisibleParam = Data["TraceAnnotState"] as IBooleanParameter;
            AddValue(new DependencyValue(Data, "TraceAnnotsVisibility", _traceAnnotsVisibleParam)
            {
                ChangedAction = OnToggleTraceAnnotVisibility
            });
            _freqAnnotsVisibleParam = Data["FrequencyAnnotationVisible"] as IBooleanParameter;
            AddValue(new DependencyValue(Data, "FreqAnnotsVisibility", _freqAnnotsVisibleParam)
            {
                ChangedAction = OnToggleFreqAnnotVisibility
            });
            // SystemAnnotations is the master annotation switch that OnToggleSystemVisibility
            // reads.
            _systemAnnotsVisibleParam = Data.SafeGet<IBooleanParameter>("SystemAnnotations");
            AddValue(new DependencyValue(Data, "GlobalAnnots", _systemAnnotsVisibleParam)
            {
                ChangedAction = OnToggleSystemVisibility
            });
            // When this parameter turns true, its handler asks whether to resume the sweep or turn
            // off the break.
            _ampcorGroupBreakParam = Data.SafeGet<IBooleanParameter>("IsAmpcorGroupBreak");
            AddValue(new DependencyValue(Data, "AmpcorGroupBreak", _ampcorGroupBreakParam)
            {
                ChangedAction = OnIsAmpcorGroupBreakChanged
            });
   
            // Exposes the adapter's selected-window parameters; a change to any of them runs
            // OnSelectedWindowChanged, which selects the matching result.
            AddValue(new DependencyValue(Data, "SelWindow", _viewAdapter.SelectedWindowCollection.Values.ToList())
            {
                ChangedAction = OnSelectedWindowChanged
            });
                    
            // Editable value bound to the keyboard dialog when a user view is saved or renamed;
            // its text becomes the new view name.
            _userViewName = new LocalStringValue("UserViewName")
            {
                Default = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.UserView
            };
            AddValue(_userViewName);
            // The system settings service is optional; Dispose detaches the handler.
            SystemSettingsService = GetService<ISystemSettingsService>();
            if (SystemSettingsService !=  null)
                SystemSettingsService.Changed += SystemSettingsChanged;
            // Seeds the cached flags from the current parameter values, so the first
            // SyncDisplaySettings and the first master-switch toggle work from real state.
            _measBar = _measBarVisibleParam.Value;
            _screenAnnotations = _screenAnnotsVisibleParam.Value;
            _activeFunction = _activeFuncVisibleParam.Value;
            _allAnnotations = _systemAnnotsVisibleParam.Value;
        }

        /// <summary>
        /// Subscribes to user view create, delete, rename and select requests from the virtual view
        /// manager. Activated calls it, and DisconnectEvents undoes it from Deactivated and
        /// Dispose.
        /// </summary>
        private void ConnectEvents()
        {
            var viewService = InstrumentServiceProvider.GetService<IVirtualViewManager>();
            if (viewService != null)
            {
                viewService.UserViewCreate += OnUserViewCreated;
                viewService.UserViewDelete += OnUserViewDelete;
                viewService.UserViewRename += OnUserViewRename;
                viewService.ViewSelect += OnViewSelect;
            }

        }

        private void DisconnectEvents()
        {
            var viewService = InstrumentServiceProvider.GetService<IVirtualViewManager>();
            if (viewService != null)
            {
                viewService.UserViewCreate -= OnUserViewCreated;
                viewService.UserViewDelete -= OnUserViewDelete;
                viewService.UserViewRename -= OnUserViewRename;
                viewService.ViewSelect -= OnViewSelect;
            }
        }

        /// <summary>
        /// Active view name changes are followed only while this measurement is selected.
        /// </summary>
        public override void MeasurementSelected()
        {
            base.MeasurementSelected();
            if (_activeViewNameParam != null)
            {
                _activeViewNameParam.AfterValueChanged += OnActiveViewNameChanged;
            }
        }

        public override void MeasurementUnselected()
        {
            if (_activeViewNameParam != null)
            {
                _activeViewNameParam.AfterValueChanged -= OnActiveViewNameChanged;
            }
            base.MeasurementUnselected();
        }

        /// <summary>
        /// Brings the displayed result set in line with the active view name before the base
        /// activation runs. It then connects view-manager events, selects the Frequency panel if
        /// there is one and follows edit mode of the current result set. The cast assumes the
        /// selected result set is a ResultSetViewModel.
        /// </summary>
        protected  override void Activated(object view)
        {
            OnActiveViewNameChanged(this, EventArgs.Empty);

            base.Activated(view);
            ConnectEvents();
            var freqViewModel = GetHKPanelViewModel("Frequency");
            if (freqViewModel != null)
                NavigationService.Select(freqViewModel.ViewLocator); 

            ((ResultSetViewModel)NavigationService.SelectedResultSet).EditModeChanged += EditModeChanged;
        }

        /// <summary>
        /// Reverses Activated: it stops following edit mode on the current result set and detaches
        /// view-manager events.
        /// </summary>
        protected override void Deactivated(object view)
        {
            base.Deactivated(view);
            ((ResultSetViewModel)NavigationService.SelectedResultSet).EditModeChanged -= EditModeChanged;
            DisconnectEvents();
        }

        /// <summary>
        /// Writes every user-generated view to the layout file, or deletes the file when there are
        /// none. A user view V with result R becomes an entry V holding Name, Label and R, where R
        /// maps to its own Name and Label table. Hashtable.Add throws on a repeated key, so two
        /// views or results with the same name, or a result named Name or Label, make this throw.
        /// </summary>
        private void PrepareUserViewContentAndSave()
        {
            Hashtable viewHash = new Hashtable();
            var viewInfoColl = Measurement.MeasurementInfo.ViewInfos;
            foreach (IViewInfo vInfo in viewInfoColl)
            {
                if (vInfo.IsUserGen)
                {
                    Hashtable viewEntry = new Hashtable();
                    viewEntry.Add(ViewName, vInfo.Name);
                    viewEntry.Add(ViewLabel, vInfo.Label);
                    var resultCol = vInfo.Results;
                    foreach (IResultInfo resinfo in resultCol)
                    {
                        Hashtable resultEntry = new Hashtable();
                        resultEntry.Add(ResultName, resinfo.Name);
                        resultEntry.Add(ResultLabel, resinfo.Label);
                        viewEntry.Add(resinfo.Name, resultEntry);
                    }
                    viewHash.Add(vInfo.Name, viewEntry);
                }
            }

            if (viewHash.Count != 0)
            {
                // The serialized result-set XML is stored only when at least one user view exists.
                viewHash.Add(UserResultsSets, SerializeUserDefinedResultSets().ToString());
                SaveUserViewsState(viewHash);
            }
            else
            {
                // The application-qualified file is removed first; the measurement-only name is
                // deleted only when the qualified file is absent.
                string fullFilePath = ((IMeasurement)Measurement).ParentApplication.Name + "." + Measurement.MeasurementInfo.Name + UserViewExt;
                fullFilePath = Path.Combine(SaveRecallHelper.GetUserViewDefaultDirectory(), fullFilePath);
                if (File.Exists(fullFilePath))
                {
                    File.Delete(fullFilePath);
                }
                else
                {
                    fullFilePath = Path.Combine(SaveRecallHelper.GetUserViewDefaultDirectory(), Measurement.MeasurementInfo.Name + UserViewExt);
                    if (File.Exists(fullFilePath))
                            File.Delete(fullFilePath);
                }
            }
        }

        /// <summary>
        /// Overwrites the layout file with the binary form of the table; a null table writes
        /// nothing. Directory creation happens outside the try, so its failures reach the caller,
        /// while write failures are only logged and the stream is closed either way.
        /// </summary>
        private void SaveUserViewsState(Hashtable content)
        {
            if (content == null)
            {
                return;
            }

            // if folder does not exist, create it
            string dirPath = SaveRecallHelper.GetUserViewDefaultDirectory();
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            FileStream fs = null;
            try
            {
                
                string fileName = ((IMeasurement)Measurement).ParentApplication.Name + "." + Measurement.MeasurementInfo.Name + UserViewExt;
                // FileMode.Create truncates an existing file, so each save replaces the whole
                // content.
                fs = new FileStream(Path.Combine(dirPath, fileName), FileMode.Create, FileAccess.Write);
                BinaryFormatter serializer = new BinaryFormatter();
                serializer.Serialize(fs, content);
            }
            catch (Exception e)
            {
                MessageLogger.Instance.PublishException(e);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Rebuilds user views from the layout file, looking first for the application-qualified
        /// name and then for the measurement-only name; a missing directory or file leaves
        /// everything unchanged. Deserialization, XML parsing and rebuild errors are logged rather
        /// than thrown.
        /// </summary>
        protected void RecallUserViewState()
        {
            string dirPath = SaveRecallHelper.GetUserViewDefaultDirectory();

            // return if the directory does not exist
            if (!Directory.Exists(dirPath))
            {
                return;
            }

            string fileName = ((IMeasurement)Measurement).ParentApplication.Name + "." + Measurement.MeasurementInfo.Name + UserViewExt;
            fileName = Path.Combine(SaveRecallHelper.GetUserViewDefaultDirectory(), fileName);
            if (!File.Exists(fileName))
            {
                fileName = Path.Combine(SaveRecallHelper.GetUserViewDefaultDirectory(), Measurement.MeasurementInfo.Name + UserViewExt);
            }
            if (!File.Exists(fileName))
            {
                return;
            }

            // open the file in read mode
            FileStream fs = new FileStream(fileName, FileMode.Open);
            // The stream opened just above sits outside this try, so a failure to open it reaches
            // the caller; the finally closes it on every later path.
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder limits the types the formatter will create to those the written table
                // uses.
                formatter.Binder = new UserViewStateBinder();
                Hashtable hash = formatter.Deserialize(fs) as Hashtable;
                // Only a file that contains the UserResultSets entry is processed; other content
                // is ignored.
                if (hash != null && hash.ContainsKey(UserResultsSets))
                {
                    var users = hash[UserResultsSets] as string;
                    var xml = XElement.Parse(users);
                    // Set while result sets are recreated, so CloneResultSetHelper keeps the
                    // active view and OnLayoutChanged skips saving; the finally clears it even
                    // when deserialization throws.
                    _recallUserViewState = true;
                    try
                    {
                        // Type names in the XML are resolved with Type.GetType, which returns null
                        // for a name it cannot resolve.
                        DeserializeUserDefinedResultSets(xml, vm => Type.GetType(vm));
                    }
                    finally
                    {
                        _recallUserViewState = false;
                    }

                    bool bFound = false;
                    foreach (ResultSetViewModelEx resultSet in this.ResultViews.Values)
                    {
                        foreach (ResultViewModel result in resultSet.Results)
                        {
                            if (result.ResultNumber != -1)
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (bFound)
                        {
                            break;
                        }
                    }

                    // Walks the top-level entries. Only hashtable values are view entries, and
                    // each needs a non-empty name and label to be rebuilt.
                    if (users != null)
                    {
                        IDictionaryEnumerator enumerator = hash.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            Hashtable viewInfo = enumerator.Value as Hashtable;
                            if (viewInfo != null)
                            {
                                string viewName = string.Empty;
                                string viewLabel = string.Empty;
                                string resultName = string.Empty;
                                string resultLabel = string.Empty;
                                if (viewInfo.ContainsKey(ViewName))
                                {
                                    viewName = viewInfo[ViewName] as string;
                                }
                                if (viewInfo.ContainsKey(ViewLabel))
                                {
                                    viewLabel = viewInfo[ViewLabel] as string;
                                }

                                if (!string.IsNullOrEmpty(viewName) && !string.IsNullOrEmpty(viewLabel))
                                {
                                    ViewInfo vinfo = new ViewInfo(viewName, viewLabel, true, null)
                                    {
                                        IsUserGen = true
                                    };

                                    IDictionaryEnumerator resultEnumerator = viewInfo.GetEnumerator();
                                    while (resultEnumerator.MoveNext())
                                    {
                                        Hashtable resultEntry = resultEnumerator.Value as Hashtable;
                                        if (resultEntry != null)
                                        {
                                            resultName = string.Empty;
                                            resultLabel = string.Empty;
                                            if (resultEntry.ContainsKey(ResultName))
                                            {
                                                resultName = resultEntry[ResultName] as string;
                                            }
                                            if (resultEntry.ContainsKey(ResultLabel))
                                            {
                                                resultLabel = resultEntry[ResultLabel] as string;
                                            }
                                            if (!string.IsNullOrEmpty(resultName) && !string.IsNullOrEmpty(resultLabel))
                                            {
                                                // The result number is looked up by name across
                                                // every view of the measurement and defaults to -1.
                                                // The break leaves only the inner loop, so when
                                                // several views hold the same result name, the
                                                // number from the last such view is kept.
                                                int resultNumber = -1;
                                                var viewInfos = Measurement.MeasurementInfo.ViewInfos;
                                                foreach (IViewInfo measViewInfo in viewInfos)
                                                {
                                                    var results = measViewInfo.Results;
                                                    foreach (IResultInfo measResult in results)
                                                    {
                                                        if (measResult.Name == resultName)
                                                        {
                                                            resultNumber = measResult.Number;
                                                            break;
                                                        }
                                                    }
                                                }
                                                ResultInfo resInfo = new ResultInfo(resultName, resultLabel, resultNumber);
                                                vinfo.AddResult(resInfo);
                                            }
                                        }
                                    }
                                }


                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageLogger.Instance.PublishException(e);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Resolves only Hashtable, string and object[] by full type name and ignores the assembly
        /// name. Any other type throws SerializationException, which RecallUserViewState logs.
        /// object[] is needed because a serialized Hashtable stores its keys and values as object
        /// arrays.
        /// </summary>
        private sealed class UserViewStateBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Hashtable).FullName)
                    return typeof(Hashtable);
                if (typeName == typeof(string).FullName)
                    return typeof(string);
                if (typeName == typeof(object[]).FullName)
                    return typeof(object[]);
                throw new SerializationException("Unexpected type in user view file: " + typeName);
            }
        }

        /// <summary>
        /// Factories for the save and recall panels, called once from Initialize with the child
        /// names Save and Recall; derived types can return specialised panels.
        /// </summary>
        protected virtual SaveViewModel CreateSaveViewModel(string childName)
        {
            return new SaveViewModel(ViewData, this, ViewLocator.CreateChild(childName), ServiceContext);
        }

        protected virtual RecallViewModel CreateRecallViewModel(string childName)
        {
            return new RecallViewModel(ViewData, this, ViewLocator.CreateChild(childName), ServiceContext);
        }

        #endregion

        #region public properties

        /// <summary>
        /// The timer interval is an integer count of milliseconds, so a stored 250 reads back as
        /// 0.25 seconds.
        /// </summary>
        protected TimeSpan Interval
        {
            get
            {
                return new TimeSpan(0,0,0,0,_updateTimer.GetInterval());
            }
            set
            {
                _updateTimer.SetInterval(value);
            }
        }

        #endregion

        #region screen update
        
        /// <summary>
        /// StopRefresh is cleared before the timer starts so the first tick is not dropped. The
        /// display settings are then reapplied from the cached annotation flags.
        /// </summary>
        public void StartUpdate()
        {
            StopRefresh = false;
            if (_updateTimer != null)
            {
                _updateTimer.StartDisplayUpdate();
            }
            SyncDisplaySettings();
        }

        /// <summary>
        /// The timer is stopped first and StopRefresh is set afterwards, so a refresh already
        /// queued on the dispatcher still returns early in Refresh.
        /// </summary>
        public void StopUpdate()
        {
            if (_updateTimer != null)
            {
                _updateTimer.StopDisplayUpdate();
            }
            StopRefresh = true;
        }

        /// <summary>
        /// Runs on the UI thread. With the display enabled the timer resumes; otherwise it is
        /// stopped and the event is traced.
        /// </summary>
        private void OnDisplayEnableToggle()
        {
            if (_displayEnable)
            {
                if (_updateTimer != null)
                {
                    _updateTimer.StartDisplayUpdate();
                }
            }
            else
            {
                Trace.WriteLine("MeasVM DispEnab Toggle " + this.GetHashCode() + " " + this.ToString() + DateTime.Now.ToLongTimeString());
                if (_updateTimer != null)
                {
                    _updateTimer.StopDisplayUpdate();
                }
            }
        }

        /// <summary>
        /// Keeps the selected-window number in step with the selected result. A result whose
        /// ResultNumber is not -1 supplies its number directly; otherwise the ordinal of the leaf
        /// holding the result is used, and ordinals below 1 are ignored. The adapter is written
        /// only on a change, which avoids a redundant round trip through OnSelectedWindowChanged.
        /// </summary>
        protected override void OnSelectedResultChanged(SelectionChangeInfo e)
        {
            base.OnSelectedResultChanged(e);

            var rsetvm = (ResultSetViewModelEx)NavigationService.SelectedResultSet;
            var resultvm = (ResultViewModelEx)NavigationService.SelectedResult;
            if (rsetvm != null)
            {
                if (resultvm != null)
                {                    
                    if (resultvm.ResultNumber != -1)
                    {
                        if (_viewAdapter.SelectedWindow != resultvm.ResultNumber)
                            _viewAdapter.SelectedWindow = resultvm.ResultNumber;
                    }
                    else
                    {
                        // Leaf nodes are matched through GetResultViewModel rather than through
                        // Content.
                        var leafNode = rsetvm.GetLeafNodes().FirstOrDefault(n => rsetvm.GetResultViewModel(n) == (ResultViewModel)NavigationService.SelectedResult);
                        if (leafNode != null)
                        {
                            if (leafNode.Ordinal >= 1)
                            {
                                if (_viewAdapter.SelectedWindow != leafNode.Ordinal)
                                    _viewAdapter.SelectedWindow = leafNode.Ordinal;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same selected-window mapping when the result set changes, and moves the
        /// edit-mode subscription from the previous result set to the new one. Result sets that are
        /// not ResultSetViewModelEx are left alone entirely.
        /// </summary>
        protected override void OnSelectedResultSetChanged(SelectionChangeInfo e)
        {
            base.OnSelectedResultSetChanged(e);
            var resultSet = NavigationService.GetViewModel(e.Selection);
            if (resultSet != null)
            {
                if (resultSet is ResultSetViewModelEx)
                {

                    var resultvm = (ResultViewModelEx)NavigationService.SelectedResult;
                    if (resultvm != null)
                    {
                        if (resultvm.ResultNumber != -1)
                        {
                            if (_viewAdapter.SelectedWindow != resultvm.ResultNumber)
                                _viewAdapter.SelectedWindow = resultvm.ResultNumber;
                        }
                        else
                        {
                            var leafNode = ((ResultSetViewModelEx)resultSet).GetLeafNodes().FirstOrDefault(n => n.Content == NavigationService.SelectedResult);
                            if (leafNode != null)
                            {
                                if (leafNode.Ordinal >= 1)
                                {
                                    if (_viewAdapter.SelectedWindow != leafNode.Ordinal)
                                        _viewAdapter.SelectedWindow = leafNode.Ordinal;

                                }
                            }
                        }
                    }


                    // The previous selection can be null, for example on the first selection, so
                    // its handler is removed only when that result set exists.
                    var previousResultSet = (ResultSetViewModel)NavigationService.GetViewModel(e.PreviousSelection);
                    if (previousResultSet != null)
                    {
                        previousResultSet.EditModeChanged -= EditModeChanged;
                    }

                    ((ResultSetViewModel)resultSet).EditModeChanged += EditModeChanged;
                }
            }
        }
        #endregion

        #region active view layout

        /// <summary>
        /// Falls back to the measurement's active view info when the parameter is empty.
        /// </summary>
        protected virtual string GetActiveViewName()
        {
            string viewName = _activeViewNameParam.Value;
            if (String.IsNullOrEmpty(viewName))
            {
                viewName = Measurement.MeasurementInfo.ActiveViewInfo.Name;
            }
            return viewName;
        }

        /// <summary>
        /// Shows the result set of the named view and selects the result that matches the selected
        /// window. It can run later through BeginInvoke, so it first checks that the instance is
        /// live and the view is known. It also checks that the name is still the parameter's value
        /// and that the measurement and application names still match; any mismatch makes it do
        /// nothing.
        /// </summary>
        internal void UpdateActiveResultView(string viewName, string measurementName, string applicationName)
        {
            string localAppName = Measurement is IMeasurement && ((IMeasurement)Measurement).ParentApplication != null ? ((IMeasurement)Measurement).ParentApplication.Name : null;
            if (_disposed || string.IsNullOrEmpty(viewName) || !ResultViews.ContainsKey(viewName) || viewName != _activeViewNameParam.Value || Measurement == null || Measurement.MeasurementInfo == null ||
                Measurement.MeasurementInfo.Name != measurementName || localAppName == null || ((IMeasurement)Measurement).ParentApplication.Name != applicationName)
            {
                return;
            }

            ResetZoom();
            var resultSet = ResultViews[viewName];
            // Passing false sets ActiveViewInfo without writing the parameter back, which would
            // raise the same change that led here.
            SetActiveResultView(viewName, false);
            NavigationService.SelectMainPanel(resultSet, true);
            var selWin = _viewAdapter.SelectedWindow;
            var results = ((ResultSetViewModel)resultSet).Results.ToList();

            // First tries a result whose number equals the selected window; otherwise the window
            // is taken as a 1-based position. With window 2 and three results all numbered -1,
            // none matches, so results[1], the second, is selected.
            var selectedResult = results.Cast<ResultViewModelEx>().FirstOrDefault(n => n.ResultNumber == selWin);
            if (selectedResult != null)
            {
                NavigationService.SelectedResult = selectedResult;
                if (selWin != selectedResult.ResultNumber)
                    _viewAdapter.SelectedWindow = selectedResult.ResultNumber;
            }
            else 
            {
                if (results.Count >= selWin)
                    NavigationService.SelectedResult = results[selWin - 1];
            }

            // Zoom is reset again after the selection, and annotation visibility is reapplied to
            // the newly selected result set.
            ResetZoom();
            OnToggleScreenAnnotVisibility();
        }

        /// <summary>
        /// Only a view name known to the measurement info changes the active view. When
        /// setViewNameParam is true the parameter is also updated, which notifies
        /// OnActiveViewNameChanged while it is subscribed.
        /// </summary>
        protected void SetActiveResultView(string viewName, bool setViewNameParam)
        {
            if (String.IsNullOrEmpty(viewName))
            {
                return;
            }

            IViewInfo viewInfo;
            if (Measurement.MeasurementInfo != null && Measurement.MeasurementInfo.TryGetViewInfo(viewName, out viewInfo))
            {
                Measurement.MeasurementInfo.ActiveViewInfo = viewInfo;
                if (setViewNameParam)
                {
                    _activeViewNameParam.Value = viewName;
                }
            }
        }

        #endregion

        #region ResultSetViewModel overrides

        /// <summary>
        /// Registers a built-in result set with the base, in ResultViews under its name, and as a
        /// child; Dictionary.Add throws if the name is already used.
        /// </summary>
        protected void AddResultView(ResultSetViewModelEx resultView)
        {
            this.AddResultView((ResultSetViewModel)resultView);
            ResultViews.Add(resultView.ResultSetName, resultView);
            this.AddChild(resultView);
        }

        /// <summary>
        /// Creates a user-defined copy of a result set through reflection. The type needs a
        /// constructor taking view data, parent, locator and service context, or
        /// InvalidOperationException is thrown. The copy is marked user-defined, named, given the
        /// original's edit-mode configuration and wired for layout and dirty changes. An existing
        /// view info with that name is reused; otherwise a user-generated one carrying the
        /// original's results is created and registered with the measurement.
        /// </summary>
        protected override ResultSetViewModel CloneResultSetHelper(Type type, object model, int index, string name, ResultSetViewModel originalResultSet)
        {
            // An index of -1 gives a plain UserDefinedResultSet locator; any other index gives an
            // indexed one.
            Locator childLocator = index == -1 ? ViewLocator.CreateChild("UserDefinedResultSet") : ViewLocator.CreateChild("UserDefinedResultSet", index);
            var clone = Reflect.CreateInstance<ResultSetViewModelEx>(type, new object[] {model ?? Reflect.NullArgument<IViewDataEx>(), this, childLocator, ServiceContext}, false);
            if (clone == null)
            {
                throw new InvalidOperationException(string.Format("Child view model type {0} must have a constructor that accepts four arguments: IViewDataEx, IViewModel, ViewLocator, ServiceContract. The first and second arguments can be specialized, but must be bases of the types {1} and {2}, respectively.", type.Name, model != null ? model.GetType() : typeof(IViewDataEx),GetType()));
            }
            clone.IsUserDefined.Value = true;
            clone.Name.Value = name;
            if (originalResultSet != null)
            {
                clone.SetEditModeConfiguration(originalResultSet.GetEditModeConfiguration());
            }
            clone.LayoutChanged += OnLayoutChanged;
            clone.IsDirty.Changed += OnIsDirtyChanged;
            // Lookup is by exact name, so a recalled view whose info already exists keeps that
            // info and its results.
            var viewInfo = Measurement.MeasurementInfo.ViewInfos.Find(item => item.Name == name);
            List<IResultInfo> results = null;
            if (viewInfo == null)
            {
                viewInfo = new ViewInfo(name, name, true, null);

                if (originalResultSet != null)
                {
                    var originalViewInfo = ((ResultSetViewModelEx)originalResultSet).ViewInfo;
                    results = originalViewInfo.Results;
                }

                ((ViewInfo)viewInfo).IsUserGen = true;
                if (results != null)
                {
                    foreach (var result in results)
                    {
                        viewInfo.AddResult(result);
                    }
                }
                Measurement.MeasurementInfo.AddUserViewInfo(viewInfo);
            }

            clone.ResultSetName = name;
            if (!ResultViews.ContainsKey(clone.ResultSetName))
            {
                ResultViews.Add(clone.ResultSetName, clone);
            }

            // During recall the active view is left as it was; otherwise the new copy becomes the
            // active view.
            if (!_recallUserViewState)
            {
                Measurement.MeasurementInfo.ActiveViewInfo = viewInfo;
            }
            AddChild(clone);
            return clone;
        }

        /// <summary>
        /// Removes a user result set: its view info, its handlers and its dictionary entry. First
        /// throws if no view has that name. The preset view then becomes active, and the layout
        /// file is rewritten without the removed set.
        /// </summary>
        public override void RemoveResultSet(ResultSetViewModel resultSet)
        {
            base.RemoveResultSet(resultSet);
            var viewInfo = Measurement.MeasurementInfo.ViewInfos.First(v => v.Name == resultSet.Name.Value);
            Measurement.MeasurementInfo.RemoveUserViewInfo(viewInfo);
            var layoutResultSet = (ResultSetViewModelEx)resultSet;
            layoutResultSet.LayoutChanged -= OnLayoutChanged;
            layoutResultSet.IsDirty.Changed -= OnIsDirtyChanged;
            ResultViews.Remove(layoutResultSet.ResultSetName);
            Measurement.MeasurementInfo.ActiveViewInfo = Measurement.MeasurementInfo.PresetViewInfo;
            PrepareUserViewContentAndSave();
        }

        /// <summary>
        /// Renames a user result set by replacing its view info with a new user-generated one that
        /// has the new name and the same results. The old dictionary entry is removed before the
        /// new one is added, so passing the current name, as ReSaveUserView does, works; a name
        /// another set already owns makes Add throw. The renamed view becomes active and the file
        /// is rewritten.
        /// </summary>
        public void  UpdateResultSet(ResultSetViewModelEx resultSet, string resultName)
        {
            var viewInfo = Measurement.MeasurementInfo.ViewInfos.First(v => v.Name == resultSet.Name.Value);
            Measurement.MeasurementInfo.RemoveUserViewInfo(viewInfo);
            resultSet.Name.Value = resultName;
            var newViewInfo = new ViewInfo(resultName, resultName, true, null);
            newViewInfo.IsUserGen = true;
            foreach (var result in viewInfo.Results)
            {
                newViewInfo.AddResult(result);
            }
            Measurement.MeasurementInfo.AddUserViewInfo(newViewInfo);
            ResultViews.Remove(resultSet.ResultSetName);
            ResultViews.Add(resultName, resultSet);
            resultSet.ResultSetName = resultName;
            Measurement.MeasurementInfo.ActiveViewInfo = newViewInfo;
            PrepareUserViewContentAndSave();
        }

        /// <summary>
        /// Reacts to layout edits of the selected result set and does nothing unless both a result
        /// set and a result are selected. The selected result decides gating: a ResultNumber other
        /// than -1 means numbered, gated results.
        /// </summary>
        protected override void OnLayoutChanged(object sender, LayoutEventArgs e)
        {
            var resultSet = (ResultSetViewModelEx)NavigationService.SelectedResultSet;
            var resultVM = (ResultViewModelEx)NavigationService.SelectedResult;
            if (resultSet == null || resultVM == null)
            {
                return;
            }
            var isGated = resultVM.ResultNumber != -1;
            switch (e.LayoutChange)
            {
                case LayoutChange.AddNodes:
                    // Each new empty leaf gets a blank result, and the selected-window maximum is
                    // updated when the adapter has an entry for the active view. For gated views
                    // every maximum becomes the number of result-set children; otherwise only the
                    // active view's maximum becomes the result set's current result count.
                    foreach (var leafNode in resultSet.GetLeafNodes())
                    {
                        if (leafNode.Content == null)
                        {
                            BlankResultViewModel blankResultVM = (BlankResultViewModel)CreateBlankResult();
                            _contentUpdating = true;
                            leafNode.Content = resultSet.AddResult(blankResultVM);
                            _contentUpdating = false;
                            var viewName = _activeViewNameParam.Value;
                            if (_viewAdapter.SelectedWindowCollection.ContainsKey(viewName))
                            {
                                if (isGated)
                                {
                                    _viewAdapter.SelectedWindowCollection.ForEach(swc => swc.Value.MaxValue = ChildViewModels.Count(
                                            vm => vm is ResultSetViewModelEx));
                                }
                                else
                                {
                                    _viewAdapter.SelectedWindowCollection[viewName].MaxValue = resultSet.Results.Count();
                                }
                            }
                        }
                    }
                    break;
                // The removed leaf's content is also taken out of the selected result set's
                // results.
                case LayoutChange.RemoveNode:
                    UndockablePaneViewModel removedResult = null;
                    if (e.Node != null)
                    {
                        removedResult = (UndockablePaneViewModel)e.Node.Content;
                        if (removedResult != null)
                        {
                            ((ResultSetViewModel)NavigationService.SelectedResultSet).RemoveResult(removedResult);
                        }
                    }
                    break;
                case LayoutChange.Clear:
                    _contentUpdating = true;
                    break;
            }

            // The file is rewritten after every layout change, except while blank content is being
            // inserted, after a Clear, or during recall.
            if (!_contentUpdating && !_recallUserViewState)
            {
                PrepareUserViewContentAndSave();
            }
        }

        /// <summary>
        /// Creates a non-navigable blank result with a unique locator and name, such as
        /// BlankResult3 on the third call. Gating is judged by the first result. In a gated
        /// measurement the number is one more than the ResultViewModelEx children counted before
        /// this one is added, so four existing ones give 5; otherwise it is -1.
        /// </summary>
        public override ResultViewModel CreateBlankResult()
        {
            var isGated = Results.FirstOrDefault().ResultNumber != -1;

            ++_blankResultCounter;
            var blankResultVM = new BlankResultViewModel(ViewData, this, ViewLocator.CreateChild("BlankResult" + _blankResultCounter.ToString()), ServiceContext);
            blankResultVM.ResultName = "BlankResult" + _blankResultCounter.ToString();
            blankResultVM.Navigable.Value = false;
            blankResultVM.ResultNumber = isGated ? ChildViewModels.Count(vm => vm is ResultViewModelEx) + 1 : -1;
            AddChild(blankResultVM);
            return blankResultVM;
        }

        /// <summary>
        /// Mirrors the selected result set's dirty state into its view info's IsClonedForEdit flag,
        /// then refreshes the view name lists.
        /// </summary>
        protected override void OnIsDirtyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnIsDirtyChanged(sender, e);
            var resultSet = (ResultSetViewModelEx)NavigationService.SelectedResultSet;
            if (resultSet == null)
            {
                return;
            }

            var viewInfo = resultSet.ViewInfo;
            if (resultSet.IsDirty.Value)
            {
                viewInfo.IsClonedForEdit = true;
            }
            else
            {
                viewInfo.IsClonedForEdit = false;
            }
            UpdateViewNames();
        }
        #endregion

        #region ResultSetViewModel support

        /// <summary>
        /// Entering edit mode moves navigation to the Display View panel, but only if that panel is
        /// navigable.
        /// </summary>
        private void EditModeChanged(object sender, ResultSetViewModel.EditModeEventArgs e)
        {
            if (e.EditMode && NavigationService.GetViewModel(Locator.Combine(Locator.Combine(ViewLocator, "Display"), "View")).IsNavigable)
            {
                NavigationService.Select(Locator.Combine(Locator.Combine(ViewLocator, "Display"), "View"));
            }
        }
        #endregion

        #region HardkeyPanelViewModel support

        /// <summary>
        /// When true, Refresh returns early; StartUpdate clears it and StopUpdate sets it.
        /// </summary>
        protected bool StopRefresh { get; set; }

        protected override void Refresh()
        {
            if (StopRefresh)
                return;
            base.Refresh();
        }

        
        /// <summary>
        /// Creates a hardkey panel through reflection. When info is given it is passed as the
        /// second constructor argument, shifting the others by one.
        /// </summary>
        protected void AddHardkeyPanel(IViewDataEx viewData, Type hkPanelVMType, Locator viewLocator, ValuesInfo info = null)
        {
            IViewModel hkPanel;
            if (info == null)
                hkPanel = Reflect.CreateInstance<ViewModelBase>(hkPanelVMType, new object[] { viewData, this, viewLocator, ServiceContext }, true);
            else
                hkPanel = Reflect.CreateInstance<ViewModelBase>(hkPanelVMType, new object[] { viewData, info, this, viewLocator, ServiceContext }, true);
            this.AddChild(hkPanel);
        }

        /// <summary>
        /// Selection falls back to the Frequency panel, then to the first hardkey panel, or to null
        /// when there are none.
        /// </summary>
        protected override Locator SelectionChanging(Locator previousSelection)
        {
            if (HardkeyPanels.Count() != 0)
            {
                var freqViewModel = GetHKPanelViewModel("Frequency");
                if (freqViewModel != null)
                    return freqViewModel.ViewLocator;
                return HardkeyPanels.First().ViewLocator;
            }
            return null;

        }

        /// <summary>
        /// Finds a hardkey panel by the leaf token of its locator; returns null when no panel
        /// matches.
        /// </summary>
        private IViewModel GetHKPanelViewModel(string locatorName)
        {
            if (HardkeyPanels.Count() != 0)
            {
                return HardkeyPanels.FirstOrDefault(item => item.ViewLocator.LeafTokenName == locatorName);
            }
            return null;
        }

        #endregion

        #region Hardkey support

        /// <summary>
        /// Maps physical keys to panel navigation. Handled is set before the switch and cleared
        /// only by the default branch, so Mode, Meas, ModePreset, Save and Recall are reported as
        /// handled without any action here. The undo manager is fetched once; when it is absent,
        /// the Marker and Sweep/Measure actions run directly without a transaction.
        /// </summary>
        public override void FrontPanelKeyPress(FrontPanelKeyPressEventArgs args)
        {
            var undoRedoManager = InstrumentServiceProvider.GetService<IUndoRedoManager>();
            base.FrontPanelKeyPress(args);
            var key = Fphandler.TransformKey(args.Key);
            args.Handled = true;
           
            switch (key)
            {
                case FpKeyType.Frequency:
                    NavigationService.Select(Locator.Combine(ViewLocator, "Frequency"));                  
                    break;

                case FpKeyType.AMPTD_Y_Scale:
                    NavigationService.Select(Locator.Combine(ViewLocator, "Amplitude"));                    
                    break;

                case FpKeyType.BWVid:
                    NavigationService.Select(Locator.Combine(ViewLocator, "Bandwidth"));                    
                    break;

                case FpKeyType.Marker:
                    {
                        Action changeAction = () =>
                        {
                            NavigationService.Select(Locator.Combine(ViewLocator, "Marker"));
                            if (MarkerHardkeyPressed != null)
                                MarkerHardkeyPressed();
                        };
                        if (undoRedoManager != null)
                        {
                            undoRedoManager.TransactChange(Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Marker, changeAction);
                        }
                        else
                            changeAction();
                    }                   
                    break;

                case FpKeyType.InputOutput:
                    NavigationService.Select(Locator.Combine(ViewLocator, "InputOutput"));                    
                    break;

                case FpKeyType.Display:
                    NavigationService.Select(Locator.Combine(ViewLocator, "Display"));                    
                    break;
                case FpKeyType.MeasSetup:
                    NavigationService.Select(Locator.Combine(ViewLocator, "MeasSetup"));
                    break;

                case FpKeyType.SweepMeasure:
                    {
                        Action changeAction = () =>
                        {
                            // Sweep/Measure flips the Continuous Mode parameter, so pressing it
                            // twice restores the original mode.
                            var param = Data.SafeGet<IBooleanParameter>("Continuous Mode");
                            param.Value = !param.Value;
                        };
                        if (undoRedoManager != null)
                        {
                            undoRedoManager.TransactChange(Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.SweepMeasure, changeAction);
                        }
                        else
                            changeAction();
                    }
                    break;                    

                case FpKeyType.Sweep:
                    NavigationService.Select(Locator.Combine(ViewLocator, "Sweep"));
                    break;

                case FpKeyType.PeakSearch:
                    NavigationService.Select(Locator.Combine(ViewLocator, "PeakSearch"));
                    break;

                case FpKeyType.Trace:
                    NavigationService.Select(Locator.Combine(ViewLocator, "Trace"));
                    break;

                case FpKeyType.Trigger:
                    NavigationService.Select(Locator.Combine(ViewLocator, "Trigger"));
                    break;

                case FpKeyType.UserMenu:
                    NavigationService.Select(Locator.Combine(ViewLocator, "UserMenu"));
                    break;

                case FpKeyType.Mode:
                case FpKeyType.Meas:
                case FpKeyType.ModePreset:
                case FpKeyType.Save:
                case FpKeyType.Recall:
                    break;

                default:
                    args.Handled = false;
                    break;
            }
        }

        #endregion

        #region View support

        /// <summary>
        /// Builds a three-pane horizontal view with the gate result first and the two others after
        /// it, and registers it under gateViewName. The overload below builds a two-pane view the
        /// same way.
        /// </summary>
        protected void AddGateView(ResultViewModelEx gateResult, ResultViewModelEx result1, ResultViewModelEx result2, string gateViewName)
        {
            var triHorizVM = new TriHorizontalResultViewModel(ViewData, this, ViewLocator.CreateChild(gateViewName), ServiceContext);
            triHorizVM.SetName(gateViewName);
            triHorizVM.SetResults(new List<ResultViewModelEx>() { gateResult, result1, result2 });
            AddResultView(triHorizVM);
        }


        protected void AddGateView(ResultViewModelEx gateResult, ResultViewModelEx result1, string gateViewName)
        {
            var dualHorizVM = new DualHorizontalResultViewModel(ViewData, this, ViewLocator.CreateChild(gateViewName), ServiceContext);
            dualHorizVM.SetName(gateViewName);
            dualHorizVM.SetResults(new List<ResultViewModelEx>() { gateResult, result1 });
            AddResultView(dualHorizVM);
        }


        #endregion

        #region preset and selection mode
        /// <summary>
        /// Returns the display to its default state. It clears active functions, selects the
        /// Frequency panel, unzooms each shown result set, resets dirty layouts with their
        /// cloned-for-edit flag cleared, and leaves edit mode. It does nothing while the display is
        /// disabled.
        /// </summary>
        protected internal virtual void DoPreset()
        {
            if (!_displayEnable)
                return;


            var activeFunctionService = GetService<IActiveFunctionService>();
            if (activeFunctionService != null)
            {
                activeFunctionService.ClearAll();
            }

            var freqViewModel = GetHKPanelViewModel("Frequency");
            if (freqViewModel != null)
                NavigationService.Select(freqViewModel.ViewLocator);

            foreach (var rset in ResultViews)
            {
                var v = (ResultSetViewModel)rset.Value;
                if (v != null && v.View != null)
                {
                    v.SetIsZoomed(false);
                    if (v.IsDirty.Value)
                    {
                        v.ResetLayout(true);
                        ((ResultSetViewModelEx)v).ViewInfo.IsClonedForEdit = false;
                    }
                }
            }
            if (((ResultSetViewModel)NavigationService.SelectedResultSet).EditMode)
            {
                ((ResultSetViewModel)NavigationService.SelectedResultSet).EditMode = false;
            }
        }

        /// <summary>
        /// Unzooms the selected result set, but only when it has a view.
        /// </summary>
        private void ResetZoom()
        {
            var resultSet = (ResultSetViewModel)NavigationService.SelectedResultSet;
            if (resultSet != null && resultSet.View != null)
            {
                resultSet.SetIsZoomed(false);
            }
        }

        #endregion

        #region Save and recall
        /// <summary>
        /// Opens the save or recall panel, passing the origin for the opening animation.
        /// </summary>
        public void ShowSaveSettings(object animationOrigin)
        {
            SaveSettings.Activate(new ViewModelActivationInfo() { AnimationOrigin = animationOrigin });
        }

        public void ShowRecallSettings(object animationOrigin)
        {
            RecallSettings.Activate(new ViewModelActivationInfo() { AnimationOrigin = animationOrigin });
        }
        #endregion

        /// <summary>
        /// Returns no marker mode entries by default; derived measurements may return a list.
        /// </summary>
        public virtual List<object> MarkerModeEntries
        {
            get { return null; }
        }

        #region ChildAdded
        /// <summary>
        /// Every hardkey panel added as a child can show the prototype notice before the base
        /// handling runs.
        /// </summary>
        protected override void ChildAdded(IViewModel child)
        {
            var childCollection = child as CollectionHardkeyPanelViewModelEx;
            if (childCollection != null)
            {
                ShowProtoMessage(childCollection.ProtoVisible, childCollection.ProtoString);
            }
            var childHK = child as HardkeyPanelViewModel;
            if (childHK != null)
            {
                ShowProtoMessage(childHK.ProtoVisible, childHK.ProtoString);
            }
            base.ChildAdded(child);
        }

        /// <summary>
        /// Static, so the registry check runs once per process and its result is shared by all
        /// instances.
        /// </summary>
        private static bool s_protoCheckDone = false;
        private static bool s_needsProtoMessage = false;

        /// <summary>
        /// The first call checks whether a registry value exists. If it does, this call and every
        /// later one make the given panel show the fixed notice text.
        /// </summary>
        protected static void ShowProtoMessage(LocalEnumValue<Visibility> protoVisible, LocalStringValue protoString)
        {
            //display prototype message box once
            if (!s_protoCheckDone)
            {
                string baseline;
                bool baselinepresent = RegHelper.TryGetKeyValue<string>(RegistryKeys.GdiBaseline, "{00FD076A-811C-4ba5-BBC3-7F86DC01AB58}", out baseline);
                if (baselinepresent)
                {
                    s_needsProtoMessage = true;
                }
                s_protoCheckDone = true;
            }

            if (s_needsProtoMessage)
            {
                protoVisible.Value = Visibility.Visible;
                protoString.Value = "Prototype Limited Sale Allowed";
            }
        }

        /// <summary>
        /// Only the AllAnnotationsOnOff setting is handled; it reruns the master-switch logic.
        /// </summary>
        private void SystemSettingsChanged(string settingName)
        {
            if (settingName == "AllAnnotationsOnOff")
            {
                OnToggleSystemVisibility();
            }
        }

        #endregion

        #region SyncDisplaySettings

        /// <summary>
        /// Applies the cached flags. With the master switch off, the annotation panel, graph
        /// annotations and numeric field are hidden; otherwise each follows its own cached flag.
        /// Null targets are skipped.
        /// </summary>
        protected virtual void SyncDisplaySettings()
        {
            if (!_allAnnotations)
            {
                if (AnnotationPanel != null)
                    AnnotationPanel.Visible.Value = false;
                if (ShowGraphAnnotations != null)
                    ShowGraphAnnotations.Value = false;
                if (ShowNumericField != null)
                    ShowNumericField.Value = false;
            }
            else
            {
                if (AnnotationPanel != null)
                    AnnotationPanel.Visible.Value = _measBar;
                if (ShowGraphAnnotations != null)
                    ShowGraphAnnotations.Value = _traceAnnotations;
                if (ShowNumericField != null)
                    ShowNumericField.Value = _activeFunction;
            }
        }

        /// <summary>
        /// The three per-category handlers cache the new value, defaulting to true if the parameter
        /// is missing. They pass it with system false, so it is used directly while the master
        /// switch is on.
        /// </summary>
        private void OnToggleMeasBarVisibility()
        {
            var measbarVisible = true;
            if (_measBarVisibleParam != null)
            {
                measbarVisible = _measBarVisibleParam.Value;
            }
            _measBar = measbarVisible;
            MeasBarVisibility(measbarVisible, false);
        }

        private void OnToggleScreenAnnotVisibility()
        {
            var visible = true;
            if (_screenAnnotsVisibleParam != null)
            {
                visible = _screenAnnotsVisibleParam.Value;
            }
            _screenAnnotations = visible;
            ScreenAnnotVisibility(visible, false);
        }


        /// <summary>
        /// Frequency annotations change no visibility here; the parameter is only enabled or
        /// disabled to follow the master switch.
        /// </summary>
        private void OnToggleFreqAnnotVisibility()
        {
            // Grab the dispatcher and use it to change the screen so the change happens in the UI thread.
            Action updateDisplay = () =>
            {
                if (_freqAnnotsVisibleParam != null)
                    _freqAnnotsVisibleParam.Enabled = _allAnnotations;
            };
            if (Dispatcher.CheckAccess())
            {
                updateDisplay();
            }
            else
            {
                Dispatcher.BeginInvoke(updateDisplay);
            }
        }
        private void OnToggleActiveFunctionVisibility()
        {
            var visible = true;
            if (_activeFuncVisibleParam != null)
            {
                visible = _activeFuncVisibleParam.Value;
            }
            _activeFunction = visible;
            ActiveFunctionVisibility(visible, false);
        }

        private void OnToggleTraceAnnotVisibility()
        {
            // Grab the dispatcher and use it to change the screen so the change happens in the UI thread.
            Action updateDisplay = () =>
            {
                if (_traceAnnotsVisibleParam != null)
                    _traceAnnotsVisibleParam.Enabled = this._allAnnotations;
            };
            if (this.Dispatcher.CheckAccess())
            {
                updateDisplay();
            }
            else
            {
                this.Dispatcher.BeginInvoke(updateDisplay);
            }
        }

        /// <summary>
        /// Reads the master switch and reapplies every category with system true, so each one
        /// restores its cached value. It then updates the enabled state of the frequency and trace
        /// parameters. The read happens inside the action, so a queued run uses the value at the
        /// time it executes.
        /// </summary>
        private void OnToggleSystemVisibility()
        {
            Action updateAction = () =>
            {
                if (_systemAnnotsVisibleParam != null)
                {
                    _allAnnotations = _systemAnnotsVisibleParam.Value;
                }
                MeasBarVisibility(_allAnnotations, true);
                ScreenAnnotVisibility(_allAnnotations, true);
                ActiveFunctionVisibility(_allAnnotations, true);
                OnToggleFreqAnnotVisibility();
                OnToggleTraceAnnotVisibility();
            };
            // Grab the dispatcher and use it to change the screen so the change happens in the UI thread.
            if (Dispatcher.CheckAccess())
            {
                updateAction();
            }
            else
            {
                Dispatcher.BeginInvoke(updateAction);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Decides the annotation panel visibility. Master off gives false, master on with system
        /// true gives the cached _measBar, and master on otherwise gives val. So if the user hid
        /// the bar and then turned annotations off and on again, the cached false keeps it hidden.
        /// The parameter is enabled only while the master switch is on.
        /// </summary>
        private void MeasBarVisibility(bool val, bool system)
        {
            Action updateAction = () =>
            {
                bool value = false;
                if (_allAnnotations)
                {
                    if (system)
                    {
                        value = _measBar;
                    }
                    else
                    {
                        value = val;
                    }
                }
                else
                {
                    value = _allAnnotations;
                }

                if (AnnotationPanel != null)
                    AnnotationPanel.Visible.Value = value;
                if (_measBarVisibleParam != null)
                    _measBarVisibleParam.Enabled = _allAnnotations;
            };
            // Grab the dispatcher and use it to change the screen so the change happens in the UI thread.
            if (Dispatcher.CheckAccess())
            {
                updateAction();
            }
            else
            {
                Dispatcher.BeginInvoke(updateAction);
            }
        }

        /// <summary>
        /// Follows the same rule as MeasBarVisibility, applied to the annotations of the currently
        /// selected result set only; UpdateActiveResultView reapplies it after changing the
        /// selection.
        /// </summary>
        private void ScreenAnnotVisibility(bool val, bool system)
        {
            Action updateAction = () =>
            {
                bool value = false;
                if (_allAnnotations)
                {
                    if (system)
                    {
                        value = _screenAnnotations;
                    }
                    else
                    {
                        value = val;
                    }
                }
                else
                {
                    value = _allAnnotations;
                }
                var navservice = ServiceContext.Get<INavigationService>();
                if (navservice != null)
                {
                    var resultset = (ResultSetViewModel)navservice.SelectedResultSet;
                    if (resultset != null)
                    {
                        resultset.AnnotationEnabled.Value = value;
                    }
                }
                if (_screenAnnotsVisibleParam != null)
                    _screenAnnotsVisibleParam.Enabled = _allAnnotations;
            };
            // Grab the dispatcher and use it to change the screen so the change happens in the UI thread.
            if (Dispatcher.CheckAccess())
            {
                updateAction();
            }
            else
            {
                Dispatcher.BeginInvoke(updateAction);
            }
        }

        /// <summary>
        /// Follows the same rule again, for the active function numeric field.
        /// </summary>
        private void ActiveFunctionVisibility(bool val, bool system)
        {
            Action updateAction = () =>
            {
                bool value = false;
                if (_allAnnotations)
                {
                    if (system)
                    {
                        value = _activeFunction;
                    }
                    else
                    {
                        value = val;
                    }
                }
                else
                {
                    value = _allAnnotations;
                }
                if (ShowNumericField != null)
                    ShowNumericField.Value = value;
                if (_activeFuncVisibleParam != null)
                    _activeFuncVisibleParam.Enabled = _allAnnotations;
            };
            // Grab the dispatcher and use it to change the screen so the change happens in the UI thread.
            if (Dispatcher.CheckAccess())
            {
                updateAction();
            }
            else
            {
                Dispatcher.BeginInvoke(updateAction);
            }
        }

        #endregion private methods

        #region window state

        /// <summary>
        /// The state is read on the notifying thread before dispatch, so a queued update uses the
        /// value at notification time. Maximized zooms the selected result set, and any other state
        /// unzooms it.
        /// </summary>
        private void OnToggleWindowState()
        {
            var windowStateParam = Data.SafeGet<IEnumParameter>("WindowState");
            var state = (Agilent.SA.Types.WindowState) windowStateParam.Value;
            Action updateAction = () =>
            {
                var navservice = ServiceContext.Get<INavigationService>();
                if (navservice != null)
                {
                    var resultset = (ResultSetViewModel)navservice.SelectedResultSet;
                    if (resultset != null)
                    {
                        resultset.SetIsZoomed(state == Agilent.SA.Types.WindowState.Maximized);
                    }
                }

            };
            if (Dispatcher.CheckAccess())
            {
                updateAction();
            }
            else
            {
                Dispatcher.BeginInvoke(updateAction);
            }
        }
        #endregion

        #region ValueRefCounts 
        /// <summary>
        /// Conditional on DEBUG, so calls to it are removed from other builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void TraceValueRefCounts(ViewData viewData)
        {
            viewData.ViewDataCollection.ForEach(vwd =>
            {
            });
            viewData.Values.ForEach(val =>
            {
                var refCountDiag = val as IRefCountDiag;
                if (refCountDiag != null)
                {
                }
            });
        }

        /// <summary>
        /// Returns one line per reference-counted value, its name and then its count, walking
        /// nested view data before the values of each level.
        /// </summary>
        public string ValueRefCounts()
        {
            StringBuilder sb = new StringBuilder();
            GetValueRefCounts(ViewData, sb);
            return sb.ToString();
        }

        private void GetValueRefCounts(ViewData viewData, StringBuilder sb)
        {
            viewData.ViewDataCollection.ForEach(vwd =>
            {
                GetValueRefCounts(vwd as ViewData, sb);
            });
            viewData.Values.ForEach(val =>
            {
                var refCountDiag = val as IRefCountDiag;
                if (refCountDiag != null)
                {
                    sb.AppendLine(val.Name + " " + refCountDiag.RefCount);
                }
            });
        }


        #endregion

        #region SelectedWindow support

        /// <summary>
        /// Applies a new selected-window number to the selection. With gated results, the result
        /// with that number is selected; if none has it, the adapter is set back to the current
        /// result's number. Otherwise the window is used as a leaf ordinal, and the result at that
        /// ordinal is selected when it differs from the current one.
        /// </summary>
        protected virtual void OnSelectedWindowChanged()
        {
            var window = _viewAdapter.SelectedWindow;
            var navService = ServiceContext.Get<INavigationService>();
            if (navService != null)
            {
                var resultSet = (ResultSetViewModel)navService.SelectedResultSet;
                if (resultSet != null)
                {
                    var resultVM = (ResultViewModelEx)navService.SelectedResult;
                    if (resultVM != null)
                    {
                        if (resultVM.ResultNumber != -1)
                        {
                            var selectedResult = resultSet.Results.Cast<ResultViewModelEx>().FirstOrDefault(n => n.ResultNumber == window);
                            if (selectedResult != null)
                            {
                                NavigationService.SelectedResult = selectedResult;
                            }
                            else
                            {
                                if  (_viewAdapter.SelectedWindow != resultVM.ResultNumber)
                                    _viewAdapter.SelectedWindow = resultVM.ResultNumber;
                            }
                        }
                        else
                        {
                            var leafNode = resultSet.GetLeafNodes().FirstOrDefault(n => n.Content == (ResultViewModel)NavigationService.SelectedResult);
                            if (leafNode != null && leafNode.Ordinal != window)
                            {
                                var result = resultSet.GetResultByOrdinal(window);
                                if (result != null)
                                {
                                    NavigationService.SelectedResult = result;
                                }

                            }
                        }
                    }
                }
            }

        }

        #endregion SelectedWindow support

        #region User View support
        /// <summary>
        /// Public entry point for reloading user views from the layout file.
        /// </summary>
        public void UpdateUserViewState()
        {
            RecallUserViewState();
        }

        /// <summary>
        /// The view-manager handlers run their work on the UI thread. Dispatcher.Invoke makes the
        /// raising thread wait until the rename, delete, create or select has finished.
        /// </summary>
        void OnUserViewRename(object sender, UserViewEventArgs e)
        {
            Action<string> rename = newName =>
            {
                // The rename applies to whichever result set is selected, not to a set looked up
                // from the event.
                UpdateResultSet((ResultSetViewModelEx)NavigationService.SelectedResultSet, newName);
                UpdateViewNames();
            };
            
            if (Dispatcher.CheckAccess())
                rename(e.Name);
            else
                Dispatcher.Invoke(rename, e.Name);
        }

        private void OnViewSelect(object sender, UserViewEventArgs e)
        {
            if (Dispatcher.CheckAccess())
                DoSelect(e.Name);
            else
                Dispatcher.Invoke(new Action<string>(DoSelect), e.Name);
        }

        /// <summary>
        /// Activates a view found by case-insensitive name; an unknown name does nothing. Writing
        /// the measurement's active view parameter triggers OnActiveViewNameChanged while it is
        /// subscribed. The switch parameter moves to its User member when it has one.
        /// </summary>
        private void DoSelect(string selName)
        {
            IViewInfo viewInfo = Measurement.MeasurementInfo.ViewInfos.Find(item => String.Compare(item.Name, selName, true) == 0);
            if (viewInfo == null)
            {
                return;
            }
            Measurement.MeasurementInfo.ActiveViewInfo = viewInfo;
            IStringParameter activeViewParam = Measurement.DataDictionary[ViewActiveResultName] as IStringParameter;
            if (activeViewParam != null)
            {
                activeViewParam.Value = viewInfo.Name;
            }
            UpdateViewNames();
            UpdateViewSwitchParameter();
        }

        void OnUserViewDelete(object sender, EventArgs e)
        {
            Action delete = () =>
            {
                RemoveResultSet((ResultSetViewModel)NavigationService.SelectedResultSet);
                UpdateViewNames();
            };
            
            if (Dispatcher.CheckAccess())
                delete();
            else
                Dispatcher.Invoke(delete);
        }

        void OnUserViewCreated(object sender, UserViewEventArgs e)
        {
            Action<string> create = name =>
            {
                // The new view is a copy of the currently selected result set.
                CloneResultSet((ResultSetViewModel)NavigationService.SelectedResultSet, name);
                UpdateViewNames();
                UpdateViewSwitchParameter();
            };

            if (Dispatcher.CheckAccess()) 
                create(e.Name);
            else
                Dispatcher.Invoke(create, e.Name);
        }

        /// <summary>
        /// Reads the view name on the calling thread. Off the UI thread the update is queued at
        /// Render priority; without a dispatcher it runs directly.
        /// </summary>
        protected void OnActiveViewNameChanged(object sender, EventArgs e)
        {
            string viewName = _activeViewNameParam.Value;

            if (Dispatcher == null || Dispatcher.CheckAccess())
                UpdateActiveResultView(viewName, Measurement.MeasurementInfo.Name, ((IMeasurement)Measurement).ParentApplication.Name);
            else
                Dispatcher.BeginInvoke(new Action(() =>
                                                     UpdateActiveResultView(viewName, Measurement.MeasurementInfo.Name,
                                                                            (((IMeasurement)Measurement).ParentApplication.Name))), DispatcherPriority.Render);

        }
        /// <summary>
        /// Refreshes the built-in and user view lists and marks the active view in exactly one of
        /// them, clearing the other list's selection. Both lists hold labels, not names.
        /// </summary>
        public virtual void UpdateViewNames()
        {
            if (this.ViewData != null && this.ViewData.Display != null)
            {
                if (this.ViewData.Display.Values != null)
                {
                    LocalEnumValueEx<string> viewnames =
                        (LocalEnumValueEx<string>) this.ViewData.Display.Values["Views"];
                    LocalEnumValueEx<string> userviewnames =
                        (LocalEnumValueEx<string>) this.ViewData.Display.Values["UserViews"];
                    if (viewnames != null && userviewnames != null)
                    {
                        viewnames.Values.UpdateRange(GetViewNames());
                        userviewnames.Values.UpdateRange(GetUserViewNames());
                        if (Measurement.MeasurementInfo.ActiveViewInfo.IsUserGen)
                        {
                            userviewnames.Value = Measurement.MeasurementInfo.ActiveViewInfo.Label;
                            viewnames.Value = null;
                        }
                        else
                        {
                            viewnames.Value = Measurement.MeasurementInfo.ActiveViewInfo.Label;
                            userviewnames.Value = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the view switch enum to its member whose display name is User; if no member has
        /// that display name, the value stays unchanged.
        /// </summary>
        private void UpdateViewSwitchParameter()
        {
            // switch the ViewChanged parameter
            if (ViewSwitchParameter != null && ViewSwitchParameter is IEnumParameter)
            {
                IEnumParameter enumParam = ViewSwitchParameter as IEnumParameter;
                var enumerator = enumParam.Members.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Value as Keysight.SA.Data.EnumMemberInfo;
                    if (item != null && item.DisplayName == "User")
                    {
                        enumParam.Value = item.EnumValue;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the labels of selectable built-in views; GetUserViewNames below lists the
        /// selectable user-generated ones.
        /// </summary>
        public List<string> GetViewNames()
        {
            List<string> viewNameList = new List<string>();
            foreach (var viewInfoEntry in Measurement.MeasurementInfo.ViewInfos)
            {
                if (viewInfoEntry.IsSelectable && !viewInfoEntry.IsUserGen)
                {
                    viewNameList.Add(viewInfoEntry.Label);
                }
            }
            return viewNameList;
        }

        public List<string> GetUserViewNames()
        {
            List<string> viewNameList = new List<string>();
            foreach (var viewInfoEntry in Measurement.MeasurementInfo.ViewInfos)
            {
                if (viewInfoEntry.IsSelectable && viewInfoEntry.IsUserGen)
                {
                    viewNameList.Add(viewInfoEntry.Label);
                }
            }
            return viewNameList;
        }

        /// <summary>
        /// Saves or resets every dirty result set, depending on yesNo, and does nothing if none is
        /// dirty. The sets are copied into an array first because saving clones result sets, which
        /// can add to ResultViews while it would still be enumerated. Off the UI thread a reset is
        /// queued, while a save waits until it completes.
        /// </summary>
        public void SaveOrResetDirtyLayout(bool yesNo)
        {

            bool bUserViewDirty = false;
            foreach (ResultSetViewModelEx resultSet in this.ResultViews.Values)
            {
                if (resultSet.IsDirty.Value)
                    bUserViewDirty = true;
            }

            if (bUserViewDirty)
            {
                Action<bool> saveOrReset = val =>
                {
                    int index = 0;
                    ResultSetViewModelEx[] resultSets = new ResultSetViewModelEx[this.ResultViews.Count];
                    foreach (ResultSetViewModelEx resultSet in this.ResultViews.Values)
                    {
                        resultSets[index] = resultSet;
                        index++;
                    }

                    if (yesNo)
                    {
                        for (index = 0; index < resultSets.Length; index++)
                        {
                            if (resultSets[index].IsDirty.Value)
                            {
                                SaveUserView(true, resultSets[index]);
                            }
                        }
                    }
                    else
                    {
                        for (index = 0; index < resultSets.Length; index++)
                        {
                            if (resultSets[index].IsDirty.Value)
                            {
                                ResetUserView(resultSets[index]);
                            }
                        }
                    }
                };
            
                if (Dispatcher.CheckAccess())
                    saveOrReset(yesNo);
                else if (!yesNo)
                    Dispatcher.BeginInvoke(saveOrReset, yesNo);
                else
                    Dispatcher.Invoke(saveOrReset, yesNo);

            }
        }

        /// <summary>
        /// With autoName, the name is generated from the given set's label and that set is saved
        /// without a dialog; without a set, the current name value and the selected set are used.
        /// Otherwise a keyboard dialog edits the name and saves on OK. Any other close undoes the
        /// counter step that GetUserViewName took.
        /// </summary>
        public void SaveUserView(bool autoName = false, ResultSetViewModelEx rsvm = null)
        {
            if (autoName)
            {
                if (rsvm != null)
                    _userViewName.Value = GetUserViewName(rsvm.ViewInfo.Label);
                if (rsvm == null)
                    SaveView();
                else
                    SaveView(rsvm);
            }
            else
            {
                KeyboardDialogViewModel dialog = null;
                dialog = KeyboardDialogViewModel.OpenCoupled(_userViewName, GetUserViewName(), true,
                    Agilent.SA.Application.ResourceCatalog.SoftpanelResources.UserViewName, ServiceContext,
                    this, "Done", KeyboardDialogViewModel.EnterKeyBehavior.Accept, ValidateName,
                () =>
                {
                    if (dialog != null && dialog.ModalButton == DialogButtons.OK)
                    {
                        SaveView();
                    }
                    else
                    {
                        var viewName = Measurement.MeasurementInfo.ActiveViewInfo.Label;
                        if (_userViewNumber.ContainsKey(viewName) && _userViewNumber[viewName] != 0)
                        {
                            _userViewNumber[viewName]--;
                        }
                    }
                }, true);
            }
        }

        /// <summary>
        /// Resets the layout of a dirty result set; derived types can override it.
        /// </summary>
        protected virtual void ResetUserView(ResultSetViewModelEx rsvm)
        {
            rsvm.ResetLayout(false);
        }

        /// <summary>
        /// Saves a result set as a new user view under _userViewName. It returns without saving if
        /// the keyboard dialog was cancelled or the name matches an existing label. Otherwise it
        /// clones the set, shows a notice that closes after three seconds and refreshes the name
        /// lists. IsClonedForEdit is cleared before either early return.
        /// </summary>
        void SaveView(ResultSetViewModelEx rsvm)
        {
            var viewInfo = rsvm.ViewInfo;
            viewInfo.IsClonedForEdit = false;

            if (KeyboardDialogViewModel.Instance != null && KeyboardDialogViewModel.Instance.ModalButton == DialogButtons.Cancel )
            {
                return;
            }
            // check the user view name whether it has been used or not.
            if (CheckUserViewName())
            {
                return;
            }

            CloneResultSet(rsvm, _userViewName.ValueAsString);
            XMessageBox messageBox = new XMessageBox()
            {
                Buttons = DialogButtons.OK,
                Icon = MessageBoxIcon.Information,
                Placement = Placement.Center,
                SecondsUntilAutoClose = 3,
                Message = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.UserViewSavedAs + " " + _userViewName.ValueAsString,
           };
            DialogService.Show(messageBox, null, null, true);
            UpdateViewNames();
        }

        public virtual void SaveView()
        {
            var resultset = (ResultSetViewModelEx)NavigationService.SelectedResultSet;            
            SaveView(resultset);
        }

        /// <summary>
        /// Uses the same dialog flow as SaveUserView, but OK renames the selected view instead of
        /// copying it.
        /// </summary>
        public void RenameUserView()
        {
            KeyboardDialogViewModel dialog = null;
            dialog = KeyboardDialogViewModel.OpenCoupled(_userViewName, GetUserViewName(), true, Agilent.SA.Application.ResourceCatalog.SoftpanelResources.UserViewName, ServiceContext,
                this, "Done", KeyboardDialogViewModel.EnterKeyBehavior.Accept, ValidateName,
            () =>
            {
                if (dialog != null && dialog.ModalButton == DialogButtons.OK)
                {                      
                    RenameView();
                }
                else
                {
                    var viewName = Measurement.MeasurementInfo.ActiveViewInfo.Label;
                    if (_userViewNumber.ContainsKey(viewName) && _userViewNumber[viewName] != 0)
                    {
                        _userViewNumber[viewName]--;
                    }
                }
            }, true);
        }

        /// <summary>
        /// Rejects only an empty name, returning the message text; returning null accepts the name.
        /// </summary>
        string ValidateName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Agilent.SA.Application.MessageResource.MsgUserViewNameCannotbeEmpty;
            }
            return null;
        }

        /// <summary>
        /// Clears the dirty flag and rewrites the selected view under its own name, which also
        /// rewrites the layout file.
        /// </summary>
        public void ReSaveUserView()
        {
            var resultset = (ResultSetViewModelEx)NavigationService.SelectedResultSet;
            resultset.IsDirty.Value = false;            
            UpdateResultSet(resultset, resultset.Name.Value);
            UpdateViewNames();
        }

        /// <summary>
        /// Applies the dialog's name to the selected view unless the dialog was cancelled or the
        /// name is already taken.
        /// </summary>
        public void RenameView()
        {
            if (KeyboardDialogViewModel.Instance != null && KeyboardDialogViewModel.Instance.ModalButton == DialogButtons.Cancel)
            {
                return;
            }

            // check the user view name whether it has been used or not.
            if (CheckUserViewName())
            {
                return;
            }

            UpdateResultSet((ResultSetViewModelEx)NavigationService.SelectedResultSet, _userViewName.ValueAsString);
            UpdateViewNames();
        }

        // get a unique name
        private string GetUserViewName(string initialName)
        {
            // Strips digits, asterisks and spaces from both ends of the label and appends the
            // label's next counter value. It then raises the number until no view label, with
            // asterisks ignored, matches. For Spectrum the first call gives Spectrum 1, or
            // Spectrum 2 if Spectrum 1 exists, and the counter keeps the last number used. A label
            // View 2 gives View 1 when no view has that label, because the trailing digit is
            // stripped.
            var userviewNumber = 1;
            if (_userViewNumber.ContainsKey(initialName))
            {
                _userViewNumber[initialName]++;
                userviewNumber = _userViewNumber[initialName];
            }
            else
            {
                _userViewNumber.Add(initialName, userviewNumber);
            }
            char[] charsToTrim = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '*', ' ' };
            string name = initialName.Trim(charsToTrim).TrimEnd();
            name = name + " " + userviewNumber;
            bool found = false;
            while (true)
            {
                var views = Measurement.MeasurementInfo.ViewInfos;
                foreach (IViewInfo viewInfo in views)
                {
                    var viewInfoName = viewInfo.Label.Trim(new char[] {'*'}).TrimEnd();
                    if (viewInfoName == name)
                    {
                        found = true;
                    }
                }
                if (!found)
                { break; }
                found = false;
                name = name.Trim(charsToTrim).TrimEnd();
                ++userviewNumber;
                _userViewNumber[initialName] = userviewNumber;
                name = name + " "+ userviewNumber;
            }
            return name;
        }

        /// <summary>
        /// Uses the active view's label as the base name.
        /// </summary>
        private string GetUserViewName()
        {
           return GetUserViewName(Measurement.MeasurementInfo.ActiveViewInfo.Label);         
        }

        /// <summary>
        /// Returns true when any view label equals the entered name exactly, and shows a modal
        /// notice for each such view.
        /// </summary>
        private bool CheckUserViewName()
        {
            bool found = false;
            foreach (IViewInfo viewInfo in Measurement.MeasurementInfo.ViewInfos)
            {
                if (viewInfo.Label == _userViewName.ValueAsString)
                {
                    XMessageBox messageBox = new XMessageBox()
                    {
                        Buttons = DialogButtons.OK,
                        Icon = MessageBoxIcon.Information,
                        Placement = Placement.Center,
                        TakeFocus = true,
                        IsModal = true,
                        Message = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.UserViewNamesUnique,
                    };
                    DialogService.Show(messageBox, null, null, true);
                    found = true;
                }
            }
            return found;
        }

        #endregion

        #region Ampcor group break functions

        /// <summary>
        /// Asks whether to resume after an ampcor group break; true means resume.
        /// </summary>
        protected virtual bool PromptAmpcorGroupBreakMsg()
        {
            return AmpcorGroupUtil.PromptBreakMessage(Measurement.DataDictionary,
              Agilent.SA.Application.ResourceCatalog.SoftpanelResources.ResumeSweep, Agilent.SA.Application.ResourceCatalog.SoftpanelResources.TurnOffBreak);
        }

        /// <summary>
        /// Acts only when the break parameter turns true. Accepting resumes a pausing measurement,
        /// or else aborts and restarts it. Declining clears the break state, then aborts a pausing
        /// measurement, or else aborts and restarts it.
        /// </summary>
        protected virtual void OnIsAmpcorGroupBreakChanged()
        {
            System.Action updateAction = () =>
            {
                var ampcorGroupBreakStateParam = Measurement.DataDictionary.SafeGet<IBooleanParameter>("AmpcorGroupBreakState");

                if (_ampcorGroupBreakParam.Value)
                {
                    if (PromptAmpcorGroupBreakMsg())
                    {
                        if (((IMeasurement)Measurement).IsPausing.Value)
                        {
                            ((IMeasurement)Measurement).Resume();
                        }
                        else
                        {
                            ((IMeasurement)Measurement).AbortAndRestart();
                        }
                    }
                    else
                    {
                        ampcorGroupBreakStateParam.Value = false; // backtrack
                        if (((IMeasurement)Measurement).IsPausing.Value)
                        {
                            ((IMeasurement)Measurement).Abort();
                        }
                        else
                        {
                            ((IMeasurement)Measurement).AbortAndRestart();
                        }
                    }
                }
            };

            // Grab the dispatcher and use it to change the screen so the change happens in the UI thread.
            if (Dispatcher.CheckAccess())
            {
                updateAction();
            }
            else
            {
                Dispatcher.BeginInvoke(updateAction);
            }

        }


        #endregion Ampcor group break functions
    }
}
