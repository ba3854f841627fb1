using System;
using System.Collections.Generic;

using Keysight.XFramework.Presentation;
using Agilent.SA.Types;
using Keysight.XFramework.Common;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;

namespace Xsa.Presentation
{
    /// <summary>
    /// Static class containing IViewModel utility methods
    /// </summary>
    public static class ViewModelUtils
    {
        /// <summary>
        /// Clones value associated with key in ViewData's Values, and adds it to the ViewModel
        /// </summary>
        /// <param name="viewModel">ViewModel to clone and add to</param>
        /// <param name="viewData">ViewData to get original value from</param>
        /// <param name="key">key used to get the value from the ViewData</param>
        /// <param name="labelFunc">Func to set the LabelFunc for the cloned ParamValue</param>
        /// <param name="excludeKeys">List to add the key to, to be passed to ParentDataDictionaryBase.AddMissingFromViewModel</param>
        /// <returns>Cloned ParamValue that was added to the ViewModel</returns>
        public static ParamValue AddCloneValue(ViewModelBase viewModel, IViewData viewData, string key,
            Func<string> labelFunc, List<string> excludeKeys)
        {
            //exclude this key from data, since it will get added automatically from the VM
            excludeKeys.Add(key);

            //clone value
            object val = viewData.Values[key];
            // Stays null unless the value is numeric, enum or boolean; then nothing is added to
            // the ViewModel and null is returned, though the key has already been put in
            // excludeKeys.
            ParamValue paramValue = null;
            NumericParamValue numericValue;
            EnumParamValue enumValue;
            BooleanParamValue boolValue;
            if ((numericValue = (val as NumericParamValue)) != null)
            {
                paramValue = numericValue.Clone();
            }
            else if ((enumValue = (val as EnumParamValue)) != null)
            {
                paramValue = enumValue.Clone();
            }
            else if ((boolValue = (val as BooleanParamValue)) != null)
            {
                paramValue = boolValue.Clone();
            }

            //add value to ViewModel
            if (paramValue != null)
            {
                // The label function is set on the clone only, not on the value held in viewData.
                paramValue.LabelFunc = labelFunc;
                viewModel.AddValue(key, paramValue);
            }

            return paramValue;
        }

        /// <summary>
        /// Sets visibility for all ParamValues in a ViewData based on the passed in visible boolean
        /// </summary>
        /// <param name="visible">Boolean to set visibility to</param>
        /// <param name="values">Values collection to work with</param>
        public static void ToggleVMVisibility(bool visible, IViewValueCollection values)
        {
            // A null collection is ignored, so nothing is changed.
            if (values != null)
            {
                foreach (IViewValue value in values)
                {
                    // The casts are independent, so a value matching several types is set once per
                    // match, always to the same visible flag.
                    ParamValue paramValue = value as ParamValue;
                    ActionValue actionValue = value as ActionValue;
                    TransformedEnumParamValue<EnumFreqTime> freqTimeValue = value as TransformedEnumParamValue<EnumFreqTime>;
                    TransformedParamValue<IViewModel> vmValue = value as TransformedParamValue<IViewModel>;

                    if (paramValue != null)
                    {
                        paramValue.IsVisible = visible;
                    }
                    if (actionValue != null)
                    {
                        actionValue.IsVisible = visible;
                    }
                    if (freqTimeValue != null)
                    {
                        freqTimeValue.IsVisible = visible;
                    }
                    if (vmValue != null)
                    {
                        vmValue.IsVisible = visible;
                    }
                }
            }
        }

        /// <summary>
        /// Sets visibility for a ParamValue in a ViewData based on the passed in visible boolean, if it exists
        /// </summary>
        /// <param name="visible">Boolean to set visibility to</param>
        /// <param name="values">Values collection to work with</param>
        /// <param name="name">Name of ParamValue to toggle visibility for</param>
        public static void ToggleVMVisibility(bool visible, IViewValueCollection values, string name)
        {
            // All three lookups run first so that one match can be chosen by precedence.
            ParamValue val;
            values.TrySafeGetValue(name, out val);

            ActionValue actionVal;
            values.TrySafeGetValue(name, out actionVal);

            TransformedEnumParamValue<EnumFreqTime> transVal;
            values.TrySafeGetValue(name, out transVal);

            // Only one value is changed: the transformed enum match wins over a plain ParamValue,
            // which wins over an ActionValue. When none of the lookups yields a value, nothing is
            // changed.
            if (transVal != null)
            {
                transVal.IsVisible = visible;
            }
            else if (val != null)
            {
                val.IsVisible = visible;
            }
            else if (actionVal != null)
            {
                actionVal.IsVisible = visible;
            }
        }

        /// <summary>
        /// Swaps deparameterized paramValue for new measurement parameter matching the parameterKey
        /// </summary>
        /// <param name="values">Values collection to work with</param>
        /// <param name="paramValueKey">Key for paramValue to swap parameter for</param>
        /// <param name="data">designated data dictionary to retrieve parameter from</param>
        /// <param name="parameterKey">Parameter key to get parameter for</param>
        public static void SetParameter(IViewValueCollection values, string paramValueKey, IDataDictionary data, string parameterKey)
        {
            // paramValueKey names the view value in values, while parameterKey names the parameter
            // to fetch from data.
            values.SafeGetValue<ParamValue>(paramValueKey).SafeSwapParam<IParameter>(data, parameterKey, null);
        }
    }
}
