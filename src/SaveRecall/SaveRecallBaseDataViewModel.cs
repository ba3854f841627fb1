/*
 * Keeps a map from TEnum values to save/recall data type entries and offers that map as a
 * selectable enum setting on the save/recall panel. Subclasses register their entries in
 * InitializeDataTypeDefinition, which Initialize calls before it builds the setting, and they may
 * set DefaultDataType there. The selected enum value picks the entry whose FileType, DataIndex and
 * enabled state then drive the container type, the default directory, the file browser definition
 * and the save/recall click.
 */
namespace Xsa.Presentation.SaveRecall
{
	using Keysight.SA.Data;
	using Agilent.SA.Serialize;
	using Agilent.SA.InstInterfaces;
	using Keysight.XFramework.Common;
	using Keysight.XFramework.Presentation;

	using Agilent.SA.Types;
	using System;
	using System.Collections.Generic;
	using Agilent.SA.Utils;
	using Agilent.SA.Application.ResourceCatalog;

    public abstract class SaveRecallBaseDataViewModel<TEnum> : SaveRecallBaseViewModel where TEnum : struct, IConvertible, IComparable, IFormattable
    {
		#region Class fields...
		private Dictionary<TEnum, SaveRecallDataTypeEntry<TEnum>> _dataFileTypeMap = new Dictionary<TEnum, SaveRecallDataTypeEntry<TEnum>>();
		private IEnumParameter<TEnum> _dataFileTypeParam;
		#endregion
		
		#region Constructor...
		public SaveRecallBaseDataViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(model, parent, viewLocator, serviceContext)
		{
			// The generic constraints cannot require an enum type, so this is checked at runtime.
			AssertUtil.DebugAssert(GetType().Name, typeof(TEnum).IsEnum, typeof(TEnum).Name + " must be an Enum type!", string.Empty);

			if (GetType() == typeof(SaveRecallBaseDataViewModel<TEnum>))
				Initialize();
		}
		#endregion

		#region Initialize...
		/// <summary>
		/// Runs only after every constructor in the chain has finished, because each constructor
		/// calls Initialize only when it is the most derived type. The base panel is set up first,
		/// then the enum parameter, then the subclass entries.
		/// </summary>
		public void Initialize()
		{
			base.Initialize();

			_dataFileTypeParam = new EnumParameter<TEnum>(false);
			_dataFileTypeParam.DefaultValue = DefaultDataType;
			_dataFileTypeParam.Value = DefaultDataType;

			// Entries must be registered before the loop below, because it offers only enum values
			// that are present in the map; a value that was never registered does not appear as a
			// choice.
			InitializeDataTypeDefinition();
			var enumLabelPairs = new List<KeyValuePair<object, LabelProvider>>();
			// Enum.GetValues returns members in value order, so the choices follow enum order and
			// not the order in which entries were added.
			foreach (TEnum value in Enum.GetValues(typeof(TEnum)))
			{
				if (_dataFileTypeMap.ContainsKey(value))
				{
					enumLabelPairs.Add(_dataFileTypeMap[value].ToEnumLabelPair());
					_dataFileTypeParam.Members.AddMember(_dataFileTypeMap[value].KeyAsEnum, true);
				}
			}

			var dataTypeSettingName = DataTypeSettingName;
			var enumParamValue = new EnumParamValue(_dataFileTypeParam, enumLabelPairs);
			// Picking another data type calls OnDataTypeChange, which rebuilds the file browser
			// definition for the new container type.
			enumParamValue.OnChange = OnDataTypeChange;
			enumParamValue.LabelFunc = DataTypeSettingLabelFunc;

			AddValue(dataTypeSettingName, enumParamValue);
		}

		protected virtual void OnDataTypeChange()
		{
			// Until the file browser and its configuration exist there is nothing to rebuild, so a
			// change made during setup is skipped.
			if (FileBrowser != null && FileBrowser.Configuration != null)
				CreateSaveRecallDefinition();
		}

		protected override void CreateSaveRecallDefinition()
		{
			// The container type is set to match the selected entry before the base builds the
			// definition.
			DataContainerType = SelectedEntry.FileType;
			base.CreateSaveRecallDefinition();
		}
		#endregion

		#region AmplitudeCorrection Overrides & Methods...
		protected override void UpdateWithLastInfo(FileBrowserConfiguration fileBrowserConfiguration)
		{
			if (fileBrowserConfiguration == null)
				return;

			_saveRecallServiceWpf.GetDataInfo(fileBrowserConfiguration, SelectedEntry.FileType);
		}

		protected override string DefaultExtension
		{
			// Trace kinds get the fixed .csv extension and the Trace_ prefix; every other kind
			// keeps the base defaults.
			get { return FileKind == SaveRecallKind.Trace ? ".csv" : base.DefaultExtension; }
		}

		protected override string DefaultPrefix
		{
			get { return FileKind == SaveRecallKind.Trace ? "Trace_" : base.DefaultPrefix; }
		}
		
		protected override string GetDefaultDirectory(IApplicationInfo appInfo)
		{
			// Trace kinds look up the directory for DataContainerType.Trace whatever the current
			// container type is; other kinds use the base directory.
			return FileKind != SaveRecallKind.Trace ? base.GetDefaultDirectory(appInfo) :
				_saveRecallService.GetDataDefaultDirectory(DataContainerType.Trace, appInfo);
		}

		protected override void SaveToOrRecallFrom_Click()
		{
			var entry = SelectedEntry;
			// A disabled entry posts a SCPI error that carries the entry's disabled message and
			// returns, so the base click handler never runs for it.
			if (!entry.IsEnabled)
			{
				var msgService = InstrumentServiceProvider.GetService<IMessageService>();
				msgService.PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.SyntaxErrorNotAllowed, entry.DisabledMessage);
				return;
			}

			base.SaveToOrRecallFrom_Click();
		}
		#endregion

		#region DataTypeDefinition Methods...
		protected void AddDataTypeEntry(SaveRecallDataTypeEntry<TEnum> entry)
		{
			// The first entry for a key wins; later entries with the same key are dropped without
			// notice.
			if (!_dataFileTypeMap.ContainsKey(entry.Key))
				_dataFileTypeMap.Add(entry.Key, entry);
		}
		#endregion

		#region Properties/Methods...
		protected abstract void InitializeDataTypeDefinition();

		protected abstract string DataTypeSettingName { get; }

		protected abstract Func<string> DataTypeSettingLabelFunc { get; }

		protected bool IsAvailable(TEnum value)
		{
			return _dataFileTypeMap.ContainsKey(value);
		}

		protected int DataTypeCount
		{
			get { return _dataFileTypeMap.Count; }
		}

		protected TEnum SelectedDataType
		{
			get { return _dataFileTypeParam.Value; }
			set
			{
				// The container type is updated before the parameter value. A value with no
				// registered entry makes the indexer throw KeyNotFoundException before anything
				// changes.
				DataContainerType = _dataFileTypeMap[value].FileType;
				_dataFileTypeParam.Value = value;
			}
		}

		protected SaveRecallDataTypeEntry<TEnum> SelectedEntry
		{
			get 
			{
				// In release builds the assertion does not stop a missing key, and the indexer
				// then throws KeyNotFoundException.
				var key = SelectedDataType;
				AssertUtil.DebugAssert(GetType().Name + "SelectedEntry",
					_dataFileTypeMap.ContainsKey(key),
					"Expected there to always be a valid SelectedEntry for the current SelectedDataType!");

				return _dataFileTypeMap[key];
			}
		}
		#endregion

		protected TEnum DefaultDataType
		{
			get { return _dataFileTypeParam.DefaultValue; }
			set
			{
				// Setting the current default again does nothing, so the value already chosen is
				// not reset. A new default also becomes the current value.
				if (value.CompareTo(_dataFileTypeParam.DefaultValue) == 0)
					return;

				_dataFileTypeParam.DefaultValue = value;
				_dataFileTypeParam.Value = _dataFileTypeParam.DefaultValue;
			}
		}

    }
}
