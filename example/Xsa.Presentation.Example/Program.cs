// The start: does the part of the framework application that loads this plug-in. It registers the host's services
// (stand-ins from stubs/ and the project's own SaveRecallServiceWpf), builds a measurement's view data, opens the
// save and recall dialogs' state pages, and commits a save and a recall as the file browser does.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation;
using Xsa.Presentation.SaveRecall;

namespace Xsa.Presentation.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : null;
            if (string.IsNullOrWhiteSpace(folder))
            {
                Console.Error.WriteLine("usage: dotnet run --project example/Xsa.Presentation.Example -- <folder for the state file>");
                return 2;
            }
            folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(folder);

            // The instrument: its system data and one measurement's parameters.
            var system = new DataDictionary
            {
                new BooleanParameter("DisplayEnable", true),
                new StringParameter("SaveRecallShortcuts", string.Empty),
                new BooleanParameter("AmpcorLLAllowed", false),
                new BooleanParameter("MPAdapterAmpcorLLAllowed", false),
                new UiThemeParameter("ScreenImageTheme"),
                new UiThemeParameter("Themes"),
            };
            system["StateRegisterNames"] = RegisterNames("StateRegisterNames");
            system["TraceRegisterNames"] = RegisterNames("TraceRegisterNames");
            system["PlatformDatabase"] = new Hashtable { { "EMCSupportAvail", false } };
            var centerFrequency = new NumericParameter("Center Freq", 1e9, "Hz");
            var data = new DataDictionary { centerFrequency, new NumericParameter("Span", 1e6, "Hz") };

            // The host's services.
            var settings = new SystemSettingsService();
            settings.SetSetting(SaveRecallServiceBase.UserDirectorySettingName, folder);
            var application = new InstrumentApplication("SA", "Spectrum Analyzer", data);
            InstrumentServiceProvider.Register<ISystemDataService>(new SystemDataService(system));
            InstrumentServiceProvider.Register<IUndoRedoManager>(new UndoRedoManager(data));
            InstrumentServiceProvider.Register<IMessageService>(new MessageService());
            InstrumentServiceProvider.Register<ISystemSettingsService>(settings);
            var applications = new ApplicationContainer { CurrentApplication = application };
            applications.Add(application);
            InstrumentServiceProvider.Register<IApplicationContainer>(applications);
            InstrumentServiceProvider.Register<IStateManager>(new StateManager());
            var context = new ServiceContext();
            context.Add<ISystemSettingsService>(settings);
            context.Add<IDialogService>(new DialogService());
            var service = new SaveRecallServiceWpf(context);
            InstrumentServiceProvider.Register<ISaveRecallService>(service);

            var viewData = new MeasurementViewData(new Measurement(data, new MeasurementInfo("Swept SA")), ValuesInfo.Empty, context).GetInitialized();

            // The save dialog: SaveViewModel also builds its screen-image page, whose class needs WPF to load, so
            // this console host opens the dialog's base with the state page that SaveViewModel puts first.
            var save = new SaveBaseViewModel(viewData, null, new Locator("Save"), context);
            var saveState = new SaveStateViewModel(viewData, save, new Locator("Save", "State"), context);
            save.AddChild(saveState);
            save.Activate();
            string file = Path.Combine(folder, "example.state");
            Browse(saveState, "SaveStateSaveToFile").Commit(file);
            Console.WriteLine("saved the state to {0} ({1})", file, File.Exists(file) ? "written" : "not written");

            centerFrequency.Value = 2.5e9;
            Console.WriteLine("Center Freq changed to {0}", centerFrequency.FormattedValue);

            // The recall dialog, as MeasurementViewModelBaseEx.CreateRecallViewModel creates it.
            var recall = new RecallViewModel(viewData, null, new Locator("Recall"), context);
            recall.Activate();
            var recallState = recall.ChildViewModels.OfType<RecallStateViewModel>().First();
            Browse(recallState, "RecallStateRecallFromFile").Commit(file);
            Console.WriteLine("recalled {0}: Center Freq is {1}", application.LastStatePath, centerFrequency.FormattedValue);

            service.Dispose();
            return Equals(centerFrequency.Value, 1e9) ? 0 : 1;
        }

        // Presses the page's "to file" button, as a user does, and returns the file browser the dialog then shows.
        private static FileBrowserViewModel Browse(ViewModelBase page, string actionName)
        {
            ((LocalActionValue)page.Values[actionName]).Invoke();
            return (FileBrowserViewModel)page.GetAncestor<DialogViewModel>().CurrentPage;
        }

        private static StringParameterArray RegisterNames(string key)
        {
            return new StringParameterArray(key, Enumerable.Range(1, 16).Select(i => (IStringParameter)new StringParameter(key + i, string.Empty)));
        }
    }
}
