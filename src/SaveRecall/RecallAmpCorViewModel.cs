using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;

using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

using System;
using System.Diagnostics;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// View model for recalling files.
	/// </summary>
	public class RecallAmpCorViewModel : SaveRecallAmpCorBaseViewModel
	{
		/// <summary>
		/// Create a View for recalling various files.
		/// </summary>
		/// <param name="model">The associated reference to the ViewData.</param>
		/// <param name="parent">The parent ViewModel to this one (i.e. the current/active Mode).</param>
		/// <param name="viewLocator">The view locator passed on to the base view model.</param>
		/// <param name="serviceContext">The service context passed on to the base view model.</param>
		public RecallAmpCorViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(model, parent, viewLocator, serviceContext)
		{
			// Initialize runs only when this is the most-derived type. Subclasses must call it
			// themselves.
			if (GetType() == typeof(RecallAmpCorViewModel))
				Initialize();
		}

		#region RecallAmpCorViewModel Methods...
		protected void Initialize()
		{
			base.Initialize();
			InitializeSaveRecallPanel("RecallAmpCorSaveRecallPanel", FileActionSettingName, SoftpanelResources.Methods.RecallFrom);
		}
		#endregion

		protected override void RecallFile(string fullFileName)
		{
			// The dialog is closed before importing, so it closes even when the entry is disabled
			// or the import throws.
			Close();
			try
			{
				var selection = SelectedEntry;
				// A disabled entry posts its DisabledMessage as an error, and nothing is imported.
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
				// Failures are only logged. The caller sees no exception and the dialog is already
				// closed.
				MessageLogger.Instance.PublishException("Error recalling " + fullFileName, ex, EventLogEntryType.Error);
			}
		}

		protected override bool IsSave
		{
			get { return false; }
		}
	}
}
