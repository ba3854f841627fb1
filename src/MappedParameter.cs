namespace Xsa.Presentation
{
	using System.Collections.Generic;
	using Agilent.SA.InstInterfaces;
	using Keysight.SA.Data;

	/// <summary>
	/// This is the Data Presentation side for all Frequency Settings.  The "View" for these settings can use
	/// the properties in this class to access the instrument state from the GUI.
	/// </summary>
	public class MappedParameter
	{
		private IDataDictionary _data;
		private IDictionary<string, string> _mapKeys;
		private IDictionary<string, List<object>> _enumTypeLists;
		private IDictionary<string, Dictionary<object, LabelProvider>> _enumTypeDictionary;

		/// <summary>
		/// Creates instance of Data Class for Frequency Settings.
		/// </summary>
		/// <param name="data">Keyed data provider.</param>
		/// <param name="mapKeys">Mapped keys.</param>
		public MappedParameter(IDataDictionary data, IDictionary<string, string> mapKeys)
		{
			this._data = data;
			this._mapKeys = mapKeys;
		}

		/// <summary>
		/// Creates instance of Data Class for Frequency Settings.
		/// </summary>
		/// <param name="data">Keyed data provider.</param>
		/// <param name="info">Settings info.</param>
		public MappedParameter(IDataDictionary data, ValuesInfo info)
			: this(data, info.KeyMap)
		{
			// Only this constructor fills the enum tables. With the other constructor they stay
			// null, and both ItemExistsEnum methods return false.
			this._enumTypeLists = info.EnumTypeLists;
			this._enumTypeDictionary = info.EnumTypeDictionary;
		}

		/// <summary>
		/// Get parameter array based on mapped key.
		/// </summary>
		/// <param name="mappedKey">Mapped key.</param>
		/// <returns>Parameter array from instrument.</returns>
		public IParameterArray GetParameterArray(string mappedKey)
		{
			// The map indexer throws KeyNotFoundException for an unmapped key; only the data
			// lookup goes through SafeGet. Check ItemExists first when the key may be absent.
			return this._data.SafeGet<IParameterArray>(this._mapKeys[mappedKey]);
		}

		/// <summary>
		/// Get parameter based on mapped key.
		/// </summary>
		/// <param name="mappedKey">Mapped key.</param>
		/// <returns>Parameter from instrument.</returns>
		public IParameter GetParameter(string mappedKey)
		{
			// Same precondition as GetParameterArray: the key must be in the map.
			return this._data.SafeGet<IParameter>(this._mapKeys[mappedKey]);
		}

		/// <summary>
		/// Determine item exists in the mapped key list.
		/// </summary>
		/// <param name="key">Element mapped key.</param>
		/// <returns>A value indicating the existence of item in the list.</returns>
		public bool ItemExists(string key)
		{
			// ContainsKey runs first so the indexer never throws. A key that is mapped but absent
			// from the data still returns false.
			return this._mapKeys.ContainsKey(key) && this._data.Contains(this._mapKeys[key]);
		}

		/// <summary>
		/// Check if enum type list exists.
		/// </summary>
		/// <param name="key">Element mapped key.</param>
		/// <returns>A value indicating the existence of item.</returns>
		public bool ItemExistsEnumTypeList(string key)
		{
			bool returnResult = false;
			if (this._mapKeys.ContainsKey(key) && this._data.Contains(this._mapKeys[key]))
			{
				// Enum tables are looked up by the caller's key, not by the mapped data key.
				if (_enumTypeLists != null && _enumTypeLists.ContainsKey(key))
				{
					returnResult = true;
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Check if enum type dictionary exists.
		/// </summary>
		/// <param name="key">Element mapped key.</param>
		/// <returns>A value indicating the existence of item.</returns>
		public bool ItemExistsEnumTypeDictionary(string key)
		{
			bool returnResult = false;
			if (this._mapKeys.ContainsKey(key) && this._data.Contains(this._mapKeys[key]))
			{
				if (_enumTypeDictionary != null && _enumTypeDictionary.ContainsKey(key))
				{
					returnResult = true;
				}
			}

			return returnResult;
		}
	}
}
