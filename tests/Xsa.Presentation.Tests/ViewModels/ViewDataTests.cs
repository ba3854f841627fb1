/*
 * Checks ViewData and MeasurementViewData: lookup by key through a measurement's slot data,
 * one-time initialization, typed getters and their try forms, merging with include and exclude
 * lists, key-mapped parameter lookup, detaching, and enum array and action values. FrequencyData
 * plays a panel's view data, adding Center Freq and Averaging in Initialize and counting how often
 * that runs. MeasurementData builds a measurement view data whose Frequency slot is that panel,
 * already initialized, so lookups through the measurement data reach the panel's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class ViewDataTests
    {
        private static readonly Units Hz = Units.ParseWithoutSemantics(new[] { "GHz", "MHz", "kHz", "Hz" });

        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly ServiceContext _context = new ServiceContext();
        private readonly Measurement _meas;
        /// <summary>
        /// Kept so tests can compare identity with what lookups return and can drive value changes.
        /// </summary>
        private readonly NumericParameter _center;

        public ViewDataTests()
        {
            _center = _inst.Add("Center Freq", new NumericParameter("Center Freq", 1e9, "Hz"));
            _inst.Add("Averaging", new BooleanParameter("Averaging"));
            _meas = new Measurement(_inst.Data, new MeasurementInfo("Swept SA"));
        }

        /// <summary>The frequency panel's view data, as a measurement builds it.</summary>
        private class FrequencyData : ViewData
        {
            public FrequencyData(IMeasurementEx meas, ValuesInfo info, ServiceContext context)
                : base(meas, info, context)
            {
            }

            /// <summary>
            /// Counts Initialize runs so a test can show that a repeated GetInitialized does not
            /// initialize twice.
            /// </summary>
            public int Initializations { get; private set; }

            protected override void Initialize()
            {
                Initializations++;
                AddNumericValue("Center Freq", Hz);
                AddOnOffValue("Averaging");
            }

            public void AddAction(string key, ValuesInfo info)
            {
                // Passes the key with no label or other arguments, so the key, mapped through info
                // where it has an entry, alone decides which action is wrapped.
                AddImmediateActionValue(key, null, null, info);
            }
        }

        private MeasurementViewData MeasurementData(out FrequencyData frequency)
        {
            frequency = new FrequencyData(_meas, ValuesInfo.Empty, _context);
            // GetInitialized runs Initialize here, so the slot holds Center Freq and Averaging
            // before any test looks them up.
            return new MeasurementViewData(_meas, ValuesInfo.Empty, _context) { Frequency = frequency.GetInitialized<FrequencyData>() };
        }

        [Fact]
        public void A_measurements_view_data_finds_the_values_of_its_slots_initialized_once()
        {
            FrequencyData frequency;
            var data = MeasurementData(out frequency).GetInitialized();
            // A second GetInitialized on the same panel is expected not to run Initialize again,
            // keeping the count at 1.
            frequency.GetInitialized();

            Assert.Equal(1, frequency.Initializations);
            Assert.Same(frequency.Values["Center Freq"], data["Center Freq"]);
            Assert.Same(_center, data.SafeGetParameter<INumericParameter>("Center Freq"));
            // SafeGetCopy gives a new value object wrapping the same parameter, unlike the
            // indexer, which gives the stored one.
            var copy = data.SafeGetCopy<NumericParamValue>("Center Freq");
            Assert.NotSame(data["Center Freq"], copy);
            Assert.Same(_center, copy.Parameter);
            // An unknown key gives null from the indexer rather than throwing.
            Assert.Null(data["Span"]);
        }

        [Fact]
        public void Own_values_come_before_those_of_the_slots()
        {
            FrequencyData frequency;
            var data = MeasurementData(out frequency);
            var own = new NumericParamValue(_center, "Center Freq");

            // A value added directly to the measurement data shadows the slot's value under the
            // same key.
            data.AddValue(own);

            Assert.Same(own, data["Center Freq"]);
        }

        [Fact]
        public void A_value_of_another_kind_is_refused_by_the_getters_and_missed_by_the_tries()
        {
            FrequencyData frequency;
            var data = MeasurementData(out frequency);
            EnumParamValue asEnum;
            IEnumParameter enumParameter;

            // Averaging holds a boolean value, so the Safe getters throw InvalidCastException when
            // asked for an enum type, while the Try forms return false and leave the out value
            // null.
            Assert.Throws<InvalidCastException>(() => data.SafeGetValue<EnumParamValue>("Averaging"));
            Assert.Throws<InvalidCastException>(() => data.SafeGetParameter<IEnumParameter>("Averaging"));
            Assert.False(data.TrySafeGetValue("Averaging", out asEnum));
            Assert.False(data.TrySafeGetCopy("Averaging", out asEnum));
            Assert.False(data.TrySafeGetParameter("Averaging", out enumParameter));
            Assert.Null(asEnum);
        }

        [Fact]
        public void Merging_takes_the_incoming_values_but_the_excluded_or_only_the_included()
        {
            var frequency = new FrequencyData(_meas, ValuesInfo.Empty, _context);
            var excluding = new ViewData(_meas, ValuesInfo.Empty, _context);
            var including = new ViewData(_meas, ValuesInfo.Empty, _context);

            // Merge's second list excludes keys and its third includes only the listed keys;
            // frequency is never initialized by the test itself, yet both of its keys reach the
            // merges.
            excluding.Merge(frequency, new List<string> { "Averaging" });
            including.Merge(frequency, null, new List<string> { "Averaging" });

            Assert.Equal(new[] { "Center Freq" }, excluding.Values.Keys);
            Assert.Equal(new[] { "Averaging" }, including.Values.Keys);
        }

        [Fact]
        public void A_parameter_is_fetched_through_the_key_map_and_a_name_is_required()
        {
            var info = new ValuesInfo();
            info.KeyMap.Add("Frequency", "Center Freq");
            var data = new ViewData(_meas, info, _context);

            // The key map sends Frequency to Center Freq; an unmapped key such as Averaging is
            // looked up as given, and an empty name throws an Exception.
            Assert.Same(_center, data.GetParameter<INumericParameter>("Frequency"));
            Assert.IsType<BooleanParameter>(data.GetParameter<IBooleanParameter>("Averaging"));
            Assert.Throws<Exception>(() => data.GetParameter<IParameter>(""));
        }

        [Fact]
        public void Detaching_a_measurements_view_data_lets_go_of_the_parameters_of_every_slot()
        {
            FrequencyData frequency;
            var data = MeasurementData(out frequency);
            var center = data["Center Freq"];
            var probe = new ViewValueProbe(center);
            ((IViewValueLifecycleNotifications)center).Attach();
            var attached = probe.Changed;

            _center.Value = 2e9;
            data.Detach();
            _center.Value = 3e9;

            Assert.Equal(attached + 1, probe.Changed);
        }

        [Fact]
        public void An_enum_array_gives_one_value_per_element()
        {
            // Only the first element is set to Time; the second is expected to read Freq.
            var domains = new EnumParameterArray("Trace Domain", new[] { new EnumParameter<EnumFreqTime>("D0"), new EnumParameter<EnumFreqTime>("D1") });
            domains[0].Value = EnumFreqTime.Time;
            var data = new FrequencyData(_meas, ValuesInfo.Empty, _context);

            // Add returns the added parameter, whose Key names the array; the values are keyed
            // Trace Domain0 and Trace Domain1.
            data.AddEnumArrayValues(_inst.Data, _inst.Add("Trace Domain", domains).Key, typeof(EnumFreqTime));

            Assert.Equal(EnumFreqTime.Time, data["Trace Domain0"].Value);
            Assert.Equal(EnumFreqTime.Freq, data["Trace Domain1"].Value);
        }

        [Fact]
        public void An_enum_action_without_a_label_sets_its_member_undoably()
        {
            var domain = _inst.Add("Domain", new EnumParameter<EnumFreqTime>("Domain"));
            var data = new ViewData(_meas, ValuesInfo.Empty, _context);

            // The action is keyed by the given string, Time; invoking it sets the member and
            // records an undo step, so Undo restores Freq.
            data.AddEnumActionValue(domain, "Time", typeof(EnumFreqTime), EnumFreqTime.Time);
            ((IActionViewValue)data["Time"]).Invoke();

            Assert.Equal(EnumFreqTime.Time, domain.Value);
            _inst.UndoRedo.Undo();
            Assert.Equal(EnumFreqTime.Freq, domain.Value);
        }

        [Fact]
        public void An_action_is_added_under_its_key_whether_or_not_the_key_map_names_it()
        {
            int preset = 0, restart = 0;
            _inst.Add("Preset", new ImmediateAction(new Action(() => preset++)));
            _inst.Add("Restart", new ImmediateAction(new Action(() => restart++)));
            var info = new ValuesInfo();
            info.KeyMap.Add("Again", "Restart");
            var data = new FrequencyData(_meas, info, _context);

            // Preset has no key map entry and reaches its own action; Again is mapped to Restart,
            // yet each value stays under the key it was added with.
            data.AddAction("Preset", info);
            data.AddAction("Again", info);
            ((IActionViewValue)data["Preset"]).Invoke();
            ((IActionViewValue)data["Again"]).Invoke();

            Assert.Equal(1, preset);
            Assert.Equal(1, restart);
        }
    }
}
