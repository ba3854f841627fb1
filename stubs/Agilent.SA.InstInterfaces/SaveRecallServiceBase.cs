// Stand-in for the framework's save/recall service. It writes and reads real files:
// - a state file holds the current measurement's parameter values ("[State]", key=value lines, a number in full,
//   invariant); a trace save (".trace") adds the trace data chosen by the system parameter "TraceSave" ("[Trace n]", CSV rows);
// - a register is such a file, "Register<n>.state" or ".trace", in the register folder;
// - exported data is the values of the kind's data serializer as CSV;
// - a screen configuration holds the state of every application ("[Screen <scpi name>]");
// - a sequence holds the internal source's settings and/or the analyzer's state.
// The folders lie under the user folder named by the setting "SaveRecallUserDirectory" (default: the user's documents).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Agilent.SA.Application;
using Agilent.SA.Serialize;
using Keysight.Ccl.Api;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Agilent.SA.InstInterfaces
{
    public abstract class SaveRecallServiceBase : ISaveRecallService, IDisposable
    {
        public const string UserDirectorySettingName = "SaveRecallUserDirectory";
        private const int TraceCount = 6;

        protected IMessageService _messageService;
        protected IApplicationContainer _iac;
        protected IStateManager _ism;
        private readonly Dictionary<string, string> _lastDirectories = new Dictionary<string, string>();

        protected SaveRecallServiceBase(ISavePresentation savePresentation, IRecallPresentation recallPresentation)
        {
            _messageService = InstrumentServiceProvider.GetService<IMessageService>();
            _iac = InstrumentServiceProvider.GetService<IApplicationContainer>();
            _ism = InstrumentServiceProvider.GetService<IStateManager>();
        }

        #region Folders

        protected string UserDirectory
        {
            get
            {
                var settings = InstrumentServiceProvider.GetService<ISystemSettingsService>();
                var folder = settings != null ? settings.GetSetting<string>(UserDirectorySettingName, null) : null;
                return !string.IsNullOrEmpty(folder) ? folder
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "XSA");
            }
        }

        protected string ModeDirectory
        {
            get { return AppDirectory(null); }
        }

        protected string StateDefaultDirectory
        {
            get { return GetStateDefaultDirectory(null); }
        }

        protected string ScreenDefaultDirectory
        {
            get { return GetScreenDefaultDirectory(null); }
        }

        protected string SequenceDefaultDirectory
        {
            get { return GetSequenceDefaultDirectory(null); }
        }

        protected string RegisterDirectory
        {
            get { return Path.Combine(UserDirectory, "registers"); }
        }

        public string ScreenConfigDefaultDirectory
        {
            get { return Path.Combine(UserDirectory, "screenconfig"); }
        }

        public string GetStateDefaultDirectory(IApplicationInfo appInfo)
        {
            return Path.Combine(AppDirectory(appInfo), "state");
        }

        public string GetScreenDefaultDirectory(IApplicationInfo appInfo)
        {
            return Path.Combine(AppDirectory(appInfo), "screen");
        }

        /// <summary>The folder of a kind of data: the corrections of every kind share one.</summary>
        public string GetDataDefaultDirectory(DataContainerType containerType, IApplicationInfo appInfo)
        {
            switch (containerType)
            {
                case DataContainerType.AmplitudeCorrection:
                case DataContainerType.MpaCorrection:
                case DataContainerType.NoiseCorrection:
                case DataContainerType.CorrectionSentinel:
                    return Path.Combine(AppDirectory(appInfo), "data", "corrections");
                default:
                    return Path.Combine(AppDirectory(appInfo), "data", containerType.ToString());
            }
        }

        public string GetSequenceDefaultDirectory(IApplicationInfo appInfo)
        {
            return Path.Combine(AppDirectory(appInfo), "sequence");
        }

        private string AppDirectory(IApplicationInfo appInfo)
        {
            appInfo = appInfo ?? (_iac != null ? _iac.CurrentApplicationInfo : null);
            return Path.Combine(UserDirectory, appInfo != null ? appInfo.ScpiName : "SA");
        }

        /// <summary>The folder of the last file of a kind becomes the current folder of that kind.</summary>
        protected void ResetCurrentDirectory(string file, string defaultDirectory)
        {
            lock (_lastDirectories)
                _lastDirectories[defaultDirectory] = Path.GetDirectoryName(Path.GetFullPath(file));
        }

        private string CurrentDirectory(string defaultDirectory)
        {
            string directory;
            lock (_lastDirectories)
                return _lastDirectories.TryGetValue(defaultDirectory, out directory) ? directory : defaultDirectory;
        }

        protected void GetLastStateInfo(out string prefix, out string directory, out int index)
        {
            GetLastInfo("State", StateDefaultDirectory, out prefix, out directory, out index);
        }

        protected void GetLastScreenInfo(out string prefix, out string directory, out int index)
        {
            GetLastInfo("Screen", ScreenDefaultDirectory, out prefix, out directory, out index);
        }

        protected void GetLastScreenPlusStateInfo(out string prefix, out string directory, out int index)
        {
            GetLastInfo("ScreenConfig", ScreenConfigDefaultDirectory, out prefix, out directory, out index);
        }

        protected void GetLastSequenceInfo(out string prefix, out string directory, out int index)
        {
            GetLastInfo("Sequence", SequenceDefaultDirectory, out prefix, out directory, out index);
        }

        private void GetLastInfo(string filePrefix, string defaultDirectory, out string prefix, out string directory, out int index)
        {
            prefix = filePrefix;
            directory = CurrentDirectory(defaultDirectory);
            index = DataSerializer.NextFileIndex(directory, filePrefix);
        }

        protected string LastScreenConfigPath { get; set; }

        #endregion

        #region States and registers

        protected bool DoSaveStateWithIacUpdate(string directory, ref string file, bool state)
        {
            var app = CurrentApplication;
            if (!SaveFile(directory, ref file, state ? ".state" : ".trace", writer => WriteState(writer, app, !state)))
                return false;
            app.LastStatePath = file;
            return true;
        }

        protected bool DoRecallStateFromFile(string file, bool state)
        {
            return RecallFile(file, reader => ReadState(reader, state));
        }

        /// <summary>Recalls the parameter values of a state file kept by a measurement (a preset mask, an EVM setup).</summary>
        protected bool DoRecallCustomStateFile(string fullPath)
        {
            return DoRecallStateFromFile(fullPath, true);
        }

        public DateTime GetRegisterSavedDateTime(int register, string suffix)
        {
            var path = Path.Combine(RegisterDirectory, RegisterFile(register, suffix));
            return File.Exists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
        }

        public bool SaveStateToRegister(int register, string suffix)
        {
            var file = RegisterFile(register, suffix);
            var app = CurrentApplication;
            if (!SaveFile(RegisterDirectory, ref file, suffix, writer => WriteState(writer, app, suffix == ".trace")))
                return false;
            if (_ism != null)
                _ism.OnRegisterSaved(register, suffix);
            return true;
        }

        public bool RecallStateFromRegister(int register, string suffix)
        {
            return RecallFile(Path.Combine(RegisterDirectory, RegisterFile(register, suffix)), reader => ReadState(reader, suffix != ".trace"));
        }

        private static string RegisterFile(int register, string suffix)
        {
            return "Register" + register + suffix;
        }

        private IApplication CurrentApplication
        {
            get { return _iac != null ? _iac.CurrentApplication as IApplication : null; }
        }

        private void WriteState(TextWriter writer, IApplication app, bool withTraces)
        {
            WriteParameters(writer, "State", app.CurrentMeasurementData);
            var traces = withTraces ? Serializer(DataContainerType.Trace) as DataSerializer : null;
            if (traces == null)
                return;
            var chosen = TraceWAllToTraceIndex(SystemValue("TraceSave", TraceWAll.All), false);
            foreach (var index in traces.Indexes.Where(i => chosen < 1 || i == chosen))
            {
                writer.WriteLine("[Trace {0}]", index);
                traces.Write(writer, index);
                writer.WriteLine();
            }
        }

        /// <summary>Restores the parameter values (if state) and the traces, each into its own trace or all into the
        /// trace chosen by the system parameter "TraceRecall".</summary>
        private void ReadState(TextReader reader, bool state)
        {
            var data = CurrentApplication.CurrentMeasurementData;
            var target = TraceWOAllToTraceIndex(SystemValue("TraceRecall", TraceWOAll.Traces_Only), false);
            ReadSections(reader, (section, lines) =>
            {
                if (section == "State" && state)
                    ReadParameters(lines, data);
                else if (section.StartsWith("Trace "))
                    Serializer(DataContainerType.Trace).Read(lines, target > 0 ? target : int.Parse(section.Substring(6)));
            });
        }

        private static T SystemValue<T>(string key, T defaultValue)
        {
            var systemData = InstrumentServiceProvider.GetService<ISystemDataService>();
            var param = systemData != null ? systemData[key] as IParameter : null;
            return param != null && param.Value is T ? (T)param.Value : defaultValue;
        }

        private static void WriteParameters(TextWriter writer, string section, IDataDictionary data)
        {
            writer.WriteLine("[{0}]", section);
            foreach (var key in data.Keys)
            {
                var param = data.SafeGet<IParameter>(key);
                if (param != null && (param.SaveRecallType & SaveRecallType.State) != 0)
                    writer.WriteLine("{0}={1}", key, param is INumericParameter
                        ? Convert.ToDouble(param.Value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture)
                        : param.FormattedValue);
            }
            writer.WriteLine();
        }

        private static void ReadParameters(TextReader reader, IDataDictionary data)
        {
            string line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
            {
                var split = line.IndexOf('=');
                var param = data.SafeGet<IParameter>(line.Substring(0, split));
                var text = line.Substring(split + 1);
                if (param is INumericParameter)
                    param.Value = double.Parse(text, CultureInfo.InvariantCulture);
                else if (param != null)
                    param.FormattedValue = text;
            }
        }

        private static void ReadSections(TextReader reader, Action<string, TextReader> readSection)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                    readSection(line.Substring(1, line.Length - 2), reader);
            }
        }

        #endregion

        #region Screen configuration and sequences

        protected bool DoSaveScreenConfigToFile(ref string file)
        {
            return SaveFile(ScreenConfigDefaultDirectory, ref file, ".screen", writer =>
            {
                foreach (var app in _iac.Catalog.Values.OfType<IApplicationInfo>())
                {
                    var data = app is IApplication ? ((IApplication)app).CurrentMeasurementData : null;
                    if (data != null)
                        WriteParameters(writer, "Screen " + app.ScpiName, data);
                }
            });
        }

        protected bool DoRecallScreenConfigFromFile(string file)
        {
            return RecallFile(file, reader => ReadSections(reader, (section, lines) =>
            {
                var app = _iac.Catalog.Values.OfType<IApplicationInfo>().FirstOrDefault(a => "Screen " + a.ScpiName == section) as IApplication;
                if (app != null)
                    ReadParameters(lines, app.CurrentMeasurementData);
            }));
        }

        protected bool DoExportSequenceToFile(string file, bool hasSource, bool hasAnalyzer)
        {
            var source = InstrumentServiceProvider.GetService<IInternalSourceCtrl>();
            var app = CurrentApplication;
            return SaveFile(SequenceDefaultDirectory, ref file, ".seq", writer =>
            {
                if (hasSource)
                    WriteParameters(writer, "Source", source.Data);
                if (hasAnalyzer)
                    WriteParameters(writer, "Analyzer", app.CurrentMeasurementData);
            });
        }

        protected bool DoImportSequenceFromFile(string file, bool hasSource, bool hasAnalyzer)
        {
            var source = InstrumentServiceProvider.GetService<IInternalSourceCtrl>();
            var app = CurrentApplication;
            return RecallFile(file, reader => ReadSections(reader, (section, lines) =>
            {
                if (section == "Source" && hasSource)
                    ReadParameters(lines, source.Data);
                else if (section == "Analyzer" && hasAnalyzer)
                    ReadParameters(lines, app.CurrentMeasurementData);
            }));
        }

        #endregion

        #region Data

        protected bool DoExportDataToFile(ref string file, DataContainerType containerType, int index, bool autoFileName)
        {
            var serializer = Serializer(containerType);
            if (serializer == null)
                return PostError(string.Format("{0} data cannot be saved", containerType));
            if (autoFileName)
                file = string.Format("{0}_{1:000}", serializer.FilePrefix, serializer.AutoFileNumber);
            return SaveFile(serializer.AutoFileDirectory, ref file, ".csv", writer => serializer.Write(writer, index));
        }

        protected bool DoImportDataFromFile(string file, DataContainerType containerType, int index)
        {
            var serializer = Serializer(containerType);
            if (serializer == null)
                return PostError(string.Format("{0} data cannot be recalled", containerType));
            return RecallFile(file, reader => serializer.Read(reader, index));
        }

        private IDataSerializer Serializer(DataContainerType containerType)
        {
            var container = _ism as IDataSerializerContainer;
            return container != null ? container.FindDataSerializer(containerType) : null;
        }

        #endregion

        #region Files

        /// <summary>Writes the file (a relative name lies in the folder; a name without extension gets the default
        /// one); file becomes the full path. A failure is posted as a mass storage error and nothing is written.</summary>
        private bool SaveFile(string directory, ref string file, string defaultExtension, Action<TextWriter> write)
        {
            try
            {
                var path = ResolvePath(directory, file, defaultExtension);
                var text = new StringWriter();
                write(text);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, text.ToString());
                file = path;
                return true;
            }
            catch (Exception ex)
            {
                return PostError(ex.Message);
            }
        }

        /// <summary>Reads the file (a relative name lies in the current folder). A failure is posted as a mass storage error.</summary>
        private bool RecallFile(string file, Action<TextReader> read)
        {
            try
            {
                using (var reader = new StreamReader(file))
                    read(reader);
                return true;
            }
            catch (Exception ex)
            {
                return PostError(ex.Message);
            }
        }

        private static string ResolvePath(string directory, string file, string defaultExtension)
        {
            var path = Path.Combine(directory, file);
            if (string.IsNullOrEmpty(Path.GetExtension(path)))
                path += defaultExtension;
            return Path.GetFullPath(path);
        }

        private bool PostError(string message)
        {
            if (_messageService != null)
                _messageService.PostErrorMsg(ScpiStatusNumber.MassStorageError, message);
            return false;
        }

        protected virtual string[] ValidExtensionsForScreen
        {
            get { return new[] { "png" }; }
        }

        protected void PostInvalidScreenErrorMsg()
        {
            PostError("Invalid screen image file type; use " + string.Join(", ", ValidExtensionsForScreen));
        }

        #endregion

        #region Trace choices

        public static int TraceWAllToTraceIndex(TraceWAll value, bool zeroBased)
        {
            return TraceNumberToIndex(value <= TraceWAll.Trace6 ? (int)value + 1 : 0, zeroBased);
        }

        public static TraceWAll TraceIndexToTraceWAll(int index, bool zeroBased)
        {
            var number = IndexToTraceNumber(index, zeroBased);
            return number > 0 ? (TraceWAll)(number - 1) : TraceWAll.Invalid;
        }

        public static int TraceWOAllToTraceIndex(TraceWOAll value, bool zeroBased)
        {
            return TraceNumberToIndex(value <= TraceWOAll.Trace6 ? (int)value + 1 : 0, zeroBased);
        }

        public static TraceWOAll TraceIndexToTraceWOAll(int index, bool zeroBased)
        {
            var number = IndexToTraceNumber(index, zeroBased);
            return number > 0 ? (TraceWOAll)(number - 1) : TraceWOAll.Invalid;
        }

        /// <summary>Trace n (1 to 6) has index n, or n-1 zero-based; no single trace gives -1.</summary>
        private static int TraceNumberToIndex(int number, bool zeroBased)
        {
            return number == 0 ? -1 : zeroBased ? number - 1 : number;
        }

        private static int IndexToTraceNumber(int index, bool zeroBased)
        {
            var number = zeroBased ? index + 1 : index;
            return number >= 1 && number <= TraceCount ? number : 0;
        }

        #endregion

        #region Entry points with the save/open dialogs

        public abstract bool SaveStateToFile(bool state);
        public abstract bool SaveScreenImageToFile();
        public abstract bool SaveAsScreenImageToFile();
        public abstract bool ExportAsDataToFile(DataContainerType containerType, int index);
        public abstract bool ExportDataToFile(DataContainerType containerType, int index);
        public abstract bool RecallStateFromFile(bool state);
        public abstract bool RecallPresetMaskFile(string foldername);
        public abstract bool RecallEVMSetupFile(string foldername);
        public abstract bool ImportDataFromFile(DataContainerType containerType, int index);
        public abstract bool ImportSequenceFromFile(bool hasSource, bool hasAnalyzer);
        public abstract bool ExportSequenceToFile(bool hasSource, bool hasAnalyzer);

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
