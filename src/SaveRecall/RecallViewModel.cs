using Agilent.SA.InstInterfaces;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.XFramework.Presentation;
using System;
using Keysight.XFramework.Common;
using Keysight.SA.Data;
using Xsa.Presentation.Common.SaveRecall;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// Base recall view model.
	/// 
	/// Children are added in Initialize() so that the sub-class can override the necessary methods.
	/// </summary>
	public class RecallViewModel : RecallBaseViewModel
	{
		#region members
		private LocalActionValue _undo;
		private LocalActionValue _redo;
		#endregion

		/// <summary>
		/// Initializes a new instance of the RecallViewModel class.
		/// </summary>
		/// <param name="model">IViewDataEx</param>
		/// <param name="parent">IViewModel</param>
		/// <param name="viewlocator">ViewLocator</param>
		/// <param name="serviceContext">ServiceContext</param>
		/// <param name="hasTraces">set to true to create traces child view. Defaults to false.</param>
		/// <param name="hasCorrections">set to true to create corrections child view. Defaults to false.</param>
		public RecallViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, bool hasTraces = false, bool hasCorrections = false)
			: base(model, parent, viewLocator, serviceContext)
		{
			// These are set before Initialize because it reads them. The private setters leave
			// subclasses only the choice of overriding the getters.
			HasTraces = hasTraces;
			HasCorrections = hasCorrections;

			if (GetType() == typeof(RecallViewModel))
			{
				Initialize();
			}
		}

		/// <summary>
		/// Initializes the system-service objects
		/// </summary>
		protected void Initialize()
		{
			base.Initialize();
			// The State child is always added, and first.
			AddChild(new RecallStateViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild("State"), ServiceContext));

			var systemData = InstrumentServiceProvider.GetService<ISystemDataService>();
			var ampcorLlAllowed = systemData.DataDictionary.SafeGetValue<bool>("AmpcorLLAllowed");
			var mpadapterAmpcorLlAllowed = systemData.DataDictionary.SafeGetValue<bool>("MPAdapterAmpcorLLAllowed");

			if (HasTraces)
			{
				AddChild(CreateStateTraceViewModel("TraceState"));
			}

			AddChild<RecallVirtualViewVM>("ScreenConfig");
			
			if (HasMeasData)
			{
				AddChild(CreateMeasDataViewModel("MeasData"));
			}

			// Limits require AmpcorLLAllowed. Corrections accept either flag.
			if (ampcorLlAllowed && HasLimits)
			{
				AddChild(CreateLimitViewModel("Limit"));
			}

			if ((ampcorLlAllowed || mpadapterAmpcorLlAllowed) && HasCorrections)
			{
				AddChild(CreateCorrectionViewModel("Correction"));
			}
			// This hook runs whatever the correction flags are.
			AddCorrectionGroupViewModel();

			// The default CreateLimitViewModel, CreateMaskViewModel and CreateSequenceViewModel
			// assert in debug and return null. A subclass returning true from HasLimits, HasMasks
			// or HasSequence must override the matching factory, or AddChild receives null.
			if (HasMasks)
			{
				AddChild(CreateMaskViewModel("Mask"));
			}
			

			if (HasSequence)
			{
				AddChild(CreateSequenceViewModel("Sequence"));
			}
			
			// The waveform segment child is added only when an internal source control service is
			// registered.
			if (InstrumentServiceProvider.GetService<IInternalSourceCtrl>() != null)
			{
				AddChild(CreateSourceWaveformSegmentViewModel("waveformSegment", SourceWaveformType.Segment));
			}

			//Override the ViewModel.Name to return the diferrent string
			Name.GetFunction = SoftpanelResources.Methods.RecallTitle;
			// Undo\Redo UI is off by default in recall
			HideUndoRedo.Value = false;
			AddUndoRedo();
		}
		// storing Undo\Redo command for Recall here and not under model to have less changes, until we have a better UI for Undo\Redo 
		// in SA softpanel we don't have area for that, therefore navigation does not have that differentiation.
		private IUndoRedoManager _undoRedoManager;
		private void AddUndoRedo()
		{
			// The subscription is removed in Dispose, so the manager does not keep this view model
			// reachable through its event.
			_undoRedoManager = InstrumentServiceProvider.GetService<IUndoRedoManager>();
			_undoRedoManager.UndoRedoListsChanged += OnUndoRedoListsChanged;
			// Values must hold "Undo" and "Redo" as LocalActionValue. Otherwise the `as` cast
			// gives null and setting Action throws.
			_undo = Values["Undo"] as LocalActionValue;
			_undo.Action = () =>
			{
				// The peek makes Undo a no-op on an empty stack. Redo below works the same way.
				var top = _undoRedoManager.PeekUndo();
				if (top != null)
				{
					_undoRedoManager.Undo();
				}
			};
			_redo = Values["Redo"] as LocalActionValue;
			_redo.Action = () =>
			{
				var top = _undoRedoManager.PeekRedo();
				if (top != null)
				{
					_undoRedoManager.Redo();
				}
			};
			// This sets the initial read-only state and tooltips, since no list change has been
			// raised yet.
			OnUndoRedoListsChanged(this, null);
		}
		private void OnUndoRedoListsChanged(object sender, EventArgs e)
		{
			// C++ stack or data objects may change on non UI thread (e.g. use case in CCL, or non UI thread to measurement to UI thread)
			if (UiDispatch.QueueIfOffUiThread(this, new Action<object, EventArgs>(OnUndoRedoListsChanged), sender, e))
			{
				return;
			}
			if (_undo != null)
			{
				// A missing manager or item leaves the action read-only and without a tooltip.
				_undo.IsReadOnly = !(_undoRedoManager?.CanUndo ?? false);
				_undo.ToolTipFunc = _undoRedoManager?.UndoItem?.LabelFunc;
			}
			if (_redo != null)
			{
				_redo.IsReadOnly = !(_undoRedoManager?.CanRedo ?? false);
				_redo.ToolTipFunc = _undoRedoManager?.RedoItem?.LabelFunc;
			}
		}
		/// <summary>
		/// Release resources.
		/// </summary>
		/// <param name="isDisposing">Is disposing</param>
		protected override void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				if (_undoRedoManager != null)
				{
					// _undoRedoManager is null if Initialize never reached AddUndoRedo.
					_undoRedoManager.UndoRedoListsChanged -= OnUndoRedoListsChanged;
				}
			}
			base.Dispose(isDisposing);
		}
		/// <summary>
		/// Create a RecallStateTraceViewModel to be added to this view-model
		/// </summary>
		/// <param name="childName">Name of the child view-model</param>
		/// <returns>Created RecallStateTraceViewModel</returns>
		protected virtual RecallStateTraceViewModel CreateStateTraceViewModel(string childName)
		{
			return new RecallStateTraceViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext);
		}
		/// <summary>
		/// Create a RecallMeasDataViewModelBase to be added to this view-model
		/// </summary>
		/// <param name="childName">Name of the child view-model</param>
		/// <returns>Created RecallMeasDataViewModelBase</returns>
		protected virtual IViewModel CreateMeasDataViewModel(string childName)
		{
			return new RecallMeasDataTraceViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext);
		}
		/// <summary>
		/// Create a RecallAnalysisLimitViewModel to be added to this view-model
		/// </summary>
		/// <param name="childName">Name of the child view-model</param>
		/// <returns>Created RecallAnalysisLimitViewModel</returns>
		protected virtual SaveRecallBaseViewModel CreateLimitViewModel(string childName)
		{
			AssertUtil.DebugAssert(GetType() + ".CreateLimitViewModel()", false, "HasLimits is true, but no implementation for CreateLimitViewModel()");
			return null;
		}
		/// <summary>
		/// Create a RecallAmpCorViewModel to be added to this view-model
		/// </summary>
		/// <param name="childName">Name of the child view-model</param>
		/// <returns>Created RecallAmpCorViewModel</returns>
		protected virtual RecallAmpCorViewModel CreateCorrectionViewModel(string childName)
		{
			return new RecallAmpCorViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext);
		}
		/// <summary>
		/// Create a RecallLimitLineViewModel to be added to this view-model
		/// </summary>
		/// <param name="childName">Name of the child view-model</param>
		/// <returns>Created RecallLimitLineViewModel</returns>
		protected virtual SaveRecallBaseViewModel CreateMaskViewModel(string childName)
		{
			AssertUtil.DebugAssert(GetType() + ".CreateMaskViewModel()", false, "HasMasks is true, but no implementation for CreateMaskViewModel()");
			return null;
		}
		/// <summary>
		/// Create a RecallSequenceViewModel to be added to this view-model
		/// </summary>
		/// <param name="childName">Name of the child view-model</param>
		/// <returns>Created RecallSequenceViewModel</returns>
		protected virtual SaveRecallBaseViewModel CreateSequenceViewModel(string childName)
		{
			AssertUtil.DebugAssert(GetType() + ".CreateSequenceViewModel()", false, "HasSequence is true, but no implementation for CreateSequenceViewModel()");
			return null;
		}
		/// <summary>
		/// Create a SaveRecallInternalSourceWaveformViewModel to be added to this view-model
		/// </summary>
		/// <param name="childName">Name of the child view-model</param>
		/// <returns>Created SaveRecallInternalSourceWaveformViewModel</returns>
		protected virtual SaveRecallInternalSourceWaveformViewModel CreateSourceWaveformSegmentViewModel(string childName, SourceWaveformType waveformType)
		{
			return new SaveRecallInternalSourceWaveformViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext, false, waveformType);
		}
		/// <summary>
		/// Determines if the recall control has a trace child or not.
		/// </summary>
		protected virtual bool HasTraces
		{
			get;
			private set;
		}
		/// <summary>
		/// Determines if the recall control has a measure data or not.
		/// </summary>
		protected virtual bool HasMeasData
		{
			get { return false; }
		}
		/// <summary>
		/// Determines if the recall control has a limits or not.
		/// </summary>
		protected virtual bool HasLimits
		{
			get { return false; }
		}
		/// <summary>
		/// Determines if the recall control has a corrections or not.
		/// </summary>
		protected virtual bool HasCorrections
		{
			get;
			private set;
		}
		/// <summary>
		/// Determines if the recall control has a limit lines or not.
		/// </summary>
		protected virtual bool HasMasks
		{
			get { return false; }
		}
		/// <summary>
		/// Determines if the recall control has a sequence or not.
		/// </summary>
		protected virtual bool HasSequence
		{
			get { return false; }
		}
		/// <summary>
		/// Override to add correction group view model
		/// </summary>
		protected virtual void AddCorrectionGroupViewModel()
		{}

		protected override bool UseDialogService => true;
	}
}
