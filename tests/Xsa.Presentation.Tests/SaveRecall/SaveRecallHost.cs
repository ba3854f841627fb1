/*
 * Builds the environment that each save/recall test runs in, and offers helpers that act on dialog
 * pages the way a user does. The constructor registers settings, the application container, the
 * state manager and the save/recall service in the static InstrumentServiceProvider and in a
 * ServiceContext. It also puts the parameters the pages read into the instrument's system data and
 * measurement data. Tests open pages with Open or OpenRecall, press a button with Browse, set
 * values with Choose, and then commit the file browser they get back.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.SaveRecall;
using Xsa.Presentation.Tests.Support;

namespace Xsa.Presentation.Tests.SaveRecall
{
    /// <summary>
    /// The host's part for the save/recall tests, on the stand-in instrument: a settings service whose user folder is a
    /// fresh temporary folder, the application "SA" over the measurement dictionary, a state manager with a data
    /// serializer per kind of data, the system parameters the service and the pages read, the real
    /// SaveRecallServiceWpf registered as ISaveRecallService, and the measurement's view data and dialog services
    /// that the save and recall dialogs are opened with.
    /// </summary>
    public sealed class SaveRecallHost : IDisposable
    {
        public SaveRecallHost()
        {
            Instrument = new StandInInstrument();
            // A new GUID per host gives every test its own folder; the path is only named here,
            // and Dispose deletes the folder if anything created it.
            UserDirectory = Path.Combine(Path.GetTempPath(), "xsa-saverecall-" + Guid.NewGuid().ToString("N"));
            Settings = new SystemSettingsService();
            Settings.SetSetting(SaveRecallServiceBase.UserDirectorySettingName, UserDirectory);
            // The settings go to the static provider and to Context alike; Context is what the
            // service, the view data and every page are built with.
            InstrumentServiceProvider.Register<ISystemSettingsService>(Settings);
            Context = new ServiceContext();
            Context.Add<ISystemSettingsService>(Settings);

            Application = new InstrumentApplication("SA", "Spectrum Analyzer", Instrument.Data);
            // SA is the current application, so the file browser test sees its short name and its
            // folder as the only system path.
            Applications = new ApplicationContainer { CurrentApplication = Application };
            Applications.Add(Application);
            InstrumentServiceProvider.Register<IApplicationContainer>(Applications);
            States = new StateManager();
            InstrumentServiceProvider.Register<IStateManager>(States);

            Shortcuts = SystemParameter(new StringParameter("SaveRecallShortcuts", string.Empty));
            TraceSave = SystemParameter(new EnumParameter<TraceWAll>("TraceSave"));
            TraceRecall = SystemParameter(new EnumParameter<TraceWOAll>("TraceRecall"));

            Instrument.SystemData["PlatformDatabase"] = new Hashtable { { "EMCSupportAvail", false } };
            AmpcorAllowed = SystemParameter(new BooleanParameter("AmpcorLLAllowed", true));
            MpaAllowed = SystemParameter(new BooleanParameter("MPAdapterAmpcorLLAllowed", true));
            MpaReady = SystemParameter(new BooleanParameter("Multiport Adapter Ready", true));
            // Slots run 1 to 9 for amplitude corrections and 1 to 16 for each multiport selection;
            // the correction test uses 3, 5 and 12 within these ranges.
            AmpcorSelected = SystemParameter(new IntParameter("AmpcorSelected", 1) { MinValue = 1, MaxValue = 9 });
            MpaSaveSelection = SystemParameter(new IntParameter("MPAdapterAmpcorSaveSelection", 1) { MinValue = 1, MaxValue = 16 });
            MpaRecallSelection = SystemParameter(new IntParameter("MPAdapterAmpcorRecallSelection", 1) { MinValue = 1, MaxValue = 16 });
            StateRegisterNames = RegisterNames("StateRegisterNames");
            TraceRegisterNames = RegisterNames("TraceRegisterNames");

            CenterFrequency = Instrument.Add("Center Freq", new NumericParameter("Center Freq", 1e9, "Hz"));
            // SelectedTrace and SelectedLimit run from 1 to 6, matching NUM_TRACES and the six
            // limits of the recall dialog.
            SelectedTrace = Instrument.Add("SelectedTrace", new IntParameter("SelectedTrace", 1) { MinValue = 1, MaxValue = 6 });
            Instrument.Add("NUM_TRACES", new IntParameter("NUM_TRACES", 6));
            SelectedLimit = Instrument.Add("SelectedLimit", new IntParameter("SelectedLimit", 1) { MinValue = 1, MaxValue = 6 });
            LowerMask = Instrument.Add("LowerMask", new BooleanParameter("LowerMask", true));
            // DialogService records the dialogs it shows; the screen configuration test reads its
            // one message.
            Dialogs = new DialogService();
            Context.Add<IDialogService>(Dialogs);
            ViewData = new ViewData(new Measurement(Instrument.Data, new MeasurementInfo("Swept SA")), ValuesInfo.Empty, Context);

            // The service is created before the serializers because each serializer's folder comes
            // from Service.GetDataDefaultDirectory.
            Service = new SaveRecallServiceWpf(Context);
            InstrumentServiceProvider.Register<ISaveRecallService>(Service);
            // One serializer per container type; the prefix begins the suggested file name, as
            // MeasR gives MeasR_ in the browser test.
            AddSerializer(DataContainerType.Trace, "Trace");
            AddSerializer(DataContainerType.MeasResults, "MeasR");
            AddSerializer(DataContainerType.LimitLines, "Limit");
            AddSerializer(DataContainerType.Mask, "Mask");
            AddSerializer(DataContainerType.AmplitudeCorrection, "Ampcor");
            AddSerializer(DataContainerType.MpaCorrection, "MpaAmpcor");
            AddSerializer(DataContainerType.CorrectionSentinel, "AmpcorGroup");
        }

        public StandInInstrument Instrument { get; private set; }
        public string UserDirectory { get; private set; }
        public SystemSettingsService Settings { get; private set; }
        public ServiceContext Context { get; private set; }
        public InstrumentApplication Application { get; private set; }
        public ApplicationContainer Applications { get; private set; }
        public StateManager States { get; private set; }
        public StringParameter Shortcuts { get; private set; }
        public EnumParameter<TraceWAll> TraceSave { get; private set; }
        public EnumParameter<TraceWOAll> TraceRecall { get; private set; }
        public SaveRecallServiceWpf Service { get; private set; }
        public BooleanParameter AmpcorAllowed { get; private set; }
        public BooleanParameter MpaAllowed { get; private set; }
        public BooleanParameter MpaReady { get; private set; }
        public IntParameter AmpcorSelected { get; private set; }
        public IntParameter MpaSaveSelection { get; private set; }
        public IntParameter MpaRecallSelection { get; private set; }
        public StringParameterArray StateRegisterNames { get; private set; }
        public StringParameterArray TraceRegisterNames { get; private set; }
        public NumericParameter CenterFrequency { get; private set; }
        public IntParameter SelectedTrace { get; private set; }
        public IntParameter SelectedLimit { get; private set; }
        public BooleanParameter LowerMask { get; private set; }
        public DialogService Dialogs { get; private set; }
        public ViewData ViewData { get; private set; }

        /// <summary>Opens a dialog holding the page that create makes (for the save pages, whose dialog needs WPF).</summary>
        public T Open<T>(Func<DialogViewModel, T> create) where T : DialogPageViewModel
        {
            // The page is built with the dialog as its parent, then added as its child, and the
            // dialog is activated, so the page is live when it is returned.
            var dialog = new DialogViewModel(ViewData, null, new Locator("Save"), Context);
            var page = create(dialog);
            dialog.AddChild(page);
            dialog.Activate();
            return page;
        }

        /// <summary>Makes a page whose class the project keeps internal (created by its dialog).</summary>
        public T Internal<T>(string typeName, params object[] args)
        {
            // GetType with true throws if the name is not found in the assembly that holds
            // SaveViewModel, and args must match a public constructor of that type.
            return (T)Activator.CreateInstance(typeof(SaveViewModel).Assembly.GetType(typeName, true), args);
        }

        /// <summary>Opens a measurement's recall dialog and returns its (first, or first such) page of type T.</summary>
        public T OpenRecall<T>(Func<T, bool> which = null) where T : class
        {
            var dialog = new MeasurementRecallViewModel(ViewData, null, new Locator("Recall"), Context);
            dialog.Activate();
            // which defaults to accepting every page; First throws InvalidOperationException when
            // no child of type T passes.
            return dialog.ChildViewModels.OfType<T>().First(which ?? (page => true));
        }

        /// <summary>Presses the page's button and returns the file browser the dialog then shows.</summary>
        public static FileBrowserViewModel Browse(ViewModelBase page, string actionName)
        {
            ((LocalActionValue)page.Values[actionName]).Invoke();
            // Pressing the action should switch the dialog to a file browser; any other type of
            // current page makes this cast throw.
            return (FileBrowserViewModel)page.GetAncestor<DialogViewModel>().CurrentPage;
        }

        /// <summary>Sets a value of a page as its view does.</summary>
        public static void Choose(ViewModelBase page, string valueName, object value)
        {
            // Attach runs before the value is set, the order in which a view binds a value and
            // then edits it.
            var viewValue = page.Values[valueName];
            ((IViewValueLifecycleNotifications)viewValue).Attach();
            viewValue.Value = value;
        }

        private StringParameterArray RegisterNames(string key)
        {
            // Keys run from key1 to key16, each starting empty, and the whole array is stored in
            // system data under key itself.
            var names = new StringParameterArray(key, Enumerable.Range(1, 16).Select(i => (IStringParameter)new StringParameter(key + i, string.Empty)));
            Instrument.SystemData[key] = names;
            return names;
        }

        public DataSerializer Serializer(DataContainerType containerType)
        {
            // The cast to the concrete DataSerializer lets tests use SetValues, GetValues,
            // FolderDirectory and LastFilePath.
            return (DataSerializer)States.FindDataSerializer(containerType);
        }

        /// <summary>Puts a parameter into the system dictionary under its key and returns it.</summary>
        public T SystemParameter<T>(T parameter) where T : IParameter
        {
            Instrument.SystemData[parameter.Key] = parameter;
            return parameter;
        }

        private void AddSerializer(DataContainerType containerType, string prefix)
        {
            // Its folder is the service's default for this container type, the FolderDirectory
            // from which the tests build their file paths.
            States.Add(new DataSerializer(containerType, prefix, Service.GetDataDefaultDirectory(containerType, null)));
        }

        /// <summary>Gives the instrument an internal source with a frequency setting, and returns that setting.</summary>
        public NumericParameter AddInternalSource()
        {
            var frequency = new NumericParameter("Source Freq", 1e9, "Hz");
            // The controller is built over a dictionary that holds only this parameter; the
            // waveform tests set and check the source frequency through the returned instance.
            InstrumentServiceProvider.Register<IInternalSourceCtrl>(new InternalSourceCtrl(new DataDictionary { frequency }));
            return frequency;
        }

        public void Dispose()
        {
            InstrumentServiceProvider.Unregister<IInternalSourceCtrl>();
            Service.Dispose();
            // The folder is deleted recursively, and the Exists check covers hosts whose tests
            // wrote nothing.
            if (Directory.Exists(UserDirectory))
                Directory.Delete(UserDirectory, true);
        }
    }
}
