/*
 * Provides trace selection managers for the save and recall dialogs. The shared base reads the
 * default trace count from NUM_TRACES and finds the SelectedTrace integer parameter, checking the
 * handler data before the view data. The save variant uses TraceWAll and adds an All entry that
 * cannot be written to the parameter. The recall variant uses TraceWOAll, and only Invalid is
 * unmappable there. Both convert between 1-based trace indexes and enum values through
 * SaveRecallServiceBase with false as the flag, and accept an optional per-index name function for
 * labels.
 */
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System;
using System.Collections.Generic;
using Agilent.SA.Types;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application.ResourceCatalog;

namespace Xsa.Presentation.SaveRecall
{
    // extends EnumParameter values with trace elements
    public abstract class SaveRecallTraceViewDataManager<SelectionEnum> : SaveRecallSelectionViewDataManager<SelectionEnum>
        where SelectionEnum : struct, IConvertible, IComparable, IFormattable
    {
        public SaveRecallTraceViewDataManager(IViewDataEx viewData, IDataDictionary data, Action<string, IViewValue> addValue, string selectionValueName, Func<string> selectionLabelFunc)
            : base(viewData, data, addValue, selectionValueName, selectionLabelFunc)
        {
        }

        protected override int DefaultNumberOfEntries
        {
            get
            {
                int ret = 0;
                // Returns 0 when NUM_TRACES is missing. The base then uses the count of mappable
                // enum values instead. Either count is capped at the parameter's MaxValue: with
                // NUM_TRACES 6 and MaxValue 4, four entries are offered.
                var dictionary = FindDictionary("NUM_TRACES");
                if (dictionary != null)
                    ret = dictionary.SafeGetValue<int>("NUM_TRACES");
                return ret;
            }
        }

        // we want to be able to find the selected parameter value from either the source HandlerData or the ViewData.  The
        // view data should always be available.  The handler data may be available in some cases.
        protected override IIntParameter GetSelectedParameter(out string key, out IDataDictionary data)
        {
            IIntParameter ret = null;
            key = null; data = null;
            // If view data, its values info or its key map is missing, the lookup skips to the
            // standard key below.
            if (ViewData != null && ViewData.ValuesInfo != null && ViewData.ValuesInfo.KeyMap != null)
            {
                if (ViewData.ValuesInfo.KeyMap.ContainsKey("SelectedTrace"))
                {
                    // The key map can redirect SelectedTrace to another key. That key is then
                    // looked up in the handler data first, then in the view data.
                    key = ViewData.ValuesInfo.KeyMap["SelectedTrace"];
                    data = FindDictionary(key);
                }
            }

            // if there wasn't an entry in the keyMap, then just try the standard values.
            if (data == null)
            {
                key = "SelectedTrace";
                data = FindDictionary(key);
            }

            // A value that is not an IIntParameter gives null, just like a missing key. The base
            // then treats the selection as unsupported and defaults to index 1.
            if (data != null)
                ret = data[key] as IIntParameter;

            return ret;
        }
       

        protected override string GetSelectedValueLabel(int i)
        {
            // The trace number is the 1-based index, formatted into the resource's trace label.
            return string.Format(SoftpanelResources.TraceFormat, i);
        }
    }

    // I'm having trouble trapping some errors about available traces, so for the time I'm separating the logic for save and recall
    public class SaveTraceViewDataManager : SaveRecallTraceViewDataManager<TraceWAll>
    {
        Func<int, string> _traceNames;

        public SaveTraceViewDataManager(IViewDataEx viewData, IDataDictionary data, Action<string, IViewValue> addValue, string traceValueName, Func<string> selectionLabelFunc, Func<int, string> traceNames = null)
            : base(viewData, data, addValue, traceValueName, selectionLabelFunc)
        {
            _traceNames = traceNames;
        }

        protected override int SelectionEnumToSelectionIndex(TraceWAll value)
        {
            // An enum value maps to its 1-based index here. Its reverse is
            // SelectionIndexToSelectionEnum, which passes the same false flag.
            return SaveRecallServiceBase.TraceWAllToTraceIndex(value, false);
        }

        protected override Enum SelectionIndexToEnum(int value)
        {
            // Returns the boxed TraceWAll, so shadow members and the listed entries hold identical
            // values.
            return SelectionIndexToSelectionEnum(value);
        }

        protected override TraceWAll SelectionIndexToSelectionEnum(int value)
        {
            return SaveRecallServiceBase.TraceIndexToTraceWAll(value, false);
        }

        protected override void AdditionalEnumMembers(List<KeyValuePair<object, LabelProvider>> availableTraces)
        {
	        // add the ALL entry
            _selectedEnumShadow.Members.AddMember(TraceWAll.All, true);
            // All is added after the numbered traces, so it is listed last. It is a shadow member,
            // but MaxMappableEntryCount does not count it.
            availableTraces.Add(new KeyValuePair<object, LabelProvider>(TraceWAll.All, new LabelProvider(SoftpanelResources.All)));
        }

        protected override bool IsUnmappableValue(TraceWAll value)
        {
            // Choosing one of these leaves the integer parameter at its previous trace, while
            // SelectedValue still reports the choice, for example All.
            if (value == TraceWAll.Invalid || value == TraceWAll.All)
                return true;
            return false;
        }

        protected override string GetSelectedValueLabel(int i)
        {
            // A non-empty custom name is used as the label. Without a name function, or when it
            // returns an empty string, the numbered trace label is used.
            if (_traceNames != null && _traceNames(i) != string.Empty)
            {
                return _traceNames(i);
            }
            return base.GetSelectedValueLabel(i);
        }
    }

    /// <summary>
    /// The recall counterpart has no All entry, so each listed entry maps to exactly one trace
    /// index.
    /// </summary>
    public class RecallTraceViewDataManager : SaveRecallTraceViewDataManager<TraceWOAll>
    {
        Func<int, string> _traceNames;
        public RecallTraceViewDataManager(IViewDataEx viewData, IDataDictionary data, Action<string, IViewValue> addValue, string selectionValueName, Func<string> selectionLabelFunc, Func<int, string> traceNames=null)
            : base(viewData, data, addValue, selectionValueName, selectionLabelFunc)
        {
            _traceNames = traceNames;
        }

        protected override int SelectionEnumToSelectionIndex(TraceWOAll value)
        {
            return SaveRecallServiceBase.TraceWOAllToTraceIndex(value, false);
        }

        protected override Enum SelectionIndexToEnum(int value)
        {
            return SelectionIndexToSelectionEnum(value);
        }

        protected override TraceWOAll SelectionIndexToSelectionEnum(int value)
        {
            return SaveRecallServiceBase.TraceIndexToTraceWOAll(value, false);
        }

        protected override bool IsUnmappableValue(TraceWOAll value)
        {
            // Only Invalid is excluded, so MaxMappableEntryCount counts every other TraceWOAll
            // member.
            if (value == TraceWOAll.Invalid)
                return true;
            return false;
        }

        protected override string GetSelectedValueLabel(int i)
        {
            // Labels fall back the same way as in the save manager: an empty or missing custom
            // name gives the numbered label.
            if (_traceNames != null && _traceNames(i) != string.Empty)
            {
                return _traceNames(i);
            }
            return base.GetSelectedValueLabel(i);
        }
    }
}
