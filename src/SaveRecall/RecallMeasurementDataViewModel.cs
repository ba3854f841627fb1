using Agilent.SA.InstInterfaces;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Types;
using Keysight.XFramework.Presentation;
using System;
using System.Linq;
using Keysight.XFramework.Common;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// View model for recall measurement data 
	/// </summary>
	[View(typeof(RecallMeasurementDataView))]
	public abstract class RecallMeasurementDataViewModel : RecallBaseMeasDataViewModel<MeasurementDataType>
	{
		/// <summary>
		/// Creates a RecallMeasurementDataViewModel.
		/// </summary>
		/// <param name="model">IViewDataEx</param>
		/// <param name="parent">IViewModel</param>
		/// <param name="viewlocator">ViewLocator</param>
		/// <param name="serviceContext">ServiceContext</param>
		public RecallMeasurementDataViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(model, parent, viewLocator, serviceContext)
		{
			// The class is abstract, so concrete subclasses run Initialize from their own
			// constructors.
			if (GetType() == typeof(RecallMeasurementDataViewModel))
			{
				Initialize();
			}
		}

		/// <summary>
		/// Initialize 
		/// </summary>
		protected void Initialize()
		{
			// Base setup runs first, so the trace manager and base state exist before the panel is
			// built.
			base.Initialize();
			InitializeSaveRecallPanel("RecallMeasDataSaveRecallPanel", "RecallMeasDataRecallFromFile", SoftpanelResources.Methods.RecallFrom);
		}

		/// <summary>
		/// SaveRecallKind from SaveRecall file
		/// </summary>
		protected override SaveRecallKind FileKind
		{
			// The file kind is derived from the current SelectedDataType on every read, so it
			// follows changes to the selection.
			get { return SaveRecallUtils.ToSaveRecallKind(SelectedDataType); }
		}

		/// <summary>
		/// Gets the setting name for the data type available setting.
		/// </summary>
		override protected string DataTypeSettingName
		{
			get
			{
				// This is the setting key for the list of available data types.
				return "AvailableDataTypes";
			}
		}

		/// <summary>
		/// Gets the label function for the data type setting.
		/// </summary>
		override protected Func<string> DataTypeSettingLabelFunc
		{
			get
			{
				return SoftpanelResources.Methods.DataType;
			}
		}
	}
}
