/*
 * Tests helpers that build view models and triggers from view data and parameters. These are
 * ViewModelBase's name filters, ValueUtils.ResolveInstigators, the ValuesInfo lookups and their
 * deep clone, key-mapped lookup through MappedParameter, the stock auto value, cascading list
 * nodes and the locale value. Each test has a fresh StandInInstrument holding "Freq" and a
 * two-element "Atten" array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Keysight.XFramework.Presentation.Generic;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class ViewDataHelperTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly NumericParameter _freq;
        private readonly ParameterArray _atten;

        public ViewDataHelperTests()
        {
            _freq = _inst.Add("Freq", new NumericParameter("Freq", 1e9, "Hz"));
            _atten = _inst.Add("Atten", new ParameterArray("Atten", new NumericParameter("A0"), new NumericParameter("A1")));
        }

        [Fact]
        public void A_view_model_takes_the_view_data_values_by_name()
        {
            var viewData = new ViewDataStub(new LocalStringValueEx("A"), new LocalStringValueEx("B"), new LocalStringValueEx("C"));

            var all = new ViewModelBase();
            // AddAllValuesExcept drops the named value. IncludeValuesByName skips names the view
            // data lacks, such as "Missing", and an empty name list adds nothing.
            all.AddAllValuesExcept(viewData, "B");
            var some = new ViewModelBase();
            some.IncludeValuesByName(viewData, "C", "Missing");
            var none = new ViewModelBase();
            none.IncludeValuesByName(viewData, new List<string>());

            Assert.Equal(new[] { "A", "C" }, all.Values.Keys);
            Assert.Equal(new[] { "C" }, some.Values.Keys);
            Assert.Empty(none.Values.Keys);
        }

        [Fact]
        public void Resolved_triggers_report_changes_of_mapped_keys_arrays_and_view_values_until_detached()
        {
            var title = new LocalStringValueEx("Title");
            // Items resolve three ways: a key through the map ("Center" to "Freq"), an array whose
            // element changes count, and a view value. Each change below fires the handler once,
            // giving 3.
            var triggers = ValueUtils.ResolveInstigators(new object[] { "Center", _atten, title }, _inst.Data,
                new Dictionary<string, string> { { "Center", "Freq" } });
            var changes = 0;
            EventHandler handler = (s, e) => changes++;
            triggers.Attach(handler);

            _freq.Value = 2e9;
            ((IParameter)_atten[1]).Value = 3.0;
            title.Value = "New";
            Assert.Equal(3, changes);
            // Contains reports the resolved parameter, so _freq is found although it was listed as
            // "Center".
            Assert.True(triggers.Contains(_freq));
            Assert.False(triggers.Contains(new NumericParameter("Other")));

            // After Detach the handler receives nothing more, and the count stays 3.
            triggers.Detach(handler);
            _freq.Value = 3e9;
            Assert.Equal(3, changes);
        }

        [Fact]
        public void Triggers_may_include_enabled_changes_and_refuse_unknown_items()
        {
            // With both flags true, disabling Freq also fires the handler.
            var triggers = ValueUtils.ResolveInstigators(new object[] { "Freq" }, _inst.Data, null, true, true);
            var changes = 0;
            triggers.Attach((s, e) => changes++);
            _freq.Enabled = false;
            Assert.Equal(1, changes);

            // With the fourth argument false, an unknown key throws. An int is neither a key, a
            // parameter nor a view value, so it is refused with NotSupportedException.
            Assert.Throws<KeyNotFoundException>(() => ValueUtils.ResolveInstigators(new object[] { "Missing" }, _inst.Data, null, false));
            Assert.Throws<NotSupportedException>(() => ValueUtils.ResolveInstigators(new object[] { 42 }, _inst.Data, null));
        }

        [Fact]
        public void Values_info_answers_visibility_labels_and_keys_and_clones_deeply()
        {
            var info = new ValuesInfo();
            info.VisibleState["Hidden"] = false;
            info.VisibleState["Shown"] = true;
            info.LabelFuncs["Freq"] = () => "Center";
            info.KeyMap["Freq"] = "CenterFreq";
            info.EnumTypeLists["Mode"] = new List<object> { 1 };

            // Without info every key is visible. With info, a key is hidden only when VisibleState
            // holds false for it, and unlisted keys such as "Other" stay visible.
            Assert.True(ValueUtils.IsKeyVisible("Hidden"));
            Assert.False(ValueUtils.IsKeyVisible("Hidden", info));
            Assert.True(ValueUtils.IsKeyVisible("Shown", info));
            Assert.True(ValueUtils.IsKeyVisible("Other", info));
            Assert.Equal("Center", ValueUtils.GetLabelFunc("Freq", info)());
            // Keys without a label function give null, and KeyMap of null info is null.
            Assert.Null(ValueUtils.GetLabelFunc("Span", info));
            Assert.Same(info.KeyMap, ValueUtils.KeyMap(info));
            Assert.Null(ValueUtils.KeyMap(null));

            // The clone copies the inner lists and dictionaries. Adding to the copy leaves the
            // original with its one enum entry and no "Span", while existing entries carry over.
            var copy = info.Clone();
            copy.EnumTypeLists["Mode"].Add(2);
            copy.KeyMap["Span"] = "SpanFreq";
            Assert.Single(info.EnumTypeLists["Mode"]);
            Assert.False(info.KeyMap.ContainsKey("Span"));
            Assert.Equal("CenterFreq", copy.KeyMap["Freq"]);
        }

        [Fact]
        public void A_mapped_parameter_finds_items_by_their_mapped_key()
        {
            var info = new ValuesInfo();
            info.KeyMap["Center"] = "Freq";
            info.KeyMap["Span"] = "SpanFreq";
            info.KeyMap["Atten"] = "Atten";
            info.EnumTypeLists["Center"] = new List<object>();
            // Lookups go through KeyMap first. "Center" finds Freq, "Span" maps to a key absent
            // from the data, and "Unmapped" has no map entry, so both report false.
            var mapped = new MappedParameter(_inst.Data, info);

            Assert.Same(_freq, mapped.GetParameter("Center"));
            Assert.Same(_atten, mapped.GetParameterArray("Atten"));
            Assert.True(mapped.ItemExists("Center"));
            Assert.False(mapped.ItemExists("Span"));
            Assert.False(mapped.ItemExists("Unmapped"));
            // Center has an enum type list entry but no enum type dictionary entry.
            Assert.True(mapped.ItemExistsEnumTypeList("Center"));
            Assert.False(mapped.ItemExistsEnumTypeDictionary("Center"));
        }

        [Fact]
        public void Stock_values_and_menu_nodes_come_with_their_labels()
        {
            _inst.Add("AttenAuto", new BooleanParameter("AttenAuto", true));
            // The auto value is labelled "Auto" and shows false as "Man".
            var auto = ValueUtils.GetAutoValue(_inst.Data, "AttenAuto");
            Assert.Equal("Auto", auto.Label);
            Assert.Equal("Man", auto.Converter.ConvertToString(false));

            // Peak's node is labelled "Peak Table" rather than its enum name, while Sample keeps
            // its name.
            var nodes = ValueUtils.GenCascadingListNodes(Detector.Peak, Detector.Sample).ToList();
            Assert.Equal(new[] { "Peak Table", "Sample" }, nodes.Select(n => n.LabelFunc()));
            // AddEnumNodes gives the returned node one child per enum value passed.
            var root = nodes[0].AddEnumNodes(Detector.Average);
            Assert.Equal(new object[] { Detector.Average }, root.Children.Select(n => n.Value));
        }

        [Fact]
        public void The_locale_value_follows_the_system_locale()
        {
            var locale = new StringParameter("Locale", "en");
            _inst.SystemData["Locale"] = locale;
            var culture = ValueUtils.LocaleValue;
            var runs = 0;
            culture.ChangedAction = () => runs++;

            culture.Attach();
            locale.Value = "de";

            // Attaching runs ChangedAction once and the locale change runs it again, giving 2.
            Assert.Equal(2, runs);
            _inst.SystemData.Remove("Locale");
        }

        /// <summary>
        /// Only Values and the indexer work. Every other member throws NotSupportedException, so a
        /// helper that touched them would fail the test. ModelChanged ignores handlers.
        /// </summary>
        private class ViewDataStub : IViewDataEx
        {
            private readonly ViewValueCollection _values = new ViewValueCollection();

            public ViewDataStub(params IViewValue[] values)
            {
                foreach (var value in values)
                    _values.Add(value.Name, value);
            }

            public IViewValueCollection Values { get { return _values; } }
            public IViewValue this[string name] { get { return _values[name]; } }
            public IMeasurementEx Measurement { get { throw new NotSupportedException(); } }
            public IDataDictionary Data { get { throw new NotSupportedException(); } }
            public ValuesInfo ValuesInfo { get { throw new NotSupportedException(); } }
            public T SafeGetValue<T>(string name) where T : class { throw new NotSupportedException(); }
            public bool TrySafeGetValue<T>(string name, out T result) where T : class { throw new NotSupportedException(); }
            public T SafeGetCopy<T>(string name) where T : ParamValue { throw new NotSupportedException(); }
            public bool TrySafeGetCopy<T>(string name, out T result) where T : ParamValue { throw new NotSupportedException(); }
            public T SafeGetParameter<T>(string name) where T : class { throw new NotSupportedException(); }
            public bool TrySafeGetParameter<T>(string name, out T result) where T : class { throw new NotSupportedException(); }
            public IViewValueCollection Settings { get { throw new NotSupportedException(); } }
            public event System.ComponentModel.PropertyChangedEventHandler ModelChanged { add { } remove { } }
            public Keysight.XFramework.Common.Transactions.Transaction BeginEdit(string description = null) { throw new NotSupportedException(); }
            public Keysight.XFramework.Common.Transactions.Transaction BeginRead() { throw new NotSupportedException(); }
        }
    }
}
