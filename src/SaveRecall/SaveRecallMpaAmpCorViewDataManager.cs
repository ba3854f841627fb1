using Agilent.SA.InstInterfaces;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Types;
using System;
using System.Linq;
using Keysight.XFramework.Common;
using Keysight.SA.Data;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// ViewDataManager which is used to implement the Encapsulation pattern, save recall edition.
	/// the main responsibility of this object is to provide access to the MPA corrections parameter.
	/// </summary>
	public class SaveRecallMpaAmpCorViewDataManager : SaveRecallSelectionViewDataManager<MPAdapterAmptdCorrection>
	{
		#region members
		/// <summary>
		/// Gets the boolean property which determines if this save recall view data manager peruses the save or recall selections.
		/// </summary>
		protected bool IsSave
		{
			get;
			private set;
		}
		#endregion


		#region constructor
		/// <summary>
		/// Create a new instace of save recall ampltude correction view data manager.
		/// </summary>
		/// <param name="viewData">View data where windows placement is to be done.</param>
		/// <param name="data">Data container for instance specific data.</param>
		/// <param name="addValue">method to add new values to the overall view data.  This generally should
		/// map to view model AddValue since it is protected within framework.</param>
		/// <param name="selectionValueName">view data name for the selection value</param>
		/// <param name="selectionLabelFunc">label func for the selection value</param>
		/// <param name="isSave">is this a save or recall</param>
		public SaveRecallMpaAmpCorViewDataManager(IViewDataEx viewData, IDataDictionary data, Action<string, IViewValue> addValue,
			string selectionValueName, Func<string> selectionLabelFunc, bool isSave)
			: base(viewData, data, addValue, selectionValueName, selectionLabelFunc)
		{
			// This chooses between the save and recall selection keys in GetSelectedParameter.
			IsSave = isSave;
		}
		#endregion


		#region overrides
		/// <summary>
		/// Returns the label for the selected value at the specified index.
		/// </summary>
		/// <param name="i">Index of the value whose label is requested.</param>
		/// <returns>Label for the selection at the given index </returns>
		protected override string GetSelectedValueLabel(int i)
		{
			// The selection indices are already one-based (1..16), so i is shown without
			// adjustment.
			return string.Format(SoftpanelResources.MpaCorrectionFormat, i);
		}

		/// <summary>
		/// Default for number of entries for amplitude correction is the number of correction types
		/// </summary>
		protected override int DefaultNumberOfEntries
		{
			get
			{
				// The count follows the enum. The two index mappings below stop at 16, so they
				// must grow with any new member.
				return Enum.GetValues(typeof(MPAdapterAmptdCorrection)).Length;
			}
		}

		/// <summary>
		/// Gets an int selection parameter, which is linked to a value in the data dictionary.  The parameter can
		/// be updated/changed to cause SCPI commands to emit.
		/// </summary>
        /// <param name="key">Out value which is the key for this selection value in the dictionary.</param>
        /// <param name="data">DataDictionary which contains the selection parameter as the indicated key.</param>
        /// <returns>Value of the parameter, or a default value if the key can not be found in the data dictionary.</returns>
        protected override IIntParameter GetSelectedParameter(out string key, out IDataDictionary data)
		{
			var system = InstrumentServiceProvider.GetService<ISystemDataService>();
            // Save and recall use separate keys, so each panel keeps its own selection.
            key = IsSave
                    ? "MPAdapterAmpcorSaveSelection"
                    : "MPAdapterAmpcorRecallSelection";
            var param = system.DataDictionary.SafeGet<IIntParameter>(key);
            // The dictionary returned is the one that holds the parameter under the key.
            data = system.DataDictionary;
            return param;
		}

        /// <summary>
        /// Maps from selection value in equipment (i.e. results of a string to enum conversion) to
        /// index in selection value array.
        /// </summary>
        /// <param name="value">Selection as received from equipment driver.</param>
        /// <returns>Index into the selection value array.</returns>
        protected override int SelectionEnumToSelectionIndex(MPAdapterAmptdCorrection value)
        {
            // Correction n maps to index n + 1, so the indices are one-based. Any other value maps
            // to 1, the slot of Correction0.
            switch (value)
            {
                case MPAdapterAmptdCorrection.Correction0: return 1;
                case MPAdapterAmptdCorrection.Correction1: return 2;
                case MPAdapterAmptdCorrection.Correction2: return 3;
                case MPAdapterAmptdCorrection.Correction3: return 4;
                case MPAdapterAmptdCorrection.Correction4: return 5;
                case MPAdapterAmptdCorrection.Correction5: return 6;
                case MPAdapterAmptdCorrection.Correction6: return 7;
                case MPAdapterAmptdCorrection.Correction7: return 8;
                case MPAdapterAmptdCorrection.Correction8: return 9;
                case MPAdapterAmptdCorrection.Correction9: return 10;
                case MPAdapterAmptdCorrection.Correction10: return 11;
                case MPAdapterAmptdCorrection.Correction11: return 12;
                case MPAdapterAmptdCorrection.Correction12: return 13;
                case MPAdapterAmptdCorrection.Correction13: return 14;
                case MPAdapterAmptdCorrection.Correction14: return 15;
                case MPAdapterAmptdCorrection.Correction15: return 16;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// Maps from selection index into the selection value array to a result suitable for an equipment driver.
        /// </summary>
        /// <param name="value">index into the selection value array.</param>
        /// <returns>Selection value to be suitable for the equipment driver, i.e. string or int.</returns>
        protected override MPAdapterAmptdCorrection SelectionIndexToSelectionEnum(int value)
        {
            // The base's rejected indices, and any index outside 1..16 (including 0), become
            // Correction0, so a bad index never throws.
            if (IsUnmappableIndex(value))
                return MPAdapterAmptdCorrection.Correction0;

            switch (value)
            {
                case 1: return MPAdapterAmptdCorrection.Correction0;
                case 2: return MPAdapterAmptdCorrection.Correction1;
                case 3: return MPAdapterAmptdCorrection.Correction2;
                case 4: return MPAdapterAmptdCorrection.Correction3;
                case 5: return MPAdapterAmptdCorrection.Correction4;
                case 6: return MPAdapterAmptdCorrection.Correction5;
                case 7: return MPAdapterAmptdCorrection.Correction6;
                case 8: return MPAdapterAmptdCorrection.Correction7;
                case 9: return MPAdapterAmptdCorrection.Correction8;
                case 10: return MPAdapterAmptdCorrection.Correction9;
                case 11: return MPAdapterAmptdCorrection.Correction10;
                case 12: return MPAdapterAmptdCorrection.Correction11;
                case 13: return MPAdapterAmptdCorrection.Correction12;
                case 14: return MPAdapterAmptdCorrection.Correction13;
                case 15: return MPAdapterAmptdCorrection.Correction14;
                case 16: return MPAdapterAmptdCorrection.Correction15;
                default: return MPAdapterAmptdCorrection.Correction0;
            }
        }

        /// <summary>
        /// Converts from selection int to equipment driver enum.
        /// </summary>
        /// <param name="value">Selection value as an index.</param>
        /// <returns>Instance of the selection value enum, typed for the equipment driver.</returns>
        protected override Enum SelectionIndexToEnum(int value)
        {
            // Returns the same mapping as SelectionIndexToSelectionEnum, boxed as Enum.
            return SelectionIndexToSelectionEnum(value);
        }
		#endregion
	}
}
