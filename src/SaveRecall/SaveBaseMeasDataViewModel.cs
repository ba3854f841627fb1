/*
 * Drives the dialog that saves measurement data. It builds a trace selection manager first and
 * initializes it last, after the base setup and the dialog name. Saving either exports the
 * selected entry's file type and data index through the save/recall service, or posts a mass
 * storage error when that entry is disabled. When the save flag is set, the selected trace is
 * copied into the trace-save parameter. Opening the dialog again resyncs the shown trace from the
 * selected-trace parameter.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Model;
using Keysight.XFramework.Presentation;
using System;
using System.Diagnostics;
using Agilent.SA.Application.ResourceCatalog;

namespace Xsa.Presentation.SaveRecall
{
    public abstract class SaveBaseMeasDataViewModel<TEnum> : SaveRecallBaseDataViewModel<TEnum> 
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        protected ISaveRecallSelectionViewDataManager<TraceWAll> TraceViewDataManager { get; private set; }

        public SaveBaseMeasDataViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
          : base(model, parent, viewLocator, serviceContext)
        {
            // Only an object of exactly this type initializes here. A derived class must call
            // Initialize from its own constructor, and until it does TraceViewDataManager stays
            // null, which the null checks in RefreshOnReentry and SetTraceSaveFlag allow for.
            if (GetType() == typeof(SaveBaseMeasDataViewModel<TEnum>))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            TraceViewDataManager = CreateTraceViewDataManager("TraceSaveShadow", SoftpanelResources.Methods.SaveFromTrace);

            base.Initialize();

            Name.GetFunction = SoftpanelResources.Methods.MeasurementData;

            // Initializing the manager registers its values through AddValue. The trace choice is
            // added to the view only when more than one trace is available.
            TraceViewDataManager.Initialize();
        }

        protected override bool IsSave { get { return true; } }

        protected virtual ISaveRecallSelectionViewDataManager<TraceWAll> CreateTraceViewDataManager(string selectionValueName, Func<string> selectionLabelFunc)
        {
            return new SaveTraceViewDataManager(ViewData, Data, AddValue, selectionValueName, selectionLabelFunc);
        }

        protected override void SaveFile(string fullFileName)
        {
            try
            {
                var dataEntry = SelectedEntry;
                // A disabled entry posts its own message as a mass storage error and returns
                // early, so the dialog stays open.
                if (!dataEntry.IsEnabled)
                {
                    IMessageService messageService = InstrumentServiceProvider.GetService<IMessageService>();
                    messageService.PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.MassStorageError, dataEntry.DisabledMessage);
                    return;
                }
                // The file name is passed by ref, so any name the service writes back before
                // failing is the one in the logged message.
                _saveRecallServiceWpf.ExportDataToFile(ref fullFileName, dataEntry.FileType, dataEntry.DataIndex);
            }
            catch (Exception e)
            {
                MessageLogger.Instance.PublishException("Error saving " + fullFileName, e, EventLogEntryType.Error);
            }
            // The dialog closes after a successful export and also after a logged exception.
            Close();
        }

        public override void Opening()
        {
            base.Opening();

            RefreshOnReentry();
        }

        protected virtual void RefreshOnReentry()
        {
            if (TraceViewDataManager == null)
                return;
            TraceViewDataManager.RefreshOnReentry();
        }

        protected override void SetTraceSaveFlag()
        {
            if (TraceViewDataManager == null)
                return;

            // If no trace-save parameter exists, nothing is written. Otherwise it receives a
            // single trace or All.
            var traceParam = GetTraceSaveParameter();
            if (traceParam != null)
                traceParam.Value = TraceViewDataManager.SelectedValue;
        }
    }
}
