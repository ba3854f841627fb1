/*
 * Saves or recalls measurement trace data with a single data type, Trace, whose entry and view
 * depend on whether the instance saves or recalls.
 */
namespace Xsa.Presentation.SaveRecall
{
	using Keysight.XFramework.Common;
	using Keysight.XFramework.Presentation;
	using Agilent.SA.Application.ResourceCatalog;
	using Agilent.SA.Serialize;
	using System;
	using Agilent.SA.Types;

    public class SaveRecallTraceMeasDataViewModel : SaveRecallBaseMeasDataViewModel<MeasurementDataType>
    {
		/// <summary>
		/// By default the trace count is automatic, and numOfTraces is then ignored.
		/// </summary>
		public SaveRecallTraceMeasDataViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, bool isSave, bool autoNumOfTraces = true, int numOfTraces = 0)
			: base(model, parent, viewLocator, serviceContext, isSave, autoNumOfTraces, numOfTraces)
		{
			// Initialize here resolves to the measurement data base's Initialize, which hides the
			// data base's Initialize and calls it.
			if (GetType() == typeof(SaveRecallTraceMeasDataViewModel))
				Initialize();
		}

		protected override void InitializeDataTypeDefinition()
		{
			// Runs inside base.Initialize after the matching trace manager has been created, so
			// the entry wraps a manager that is not null.
			if (IsSave)
				AddDataTypeEntry(new SaveTraceDataTypeEntry(SaveTraceViewDataManager));
			else
				AddDataTypeEntry(new RecallTraceDataTypeEntry(RecallTraceViewDataManager));

			DefaultDataType = MeasurementDataType.Trace;
		}

		protected override SaveRecallKind FileKind
		{
            get
            {
                // The kind follows the selected data type, so the base class's trace extension,
                // prefix and directory apply only when this mapping gives SaveRecallKind.Trace.
                return SaveRecallUtils.ToSaveRecallKind(SelectedDataType);
            }
		}

		protected override string DataTypeSettingName
		{
			get { return "AvailableDataTypes"; }
		}

		protected override Func<string> DataTypeSettingLabelFunc
		{
			get { return SoftpanelResources.Methods.DataType; }
		}

		protected override Type ViewType
		{
			get { return IsSave ? typeof(SaveMeasurementDataView) : typeof(RecallMeasurementDataView); }
		}
    }
}
