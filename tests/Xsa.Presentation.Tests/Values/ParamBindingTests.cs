/*
 * Tests NumericParamValue and its list-element variants as they bind to instrument parameters. The
 * theory checks that five binding routes all land on the same parameter and behave alike: a
 * dictionary key, a fixed array index, an index parameter, an index provider and a dictionary
 * provider. Each test gets a fresh StandInInstrument holding "Freq" and a three-element "Atten"
 * array. Tests write through the value, inspect the undo manager and count change notifications
 * with ViewValueProbe. The Collection attribute puts these tests in StandInInstrument.Collection,
 * so xUnit runs them one after another with the other members of that collection.
 */
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class ParamBindingTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so parameter values and undo history
        /// start fresh every time.
        /// </summary>
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly NumericParameter _freq;
        private readonly ParameterArray _atten;

        public ParamBindingTests()
        {
            // Freq starts at 1e9 Hz, and the disabled-parameter test asserts it is still that
            // value after a refused write.
            _freq = _inst.Add("Freq", new NumericParameter("Freq", 1e9, "Hz"));
            // The elements hold 0, 10 and 20. Every index-based route in Bind selects element 1,
            // so those routes start at 10.
            _atten = _inst.Add("Atten", new ParameterArray("Atten",
                new NumericParameter("Atten0", 0), new NumericParameter("Atten1", 10), new NumericParameter("Atten2", 20)));
        }

        /// <summary>
        /// Each string becomes one row of theory data. The strings must match Bind's case labels;
        /// "dictionary provider" reaches the default branch. A name containing "index" makes the
        /// theory expect _atten[1] instead of _freq.
        /// </summary>
        public static IEnumerable<object[]> Providers
        {
            get { return new[] { "key", "array index", "index parameter", "index provider", "dictionary provider" }.Select(k => new object[] { k }); }
        }

        /// <summary>
        /// "key" and "dictionary provider" resolve "Freq" from the instrument data. The other three
        /// reach element 1 of Atten by different means: an int, a Parameter holding 1, or an int
        /// provider holding 1.
        /// </summary>
        private NumericParamValue Bind(string provider)
        {
            switch (provider)
            {
                case "key": return new NumericParamValue(_inst.Data, "Freq");
                case "array index": return new NumericParamValue(_atten, 1);
                case "index parameter": return new NumericParamValue(_atten, new Parameter("Index", 1));
                case "index provider": return new NumericParamValue(_inst.Data, "Atten", new UiDataProvider<int>(1));
                default: return new NumericParamValue(new UiDataProvider<IDataDictionary>(_inst.Data), "Freq");
            }
        }

        [Theory]
        [MemberData(nameof(Providers))]
        public void A_value_reads_writes_undoably_and_follows_its_parameter_while_attached(string provider)
        {
            var value = Bind(provider);
            // "array index", "index parameter" and "index provider" all contain "index", so those
            // three routes expect _atten[1].
            var target = (NumericParameter)(provider.Contains("index") ? _atten[1] : _freq);
            // Attach and Detach are reached through this interface, so the value is cast once and
            // reused.
            var view = (IViewValueLifecycleNotifications)value;
            var probe = new ViewValueProbe(value);
            Assert.Same(target, value.Parameter);
            Assert.Equal((double)target.Value, value.Value);

            // The value is attached twice here. Later in the test, one Detach still leaves
            // notifications flowing and only the second one stops them, so attachment is counted.
            view.Attach();
            view.Attach();
            var changes = probe.Changed;
            // While attached, each change to the parameter raises exactly one Changed on the
            // probe.
            target.Value = 7.0;
            Assert.Equal(changes + 1, probe.Changed);
            // IsReadOnly follows the parameter's Enabled flag in both directions.
            target.Enabled = false;
            Assert.True(value.IsReadOnly);
            target.Enabled = true;
            Assert.False(value.IsReadOnly);

            // A write through the value goes through the undo manager. The undo item names just
            // this parameter, and Undo brings back the 7.0 that was set directly on the parameter.
            value.Value = 5.0;
            Assert.Equal(5.0, target.Value);
            Assert.Same(target, Assert.Single(_inst.UndoRedo.UndoItem.Parameters));
            _inst.UndoRedo.Undo();
            Assert.Equal(7.0, target.Value);

            // This Detach only balances the second Attach, so the change to 8.0 is still reported.
            view.Detach();
            changes = probe.Changed;
            target.Value = 8.0;
            Assert.Equal(changes + 1, probe.Changed);
            // The second Detach ends the subscription: setting 9.0 raises nothing and IsAttached
            // turns false.
            view.Detach();
            target.Value = 9.0;
            Assert.Equal(changes + 1, probe.Changed);
            Assert.False(value.IsAttached);
        }

        [Fact]
        public void A_list_element_value_edits_its_element_through_a_shadow_parameter()
        {
            var list = new ListParameter("Freqs", new ListValue(new[] { 1.0, 2.0, 3.0 }));
            // The value shows element 1 of the list (2.0) through the shadow parameter.
            var value = new ListElementNumericParamValue("Freq", list, 1, new NumericParameter("Shadow"));
            Assert.Equal(2.0, value.Value);

            ((IViewValueLifecycleNotifications)value).Attach();
            // Writing 5.0 replaces only element 1 of the list value.
            value.Value = 5.0;
            Assert.Equal(new[] { 1.0, 5.0, 3.0 }, list.Value.ToArray());
            // Replacing the whole list value while attached makes the value show the new element
            // 1.
            list.Value = new ListValue(new[] { 1.0, 6.0, 3.0 });
            Assert.Equal(6.0, value.Value);

            // Once OwnerRow is set, the row's index decides which element is shown instead of the
            // constructor's 1. Index 2 gives 3.0. Index 7 is past the three elements, and the
            // value keeps showing 3.0 rather than failing.
            var row = new TableRow(1);
            value.OwnerRow = row;
            row.RowIndex = 2;
            Assert.Equal(3.0, value.Value);
            row.RowIndex = 7;
            Assert.Equal(3.0, value.Value);
        }

        [Fact]
        public void A_setting_is_written_directly_not_through_the_undo_manager()
        {
            // With the parameter marked as a Setting, the value reports Undoable false. The write
            // lands on the parameter and the undo manager has nothing to undo.
            _freq.SaveRecallType = SaveRecallType.Setting;
            var value = new NumericParamValue(_freq);

            value.Value = 2e9;

            Assert.False(value.Undoable);
            Assert.Equal(2e9, _freq.Value);
            Assert.False(_inst.UndoRedo.CanUndo);
        }

        [Fact]
        public void Stopped_updates_and_an_ignored_enabled_state_do_not_reach_the_view()
        {
            // StopUpdate blocks Changed for value changes, and UseParamEnabled false keeps
            // IsReadOnly false even after the parameter is disabled.
            var value = new NumericParamValue(_freq) { StopUpdate = true, UseParamEnabled = false };
            var probe = new ViewValueProbe(value);
            ((IViewValueLifecycleNotifications)value).Attach();
            // The count is taken after Attach, so any notification raised by attaching is not
            // counted.
            var changes = probe.Changed;

            _freq.Value = 2e9;
            _freq.Enabled = false;

            Assert.Equal(changes, probe.Changed);
            Assert.False(value.IsReadOnly);
        }

        [Fact]
        public void A_value_the_parameter_refuses_is_logged_and_not_written()
        {
            // The parameter starts at Mode.A, the first member, and member B is disabled.
            var mode = new EnumParameter<Mode>("Mode");
            mode.Members[Mode.B].Enabled = false;
            IViewValue value = new EnumParamValue(mode);
            // The log size is noted first, so only entries added by this write are searched.
            var logged = MessageLogger.Instance.Entries.Count;

            // The parameter refuses the disabled member. The value stays A, and the write returns
            // normally after logging an entry whose key mentions ConstraintException.
            value.Value = Mode.B;

            Assert.Equal(Mode.A, mode.Value);
            Assert.Contains(MessageLogger.Instance.Entries.Skip(logged), e => e.Key.Contains(nameof(ConstraintException)));
        }

        [Fact]
        public void A_disabled_parameter_is_not_written_through_the_view_value()
        {
            IViewValue value = new NumericParamValue(_freq);
            _freq.Enabled = false;

            // Freq is disabled, so the write is dropped and Freq keeps its starting 1e9.
            value.Value = 2e9;

            Assert.Equal(1e9, _freq.Value);
        }

        [Fact]
        public void Swapping_the_parameter_moves_the_subscription_to_the_new_one()
        {
            var other = new NumericParameter("Other", 3);
            var value = new NumericParamValue(_freq);
            var probe = new ViewValueProbe(value);
            ((IViewValueLifecycleNotifications)value).Attach();
            var changes = probe.Changed;

            // The count was taken before the swap. The single notification allowed by the next
            // assertion covers both the swap and the change on _freq, and the second one comes
            // from the new parameter.
            value.SafeSwapParam(other);
            _freq.Value = 2e9;
            Assert.Equal(changes + 1, probe.Changed);
            other.Value = 4.0;
            Assert.Equal(changes + 2, probe.Changed);
            Assert.Same(other, value.Parameter);
        }

        [Fact]
        public void A_clone_shares_the_modifier_and_copies_the_switches()
        {
            // The clone shares this Modifier instance and copies Undoable, StopUpdate and the
            // bound parameter.
            var value = new NumericParamValue(_freq) { Undoable = false, StopUpdate = true };
            var modifier = value.Modifier;

            var copy = (NumericParamValue)value.Clone();

            Assert.Same(modifier, copy.Modifier);
            Assert.False(copy.Undoable);
            Assert.True(copy.StopUpdate);
            Assert.Same(_freq, copy.Parameter);
        }

        [Fact]
        public void Moving_the_index_swaps_the_array_element()
        {
            var fixedIndex = new NumericParamValue(_atten, 1);
            var probe = new ViewValueProbe(fixedIndex);
            // Moving ActiveIndex from 1 to 2 switches to element 2 and raises exactly one Changed,
            // even though the value was never attached.
            fixedIndex.ActiveIndex = 2;
            Assert.Same(_atten[2], fixedIndex.Parameter);
            Assert.Equal(1, probe.Changed);

            var index = new Parameter("Index", 0);
            // Once attached, setting the index parameter to 2 reselects element 2. Disabling the
            // index parameter makes the value read-only, so the index's Enabled flag counts too.
            var byParameter = new NumericParamValue(_atten, index);
            ((IViewValueLifecycleNotifications)byParameter).Attach();
            index.Value = 2;
            Assert.Same(_atten[2], byParameter.Parameter);
            index.Enabled = false;
            Assert.True(byParameter.IsReadOnly);

            var indexer = new UiDataProvider<int>(0);
            // An int provider works the same way: setting its Data to 2 reselects element 2.
            var byProvider = new NumericParamValue(_inst.Data, "Atten", indexer);
            ((IViewValueLifecycleNotifications)byProvider).Attach();
            indexer.Data = 2;
            Assert.Same(_atten[2], byProvider.Parameter);
        }

        [Fact]
        public void A_mapped_array_set_follows_its_indexer_and_falls_back_to_the_default_key()
        {
            var data = new UiDataProvider<IDataDictionary>(_inst.Data);
            var indexer = new UiDataProvider<int>(0);
            var mapped = new NumericParamValue(data, "Atten", indexer);
            // The second value names "Default" as a fallback key, which the map sends to "Freq".
            var safe = new NumericParamValue(data, "Atten", "Default", indexer, new Dictionary<string, string> { { "Default", "Freq" } });
            ((IViewValueLifecycleNotifications)mapped).Attach();
            ((IViewValueLifecycleNotifications)safe).Attach();

            indexer.Data = 2;
            Assert.Same(_atten[2], mapped.Parameter);
            // Index -1 is out of range. The plain value keeps its last element, _atten[2], while
            // the value with a fallback switches to _freq.
            indexer.Data = -1;
            Assert.Same(_atten[2], mapped.Parameter);
            Assert.Same(_freq, safe.Parameter);
        }

        [Fact]
        public void An_indexed_array_set_resolves_again_when_the_dictionary_changes()
        {
            var data = new UiDataProvider<IDataDictionary>(_inst.Data);
            // The dictionary provider is bound with the fixed index 1.
            var value = new NumericParamValue(data, "Atten", 1);
            ((IViewValueLifecycleNotifications)value).Attach();
            Assert.Same(_atten[1], value.Parameter);

            var other = new ParameterArray("Atten", new NumericParameter("B0"), new NumericParameter("B1"));
            // Replacing the provider's dictionary makes the value look up "Atten" again and take
            // element 1 of the new array.
            data.Data = new DataDictionary { { "Atten", other } };

            Assert.Same(other[1], value.Parameter);
        }

        [Fact]
        public void A_mapped_list_array_set_edits_one_element_of_one_list()
        {
            var lists = _inst.Add("Lists", new ListParameterArray("Lists",
                new ListParameter("L0", new ListValue(new[] { 1.0, 2.0 })),
                new ListParameter("L1", new ListValue(new[] { 3.0, 4.0 }))));
            var shadow = new NumericParameter("Shadow");
            // TwoDimIndex(1, 0) picks element 0 of list 1. The shadow is filled at construction,
            // before Attach, which is why it already reads 3.0.
            var value = new NumericParamValue(new UiDataProvider<IDataDictionary>(_inst.Data), "Lists",
                new UiDataProvider<ITwoDimIndex>(new TwoDimIndex(1, 0)), shadow);
            Assert.Equal(3.0, shadow.Value);

            ((IViewValueLifecycleNotifications)value).Attach();
            // Writing 9.0 replaces that one element, so list 1 becomes [9, 4] and list 0 is
            // untouched.
            value.Value = 9.0;

            Assert.Equal(new[] { 9.0, 4.0 }, lists[1].Value.ToArray());
        }

        [Fact]
        public void A_list_element_set_takes_its_element_and_tolerates_a_missing_list()
        {
            var list = _inst.Add("Freqs", new ListParameter("Freqs", new ListValue(new[] { 1.0, 2.0 })));
            var data = new UiDataProvider<IDataDictionary>(_inst.Data);

            var value = new ListElementNumericParamValue(data, "Freqs", 1, new NumericParameter("Shadow"));
            // "Missing" is not in the dictionary. Construction does not fail and the value shows
            // the shadow's own 5.
            var missing = new ListElementNumericParamValue(data, "Missing", 0, new NumericParameter("Shadow2", 5));

            Assert.Equal(2.0, value.Value);
            Assert.Equal(5.0, missing.Value);
            ((IViewValueLifecycleNotifications)value).Attach();
            ((IViewValueLifecycleNotifications)value).Detach();
            // After Detach, a list change no longer reaches the value, which keeps 2.0.
            list.Value = new ListValue(new[] { 1.0, 7.0 });
            Assert.Equal(2.0, value.Value);
        }

        public enum Mode { A, B, C }
    }
}
