/*
 * Saves the instrument state together with trace data. It reuses the state save dialog but reports
 * Trace as both register type and file kind, and takes its name from the trace-and-state resource.
 * Its trace selection manager is initialized inside the base Initialize, through the
 * InitializeFromTrace override. Saving calls the service's state save with false as the flag,
 * where the state-only view passes true. The chosen trace reaches the save through
 * SetTraceSaveFlag.
 */
using System;
using System.Diagnostics;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Agilent.SA.SystemInternal;
using Agilent.SA.Types;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application.ResourceCatalog;

namespace Xsa.Presentation.SaveRecall
{
    public class SaveStateTraceViewModel : SaveStateBaseViewModel
    {
        protected SaveTraceViewDataManager _traceViewDataManager = null;

        public SaveStateTraceViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
          : base(model, parent, viewLocator, serviceContext)
        {
            // A subclass must call Initialize itself, or the trace manager stays null.
            if (GetType() == typeof(SaveStateTraceViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            // The manager must exist before base.Initialize, because the base calls
            // InitializeFromTrace, which initializes this field.
            _traceViewDataManager = CreateTraceViewDataManager("TraceSaveShadow", SoftpanelResources.Methods.SaveFromTrace);

            base.Initialize();

            Name.GetFunction = SoftpanelResources.Methods.TraceAndState;
        }

        protected virtual SaveTraceViewDataManager CreateTraceViewDataManager(string valueName, Func<string> labelFunc)
        {
            return new SaveTraceViewDataManager(ViewData, Data, AddValue, valueName, labelFunc);
        }

        // In this view model we need to destinguish between the FileKind of SaveRecall operation and the RegisterType.  The FileKind will help us
        // handle the FileInformation and Select menu items, while the RegisterType is used to identify where to store the recall state (Register0)
        protected override RegisterTypeEnum RegisterType { get { return RegisterTypeEnum.Trace; } }
        protected override SaveRecallKind FileKind { get { return SaveRecallKind.Trace; } }


        protected override void SaveFile(string fullFileName)
        {
            try
            {
                // The file name is passed by ref, so the logged name includes any name the service
                // wrote back.
                _saveRecallServiceWpf.SaveStateToFile(ref fullFileName, false);
            }
            catch (Exception e)
            {
                MessageLogger.Instance.PublishException("Error saving " + fullFileName, e, EventLogEntryType.Error);
            }
            Close();
        }

        protected override void InitializeFromTrace()
        {
            // Without view data the manager is left uninitialized.
            if (ViewData == null)
                return;

            _traceViewDataManager.Initialize();
        }

        public override void Opening()
        {
            base.Opening();
            // Resyncs the shown trace from the selected-trace parameter each time the view is
            // reentered.
            _traceViewDataManager.RefreshOnReentry();
        }

        // in the "SaveStateTraceViewModel" we always save the trace.
        protected override void SetTraceSaveFlag()
        {
            // Copies the chosen trace, or All, into the trace-save parameter when that parameter
            // exists.
            var traceParam = GetTraceSaveParameter();
            if (traceParam != null)
                traceParam.Value = _traceViewDataManager.SelectedValue;
        }
    }
}
