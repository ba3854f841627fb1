using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Types;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// Recall page of a trace with its state (a ".trace" register or file) into the trace chosen under
	/// "TraceRecallShadow". The recall twin of SaveStateTraceViewModel.
	/// </summary>
	public class RecallStateTraceViewModel : RecallStateViewModel
	{
		protected RecallTraceViewDataManager _traceViewDataManager = null;

		public RecallStateTraceViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(viewData, parent, viewLocator, serviceContext)
		{
			if (GetType() == typeof(RecallStateTraceViewModel))
			{
				Initialize();
			}
		}

		/// <summary>
		/// This hides the base Initialize. The base constructor's type check fails for this type,
		/// so only this Initialize runs.
		/// </summary>
		protected new void Initialize()
		{
			// The manager must exist before base.Initialize, because that calls
			// InitializeFromTrace, which uses _traceViewDataManager.
			_traceViewDataManager = new RecallTraceViewDataManager(ViewData, Data, AddValue, "TraceRecallShadow", SoftpanelResources.Methods.RecallToTrace);

			base.Initialize();

			// This is set after base.Initialize so it replaces the State title set there.
			Name.GetFunction = SoftpanelResources.Methods.TraceAndState;
		}

		protected override RegisterTypeEnum RegisterType { get { return RegisterTypeEnum.Trace; } }
		protected override SaveRecallKind FileKind { get { return SaveRecallKind.Trace; } }
		/// <summary>
		/// False makes RecallFile pass RecallsState=false to RecallStateFromFile.
		/// </summary>
		protected override bool RecallsState { get { return false; } }

		protected override void InitializeFromTrace()
		{
			if (ViewData == null)
				return;

			_traceViewDataManager.Initialize();
		}

		public override void Opening()
		{
			base.Opening();
			_traceViewDataManager.RefreshOnReentry();
		}

		// recall the trace into the chosen one
		protected override void SetTraceRecallFlag()
		{
			// If there is no trace recall parameter, no selection is applied.
			var traceParam = GetTraceRecallParameter();
			if (traceParam != null)
				traceParam.Value = _traceViewDataManager.SelectedValue;
		}
	}
}
