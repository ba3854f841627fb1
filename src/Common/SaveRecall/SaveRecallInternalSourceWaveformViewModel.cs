/*
 * Provides one save or recall page for the internal source's waveform, with the direction fixed by
 * the isSave flag. Its overrides supply the sequence default directory, the last-used browser
 * settings and the .seq extension. SaveFile and RecallFile pass the chosen path to the WPF
 * save/recall service's sequence export or import. The waveform type decides whether analyzer
 * settings go with the file, and it sets the page's displayed name.
 */
using System;
using System.Diagnostics;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;
using Agilent.SA.Types;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.Common.SaveRecall
{
    /// <summary>
    /// Save/recall page of the internal source's waveform: a segment holds the source's settings, a sequence
    /// the source's and the analyzer's.
    /// </summary>
    public class SaveRecallInternalSourceWaveformViewModel : SaveRecallBaseViewModel
    {
        private readonly bool _isSave;
        private readonly SourceWaveformType _waveformType;

        public SaveRecallInternalSourceWaveformViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, bool isSave, SourceWaveformType waveformType)
            : base(viewData, parent, viewLocator, serviceContext)
        {
            _isSave = isSave;
            _waveformType = waveformType;

            // Initialize runs here only for this exact class, so a subclass can set its own state
            // first and then call Initialize itself.
            if (GetType() == typeof(SaveRecallInternalSourceWaveformViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();

            // The panel label depends on IsSave, which reads _isSave, so the field must be set
            // before Initialize runs.
            InitializeSaveRecallPanel("SourceWaveformSaveRecallPanel", "SourceWaveformFileAction", IsSave ? (Func<string>)SoftpanelResources.Methods.SaveAs_Slider : SoftpanelResources.Methods.RecallFrom);
            Name.GetFunction = GetFileTypeText;
        }

        protected override bool IsSave
        {
            get { return _isSave; }
        }

        protected override SaveRecallKind FileKind
        {
            get { return SaveRecallKind.Sequence; }
        }

        private bool HasAnalyzer
        {
            // A segment carries only source settings; only a sequence also includes the
            // analyzer's.
            get { return _waveformType == SourceWaveformType.Sequence; }
        }

        protected override string DefaultExtension
        {
            get { return ".seq"; }
        }

        protected override string GetDefaultDirectory(IApplicationInfo appInfo)
        {
            return _saveRecallService.GetSequenceDefaultDirectory(appInfo);
        }

        protected override string GetFileTypeText()
        {
            return HasAnalyzer ? SoftpanelResources.Sequence : SoftpanelResources.Segment;
        }

        protected override void UpdateWithLastInfo(FileBrowserConfiguration fileBrowserConfiguration)
        {
            _saveRecallServiceWpf.GetLastSequenceInfo(fileBrowserConfiguration);
        }

        protected override void SaveFile(string fullFileName)
        {
            try
            {
                _saveRecallServiceWpf.ExportSequenceToFile(fullFileName, true, HasAnalyzer);
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed, so callers never see an exception, and
                // Close still runs.
                MessageLogger.Instance.PublishException("Error saving " + fullFileName, e, EventLogEntryType.Error);
            }
            Close();
        }

        protected override void RecallFile(string fullFileName)
        {
            // Recall closes the page before importing, unlike save, so the page is closed whether
            // or not the import succeeds.
            Close();
            try
            {
                _saveRecallServiceWpf.ImportSequenceFromFile(fullFileName, true, HasAnalyzer);
            }
            catch (Exception e)
            {
                MessageLogger.Instance.PublishException("Error recalling " + fullFileName, e, EventLogEntryType.Error);
            }
        }
    }
}
