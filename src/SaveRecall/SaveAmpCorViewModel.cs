using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;
using Agilent.SA.Types;
using System;
using System.Diagnostics;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// View-model for save amplitude correction
	/// </summary>
	public class SaveAmpCorViewModel : SaveRecallAmpCorBaseViewModel
	{
		#region constructor
		/// <summary>
		/// create save amplitude correction view model
		/// </summary>
		/// <param name="model"></param>
		/// <param name="parent"></param>
		/// <param name="viewLocator"></param>
		/// <param name="serviceContext"></param>
		public SaveAmpCorViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(model, parent, viewLocator, serviceContext)
		{
			// Only the most-derived type runs Initialize, so it runs once, after every
			// constructor.
			if (GetType() == typeof(SaveAmpCorViewModel))
			{
				Initialize();
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Implements the GUI setup for the save/recall data controller.
		/// </summary>
		protected void Initialize()
		{
			base.Initialize();
			InitializeSaveRecallPanel("SaveAmpCorSaveRecallPanel", FileActionSettingName, SoftpanelResources.Methods.SaveAs_Slider);
		}

		/// <summary>
		/// save to file
		/// </summary>
		/// <param name="fullFileName"></param>
		override protected void SaveFile(string fullFileName)
		{
			try
			{
                var entry = SelectedEntry;
                // A disabled entry posts a data type error and returns before Close, so the view
                // stays open.
                if (!entry.IsEnabled)
                {
                    var messageService = InstrumentServiceProvider.GetService<IMessageService>();
                    messageService.PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.ExtendedStatus_DataTypeError, entry.DisabledMessage);
                    return;
                }
                // The file name is passed by ref, so the service may replace it, and the error log
                // below reports the replaced name.
                _saveRecallServiceWpf.ExportDataToFile(ref fullFileName, entry.FileType, entry.DataIndex);
			}
			catch (Exception e)
			{
				MessageLogger.Instance.PublishException("Error saving " + fullFileName, e, System.Diagnostics.EventLogEntryType.Error);
			}
			// Close runs after both a successful save and a logged failure.
			Close();
		}

		/// <summary>
		/// For SaveAmpCor: it is not in recall process
		/// </summary>
		protected override bool IsSave
		{
			get { return true; }
		}
		#endregion
	}
}
