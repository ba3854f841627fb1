/*
 * Builds the top-level Save menu and its screen-image panel. SaveViewModel adds child panels for
 * state, traces, screen layout, measurement data, limits, corrections, masks, sequences, screen
 * image and source waveforms; each is chosen by constructor flags, virtual Has* properties,
 * platform settings or whether a service is registered. It also wires the Undo and Redo buttons to
 * the undo manager. ScreenImagePanelViewModel captures the screen with the chosen themes, shows
 * the captured bitmap and saves it as PNG, BMP or JPEG through the WPF save/recall service. The
 * panel's event subscriptions are made on Activate and removed on LeavePage, and the undo handler
 * is removed in Dispose.
 */
using System;
using System.Collections;

using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Utils;


using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

using Keysight.SA.Data;

namespace Xsa.Presentation.SaveRecall
{
    public class SaveViewModel : SaveBaseViewModel
    {
        /// <summary>
        /// These hold the Undo and Redo action values taken from Values. Both stay null until
        /// AddUndoRedo runs, which is why the change handler checks them.
        /// </summary>
        private LocalActionValue _undo;
        private LocalActionValue _redo;

        /// <summary>
        /// Set in AddUndoRedo; Dispose unsubscribes from it only when it was set.
        /// </summary>
        private IUndoRedoManager _undoRedoManager;

        public SaveViewModel(
            IViewDataEx model,
            IViewModel parent,
            Locator viewLocator,
            ServiceContext serviceContext,
            Boolean hasTraces = false, Boolean hasCorrections = false)
            : base(model, parent, viewLocator, serviceContext)
        {
            // The flags are stored before the runtime-type check because Initialize reads
            // HasTraces and HasCorrections.
            HasTraces = hasTraces;
            HasCorrections = hasCorrections;

            if (GetType() == typeof(SaveViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();

            // The State child is always added, ahead of every optional child.
            AddChild(new SaveStateViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild("State"), ServiceContext));

            ISystemDataService systemDataService = InstrumentServiceProvider.GetService<ISystemDataService>();
            // The PlatformDatabase table is expected to hold a bool under EMCSupportAvail;
            // unboxing a null or a non-bool entry throws.
            Hashtable platformConfiguration = systemDataService.DataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            bool emcSupportAvail = (bool)platformConfiguration["EMCSupportAvail"];

            // These two flags gate the Limit and Correction children below.
            bool generalAmpcorLLAllowed = systemDataService.DataDictionary.SafeGetValue<bool>("AmpcorLLAllowed");
            bool mpAdapterAmpcorLLAllowed = systemDataService.DataDictionary.SafeGetValue<bool>("MPAdapterAmpcorLLAllowed");

            // Children are added in the order below, each only when its condition holds.
            if (HasTraces == true)
                AddChild(CreateStateTraceViewModel("TraceState"));

            AddChild<SaveVirtualViewVM>("ScreenConfig", false);

            // HasMeasData is true in this class, so the measurement data child appears unless a
            // subclass overrides the property.
            if (HasMeasData == true)
                AddChild(CreateMeasDataViewModel("MeasData"));

            // This is a hook that does nothing here; a subclass may override it to add a report
            // child at this point in the order.
            AddMeasReportViewModel();

            // Limits need both the general flag and HasLimits. HasLimits is false here, so a
            // subclass that makes it true must also override CreateLimitViewModel, or that call
            // throws.
            if (generalAmpcorLLAllowed == true)
            {
                if (HasLimits == true)
                    AddChild(CreateLimitViewModel("Limit"));
            }

            // Corrections appear when either flag allows them and the constructor's hasCorrections
            // was true. For example, general false, adapter true and hasCorrections true adds the
            // Correction child.
            if ((generalAmpcorLLAllowed == true)|| (mpAdapterAmpcorLLAllowed == true))
            {
                if (HasCorrections == true)
                    AddChild(CreateCorrectionViewModel("Correction"));
            }

            // EMC support only calls the hook, and the base version of that hook adds nothing.
            if (emcSupportAvail == true)
                AddCorrectionGroupViewModel();

            // Masks and sequences follow the same pattern as limits: false here, and their factory
            // methods throw unless overridden.
            if (HasMasks == true)
                AddChild(CreateMaskViewModel("Mask"));

            if (HasSequence == true)
                AddChild(CreateSequenceViewModel("Sequence"));

            AddSaveScreenImage();
                       
            // The waveform child is added only when an internal source control service is
            // registered.
            if (InstrumentServiceProvider.GetService<IInternalSourceCtrl>() != null)
                AddChild(CreateSourceWaveformSegmentViewModel("waveformSegment"));

            Name.GetFunction = SoftpanelResources.Methods.Save;
            HideUndoRedo.Value = false;
            // The buttons are made visible before they are wired up.
            AddUndoRedo();
        }
        protected void AddSaveScreenImage()
        {
            AddChild<ScreenImagePanelViewModel>("ScreenImage", false);
        }

        private void AddUndoRedo()
        {
            _undoRedoManager = InstrumentServiceProvider.GetService<IUndoRedoManager>();
            // Subscribing to list changes keeps the buttons' enabled state and tooltips in step
            // with the undo history.
            _undoRedoManager.UndoRedoListsChanged += OnUndoRedoListsChanged;

            // Values must already hold Undo and Redo action entries. Each action peeks first, so
            // pressing a button while its list is empty does nothing.
            _undo = Values["Undo"] as LocalActionValue;
            _undo.Action = () => { if (_undoRedoManager.PeekUndo() != null) _undoRedoManager.Undo(); };

            _redo = Values["Redo"] as LocalActionValue;
            _redo.Action = () => { if (_undoRedoManager.PeekRedo() != null) _undoRedoManager.Redo(); };

            // Called once directly so the buttons reflect the current lists before any change
            // event fires.
            OnUndoRedoListsChanged(this, null);
        }
        private void OnUndoRedoListsChanged(object sender, EventArgs e)
        {
            // When called off the UI thread, the call is queued to the UI thread and this
            // invocation returns; the queued call then does the work there.
            if (UiDispatch.QueueIfOffUiThread(this, new Action<object, EventArgs>(OnUndoRedoListsChanged), sender, e))
            {
                return;
            }

            if (_undo != null)
            {
                // With no manager, CanUndo counts as false, so the button becomes read-only. The
                // tooltip becomes the next undo item's label function, or null when there is none.
                _undo.IsReadOnly = !(_undoRedoManager?.CanUndo ?? false);
                _undo.ToolTipFunc = _undoRedoManager?.UndoItem?.LabelFunc;
            }
            if (_redo != null)
            {
                _redo.IsReadOnly = !(_undoRedoManager?.CanRedo ?? false);
                _redo.ToolTipFunc = _undoRedoManager?.RedoItem?.LabelFunc;
            }
        }

        protected override void Dispose(Boolean isDisposing)
        {
            // Unsubscribes only when managed state is being disposed and the manager was obtained.
            if (isDisposing && _undoRedoManager != null)
            {
                _undoRedoManager.UndoRedoListsChanged -= OnUndoRedoListsChanged;
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Factory hooks let subclasses supply their own child view models; each child gets a child
        /// locator named by childName.
        /// </summary>
        protected virtual SaveStateTraceViewModel CreateStateTraceViewModel(string childName)
        {
            return new SaveStateTraceViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext);
        }

        protected virtual IViewModel CreateMeasDataViewModel(string childName)
        {
            return new SaveSingleMeasurementResultViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext);
        }

        protected virtual SaveRecallBaseViewModel CreateLimitViewModel(string childName)
        {
            // The base has no limit panel. Reaching this means HasLimits was overridden without
            // this method, so it asserts in debug builds and then throws.
            AssertUtil.DebugAssert(GetType() + ".CreateLimitViewModel()", false, "HasLimits is true, but no implementation for CreateLimitViewModel()");
            throw new NotImplementedException();
        }

        protected virtual SaveAmpCorViewModel CreateCorrectionViewModel(string childName)
        {
            return new SaveAmpCorViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext);
        }

        protected virtual SaveRecallBaseViewModel CreateMaskViewModel(string childName)
        {
            AssertUtil.DebugAssert(GetType() + ".CreateMaskViewModel()", false, "HasMasks is true, but no implementation for CreateMaskViewModel()");
            throw new NotImplementedException();
        }

        protected virtual SaveRecallBaseViewModel CreateSequenceViewModel(string childName)
        {
            AssertUtil.DebugAssert(GetType() + ".CreateSequenceViewModel()", false, "HasSequence is true, but no implementation for CreateSequenceViewModel()");
            throw new NotImplementedException();
        }
        protected virtual Common.SaveRecall.SaveRecallInternalSourceWaveformViewModel CreateSourceWaveformSegmentViewModel(string childName)
        {
            // The waveform child is created with true and the Sequence waveform type.
            return new Common.SaveRecall.SaveRecallInternalSourceWaveformViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext, true, Common.SaveRecall.SourceWaveformType.Sequence);
        }
        /// <summary>
        /// HasTraces and HasCorrections come from the constructor; the others are fixed values here
        /// that subclasses can override.
        /// </summary>
        protected virtual Boolean HasTraces { get; private set; }
        protected virtual Boolean HasMeasData { get { return true; } }
        protected virtual Boolean HasLimits { get { return false; } }
        protected virtual Boolean HasCorrections { get; private set; }
        protected virtual Boolean HasMasks { get { return false; } }
        protected virtual Boolean HasSequence { get { return false; } }

        protected virtual void AddMeasReportViewModel()
        {
        }
        protected virtual void AddCorrectionGroupViewModel()
        {
        }
        protected override Boolean UseDialogService { get { return true; } }
    }

    [View(typeof(ScreenImagePanelView))]
    internal class ScreenImagePanelViewModel : SaveRecallBaseViewModel
    {
        /// <summary>
        /// The Label attributes give the display text, and DefaultExtension maps each value to a
        /// file extension.
        /// </summary>
        public enum FileTypes
        {
            [Label("PNG")]Png,
            [Label("BMP")]Bmp,
            [Label("JPEG")]Jpeg
        }

        public enum SaveTypes
        {
            [Label("Image Only")]Image,
            [Label("Image and State")]ImageState
        }

        /// <summary>
        /// _subscribedToEvents stops a second subscription, and _stateLock serializes subscribing
        /// and unsubscribing.
        /// </summary>
        private Boolean _subscribedToEvents = false;
        private Keysight.XFramework.Presentation.Infrastructure.ScreenCaptureManager _screenCaptureService;
        /// <summary>
        /// Backing field for CapturedImage; it is null until a bitmap is read from the capture
        /// service.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapFrame _capturedImage = null;
        private object _stateLock = new object();

        public ScreenImagePanelViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
            if (GetType() == typeof(ScreenImagePanelViewModel))
            {
                Initialize();
            }
        }
        protected IUiThemeParameter ScreenImageTheme { get; private set; }
        protected IUiThemeParameter UITheme { get; private set; }
        protected void Initialize()
        {
            base.Initialize();

            InitializeSaveRecallPanel("ScreenImageSaveRecallPanel", "SaveScreenToFile", SoftpanelResources.Methods.SaveAs_Slider);

            // add the file browser view model
            FileBrowser = AddChild<FileBrowserViewModel>("");

            // FileType starts as PNG. Each change sets the file browser's filter to the matching
            // extension.
            LocalEnumValue<FileTypes> fileTypes = new LocalEnumValue<FileTypes>("FileType");
            fileTypes.Default = FileTypes.Png;
            fileTypes.LabelFunc = SoftpanelResources.Methods.FileType;
            fileTypes.OnChange = UpdateFileType;
            fileTypes.Visibility = VisibilityType.Visible;
            AddValue(fileTypes);

            LocalEnumValue<SaveTypes> saveScreenTypes = new LocalEnumValue<SaveTypes>("SaveType");
            // SaveType is offered with Image as its default.
            saveScreenTypes.Default = SaveTypes.Image;
            AddValue(saveScreenTypes);

            ISystemDataService systemDataService = InstrumentServiceProvider.GetService<ISystemDataService>();
            // Themes are read only when the system data service exists.
            if (systemDataService != null)
            {
                ScreenImageTheme = systemDataService.DataDictionary.SafeGet<IUiThemeParameter>("ScreenImageTheme");
                // Changing the screen image theme recaptures the screen, so the preview uses the
                // new theme.
                AddValue("ScreenImageTheme", new EnumParamValue(ScreenImageTheme, ScreenImageTheme.GetUiThemesAsObjects()) { LabelFunc = SoftpanelResources.Methods.Theme, OnChange = UpdateImage_Click });
                UITheme = systemDataService.DataDictionary.SafeGet<IUiThemeParameter>("Themes");
                AddValue("UITheme", new EnumParamValue(UITheme, UITheme.GetUiThemesAsObjects()));
            }
            LocalActionValue updateImage = new LocalActionValue("UpdateImage");
            updateImage.LabelFunc = SoftpanelResources.Methods.UpdateImage;
            updateImage.Action = UpdateImage_Click;
            updateImage.Visibility = VisibilityType.Visible;
            AddValue(updateImage);

            _screenCaptureService = GetService<Keysight.XFramework.Presentation.Infrastructure.ScreenCaptureManager>();
            // The capture skin is set from the screen image theme right away, before any capture
            // is taken.
            _screenCaptureService.CaptureSkin = Converters.ThemeToSkinColorConverter.ConvertTheme(ScreenImageTheme.Value);

            Name.GetFunction = SoftpanelResources.Methods.ScreenImage;
        }
        public LocalEnumValue<FileTypes> FileType
        {
            get { return (LocalEnumValue<FileTypes>)Values["FileType"]; }
        }
        public LocalEnumValue<SaveTypes> SaveType
        {
            get { return (LocalEnumValue<SaveTypes>)Values["SaveType"]; }
        }

        public LocalActionValue UpdateImage
        {
            get { return (LocalActionValue)Values["UpdateImage"]; }
        }
        private ScreenImagePanelView ScreenImageView
        {
            get { return (ScreenImagePanelView)View; }
        }
        private void UpdateImage_Click()
        {
            // Overlays are suppressed for the length of the capture and then allowed again.
            DialogService.SuppressAllOverlays(true);
            CaptureScreen();
            DialogService.SuppressAllOverlays(false);
        }
        private void UpdateFileType(FileTypes obj)
        {
            // DefaultExtension reads FileType.Value; for example, Jpeg gives ".jpg".
            FileBrowserConfiguration.FileFilterExtension = DefaultExtension;
        }
        protected override void SubscribeToEvents()
        {
            ISystemSettingsService systemSettingsService = ServiceContext.Get<ISystemSettingsService>();

            // The lock and flag together make repeated calls subscribe only once; Activate calls
            // this method on every activation.
            lock (_stateLock)
            {
                if (!_subscribedToEvents)
                {
                    if (_screenCaptureService != null)
                    {
                        _screenCaptureService.OnCapturedBitmapChanged += OnCapturedBitmapChanged;
                    }
                    if (systemSettingsService != null)
                    {
                        systemSettingsService.Changed += SystemSetting_Changed;
                    }

                    _subscribedToEvents = true;
                }
            }
        }

        protected override void UnsubscribeFromEvents()
        {
            ISystemSettingsService systemSettingsService = ServiceContext.Get<ISystemSettingsService>();
            // bSave records that the settings event was detached, so the user paths are saved
            // once, outside the lock.
            bool bSave = false;
            lock (_stateLock)
            {
                if (_subscribedToEvents)
                {
                    if (_screenCaptureService != null)
                    {
                        _screenCaptureService.OnCapturedBitmapChanged -= OnCapturedBitmapChanged;
                    }
                    if (systemSettingsService != null)
                    {
                        systemSettingsService.Changed -= SystemSetting_Changed;
                        bSave = true;
                    }

                    _subscribedToEvents = false;
                }
            }

            if (bSave == true)
            {
                SaveUserPaths();
            }
        }
        public System.Windows.Media.Imaging.BitmapFrame CapturedImage
        {
            get { return _capturedImage; }
            // The setter raises a change notification so the view's preview refreshes.
            set { _capturedImage = value; NotifyOfPropertyChange(() => CapturedImage); }
        }
        private void CaptureScreen()
        {
            if (_screenCaptureService != null)
            {
                // The capture skin comes from the screen image theme and the current skin from the
                // UI theme, both set before capturing. The result is read back through
                // CapturedBitmap in Opening or OnCapturedBitmapChanged.
                _screenCaptureService.CaptureSkin = Converters.ThemeToSkinColorConverter.ConvertTheme(ScreenImageTheme.Value);
                _screenCaptureService.CurrentSkin = Converters.ThemeToSkinColorConverter.ConvertTheme(UITheme.Value);

                _screenCaptureService.CaptureScreen();
            }
            else
            {
                // A capture cannot be taken when the service was not found.
                throw new InvalidOperationException("ScreenCaptureService is null");
            }
        }

        public override void Activate(ViewModelActivationInfo info = null)
        {
            base.Activate(info);
            SubscribeToEvents();
        }
        public override void Opening()
        {
            base.Opening();
            // Reuses the last capture held by the service; a fresh capture is taken only when
            // there is none.
            CapturedImage = _screenCaptureService.CapturedBitmap;
            if (CapturedImage == null)
            {
                UpdateImage_Click();
            }
        }
        public override void Closing(DialogButtons result)
        {
            base.Closing(result);
        }

        public override void LeavePage()
        {
            // Events are detached before the base leaves the page, which also saves the user paths
            // when settings events were attached.
            UnsubscribeFromEvents();
            base.LeavePage();
        }

        protected override void SaveFile(string fullFileName)
        {
            string errMsg = null;
            Exception saveRecallException = null;

            ISaveRecallService srs = InstrumentServiceProvider.GetService<ISaveRecallService>();

            // Saving needs the WPF variant of the service, because it accepts the captured bitmap.
            ISaveRecallServiceWpf srsWpf = srs as ISaveRecallServiceWpf;
            if (srsWpf == null)
            {
                errMsg = "Could not find required save/recall service";
            }
            else
            {
                // fullFileName is passed by ref, so the messages below show the name the service
                // leaves in it.
                if (!srsWpf.SaveScreenImageToFile(CapturedImage, ref fullFileName, false, out saveRecallException))
                {
                    // The exception message is preferred; otherwise the message reads "<name> not
                    // saved.".
                    errMsg = saveRecallException != null ? saveRecallException.Message : fullFileName + " not saved.";
                }
            }
            if (string.IsNullOrEmpty(errMsg))
            {
                // Success shows a message for two seconds with no buttons; a failure shows the
                // error with an OK button. The panel closes either way.
                DialogService.Show(new XMessageBox() { Message = fullFileName+" saved.", SecondsUntilAutoClose = 2, Placement = Keysight.XFramework.Presentation.Placement.CenterOnParent, Buttons=DialogButtons.None, TakeFocus = false });
            }
            else
            {
                DialogService.Show(new XMessageBox() { Message = errMsg, SecondsUntilAutoClose = 2, Placement = Keysight.XFramework.Presentation.Placement.CenterOnParent, Buttons = DialogButtons.OK, TakeFocus = false });
            }
            Close();
        }

        protected override void UpdateWithLastInfo(Keysight.XFramework.Presentation.FileBrowserConfiguration fileBrowserConfiguration)
        {
            // Fills the browser configuration with the last screen-image save info kept by the
            // base's WPF service.
            _saveRecallServiceWpf.GetLastScreenInfo(fileBrowserConfiguration);
        }

        private void SystemSetting_Changed(string settingName)
        {
            ISystemSettingsService systemSettingsService = ServiceContext.Get<ISystemSettingsService>();

            // Only the UserPaths setting is mirrored into the file browser's shortcuts; other
            // settings are ignored.
            if (settingName == "UserPaths")
            {
                FileBrowserConfiguration.UserPaths = systemSettingsService.GetSetting<FileBrowserShortcutCollection>(settingName, null);
            }
        }
        protected override string DefaultExtension
        {
            get
            {
                switch (FileType.Value)
                {
                    case FileTypes.Png:
                        return ".png";
                    case FileTypes.Bmp:
                        return ".bmp";
                    case FileTypes.Jpeg:
                        return ".jpg";
                    // Any other value falls back to PNG.
                    default:
                        return ".png";
                }
            }
        }

        protected override Boolean IsSave
        {
            get
            {
                return true;
            }
        }
        protected override SaveRecallKind FileKind
        {
            get { return SaveRecallKind.ScreenImage; }
        }
        private void OnCapturedBitmapChanged(object sender, EventArgs args)
        {
            CapturedImage = _screenCaptureService.CapturedBitmap;
        }

        private System.Windows.Media.Brush CreateBrushFromVisual(System.Windows.Media.Visual v, System.Windows.FrameworkElement screen)
        {
            if (v == null)
            {
                throw new ArgumentNullException("v");
            }
            // Renders v into a 96 DPI Pbgra32 bitmap the size of screen, with the size truncated
            // to whole pixels.
            var targetBitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)screen.ActualWidth, (int)screen.ActualHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            targetBitmap.Render(v);
            var result = new System.Windows.Media.ImageBrush(targetBitmap);
            // Freezing makes the brush immutable so WPF lets it be used from other threads.
            result.Freeze();
            return result;
        }
    }
}
