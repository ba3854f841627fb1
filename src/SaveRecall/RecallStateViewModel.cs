using System;
using System.Diagnostics;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.SystemInternal;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// Recall page of the state: from a state register or a state file. The recall twin of SaveStateViewModel.
	/// </summary>
	[View(typeof(RecallStateBaseView))]
	public class RecallStateViewModel : SaveRecallRegisterBaseViewModel
	{
		public RecallStateViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(viewData, parent, viewLocator, serviceContext)
		{
			if (GetType() == typeof(RecallStateViewModel))
			{
				Initialize();
			}
		}

		protected void Initialize()
		{
			base.Initialize();

			// InitializeFromTrace runs after the panel is set up. A subclass must create anything
			// its override uses before calling this Initialize.
			InitializeSaveRecallPanel("RecallStateSaveRecallPanel", "RecallStateRecallFromFile", SoftpanelResources.Methods.RecallFromFile);
			InitializeFromTrace();
			// A subclass that wants another title must assign it after calling this Initialize.
			Name.GetFunction = SoftpanelResources.Methods.State;
		}

		// allow view model to add the controls that go with a trace recall
		protected virtual void InitializeFromTrace() { }

		protected override bool IsSave { get { return false; } }

		protected override RegisterTypeEnum RegisterType { get { return RegisterTypeEnum.State; } }

		protected virtual bool RecallsState { get { return true; } }

		protected override void RecallFile(string fullFileName)
		{
			// The dialog closes before the recall, so it is closed even if the recall throws.
			Close();
			try
			{
				_saveRecallServiceWpf.RecallStateFromFile(fullFileName, RecallsState);
			}
			catch (Exception e)
			{
				// Exceptions are logged and not rethrown.
				MessageLogger.Instance.PublishException("Error recalling " + fullFileName, e, EventLogEntryType.Error);
			}
		}
	}
}
