using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
    /// <summary>
    /// Keeps a 1-based integer selection parameter and an enum shadow parameter shown in the view
    /// in sync, in both directions. Call Initialize before reading SelectedValue.
    /// </summary>
    public abstract class SaveRecallSelectionViewDataManager<SelectionEnum> : ISaveRecallSelectionViewDataManager<SelectionEnum>
       where SelectionEnum : struct, IConvertible, IComparable, IFormattable
    {
        protected IIntParameter _selectedParameter = null;
        protected IEnumParameter _selectedEnumShadow = null;
        protected IViewDataEx ViewData { get; private set; }
        protected IDataDictionary Data { get; private set; }
        protected Action<string, IViewValue> AddValue { get; private set; }
        protected string SelectionValueName { get; private set; }
        protected Func<string> SelectionLabelFunc { get; private set; }
        public int NumberOfEntries { get; set; }

        protected abstract int DefaultNumberOfEntries { get; }
        protected abstract IIntParameter GetSelectedParameter(out string key, out IDataDictionary data);
        protected abstract string GetSelectedValueLabel(int i);
        protected abstract int SelectionEnumToSelectionIndex(SelectionEnum value);
        protected abstract SelectionEnum SelectionIndexToSelectionEnum(int value);
        protected abstract Enum SelectionIndexToEnum(int value);

        // we want to be able to find the selected parameter value from either the source HandlerData or the ViewData.  The
        // view data should always be available.  The handler data may be available in some cases.
        public SaveRecallSelectionViewDataManager(IViewDataEx viewData, IDataDictionary data, Action<string, IViewValue> addValue, string selectionValueName, Func<string> selectionLabelFunc)
        {
            // ViewData and Data must be assigned before the constructor ends.
            // DefaultNumberOfEntries is called there, and derived overrides read both through
            // FindDictionary. That call runs before any derived constructor body, so derived
            // fields are still unset.
            ViewData = viewData;
            Data = data;
            AddValue = addValue;
            AssertUtil.DebugAssert(this.GetType().Name + " constructor", typeof(SelectionEnum).IsEnum, "SelectionEnum must be an Enum!");
            AssertUtil.DebugAssert(this.GetType().Name + " constructor", AddValue != null, "AddValue action must not be null!");
            SelectionValueName = selectionValueName;
            AssertUtil.DebugAssert(this.GetType().Name + " constructor", !string.IsNullOrEmpty(SelectionValueName), "SelectionValueName action must not be null or empty!");
            SelectionLabelFunc = selectionLabelFunc;
            AssertUtil.DebugAssert(this.GetType().Name + " constructor", SelectionLabelFunc != null, "SelectionLabelFunc action must not be null!");
            // note: _selectedParameter can be null, but only if the 'InitializeNumberOfEntries' method has been overridden
            NumberOfEntries = DefaultNumberOfEntries;
        }

        protected IIntParameter InitializeSelectedParameter()
        {
            string key; IDataDictionary data;
            var selectedParameter = GetSelectedParameter(out key, out data);
            InitializeSelectedParameterDepValues(key, data, selectedParameter);
            return selectedParameter;
        }

        // override this method in case the 'selected' object consolidates values from multiple objects, to ensure
        // that the 'Changed' event is fired under the right conditions.
        protected virtual void InitializeSelectedParameterDepValues(string key, IDataDictionary data, IIntParameter selectedParameter)
        {
            if (selectedParameter != null)
            {
                // Example: key "SelectedTrace" registers "SelectedTraceDepValue". Every change of
                // that key runs OnSelectedParameterChanged.
                var dep = new DependencyValue(data, key + "DepValue", new object[] { key }) { ChangedAction = OnSelectedParameterChanged };
                AddValue.Invoke(key + "DepValue", dep);
            }
        }

        public void Initialize()
        {
            // The lookup runs only while no parameter is set, so a derived class may supply its
            // own beforehand.
            if (_selectedParameter == null)
            {
                _selectedParameter = InitializeSelectedParameter();
            }
            // Must follow the parameter lookup, because it clamps to the parameter's MaxValue.
            // Must precede the loop, which reads NumberOfEntries.
            InitializeNumberOfEntries();
            // create a shadow selectedParameter that is a proper Enum, so the WPF view will show the right available selected Entries.
            _selectedEnumShadow = new EnumParameter<SelectionEnum>();
            var availableEntries = new List<KeyValuePair<object, LabelProvider>>();

            // add the trace entries
            for (int i = 1; i <= NumberOfEntries; i++)
            {
                // Indexes run 1..NumberOfEntries. Shadow members and labelled entries must get the
                // same values in the same order.
                _selectedEnumShadow.Members.AddMember(SelectionIndexToEnum(i), true);
                availableEntries.Add(new KeyValuePair<object, LabelProvider>(SelectionIndexToSelectionEnum(i), new LabelProvider(GetSelectedValueLabel(i))));
            }
            // Extra entries such as All are appended after the numbered ones.
            AdditionalEnumMembers(availableEntries);

            if (_selectedParameter != null)
            {
                // tell the SaveRecallViewModels how to handle changes to these values.
                _selectedEnumShadow.DefaultValue = SelectionIndexToEnum(_selectedParameter.DefaultValue);    // something safe
                _selectedEnumShadow.Value = _selectedEnumShadow.DefaultValue;
                // Copies the current parameter value into the shadow. If that value is outside
                // 1..NumberOfEntries, the default stays.
                OnSelectedParameterChanged();
            }
            else
            {
                // not supported by instrument, so don't try to set data dictionary
                _selectedEnumShadow.DefaultValue = SelectionIndexToEnum(1);    // something safe
                _selectedEnumShadow.Value = _selectedEnumShadow.DefaultValue;
            }

            // store this EnumParameter in the view data
            if (NumberOfEntries > 1)
            {
                // With 0 or 1 entries no selector is registered. The shadow still holds a default,
                // so SelectedValue keeps working.
                var selectedEntry = new EnumParamValue(_selectedEnumShadow, availableEntries)
                {
                    LabelFunc = SelectionLabelFunc,
                    OnChange = OnSaveSelectionShadowChange,
                };
                AddValue.Invoke(SelectionValueName, selectedEntry);
            }
        }

        protected virtual void InitializeNumberOfEntries()
        {
            if (_selectedParameter != null)
            {
                // Example: when DefaultNumberOfEntries found no count, this gives every mappable
                // enum value, then the parameter's MaxValue caps it.
                if (NumberOfEntries == 0)   // 0 is the 'max available
                {
                    NumberOfEntries = MaxMappableEntryCount;
                }
                // double check for the case that less traces are supported by the instrument.
                NumberOfEntries = Math.Min(NumberOfEntries, _selectedParameter.MaxValue);
            }
        }

        // since some enum values may actually be duplicates of other values we need to count only
        // the number that are unique.  This method only works if INVALID and ALL are the last two entries.
        protected virtual int MaxMappableEntryCount
        {
            get
            {
                // Index 1 is used only to obtain the enum type. The count is every value of that
                // type not reported by IsUnmappableValue.
                var en = SelectionIndexToEnum(1);
                int ret = 0;
                foreach (var val in Enum.GetValues(en.GetType()))
                {
                    if (!IsUnmappableValue((SelectionEnum)val))
                        ret++;
                }
                return ret;
            }
        }

        public SelectionEnum SelectedValue { get { return (SelectionEnum)_selectedEnumShadow.Value; } }

        /// <summary>
        /// Example: the entry for index 3 returns 3, or 2 when zeroBased.
        /// </summary>
        public int GetSelectionIndex(bool zeroBased = false)
        {
            var ret = SelectionEnumToSelectionIndex(SelectedValue);
            if (zeroBased)
                ret--;
            return ret;
        }

        protected virtual void OnSaveSelectionShadowChange()
        {
            if (_selectedParameter == null)
                return;

            var selVal = SelectedValue;
            // Unmappable values such as All or Invalid have no single index, so the parameter is
            // left unchanged.
            if (IsUnmappableValue(selVal))
                return; // can't save these.
            var index = SelectionEnumToSelectionIndex(selVal);
            // Writing only when the value differs stops the two sync directions from echoing each
            // other.
            if (_selectedParameter.Value != index)
            {
                _selectedParameter.Value = index;
            }
        }

        protected virtual void OnSelectedParameterChanged()
        {
            if (_selectedParameter == null)
                return;
            // Out-of-range values leave the shadow as it is. Example: with 4 entries, 0 and 5 are
            // skipped.
            if (IsUnmappableIndex(_selectedParameter.Value))
                return;

            var enumVal = SelectionIndexToSelectionEnum(_selectedParameter.Value);
            if (enumVal.CompareTo((SelectionEnum)_selectedEnumShadow.Value) != 0)
            {
                _selectedEnumShadow.Value = enumVal;
            }
        }

        protected virtual void AdditionalEnumMembers(List<KeyValuePair<object, LabelProvider>> availableValues)
        {
        }

        protected virtual bool IsUnmappableValue(SelectionEnum value)
        {
            return false;
        }

        /// <summary>
        /// Valid indexes are 1..NumberOfEntries inclusive.
        /// </summary>
        protected virtual bool IsUnmappableIndex(int value)
        {
            if (value < 1)
                return true;
            if (value > NumberOfEntries)
                return true;
            return false;
        }

        // refresh the currently selected entry.  This is called when the view is re-entered.
        public void RefreshOnReentry()
        {
            if (_selectedParameter != null)
            {
                // Picks up any change made to the parameter while the view was closed.
                OnSelectedParameterChanged();
            }
        }

        /// <summary>
        /// Handler data wins over view data. Returns null when neither holds the key.
        /// </summary>
        protected virtual IDataDictionary FindDictionary(string key)
        {
            IDataDictionary ret = null;
            if (Data != null && Data.Contains(key))
                ret = Data;
            else if (ViewData != null && ViewData.Data.Contains(key))
                ret = ViewData.Data;
            return ret;
        }
	}


}
