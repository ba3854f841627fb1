using Agilent.SA.InstInterfaces;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Types;
using System;
using System.Linq;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Keysight.SA.Data;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// Base view model for save amplitude correction and recall amplitude correction.
	/// </summary>
	[View(typeof(SaveRecallAmpCorBaseView))]
	public abstract class SaveRecallAmpCorBaseViewModel : SaveRecallBaseDataViewModel<CorrectionType>
	{
		protected const string FileActionSettingName = "CorrectionsFileActionSetting";
		#region members
		/// <summary>
		/// Gets the selection view data manager for this save recall view.
		/// </summary>
		protected ISaveRecallSelectionViewDataManager<AmptdCorrection> AmpCorrDataManager
		{
			get; 
			private set;
		}

		/// <summary>
		/// Gets the selection view data manager for this save recall view.
		/// </summary>
		protected ISaveRecallSelectionViewDataManager<MPAdapterAmptdCorrection> MpaCorrDataManager
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the MPA Ready boolean parameter
		/// </summary>
		protected IBooleanParameter MpaReady
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the current amplitude correction selection	parameter
		/// </summary>
		protected IIntParameter AmpCorrSelected
		{
			get;
			private set;
		}

		#endregion

		#region constructor
		/// <summary>
		/// Create SaveRecallAmpCorBaseViewModel instance
		/// </summary>
		/// <param name="model"></param>
		/// <param name="parent"></param>
		/// <param name="viewLocator"></param>
		/// <param name="serviceContext"></param>
		public SaveRecallAmpCorBaseViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(model, parent, viewLocator, serviceContext)
		{
			// Derived view models are expected to call Initialize themselves; this constructor
			// runs it only when the instance is exactly this type.
			if (GetType() == typeof(SaveRecallAmpCorBaseViewModel))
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
			var system = Agilent.SA.InstInterfaces.InstrumentServiceProvider.GetService<Agilent.SA.InstInterfaces.ISystemDataService>();
			//Multiport Adapter is ready parameter
			MpaReady = system.DataDictionary.SafeGet<IBooleanParameter>("Multiport Adapter Ready");
			//Selected corrections
            AmpCorrSelected = system.DataDictionary.SafeGet<IIntParameter>("AmpcorSelected");
			//enabled corrections type
			IsAmpCorrAvailable = system.DataDictionary.SafeGetValue<bool>("AmpcorLLAllowed");
			IsMpaAvailable= system.DataDictionary.SafeGetValue<bool>("MPAdapterAmpcorLLAllowed");

			// Setup Auto View Data
			AmpCorrDataManager = CreateAmpCorrViewDataManager("AmpCorrShadow", SoftpanelResources.Methods.SelectCorrection1);
			MpaCorrDataManager = CreateMpaCorrViewDataManager("MpaCorrShadow", SoftpanelResources.Methods.SelectCorrection1);

			// The availability flags and both data managers must be set before this call, because
			// it runs InitializeDataTypeDefinition, which reads the flags and wraps the managers
			// in data type entries.
			base.Initialize();

			// Data Mgr must be initialized after the ViewData has been initialized
			AmpCorrDataManager.Initialize();
			MpaCorrDataManager.Initialize();
			//Override the ViewModel.Name to return the diferrent string
			Name.GetFunction = SoftpanelResources.Methods.Correction;  
		}

		/// <summary>
		/// Returns a boolean indicating if amplitude correction data is available. 
		/// </summary>
		public bool IsAmpCorrAvailable
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns a boolean indicating if multiport adapter amplitude correction data is available. 
		/// </summary>
		public bool IsMpaAvailable
		{
			get;
			private set;
		}


		/// <summary>
		/// Returns a boolean indicating if amplitude correction selection view is visible. 
		/// </summary>
		public virtual bool ShowAmpCorrSelection
		{
			get
			{ 
				//amplitude correction selection only shows when its available and data type is set to amplitude correction
				if (!IsAmpCorrAvailable) return false;
				return SelectedDataType == CorrectionType.AmplitudeCorrections;
			}
		}

		/// <summary>
		/// Returns a boolean indicating if MPA correction selection view is visible. 
		/// </summary>
		public virtual bool ShowMpaCorrSelection
		{
			get
			{ 
				//MPA correction selection only shows when its available and data type is set to MPA
				if (!IsMpaAvailable) return false;
				return SelectedDataType == CorrectionType.MpaCorrections;
			}
		}



		/// <summary>
		/// Return whether correction type group should be shown
		/// </summary>
		public virtual bool ShowCorrectionTypeGroup
		{
			get{ 
                    // The type group is hidden when no type is registered or when amplitude
                    // corrections is the only one; a lone MPA type still shows it.
                    if(DataTypeCount>1) return true;
			        if(DataTypeCount == 1 && !IsAvailable(CorrectionType.AmplitudeCorrections)) return true;
				return false;
			}
		}

		/// <summary>
		/// Create the view data manager used for selecting amplitude correction data.
		/// </summary>
		/// <param name="settingName">Name of the setting to use for amplitude correction</param>
		/// <param name="settingLabelFunc">Label for the amplitude correction setting</param>
		/// <returns>Data manager for amplitude correction setting.</returns>
		virtual protected ISaveRecallSelectionViewDataManager<AmptdCorrection> CreateAmpCorrViewDataManager(string settingName, Func<string> settingLabelFunc)
		{
			return new SaveRecallAmpCorViewDataManager(ViewData, Data, AddValue, settingName, settingLabelFunc);
		}

		/// <summary>
		/// Create the view data manager used for selecting MPA correction data.
		/// </summary>
		/// <param name="settingName">Name of the setting to use for MPA correction</param>
		/// <param name="settingLabelFunc">Label for the MPA correction setting</param>
		/// <returns>Data manager for MPA correction setting.</returns>
		virtual protected ISaveRecallSelectionViewDataManager<MPAdapterAmptdCorrection> CreateMpaCorrViewDataManager(string settingName, Func<string> settingLabelFunc)
		{
			// Only the MPA manager is told whether this is a save or a recall view.
			return new SaveRecallMpaAmpCorViewDataManager(ViewData, Data, AddValue, settingName, settingLabelFunc, IsSave);
		}

		public override void Opening()
		{
			base.Opening();
			RefreshOnReentry();
		}
		/// <summary>
		/// Refresh the view-model upon reentry (when view-model is shown again).
		/// </summary>
		protected virtual void RefreshOnReentry()
		{
			if (AmpCorrDataManager != null) AmpCorrDataManager.RefreshOnReentry();
			if (MpaCorrDataManager != null) MpaCorrDataManager.RefreshOnReentry();
			// A selection value of 9 is the value OnDataTypeChange writes for MPA; any other value
			// restores amplitude corrections.
			var selectedDataType = AmpCorrSelected.Value == 9 ? CorrectionType.MpaCorrections : CorrectionType.AmplitudeCorrections;
			// The SelectedDataType setter indexes the registered entries, so an unregistered type
			// must not be assigned.
			if (IsAvailable(selectedDataType))
				SelectedDataType = selectedDataType;
		}
		#region Popup Files



		/// <summary>
		/// SaveRecallKind from SaveRecall file
		/// </summary>
		protected override SaveRecallKind FileKind
		{
			get { return SaveRecallKind.Corrections; }
		}

		/// <summary>
		/// Gets the setting name for the data type available setting.
		/// </summary>
		override protected string DataTypeSettingName
		{
			get
			{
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
				return SoftpanelResources.Methods.CorrectionType;
			}
		}

		/// <summary>
		/// Implements the constructor for the DataTypeDefinition
		/// </summary>
		protected override void InitializeDataTypeDefinition()
		{
			CorrectionType? defaultDataType = null;

			// Amplitude corrections are registered first, so they become the default when both are
			// available; MPA is the default only when it is the sole type.
			if (IsAmpCorrAvailable)
			{
				AddDataTypeEntry(new SaveRecallCorrectionsDataTypeEntry<AmptdCorrection>(CorrectionType.AmplitudeCorrections, AmpCorrDataManager, null, null));
				defaultDataType = CorrectionType.AmplitudeCorrections;
			}

			if (IsMpaAvailable)
			{
				// The MPA entry is enabled only while MpaReady is true; otherwise a save or recall
				// click posts the given message.
				AddDataTypeEntry(new SaveRecallCorrectionsDataTypeEntry<MPAdapterAmptdCorrection>(CorrectionType.MpaCorrections, MpaCorrDataManager, MpaReady, 
																								  "MPA is not connected and ready"));
				if (defaultDataType == null)
				{
					defaultDataType = CorrectionType.MpaCorrections;
				}
			}

			// With neither type available the parameter keeps its existing default.
			if (defaultDataType != null)
			{
				DefaultDataType = defaultDataType.Value;
			}
		}

		/// <summary>
		/// Called after the SelectedDataType has been updated.
		/// </summary>
		override protected void OnDataTypeChange()
		{
			//get the selected correction value, and in the case of changing the data type see if it needs to be updated
			var selectionIndex = AmpCorrDataManager.GetSelectionIndex(false);
			// For MPA the selection becomes 9 when the parameter's maximum allows it; otherwise
			// the amplitude correction index is kept.
			if (SelectedDataType == CorrectionType.MpaCorrections)
			{
				var index = 9;
				if (index <= AmpCorrSelected.MaxValue)
				{
					selectionIndex = index;
				}
			}
			// Writing only on a real change avoids setting the parameter, which can emit SCPI
			// commands, when nothing differs.
			if (AmpCorrSelected.Value != selectionIndex)
			{
				AmpCorrSelected.Value = selectionIndex;
			}

			// Base rebuilds the save/recall definition for the new entry, and the visibility
			// properties are raised only after that.
			base.OnDataTypeChange();
			NotifyOfPropertyChange(() => ShowAmpCorrSelection);
			NotifyOfPropertyChange(() => ShowMpaCorrSelection);
		}
		#endregion
		#endregion
	}
}
