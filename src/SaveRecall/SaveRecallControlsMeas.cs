/*
 * Defines the entries that describe each selectable data type for save and recall: an enum key,
 * the container type of the file, a data index, whether the entry can be used now, and the message
 * shown when it cannot. The view models keep these entries in a map and read FileType, DataIndex,
 * IsEnabled and DisabledMessage at the moment a file is saved or recalled. Subclasses make
 * IsEnabled follow a boolean parameter and compute DataIndex from a trace or corrections selection
 * manager, so both values are read when used and not stored.
 */
namespace Xsa.Presentation.SaveRecall
{
	using Keysight.XFramework.Common;
	using Keysight.XFramework.Presentation;

	using Agilent.SA.Serialize;
	using System;
	using System.Collections.Generic;
	using Keysight.SA.Data;

	#region SaveRecallDataTypeEntries...
	public class SaveRecallDataTypeEntry<TEnum>
        where TEnum : struct, IConvertible, IComparable
    {
		private string _disabledMessage;
		private int _dataIndex;

		#region Constructor...
		public SaveRecallDataTypeEntry(System.Enum key, DataContainerType fileType, int dataIndex = 0, string disabledMessage = null)
		{
			try
			{
				// The key arrives as System.Enum and is converted to TEnum. If the conversion
				// throws, a debug assertion reports it and Key keeps default(TEnum), while
				// KeyAsEnum still holds the value that was passed in.
				Key = (TEnum)Convert.ChangeType(key, typeof(TEnum));
			}
			catch (Exception ex)
			{
				Agilent.SA.Utils.AssertUtil.DebugAssert(GetType().Name, false,
					"key=" + key, string.Format("Failed to convert {0}.{1} to type {2}", key.GetType().Name, key, typeof(TEnum).Name), ex);
			}

			KeyAsEnum = key;
			FileType = fileType;
			_dataIndex = dataIndex;
			_disabledMessage = disabledMessage;
			if (string.IsNullOrEmpty(_disabledMessage))
			{
				// Without a given message, one is built from the first label source that is set:
				// LabelFunc, then ShortLabelFunc, then the enum's long panel label. For example, a
				// label X gives "X not available with current settings".
				var label = LabelFunc != null ? LabelFunc()
					: ShortLabelFunc != null ? ShortLabelFunc()
					: Agilent.SA.Utils.EnumUtils.GetPanelViewLongLabel(KeyAsEnum, Key.ToString());

				_disabledMessage = label + " not available with current settings";
			}
		}
		#endregion
       
		#region Overrides...
		public virtual string DisabledMessage
		{
			get { return _disabledMessage; }
			protected set { _disabledMessage = value; }
		}

		public virtual Boolean IsEnabled
		{ 
			// The base entry can always be used; subclasses override this to tie it to a setting.
			get {return true;} 
		}
		#endregion
		
		#region Methods & Properties...
		public TEnum Key { get; private set; }
		
		public Enum KeyAsEnum { get; private set; }
		
		public DataContainerType FileType { get; private set; }
		
		public Func<string> LabelFunc { get; protected set; }
		
		public Func<string> ShortLabelFunc { get; protected set; }

		public virtual int DataIndex
		{
			// Returns the constructor's dataIndex, which is 0 when none is given; subclasses that
			// override this ignore that value.
			get { return _dataIndex; }
		}
		#endregion

		#region IViewSelection Members
		public KeyValuePair<object, LabelProvider> ToEnumLabelPair()
		{
			// The choice is keyed by KeyAsEnum, the same value that the data type view model adds
			// as a member of its enum parameter.
			return EnumLabelProvider.CreateEntry(KeyAsEnum, LabelFunc, ShortLabelFunc);
		}

		#region IViewSelection Member
		public override string ToString()
		{
			var key = Key.ToString();
			// Each label falls back to the enum's panel label when no function is set. When the
			// long and short labels match, only one is printed, giving the form Key: FileType,
			// 'label'.
			var label = LabelFunc == null ? Agilent.SA.Utils.EnumUtils.GetPanelViewLongLabel(KeyAsEnum, key) : LabelFunc();
			var shortLabel = ShortLabelFunc == null ? Agilent.SA.Utils.EnumUtils.GetPanelViewShortLabel(KeyAsEnum, key) : ShortLabelFunc();
			if (label == shortLabel)
				return string.Format("{0}: {1}, '{2}'", Key, FileType, label);
			else
				return string.Format("{0}: {1}, '{2}', '{3}'", Key, FileType, label, shortLabel);
		}
		#endregion
		#endregion
    }

	public class SaveRecallOnOffDataTypeEntry<TEnum> : SaveRecallDataTypeEntry<TEnum>
		where TEnum : struct, IConvertible, IComparable
	{
		private IBooleanParameter _onOffParameter;
		private string _disabledMessage;

        public SaveRecallOnOffDataTypeEntry(Enum key, DataContainerType fileType, IBooleanParameter onOffParameter, string disabledMessage, int dataIndex = 0)
			: base(key, fileType, dataIndex, disabledMessage)
		{
			_onOffParameter = onOffParameter;
			_disabledMessage = disabledMessage;
		}
        #region SaveRecallDataTypeEntry Overrides...
		public override Boolean IsEnabled
		{
			// Read on each access, so the entry turns on and off with the parameter without being
			// rebuilt.
			get { return _onOffParameter.Value; }
		}
        #endregion
	}

	public class SaveTraceDataTypeEntry : SaveRecallDataTypeEntry<MeasurementDataType>
	{
		private ISaveRecallSelectionViewDataManager<TraceWAll> _traceDataManager;
		private int? _traceAllIndex;
		private bool _isZeroBased;

		public SaveTraceDataTypeEntry(ISaveRecallSelectionViewDataManager<TraceWAll> traceDataManager, int? traceAllIndex = null, bool isZeroBased = false)
			: base(MeasurementDataType.Trace, DataContainerType.Trace)
		{
			_traceDataManager = traceDataManager;
			_traceAllIndex = traceAllIndex;
			_isZeroBased = isZeroBased;
		}

		#region SaveRecallDataTypeEntry Overrides...
		
		public override int DataIndex
		{
			get
			{
				// When IQAll is selected, the index is traceAllIndex if one was given, or else one
				// past the entry count; for example, 6 entries give 7. Any other choice uses the
				// manager's selection index, which is zero-based or not according to isZeroBased.
				return (_traceDataManager.SelectedValue == TraceWAll.IQAll) ?
					(_traceAllIndex != null ? _traceAllIndex.Value : _traceDataManager.NumberOfEntries + 1)
					: _traceDataManager.GetSelectionIndex(_isZeroBased);
			}
		}
		#endregion
	}

	public class RecallTraceDataTypeEntry : SaveRecallDataTypeEntry<MeasurementDataType>
	{
		private ISaveRecallSelectionViewDataManager<TraceWOAll> _traceDataManager;
		private bool _isZeroBased;

        public RecallTraceDataTypeEntry(ISaveRecallSelectionViewDataManager<TraceWOAll> traceDataManager, bool isZeroBased = false)
			: base(MeasurementDataType.Trace, DataContainerType.Trace)
		{
			_traceDataManager = traceDataManager;
			_isZeroBased = isZeroBased;
		}

		#region SaveRecallDataTypeEntry Overrides...
		public override int DataIndex
		{
			// Recall has no all-traces choice, so the index always comes from the manager's
			// selection.
			get { return _traceDataManager.GetSelectionIndex(_isZeroBased); }
		}
		#endregion
	}

	public class SaveRecallCorrectionsDataTypeEntry<SelectionEnum> : SaveRecallDataTypeEntry<CorrectionType>
		where SelectionEnum : struct, IConvertible, IComparable
	{
		#region Methods & Properties...
		
		protected ISaveRecallSelectionViewDataManager<SelectionEnum> CorrectionsDataManager { get; private set; }
		
		protected IBooleanParameter EnabledParam { get; private set; }
		#endregion
		
		#region Constructor...
		public SaveRecallCorrectionsDataTypeEntry(CorrectionType key, ISaveRecallSelectionViewDataManager<SelectionEnum> correctionsDataManager, IBooleanParameter enabledParam = null, string disabledMsg = null)
			: base(key, ToDataContainerType(key), 0, disabledMsg)
		{
			EnabledParam = enabledParam;
			CorrectionsDataManager = correctionsDataManager;
		}
		
		#endregion
		
		public static DataContainerType ToDataContainerType(CorrectionType key)
		{
			// MpaCorrections maps to MpaCorrection; AmplitudeCorrections, AntennaCorrections and
			// any other value map to AmplitudeCorrection.
			switch (key)
			{
				case CorrectionType.AmplitudeCorrections:
					return DataContainerType.AmplitudeCorrection;
				case CorrectionType.MpaCorrections:
					return DataContainerType.MpaCorrection;
				case CorrectionType.AntennaCorrections:
					return DataContainerType.AmplitudeCorrection;
				default:
					return DataContainerType.AmplitudeCorrection;
			}
		}

		#region SaveRecallDataTypeEntry Overrides...
		
		public override Boolean IsEnabled
		{
			get
			{
				// Without an enabled parameter, the entry can always be used.
				return EnabledParam == null ? true : EnabledParam.Value;
			}
		}

		public override int DataIndex
		{
			// The corrections selection index is requested with isZeroBased false, the same as the
			// trace entries' default.
			get { return CorrectionsDataManager.GetSelectionIndex(false); }
		}
		#endregion
	}
	#endregion
}
