/*
 * Adds a trace selection and the save/recall actions for measurement data on top of the data type
 * selection. The isSave flag given at construction picks one path: save builds a trace selection
 * over TraceWAll, recall builds one over TraceWOAll, and the other manager stays null. Save and
 * recall both read the selected entry, answer a disabled entry with a SCPI error, and otherwise
 * pass its FileType and DataIndex to the save/recall service. Each time the panel opens, the
 * active trace selection is refreshed, and the trace save or recall flag is set from its selected
 * value.
 */
namespace Xsa.Presentation.SaveRecall
{
	using Agilent.SA.InstInterfaces;
	using Agilent.SA.Serialize;
	using Agilent.SA.SystemInternal;

	using Keysight.SA.Data;
	using Keysight.XFramework.Common;
	using Keysight.XFramework.Presentation;

	using Agilent.SA.Application.ResourceCatalog;

	using System;
	using System.Diagnostics;
	using System.Windows.Controls;
	using Agilent.SA.Types;

    public abstract class SaveRecallBaseMeasDataViewModel<TEnum> : SaveRecallBaseDataViewModel<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable
    {
		#region Class fields...
		private bool _isSave;
		/// <summary>
		/// When true, the trace managers keep their own entry count and _numberOfTraces is ignored.
		/// </summary>
		private bool _autoNumberOfTraces;
		private int _numberOfTraces;
		#endregion

		#region Constructor...
		public SaveRecallBaseMeasDataViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, bool isSave, bool autoNumOfTraces, int numOfTraces)
			: base(model, parent, viewLocator, serviceContext)
		{
			_isSave = isSave;
			_autoNumberOfTraces = autoNumOfTraces;
			_numberOfTraces = numOfTraces;

			if (GetType() == typeof(SaveRecallBaseMeasDataViewModel<TEnum>))
				Initialize();
		}
		#endregion

		#region Initialize...
		protected void Initialize()
		{
			if (IsSave)
			{
				// The manager is created before base.Initialize because that call runs
				// InitializeDataTypeDefinition, where subclasses build entries around this
				// manager. The manager's own Initialize runs only after that.
				SaveTraceViewDataManager = CreateSaveTraceViewDataManager("TraceSaveShadow", SoftpanelResources.Methods.SaveFromTrace);

				base.Initialize();
				SaveTraceViewDataManager.Initialize();

				InitializeSaveRecallPanel("SaveMeasDataSaveRecallPanel", "SaveMeasDataSaveToFile", SoftpanelResources.Methods.SaveAs_Slider);
			}
			else
			{
				RecallTraceViewDataManager = CreateRecallTraceViewDataManager("TraceRecallShadow", SoftpanelResources.Methods.RecallToTrace);

				base.Initialize();
				RecallTraceViewDataManager.Initialize();

				InitializeSaveRecallPanel("RecallMeasDataSaveRecallPanel", "RecallMeasDataRecallFromFile", SoftpanelResources.Methods.RecallFrom);
			}
			
			Name.GetFunction = SoftpanelResources.Methods.MeasurementData;
		}

		#region SaveToOrRecallFrom_Click Methods...

		protected virtual ISaveRecallSelectionViewDataManager<TraceWAll> CreateSaveTraceViewDataManager(string selectionValueName, Func<string> selectionLabelFunc)
		{
			if (_autoNumberOfTraces)
				return new SaveTraceViewDataManager(ViewData, Data, AddValue, selectionValueName, selectionLabelFunc, TraceNamesFunc);

			// With a fixed count, NumberOfEntries is set to _numberOfTraces right after the
			// manager is constructed.
			return new SaveTraceViewDataManager(ViewData, Data, AddValue, selectionValueName, selectionLabelFunc, TraceNamesFunc) { NumberOfEntries = _numberOfTraces };
		}

        protected virtual ISaveRecallSelectionViewDataManager<TraceWOAll> CreateRecallTraceViewDataManager(string selectionValueName, Func<string> selectionLabelFunc)
		{
			if (_autoNumberOfTraces)
				return new RecallTraceViewDataManager(ViewData, Data, AddValue, selectionValueName, selectionLabelFunc, TraceNamesFunc);

			return new RecallTraceViewDataManager(ViewData, Data, AddValue, selectionValueName, selectionLabelFunc, TraceNamesFunc) { NumberOfEntries = _numberOfTraces };
		}

		protected virtual Func<int, string> TraceNamesFunc
		{
			// Null by default; subclasses can return a function that gives a trace's name from its
			// index.
			get { return null; }
		}
		#endregion

		#region SaveRecallBaseViewData
		protected override void SaveFile(string fullFileName)
		{
			try
			{
				var selection = SelectedEntry;
				if (!selection.IsEnabled)
				{
					var msgService = InstrumentServiceProvider.GetService<IMessageService>();
					msgService.PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.SyntaxErrorNotAllowed, selection.DisabledMessage);
				}
				else
					_saveRecallServiceWpf.ExportDataToFile(ref fullFileName, selection.FileType, selection.DataIndex);
			}
			catch (Exception ex)
			{
				MessageLogger.Instance.PublishException("Error saving " + fullFileName, ex, EventLogEntryType.Error);
			}

			// Save closes the panel after the attempt even when it failed, because exceptions are
			// logged here and not rethrown.
			Close();
		}

		protected override void RecallFile(string fullFileName)
		{
			// Recall closes the panel before importing, so the panel is already closed when an
			// error is posted or logged.
			Close();
			try
			{
				var selection = SelectedEntry;
				if (!selection.IsEnabled)
				{
					var msgService = InstrumentServiceProvider.GetService<IMessageService>();
					msgService.PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.SyntaxErrorNotAllowed, selection.DisabledMessage);
				}
				else
					_saveRecallServiceWpf.ImportDataFromFile(fullFileName, selection.FileType, selection.DataIndex);
			}
			catch (Exception ex)
			{
				MessageLogger.Instance.PublishException("Error recalling " + fullFileName, ex, EventLogEntryType.Error);
			}
		}

		protected override bool IsSave
		{
			get { return _isSave; }
		}

		public override void Opening()
		{
			base.Opening();
			// Runs after the base opening, so the active trace selection is brought up to date
			// each time the panel is shown again.
			RefreshOnReentry();
		}

		protected virtual void RefreshOnReentry()
		{
			if (IsSave)
			{
				// Only the manager for the current mode is ever created, and neither one exists
				// before Initialize has run.
				if (SaveTraceViewDataManager == null)
					return;

				SaveTraceViewDataManager.RefreshOnReentry();
			}
			else
			{
				if (RecallTraceViewDataManager == null)
					return;

				RecallTraceViewDataManager.RefreshOnReentry();
			}
		}

		protected override void SetTraceSaveFlag()
		{
			// There is nothing to copy outside save mode, and when no target parameter exists,
			// nothing is set.
			if (SaveTraceViewDataManager == null)
				return;

			var param = GetTraceSaveParameter();
			if (param != null)
				param.Value = SaveTraceViewDataManager.SelectedValue;
		}

		protected override void SetTraceRecallFlag()
		{
			if (RecallTraceViewDataManager == null)
				return;

			var param = GetTraceRecallParameter();
			if (param != null)
				param.Value = RecallTraceViewDataManager.SelectedValue;
		}
		#endregion
		#endregion
		
		protected ISaveRecallSelectionViewDataManager<TraceWAll> SaveTraceViewDataManager { get; private set; }
		protected ISaveRecallSelectionViewDataManager<TraceWOAll> RecallTraceViewDataManager { get; private set; }
	}
}
