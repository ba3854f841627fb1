/*
 * Saves and recalls a correction group file through the save/recall service, using one fixed
 * container type and data index 0 for every export, import, directory lookup and info query. The
 * save/recall flag from the constructor chooses between the two actions and sets the panel's
 * action label. File names default to the AmpcorGroup_ prefix and a .csv extension.
 */
namespace Xsa.Presentation.SaveRecall
{
	using Agilent.SA.InstInterfaces;
	using Agilent.SA.Serialize;
	using Agilent.SA.SystemInternal;
	using Agilent.SA.Types;
    using Keysight.XFramework.Common;
    using Keysight.XFramework.Presentation;
	using Keysight.SA.Data;
	using System;

	using Agilent.SA.Application.ResourceCatalog;
	using System.Diagnostics;

	/// <summary>
	/// View model for loading/saving Correction Group file.
	/// </summary>
	[ViewAttribute(typeof(SaveRecallAmpCorBaseView))]
	public class SaveRecallCorrectionGroupViewModel : SaveRecallBaseViewModel
	{
		private bool _isSave;
		public string SaveCorrGroupSaveToFile = "CorrectionsFileActionSetting";
		/// <summary>
		/// Stays the same for the object's whole lifetime; nothing in this class changes it.
		/// </summary>
		private DataContainerType _dataContainerType = DataContainerType.CorrectionSentinel;
		public SaveRecallCorrectionGroupViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, bool isSave)
			: base(model, parent, viewLocator, serviceContext)
		{
			if (GetType() == typeof(SaveRecallCorrectionGroupViewModel))
				Initialize();
			_isSave = isSave;
		}

		protected void Initialize()
		{
			base.Initialize();
			Name.GetFunction = SoftpanelResources.Methods.CorrectionGroupSingleLine;

			// The label is a lambda, so IsSave is read each time the label is requested and not
			// once here.
			InitializeSaveRecallPanel("SaveCorrGroupSaveRecallPanel", SaveCorrGroupSaveToFile, () => { return IsSave ? SoftpanelResources.SaveAs_Slider : SoftpanelResources.RecallFrom; });
		}

		protected override void SaveFile(string fullFileName)
		{
			try
			{
				// fullFileName is passed by ref, so a name changed by the service is the one that
				// is logged on error.
				_saveRecallServiceWpf.ExportDataToFile(ref fullFileName, _dataContainerType, 0);
			}
			catch (Exception ex)
			{
				MessageLogger.Instance.PublishException("Error saving " + fullFileName, ex, EventLogEntryType.Error);
			}
			// Closes after the attempt whether or not it failed, since exceptions are logged and
			// not rethrown.
			Close();
		}

		protected override void RecallFile(string fullFileName)
		{
			// Recall closes the panel first and imports afterwards.
			Close();
			try
			{
				_saveRecallServiceWpf.ImportDataFromFile(fullFileName, _dataContainerType, 0);
			}
			catch (Exception ex)
			{
				MessageLogger.Instance.PublishException("Error recalling " + fullFileName, ex, EventLogEntryType.Error);
			}
		}

		protected override string DefaultPrefix
		{
			get { return "AmpcorGroup_"; }
		}

		protected override string DefaultExtension => ".csv" ;

		protected override string GetDefaultDirectory(IApplicationInfo appInfo)
		{
			return _saveRecallService.GetDataDefaultDirectory(_dataContainerType, appInfo);
		}

		protected override SaveRecallKind FileKind => SaveRecallKind.CorrectionsGroup;

		protected override bool IsSave
		{
			get { return _isSave; }
		}

		protected override void UpdateWithLastInfo(FileBrowserConfiguration fileBrowserConfiguration)
		{
			// A missing configuration is ignored; otherwise the data info for the fixed container
			// type is requested with that configuration.
			if (fileBrowserConfiguration == null)
				return;

			_saveRecallServiceWpf.GetDataInfo(fileBrowserConfiguration, _dataContainerType);
		}
	}
}
