/*
 * Saves and recalls instrument state, screen images, screen configurations, data containers and
 * sequences for a WPF touchscreen front end, building on SaveRecallServiceBase. The inherited
 * overloads that take no filename are overridden to raise a debug assertion and return false. The
 * overloads that take a filename call the base Do... operations and, only on success, record the
 * last path and reset the current directory. The nested SaveUI and RecallUI objects are handed to
 * the base as its presentation objects; if their dialog methods are still reached, they log a
 * warning and ask the user on the dispatcher thread whether to go on. The service also keeps the
 * SaveRecallShortcuts system data parameter and the UserPaths system setting in step in both
 * directions, using a lock-guarded flag so that an update from one side is not copied back by the
 * other.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Agilent.SA.SystemInternal;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Common.Infrastructure;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{

    public class SaveRecallServiceWpf : SaveRecallServiceBase, ISaveRecallServiceWpf
    {
        /// <summary>
        /// Extensions without a leading dot, exposed through ValidExtensionsForScreen;
        /// SaveScreenImageToFile switches on the dotted, lower-cased forms of the same three.
        /// </summary>
        private static readonly string[] WpfValidScreenExtensions = new string[] { "png", "jpg", "bmp" };

        #region UiBase, WpfSaveUI and WpfRecallUI

        /// <summary>
        /// Shared base of the two presentation objects: it resolves the dispatcher from the service
        /// context and lets callers wait until work already queued on that dispatcher has run.
        /// </summary>
        protected abstract class UiBase
        {
            #region Members

            protected ServiceContext _serviceContext;

            #endregion

            public UiBase(ServiceContext serviceContext)
            {
                _serviceContext = serviceContext;
            }

            /// <summary>
            /// Looked up on every access rather than cached, so the context must hold a Dispatcher
            /// whenever this is read.
            /// </summary>
            protected Dispatcher Dispatcher
            {
                get { return _serviceContext.Get<Dispatcher>(); }
            }

            /// <summary>
            /// Returns true at once on the dispatcher thread, because queuing and then waiting
            /// there would wait on itself. Otherwise it queues a no-op behind the work already
            /// queued at the same or higher priority and waits up to timeout milliseconds.
            /// Completed and Aborted both count as done; a still-pending operation, or any
            /// exception, yields false.
            /// </summary>
            public bool WaitForPriorUiActions(int timeout)
            {
                if (Dispatcher.CheckAccess()) return true;
                try
                {
                    // The current time is passed as the argument so that DummyAction can measure
                    // how long the operation sat in the queue.
                    var op = Dispatcher.BeginInvoke(new Action<DateTime>(DummyAction), DateTime.Now);
                    // timeout is taken as milliseconds; for example, 500 gives a TimeSpan of half
                    // a second.
                    var timespan = new TimeSpan(0, 0, 0, 0, timeout);
                    var status = op.Wait(timespan);
                    return status == DispatcherOperationStatus.Completed ||
                        status == DispatcherOperationStatus.Aborted;
                }
                catch (Exception ex)
                {
                    // Failures are traced only when a diagnostics service is registered and its
                    // warning switch is on; either way the wait reports false.
                    var data = InstrumentServiceProvider.GetService<IDiagRuntimeData>();
                    if ((data != null) && (data.DebugSwitch.TraceWarning))
                    {
                        const DiagRuntimeCategory moduleType = DiagRuntimeCategory.UI;
                        var functionName = GetType().Name + "WaitForPriorUiActions()";
                        var msg = String.Format("{0}: {1}", ex.GetType().Name, ex.Message);
                        data.AddCodeMarker(moduleType, functionName, msg);
                    }
                    return false;
                }
            }

            /// <summary>
            /// Does no UI work; its only effect is recording queue latency when verbose tracing is
            /// enabled.
            /// </summary>
            private void DummyAction(DateTime startTime)
            {
                var delta = DateTime.Now - startTime;
                var data = InstrumentServiceProvider.GetService<IDiagRuntimeData>();
                if ((data != null) && (data.DebugSwitch.TraceVerbose))
                {
                    data.AddElapsedMs(DiagRuntimeCategory.UI,
                        "WaitForPriorUiActions()",
                        delta.TotalMilliseconds
                        );
                }
            }
        }

        /// <summary>
        /// Presentation object for saves whose settable properties are plain storage. Its dialog
        /// method is not meant to run in the touchscreen flow, where the file is chosen before the
        /// save is invoked.
        /// </summary>
        protected class SaveUI : UiBase, ISavePresentation, IPriorUiActionsComplete, IDisposable
        {
            public SaveUI(ServiceContext serviceContext)
                : base(serviceContext)
            {
            }

            /// <summary>
            /// Builds a message from the current Dir, FileName and FileExtension, publishes it as a
            /// warning-level NotSupportedException, and then returns the user's OK or Cancel answer
            /// from the prompt.
            /// </summary>
            public virtual SaveRecallDialogResult ShowSaveDialog()
            {
                var sb = new StringBuilder();
                sb.AppendLine("Touchscreen UI displays the Save As dialog before invoking the save.");
                sb.AppendLine("Because of that, they should not be using the method that causes this");
                sb.AppendLine("dialog to appear. The following file information should already have");
                sb.AppendLine("come from that dialog. Report this as a defect, but if the information");
                sb.AppendLine("is correct, go ahead with the Save.");
                sb.AppendLine();
                sb.AppendLine("Current file information:");
                sb.AppendFormat("   Dir: {0}", Dir); sb.AppendLine();
                sb.AppendFormat("  File: {0}", FileName); sb.AppendLine();
                sb.AppendFormat("   Ext: {0}", FileExtension);

                var msg = sb.ToString();
                MessageLogger.Instance.PublishException("Unsupported touchscreen Save As message box",
                    new NotSupportedException(msg), EventLogEntryType.Warning);

                return ShowDialog(msg);
            }

            /// <summary>
            /// Shows an OK/Cancel message box on the dispatcher thread. Called from another thread,
            /// it re-enters itself through BeginInvoke and blocks until the UI thread has run it,
            /// so the calling thread waits for the user's answer.
            /// </summary>
            private SaveRecallDialogResult ShowDialog(string msg)
            {
                if (Dispatcher.CheckAccess())
                {
                    var msgText = msg + Environment.NewLine + Environment.NewLine + "Proceed with Save?";
                    var result = System.Windows.MessageBox.Show(msgText, "Save File", MessageBoxButton.OKCancel);
                    if (result == MessageBoxResult.Cancel)
                        return SaveRecallDialogResult.Cancel;
                    return SaveRecallDialogResult.OK;
                }
                // Cancel is kept when the queued operation yields no result, for example if it was
                // aborted before it ran.
                var resultIfInvokeFail = SaveRecallDialogResult.Cancel;
                var op = Dispatcher.BeginInvoke(new Func<string, SaveRecallDialogResult>(s => ShowDialog(msg)), msg);
                // Blocks with no timeout until the UI thread has shown and closed the box.
                op.Wait();
                if (op.Result != null)
                    resultIfInvokeFail = (SaveRecallDialogResult)op.Result;
                return resultIfInvokeFail;
            }

            #region ISavePresentation Empty Implementations
            /// <summary>
            /// These properties only store what callers assign; within this class only
            /// ShowSaveDialog reads any of them, and only to build its warning text.
            /// </summary>
            public bool State { get; set; }
            public string Prefix { get; set; }
            public string Dir { get; set; }
            public int AutoFilenameStartNumber { get; set; }
            public string FileName { get; set; }
            public int FilterIndex { get; set; }
            public string Filter { get; set; }
            public string DefaultExt { get; set; }
            public string FileExtension { get; set; }
            public string InitialDirectory { get; set; }
            public bool RestoreDirectory { get; set; }
            public DataContainerType DataTye { get; set; }
            public int DataIndex { get; set; }
            public bool GenerateAutoFileName { get; set; }

            /// <summary>
            /// No saving indicator is shown by this presentation object.
            /// </summary>
            public virtual void ShowSavingState()
            {
            }

            public virtual void ClearSavingState()
            {
            }

            public void Dispose()
            {
            }

            #endregion
        }

        /// <summary>
        /// Recall counterpart of SaveUI with the same warn-then-confirm behaviour; its message
        /// includes only FileName.
        /// </summary>
        protected class RecallUI : UiBase, IRecallPresentation, IPriorUiActionsComplete, IDisposable
        {
            public RecallUI(ServiceContext serviceContext)
                : base(serviceContext)
            {
            }

            /// <summary>
            /// Publishes the warning built from FileName and returns the result of the confirmation
            /// prompt.
            /// </summary>
            public virtual SaveRecallDialogResult ShowOpenDialog()
            {
                var sb = new StringBuilder();
                sb.AppendLine("Touchscreen UI displays the Recall From dialog before invoking the recall.");
                sb.AppendLine("Because of that, they should not be using the method that causes this");
                sb.AppendLine("dialog to appear. The following file information should already have");
                sb.AppendLine("come from that dialog. Report this as a defect, but if the information");
                sb.AppendLine("is correct, go ahead with the Recall.");
                sb.AppendLine();
                sb.AppendLine("Current file information:");
                sb.AppendFormat("  File: {0}", FileName);

                var msg = sb.ToString();
                MessageLogger.Instance.PublishException("Unsupported touchscreen Recall From message box",
                    new NotSupportedException(msg), EventLogEntryType.Warning);

                return ShowDialog(msg);
            }

            /// <summary>
            /// Same thread handling as SaveUI.ShowDialog: it runs directly on the dispatcher
            /// thread, otherwise it marshals there and blocks, and it falls back to Cancel when no
            /// result comes back.
            /// </summary>
            private SaveRecallDialogResult ShowDialog(string msg)
            {
                if (Dispatcher.CheckAccess())
                {
                    var msgText = msg + Environment.NewLine + Environment.NewLine + "Proceed with Recall?";
                    var result = System.Windows.MessageBox.Show(msgText, "Recall File", MessageBoxButton.OKCancel);
                    if (result == MessageBoxResult.Cancel)
                        return SaveRecallDialogResult.Cancel;
                    return SaveRecallDialogResult.OK;
                }
                var resultIfInvokeFail = SaveRecallDialogResult.Cancel;
                var op = Dispatcher.BeginInvoke(new Func<string, SaveRecallDialogResult>(s => ShowDialog(msg)), msg);
                op.Wait();
                if (op.Result != null)
                    resultIfInvokeFail = (SaveRecallDialogResult)op.Result;
                return resultIfInvokeFail;
            }

            #region IRecallPresentation Empty Implementations
            /// <summary>
            /// Plain storage; FileName is also read by ShowOpenDialog for its warning text.
            /// </summary>
            public string FileName { get; set; }
            public int FilterIndex { get; set; }
            public string InitialDirectory { get; set; }
            public bool CheckFileExists { get; set; }
            public bool CheckPathExists { get; set; }
            public string Filter { get; set; }
            public DataContainerType DataType { get; set; }
            public int DataIndex { get; set; }

            public void Dispose()
            {
            }

            #endregion
        }

        #endregion

        #region Members

        /// <summary>
        /// Key under which the shortcut list is stored in the system settings service as a
        /// FileBrowserShortcutCollection.
        /// </summary>
        public const string UserPathsSettingName = "UserPaths";
        /// <summary>
        /// Guards disposal and the _shortcutChangeInProcess flag.
        /// </summary>
        private object _stateLock = new object();
        protected ServiceContext _serviceContext;
        /// <summary>
        /// Compares the settings-side collection with the one decoded from the data parameter, so
        /// an unchanged list is not written back.
        /// </summary>
        private PathDefinitionListComparer _pathDefListComparer = new PathDefinitionListComparer();
        private SaveUI _saveUI;
        private RecallUI _recallUI;
        private IStringParameter _saveRecallShortcuts;
        private ISystemSettingsService _settingService;
        /// <summary>
        /// Set while one of the two shortcut handlers is copying a value, so a change event raised
        /// by that copy on the other side is ignored instead of being mirrored back.
        /// </summary>
        private bool _shortcutChangeInProcess;

        #endregion

        /// <summary>
        /// Creates the default presentation objects, then assigns the context before wiring
        /// shortcut syncing, because InitializeSaveRecallShortcuts reads _serviceContext to find
        /// the settings service.
        /// </summary>
        public SaveRecallServiceWpf(ServiceContext serviceContext)
            : this(serviceContext, new SaveUI(serviceContext), new RecallUI(serviceContext))
        {
            _serviceContext = serviceContext;
            InitializeSaveRecallShortcuts();
        }

        /// <summary>
        /// Lets a derived class supply its own SaveUI and RecallUI. This constructor alone neither
        /// assigns _serviceContext nor starts shortcut syncing; the public constructor does both
        /// after chaining here.
        /// </summary>
        protected SaveRecallServiceWpf(ServiceContext serviceContext, SaveUI saveUI, RecallUI recallUI)
            : base(saveUI, recallUI)
        {
            _saveUI = saveUI;
            _recallUI = recallUI;
        }

        /// <summary>
        /// Resolved from the context on every access, like UiBase.Dispatcher.
        /// </summary>
        protected Dispatcher Dispatcher
        {
            get { return _serviceContext.Get<Dispatcher>(); }
        }

        /// <summary>
        /// Only the managed path does work. Under the state lock it disposes both presentation
        /// objects and detaches both change handlers, nulling each field so that a repeated call
        /// finds nothing left to do.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposing) return;
            lock (_stateLock)
            {
                if (_saveUI != null)
                {
                    _saveUI.Dispose();
                    _saveUI = null;
                }
                if (_recallUI != null)
                {
                    _recallUI.Dispose();
                    _recallUI = null;
                }
                if (_settingService != null)
                {
                    _settingService.Changed -= SystemSetting_Changed;
                    _settingService = null;
                }
                if (_saveRecallShortcuts != null)
                {
                    _saveRecallShortcuts.AfterValueChanged -= SaveRecallShortcuts_AfterValueChanged;
                    _saveRecallShortcuts = null;
                }
            }
        }

        /// <summary>
        /// Replaces the base's screen extension list with the three formats SaveScreenImageToFile
        /// can encode.
        /// </summary>
        protected override string[] ValidExtensionsForScreen
        {
            get { return WpfValidScreenExtensions; }
        }

        /// <summary>
        /// Always returns false after calling AssertUtil.DebugAssert with a false condition and a
        /// message naming the overload to use. Callers therefore see the same false they would get
        /// from a failed operation.
        /// </summary>
        private bool DisabledMethodForWpf(string disabledMethod, string useInsteadMethod)
        {
            string msg = String.Format(
                "'{0}' is disabled for the Touchscreen (WPF) UI. Use instead '{1}'",
                disabledMethod, useInsteadMethod
                );
            AssertUtil.DebugAssert("SaveRecallServiceWpf", false, msg);
            return false;
        }

        /// <summary>
        /// This and each override below route to DisabledMethodForWpf, so these entry points do
        /// nothing and report false.
        /// </summary>
        public override bool SaveStateToFile(bool state)
        {
            return DisabledMethodForWpf("SaveStateToFile(bool state)", "SaveStateToFile(string filename, bool state)");
        }

        public override bool SaveScreenImageToFile()
        {
            return DisabledMethodForWpf("SaveScreenImageToFile()", "SaveScreenImageToFile(BitmapFrame capturedImage, ref string filename, bool isScpi, out Exception exception)");
        }

        public override bool SaveAsScreenImageToFile()
        {
            return DisabledMethodForWpf("SaveAsScreenImageToFile()", "SaveScreenImageToFile(string filename)");
        }

        public override bool ExportAsDataToFile(DataContainerType containerType, int index)
        {
            return DisabledMethodForWpf("ExportAsDataToFile(DataContainerType containerType, int index)", "ExportDataToFile(string filename, DataContainerType containerType, int index)");
        }

        public override bool ExportDataToFile(DataContainerType containerType, int index)
        {
            return DisabledMethodForWpf("ExportDataToFile(DataContainerType containerType, int index)", "ExportDataToFile(string filename, DataContainerType containerType, int index)");
        }

        public override bool RecallStateFromFile(bool state)
        {
            return DisabledMethodForWpf("RecallStateFromFile(bool state)", "RecallStateFromFile(string filename, bool state)");
        }

        public override bool RecallPresetMaskFile(string foldername)
        {
            return DisabledMethodForWpf("RecallPresetMaskFile(string foldername)", "RecallPresetMaskFile(string foldername, string filename)");
        }

        public override bool RecallEVMSetupFile(string foldername)
        {
            return DisabledMethodForWpf("RecallEVMSetupFile(string foldername)", "RecallEVMSetupFile(string foldername, string filename)");
        }

        public override bool ImportDataFromFile(DataContainerType containerType, int index)
        {
            return DisabledMethodForWpf("ImportDataFromFile(DataContainerType containerType, int index)", "ImportDataFromFile(string filename, DataContainerType containerType, int index)");
        }

        public override bool ImportSequenceFromFile(bool hasSource, bool hasAnalyzer)
        {
            return DisabledMethodForWpf("ImportSequenceFromFile(bool hasSource, bool hasAnalyzer)", "ImportSequenceFromFile(string filename, bool hasSource, bool hasAnalyzer)");
        }

        public override bool ExportSequenceToFile(bool hasSource, bool hasAnalyzer)
        {
            return DisabledMethodForWpf("ExportSequenceToFile(bool hasSource, bool hasAnalyzer)", "ExportSequenceToFile(string filename, bool hasSource, bool hasAnalyzer)");
        }

        #region ISaveRecallServiceWpf Implementation

        /// <summary>
        /// Reads the last-saved state info from the base, applies it to saveRecallInfo, and returns
        /// that same instance.
        /// </summary>
        public FileBrowserConfiguration GetLastStateInfo(FileBrowserConfiguration saveRecallInfo)
        {
            string prefix, directory;
            int index;
            base.GetLastStateInfo(out prefix, out directory, out index);
            UpdateSaveRecallInfoPrefixAndPath(saveRecallInfo, prefix, directory, index);
            return saveRecallInfo;
        }

        public FileBrowserConfiguration GetLastScreenInfo(FileBrowserConfiguration saveRecallInfo)
        {
            string prefix, directory;
            int index;
            base.GetLastScreenInfo(out prefix, out directory, out index);
            UpdateSaveRecallInfoPrefixAndPath(saveRecallInfo, prefix, directory, index);
            return saveRecallInfo;
        }

        public FileBrowserConfiguration GetLastScreenPlusStateInfo(FileBrowserConfiguration saveRecallInfo)
        {
            string prefix, directory;
            int index;
            base.GetLastScreenPlusStateInfo(out prefix, out directory, out index);
            UpdateSaveRecallInfoPrefixAndPath(saveRecallInfo, prefix, directory, index);
            return saveRecallInfo;
        }

        /// <summary>
        /// Ensures the prefix ends in an underscore and copies it, then copies the index only when
        /// it is positive. For example, prefix "State" with index 3 sets Prefix to "State_" and
        /// FileIndex to 3, while index 0 leaves FileIndex unchanged. A null prefix returns at once,
        /// so the index is not applied either.
        /// </summary>
        private void UpdateSaveRecallInfoPrefixAndPath(FileBrowserConfiguration saveRecallInfo, string prefix, string directory, int index)
        {
            if (prefix == null)
            {
                return;
            }

            if (!prefix.EndsWith("_")) prefix += "_";
            if (saveRecallInfo.Prefix != prefix)
            {
                saveRecallInfo.Prefix = prefix;
            }

            if (index > 0)
            {
                saveRecallInfo.FileIndex = index;
            }
        }

        /// <summary>
        /// Puts the serializer for dataType into save or recall mode to match the browser
        /// configuration, then copies its prefix and auto-file number. When it has a last file
        /// path, that file's extension becomes the default and the first filter description
        /// containing it is selected. A missing state manager or serializer returns the
        /// configuration unchanged.
        /// </summary>
        public FileBrowserConfiguration GetDataInfo(FileBrowserConfiguration saveRecallInfo, DataContainerType dataType)
        {
            var container = InstrumentServiceProvider.GetService<IStateManager>() as IDataSerializerContainer;
            if (container == null)
            {
                return saveRecallInfo;
            }
            var dataSerializer = container.FindDataSerializer(dataType);

            if (dataSerializer != null)
            {
                // The mode is set on the serializer object itself, so it stays in that mode after
                // this call returns.
                if (saveRecallInfo.Mode == FileBrowserConfiguration.SaveRecallMode.Save)
                    dataSerializer.Mode = SerializerMode.Save;
                else
                    dataSerializer.Mode = SerializerMode.Recall;

                // FolderDirectory is passed along, but only the prefix and number affect
                // saveRecallInfo.
                UpdateSaveRecallInfoPrefixAndPath(saveRecallInfo, dataSerializer.FilePrefix, dataSerializer.FolderDirectory, dataSerializer.AutoFileNumber);

                if (dataSerializer.LastFilePath != null)
                {
                    // Any exception from path parsing or the filter lookup is swallowed, leaving
                    // the fields that were already updated.
                    try
                    {
                        // Path.GetExtension returns the extension with its dot, for example ".csv"
                        // for "trace1.csv". With no extension it returns an empty string, which
                        // every description contains, so index 0 is chosen.
                        var lastFileExtension = Path.GetExtension(dataSerializer.LastFilePath);
                        if (lastFileExtension != null)
                        {
                            saveRecallInfo.DefaultExtension = lastFileExtension;
                            saveRecallInfo.FileFilterExtension = lastFileExtension;
                            if (saveRecallInfo.FileFilterDescriptions != null)
                            {
                                for (var i = 0; i < saveRecallInfo.FileFilterDescriptions.Length; i++)
                                {
                                    // This is a substring match: the first description containing
                                    // the extension text wins, so ".csv" selects a description
                                    // such as "CSV files (*.csv)".
                                    if (saveRecallInfo.FileFilterDescriptions[i].Contains(lastFileExtension))
                                    {
                                        saveRecallInfo.DefaultFileFilterIndex = i;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return saveRecallInfo;
        }

        /// <summary>
        /// Returns null when no state manager with serializers is available; otherwise it returns
        /// the lookup result, which may itself be null.
        /// </summary>
        public IDataSerializer GetDataSerializer(DataContainerType dataType)
        {
            var container = InstrumentServiceProvider.GetService<IStateManager>() as IDataSerializerContainer;
            if (container == null)
            {
                return null;
            }
            return container.FindDataSerializer(dataType);
        }

        public FileBrowserConfiguration GetLastSequenceInfo(FileBrowserConfiguration saveRecallInfo)
        {
            string prefix, directory;
            int index;
            base.GetLastSequenceInfo(out prefix, out directory, out index);
            UpdateSaveRecallInfoPrefixAndPath(saveRecallInfo, prefix, directory, index);
            return saveRecallInfo;
        }

        /// <summary>
        /// Saves against StateDefaultDirectory through the base; filename is passed by ref, so the
        /// base may replace it with the path actually used.
        /// </summary>
        public bool SaveStateToFile(ref string filename, bool state)
        {
            return DoSaveStateWithIacUpdate(StateDefaultDirectory, ref filename, state);
        }

        /// <summary>
        /// Chooses an encoder from the lower-cased extension. A name with no extension gets ".png"
        /// appended to both filename and extension, so "shot" becomes "shot.png". Any other
        /// extension posts an error when a message service exists and returns false. Encoder
        /// exceptions are returned in exception rather than thrown.
        /// </summary>
        public bool SaveScreenImageToFile(BitmapFrame capturedImage, ref string filename, bool isScpi, out Exception exception)
        {
            exception = null;
            bool success = true;
            try
            {
                // The extension includes its dot, which is why the case labels below carry one. A
                // null filename makes this line throw, and the catch below turns that into a false
                // result.
                string extension = Path.GetExtension(filename).ToLowerInvariant();
                if (string.IsNullOrEmpty(extension))
                {
                    filename = filename + ".png";
                    extension = ".png";
                }

                switch (extension)
                {
                    case ".png":
                        BitmapSaveHelper.SavePng(filename, capturedImage);
                        break;
                    case ".bmp":
                        BitmapSaveHelper.SaveBmp(filename, capturedImage);
                        break;
                    case ".jpg":
                        BitmapSaveHelper.SaveJpeg(filename, capturedImage);
                        break;
                    default:
                        if (_messageService != null)
                        {
                            PostInvalidScreenErrorMsg();
                        }
                        success = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                success = false;
                exception = ex;
            }
            // SCPI saves leave the application's last screen path, the stored saved info and the
            // current directory untouched.
            if (success && !isScpi)
            {
                // The current application is cast and used without a null check, so this
                // bookkeeping relies on it implementing IApplication.
                var app = _iac.CurrentApplication as IApplication;
                app.LastScreenPath = filename;
                _ism.StoreSavedInfo(DataContainerType.Screen, filename, 1);
                ResetCurrentDirectory(filename, ScreenDefaultDirectory);
            }
            return success;
        }

        /// <summary>
        /// Always encodes as PNG into the caller's stream, whatever the destination; failures come
        /// back through exception and a false result.
        /// </summary>
        public bool SaveScreenImageToStream(BitmapFrame capturedImage, Stream strm, out Exception exception)
        {
            exception = null;
            bool success = true;

            try
            {
                var pngEncoder = new PngBitmapEncoder(); 
                pngEncoder.Frames.Add(capturedImage); 
                pngEncoder.Save(strm);
            }
            catch (Exception ex)
            {
                success = false;
                exception = ex;
            }
            return success;

        }

        /// <summary>
        /// On success, records the path as LastScreenConfigPath, stores it as saved info with index
        /// 1, and calls ResetCurrentDirectory with the file and the screen-config default
        /// directory.
        /// </summary>
        public bool SaveScreenConfigToFile(ref string filename)
        {
            bool success = DoSaveScreenConfigToFile(ref filename);
            if (success)
            {
                base.LastScreenConfigPath = filename;
                _ism.StoreSavedInfo(DataContainerType.ScreenConfig, filename, 1);
                ResetCurrentDirectory(filename, ScreenConfigDefaultDirectory);
            }
            return success;
        }

        /// <summary>
        /// A recall does the same bookkeeping as a save, so a recalled file also becomes the last
        /// screen config path and is stored as saved info.
        /// </summary>
        public bool RecallScreenConfigFromFile(string filename)
        {
            bool success = DoRecallScreenConfigFromFile(filename);
            if (success)
            {
                base.LastScreenConfigPath = filename;
                _ism.StoreSavedInfo(DataContainerType.ScreenConfig, filename, 1);
                ResetCurrentDirectory(filename, ScreenConfigDefaultDirectory);
            }
            return success;
        }

        /// <summary>
        /// The container is fetched before the export, and the bookkeeping runs only when both it
        /// and the export succeed. The serializer for containerType gets the resulting filename as
        /// LastFilePath, and its AutoFileDirectory goes to ResetCurrentDirectory with the file.
        /// </summary>
        public bool ExportDataToFile(ref string filename, DataContainerType containerType, int index)
        {
            var container = InstrumentServiceProvider.GetService<IStateManager>() as IDataSerializerContainer;
            bool success = DoExportDataToFile(ref filename, containerType, index, false);
            if (success && container != null)
            {
                var serializer = container.FindDataSerializer(containerType);
                serializer.LastFilePath = filename;
                _ism.StoreSavedInfo(containerType, filename, index);
                ResetCurrentDirectory(filename, serializer.AutoFileDirectory);
            }
            return success;
        }

        /// <summary>
        /// Stores the absolute form of the recalled path; a relative "state1.state" is resolved
        /// against the process's current directory by Path.GetFullPath.
        /// </summary>
        public bool RecallStateFromFile(string filename, bool state)
        {
            bool success = DoRecallStateFromFile(filename, state);
            if (success)
            {
                var app = _iac.CurrentApplication as IApplication;
                app.LastStatePath = Path.GetFullPath(filename);
                ResetCurrentDirectory(filename, StateDefaultDirectory);
            }

            return success;
        }

        public bool RecallPresetMaskFile(string foldername, string filename)
        {
            return RecallCustomDataFile(foldername, filename);
        }

        /// <summary>
        /// Combines folder and file into an absolute path before the recall; if filename is already
        /// rooted, Path.Combine returns it alone and foldername has no effect. On success, the
        /// current directory is reset with the mode's "data" subfolder as the second argument.
        /// </summary>
        private bool RecallCustomDataFile(string foldername, string filename)
        {
            string path = Path.GetFullPath(Path.Combine(foldername, filename));
            bool success = DoRecallCustomStateFile(path);
            if (success)
            {
                ResetCurrentDirectory(path, Path.Combine(ModeDirectory, "data"));
            }
            return success;
        }

        /// <summary>
        /// Identical to RecallPresetMaskFile: both call RecallCustomDataFile with the arguments
        /// unchanged.
        /// </summary>
        public bool RecallEVMSetupFile(string foldername, string filename)
        {
            return RecallCustomDataFile(foldername, filename);
        }

        /// <summary>
        /// Like ExportDataToFile, except that it records the full path and does not store saved
        /// info.
        /// </summary>
        public bool ImportDataFromFile(string filename, DataContainerType containerType, int index)
        {
            var container = InstrumentServiceProvider.GetService<IStateManager>() as IDataSerializerContainer;
            bool success = DoImportDataFromFile(filename, containerType, index);
            if (success && container != null)
            {
                var serializer = container.FindDataSerializer(containerType);
                serializer.LastFilePath = Path.GetFullPath(filename);
                ResetCurrentDirectory(filename, serializer.AutoFileDirectory);
            }
            return success;
        }

        /// <summary>
        /// A successful import records the sequence file as the application's LastStatePath, the
        /// same property that state recall sets.
        /// </summary>
        public bool ImportSequenceFromFile(string filename, bool hasSource, bool hasAnalyzer)
        {
            bool success = DoImportSequenceFromFile(filename, hasSource, hasAnalyzer);
            if (success)
            {
                var app = _iac.CurrentApplication as IApplication;
                app.LastStatePath = Path.GetFullPath(filename);
                ResetCurrentDirectory(filename, SequenceDefaultDirectory);
            }
            return success;
        }

        /// <summary>
        /// Records the path as given, without Path.GetFullPath, unlike ImportSequenceFromFile.
        /// </summary>
        public bool ExportSequenceToFile(string filename, bool hasSource, bool hasAnalyzer)
        {
            bool success = DoExportSequenceToFile(filename, hasSource, hasAnalyzer);
            if (success)
            {
                var app = _iac.CurrentApplication as IApplication;
                app.LastStatePath = filename;
                ResetCurrentDirectory(filename, SequenceDefaultDirectory);
            }
            return success;
        }

        #endregion

        #region SaveRecall setting
        /// <summary>
        /// Subscribes to the SaveRecallShortcuts data parameter. Then, if a settings service
        /// exists, it pushes the parameter's current value into settings once and subscribes to
        /// settings changes. Either source may be absent: the initial push needs both, and the
        /// settings subscription needs only the settings service.
        /// </summary>
        private void InitializeSaveRecallShortcuts()
        {
            var dataService = InstrumentServiceProvider.GetService<ISystemDataService>();
            if (dataService != null)
            {
                _saveRecallShortcuts = dataService.DataDictionary.SafeGet<IStringParameter>("SaveRecallShortcuts");
                if (_saveRecallShortcuts != null)
                    _saveRecallShortcuts.AfterValueChanged += SaveRecallShortcuts_AfterValueChanged;
            }

            if (_serviceContext != null)
            {
                _settingService = _serviceContext.Get<ISystemSettingsService>();
                if (_settingService != null)
                {
                    if (_saveRecallShortcuts != null)
                    {
                        SaveRecallShortcuts_AfterValueChanged(_saveRecallShortcuts, EventArgs.Empty);
                    }
                    _settingService.Changed += SystemSetting_Changed;
                }
            }
        }

        /// <summary>
        /// Test-and-set under the lock: returns false while another shortcut copy is in progress,
        /// and otherwise claims the flag. Every true result must be paired with EndShortcutChange,
        /// which both handlers call in a finally block.
        /// </summary>
        private bool BeginShortcutChange()
        {
            lock (_stateLock)
            {
                if (_shortcutChangeInProcess)
                    return false;
                _shortcutChangeInProcess = true;
                return true;
            }
        }

        private void EndShortcutChange()
        {
            lock (_stateLock)
            {
                _shortcutChangeInProcess = false;
            }
        }

        // the SystemData parameter has a new value
        private void SaveRecallShortcuts_AfterValueChanged(object sender, EventArgs e)
        {
            // Copies from the data parameter to the settings service. It skips when there is no
            // settings service, or when a copy is already running, such as one raised while
            // SystemSetting_Changed writes the parameter.
            if (_settingService == null)
                return;
            if (!BeginShortcutChange())
                return;
            try
            {
                var definition = PathDefinitionStringSerializer.Deserialize(_saveRecallShortcuts.Value);
                var currentDefinition = _settingService.GetSetting<FileBrowserShortcutCollection>(UserPathsSettingName, null);
                // Equal collections return early without writing settings; the finally block still
                // clears the flag.
                if (_pathDefListComparer.Equals(currentDefinition, definition))
                    return;
                // If the settings service raises Changed during this call, the flag held here
                // makes SystemSetting_Changed return without copying the value back.
                _settingService.SetSetting(UserPathsSettingName, definition);
            }
            catch (Exception ex)
            {
                // Deserialization and setting failures are logged as warnings and otherwise
                // ignored.
                MessageLogger.Instance.PublishException(
                    string.Format("Failed to update SystemSettings[{0}]", UserPathsSettingName),
                                   ex, EventLogEntryType.Warning);
            }
            finally
            {
                EndShortcutChange();
            }
        }

        // the SystemSetting has a new value (something called _settingService.SetSetting)
        private void SystemSetting_Changed(string settingName)
        {
            // There is nothing to mirror into when the data parameter was not found; setting names
            // other than UserPaths are ignored.
            if (_saveRecallShortcuts == null)
                return;
            if (settingName == UserPathsSettingName)
            {
                if (!BeginShortcutChange())
                    return;
                try
                {
                    // Reads the collection with a null default before serializing it, so a missing
                    // setting is serialized from null.
                    var definition = _settingService.GetSetting<FileBrowserShortcutCollection>(UserPathsSettingName, null);
                    string definitionString = PathDefinitionStringSerializer.Serialize(definition);
                    // Comparing the serialized strings avoids rewriting the parameter, and raising
                    // its change event, when the list is unchanged.
                    if (_saveRecallShortcuts.Value != definitionString)
                    {
                        _saveRecallShortcuts.Value = definitionString;
                    }
                }
                catch (Exception ex)
                {
                    MessageLogger.Instance.PublishException(
                        string.Format("Failed to update SystemData[{0}]", "SaveRecallShortcuts"),
                                       ex, EventLogEntryType.Warning);
                }
                finally
                {
                    EndShortcutChange();
                }
            }
        }
        #endregion
    }
}
