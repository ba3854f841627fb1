using Agilent.SA.InstInterfaces;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.SystemInternal;
using Agilent.SA.Types;
using Keysight.XFramework.Presentation;
using System;
using Keysight.XFramework.Common;
using Keysight.SA.Data;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// Measurement data view model should use this instead of MeasurementDataViewModel it dosen't have any dependencies to the DM
	/// You can't use trace used in this class as trace file, trace number is being modify before saving and is a copy
	/// </summary>
	public abstract class RecallBaseMeasDataViewModel<TEnum>: SaveRecallBaseDataViewModel<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable
	{
		/// <summary>
		/// Gets the TraceData manager for this save recall view model.
		/// </summary>
		protected ISaveRecallSelectionViewDataManager<TraceWOAll> TraceViewDataManager { get; private set; }

		/// <summary>
		/// Initialize 
		/// </summary>
		public RecallBaseMeasDataViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(model, parent, viewLocator, serviceContext)
		{
			// Initialize runs only when this is the runtime type, so it runs once, after every
			// constructor in the chain has finished; each subclass repeats this check for itself.
			if (GetType() == typeof(RecallBaseMeasDataViewModel<TEnum>))
			{
				Initialize();
			}
		}

		/// <summary>
		/// Initialize 
		/// </summary>
		protected void Initialize()
		{
			// The manager is created before base.Initialize so that later setup steps reading
			// TraceViewDataManager find it set.
			TraceViewDataManager = CreateTraceViewDataManager("TraceRecallShadow", SoftpanelResources.Methods.RecallToTrace);

			base.Initialize();

			//Override the ViewModel.Name to return the diferrent string 
			Name.GetFunction =  SoftpanelResources.Methods.MeasurementData; 

			// The manager is initialized last, after base setup and the Name override are in
			// place.
			TraceViewDataManager.Initialize();
		}

		/// <summary>
		/// For RecallMeasData: it indicates it's recalling, so we provide additional handling
		/// </summary>
		protected override bool IsSave
		{
			get { return false; }
		}

		/// <summary>
		/// Create the view data manager used for selecting trace data.
		/// </summary>
		/// <param name="traceValueName">Name of the trace value</param>
		/// <param name="traceLabelFunc">Label for the trace value</param>
		/// <returns>instance of the manager.</returns>
		virtual protected ISaveRecallSelectionViewDataManager<TraceWOAll> CreateTraceViewDataManager(string traceValueName, Func<string> traceLabelFunc)
		{
			return new RecallTraceViewDataManager(ViewData, Data, AddValue, traceValueName, traceLabelFunc, null);
		}

		/// <summary>
		/// Recall the specified file.
		/// </summary>
		/// <param name="fullFileName">full path to file</param>
		override protected void RecallFile(string fullFileName)
		{
			// The view closes before the recall starts, so it is already closed when the entry is
			// disabled or the import throws.
			Close();

			try
			{
				var entry = SelectedEntry;

                // A disabled entry posts a data type error with the entry's own message and skips
                // the import.
                if (!entry.IsEnabled)
                {
                    var messageService = InstrumentServiceProvider.GetService<IMessageService>();
                    messageService.PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.ExtendedStatus_DataTypeError, entry.DisabledMessage);
                    return;
                }
                _saveRecallServiceWpf.ImportDataFromFile(fullFileName, entry.FileType, entry.DataIndex);	
			}
			catch (Exception e)
			{
				// Recall failures are logged and not rethrown, so the caller never sees the
				// exception.
				MessageLogger.Instance.PublishException("Error recalling " + fullFileName, e, System.Diagnostics.EventLogEntryType.Error);
			}
		}

		public override void Opening()
		{
			base.Opening();
			// Runs on every Opening, so trace choices are refreshed each time the view is shown
			// again.
			RefreshOnReentry();
		}
		/// <summary>
		/// Refresh the view-model upon reentry (when view-model is shown again).
		/// </summary>
		protected virtual void RefreshOnReentry()
		{
			// The manager stays null until Initialize has run.
			if(TraceViewDataManager == null) return;
			TraceViewDataManager.RefreshOnReentry();
		}

		/// <summary>
		/// Setting the TraceRecall flag in service object
		/// </summary>
		override protected void SetTraceRecallFlag()
		{
			if(TraceViewDataManager == null) return;

			// When the parameter is missing or is not an IEnumParameter, nothing is written.
			IEnumParameter param = GetTraceRecallParameter() as IEnumParameter;
			if ( param != null )
			{
				param.Value = TraceViewDataManager.SelectedValue;
			}
		}
	}
}
