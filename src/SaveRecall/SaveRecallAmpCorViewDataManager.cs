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
	/// the main responsibility of this object is to provide access to amplitude correction parameters.
	/// </summary>
	public class SaveRecallAmpCorViewDataManager : SaveRecallSelectionViewDataManager<AmptdCorrection>
	{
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
		public SaveRecallAmpCorViewDataManager(IViewDataEx viewData, IDataDictionary data, Action<string, IViewValue> addValue, 
			string selectionValueName, Func<string> selectionLabelFunc)
			: base(viewData, data, addValue, selectionValueName, selectionLabelFunc )
		{}
		#endregion


		#region override methods
		
		/// <summary>
		/// Returns the label for the selected value at the specified index.
		/// </summary>
		/// <param name="i">Index of the value whose label is requested.</param>
		/// <returns>Label for the selection at the given index </returns>
		protected override string GetSelectedValueLabel(int i)
		{
			// The index i is inserted into the CorrectionFormat resource string.
			return string.Format(SoftpanelResources.CorrectionFormat, i);	
		}
		/// <summary>
		/// Default for number of entries for amplitude correction is the number of correction types
		/// </summary>
		protected override int DefaultNumberOfEntries
		{
			get
			{
				// There is one entry per AmptdCorrection member, so adding members to the enum
				// grows the list.
				return Enum.GetValues(typeof(AmptdCorrection)).Length;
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
			// This reads the same system AmpcorSelected parameter that the amplitude correction
			// view model uses, so both see one shared selection.
			var system = InstrumentServiceProvider.GetService<ISystemDataService>();
            var param = system.DataDictionary.SafeGet<IIntParameter>("AmpcorSelected");
            key = "AmpcorSelected";
            data = system.DataDictionary;
            return param;
		}

        /// <summary>
        /// Maps from selection value in equipment (i.e. results of a string to enum conversion) to
        /// index in selection value array.
        /// </summary>
        /// <param name="value">Selection as received from equipment driver.</param>
        /// <returns>Index into the selection value array.</returns>
        protected override int SelectionEnumToSelectionIndex(AmptdCorrection value)
        {
            // Indices are one-based: Correction0 maps to 1 and Correction7 maps to 8. Any other
            // value falls back to 1. Index 9 is never produced here.
            switch (value)
            {
                case AmptdCorrection.Correction0:
                    return 1;
                case AmptdCorrection.Correction1:
                    return 2;
                case AmptdCorrection.Correction2:
                    return 3;
                case AmptdCorrection.Correction3:
                    return 4;
                case AmptdCorrection.Correction4:
                    return 5;
                case AmptdCorrection.Correction5:
                    return 6;
                case AmptdCorrection.Correction6:
                    return 7;
                case AmptdCorrection.Correction7:
                    return 8;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// Maps from selection index into the selection value array to a result suitable for an equipment driver.
        /// </summary>
        /// <param name="value">index into the selection value array.</param>
        /// <returns>Selection value to be suitable for the equipment driver, i.e. string or int.</returns>
        protected override AmptdCorrection SelectionIndexToSelectionEnum(int value)
        {
            // Unmappable indices and any value outside 1 to 8 yield Correction0, so the result is
            // always a valid member. For example, 5 gives Correction4 and 0 gives Correction0.
            if (IsUnmappableIndex(value))
                return AmptdCorrection.Correction0;
            
            switch (value)
            {
                case 1: return AmptdCorrection.Correction0;
                case 2: return AmptdCorrection.Correction1;
                case 3: return AmptdCorrection.Correction2;
                case 4: return AmptdCorrection.Correction3;
                case 5: return AmptdCorrection.Correction4;
                case 6: return AmptdCorrection.Correction5;
                case 7: return AmptdCorrection.Correction6;
                case 8: return AmptdCorrection.Correction7;
                default: return AmptdCorrection.Correction0;
            }
        }

        /// <summary>
        /// Converts from selection int to equipment driver enum.
        /// </summary>
        /// <param name="value">Selection value as an index.</param>
        /// <returns>Instance of the selection value enum, typed for the equipment driver.</returns>
        protected override Enum SelectionIndexToEnum(int value)
        {
            // This returns the same mapping boxed as Enum for callers that work with the untyped
            // enum.
            return SelectionIndexToSelectionEnum(value);
        }
		#endregion
	}
}
