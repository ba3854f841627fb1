/*
 * Checks the helpers that turn instrument parameters named by key into view values on a dialog
 * page or on view data: on/off, auto/manual, numeric with units, enum, immediate action, cloned
 * and array values, plus the utility that shows or hides values. The constructor registers
 * boolean, numeric and enum parameters on _inst, so each test's ViewData finds them by key.
 * SettingsPage opens the protected factory methods of the dialog page base to the tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xsa.Presentation.Tests.Values;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class ValueFactoryTests
    {
        /// <summary>
        /// Parsed without semantics from four frequency unit names; the tests check that a numeric
        /// value carries exactly these units.
        /// </summary>
        private static readonly Units Hz = Units.ParseWithoutSemantics(new[] { "GHz", "MHz", "kHz", "Hz" });

        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly ServiceContext _context = new ServiceContext();
        private readonly ViewData _data;

        public ValueFactoryTests()
        {
            _inst.Add("Averaging", new BooleanParameter("Averaging"));
            _inst.Add("Sweep Time Auto", new BooleanParameter("Sweep Time Auto", true));
            _inst.Add("Center Freq", new NumericParameter("Center Freq", 1e9, "Hz"));
            _inst.Add("Detector", new EnumParameter<Detector>("Detector"));
            _data = new ViewData(new Measurement(_inst.Data, new MeasurementInfo("Swept SA")), ValuesInfo.Empty, _context);
        }

        /// <summary>A page of a dialog that offers the measurement's settings by key.</summary>
        private class SettingsPage : DialogPageViewModelEx
        {
            public SettingsPage(IViewDataEx viewData, ServiceContext context)
                : base(viewData, null, new Locator("Settings"), context)
            {
            }

            public void AddSettings()
            {
                // The label functions give the labels the test checks; the auto/manual and enum
                // values are added without one.
                AddOnOffValue("Averaging", () => "Average");
                AddAutoManualValue("Sweep Time Auto");
                AddNumericValue("Center Freq", Hz, () => "Center");
                AddEnumValue("Detector");
                // Restart has no parameter from the constructor; the test that calls AddSettings
                // registers it first.
                AddImmediateActionValue("Restart");
            }

            public ParamValue Clone(string key, List<string> excludeKeys)
            {
                // Returns null when the key names a value that is not a parameter value, as the
                // Local case shows; on success the key is added to excludeKeys.
                return AddCloneValue(key, () => "Copy", excludeKeys);
            }
        }

        [Fact]
        public void A_dialog_page_offers_the_parameters_named_by_key_as_view_values()
        {
            int restarts = 0;
            _inst.Add("Restart", new ImmediateAction(new Action(() => restarts++)));
            var page = new SettingsPage(_data, _context);

            page.AddSettings();

            var averaging = (BooleanParamValue)page.Values["Averaging"];
            Assert.Equal("Average", averaging.Label);
            // On/off and auto/manual values differ here in their converter's text for true: On
            // versus Auto.
            Assert.Equal("On", averaging.Converter.ConvertToString(true));
            Assert.Equal("Auto", ((BooleanParamValue)page.Values["Sweep Time Auto"]).Converter.ConvertToString(true));
            var center = (NumericParamValue)page.Values["Center Freq"];
            Assert.Equal(Hz, center.Units);
            Assert.Equal("Center", center.Label);
            Assert.Equal(Detector.Peak, ((IViewValue)page.Values["Detector"]).Value);
            ((IActionViewValue)page.Values["Restart"]).Invoke();
            Assert.Equal(1, restarts);
        }

        [Fact]
        public void A_cloned_value_is_a_copy_labelled_anew_and_its_key_is_excluded_from_the_data()
        {
            // Averaging and a local value sit on the shared data; the page's clone must be a new
            // object that still wraps the same boolean parameter.
            _data.AddOnOffValue("Averaging");
            _data.AddValue(new LocalValueEx<int>("Local"));
            var page = new SettingsPage(_data, _context);
            var excluded = new List<string>();

            var clone = page.Clone("Averaging", excluded);

            Assert.NotSame(_data["Averaging"], clone);
            Assert.Same(clone, page.Values["Averaging"]);
            Assert.Equal("Copy", clone.Label);
            Assert.Same(_data.SafeGetParameter<IBooleanParameter>("Averaging"), clone.Parameter);
            Assert.Contains("Averaging", excluded);
            // Local is a local value, not a parameter value, so no clone is made and the page
            // gains no entry for it.
            Assert.Null(page.Clone("Local", excluded));
            Assert.False(page.Values.ContainsKey("Local"));
        }

        [Fact]
        public void An_array_gives_one_value_per_element_named_by_its_index()
        {
            // Both elements share the name Ref Level; the element values take their keys from the
            // array key plus each index, 0 and 1.
            var levels = new ParameterArray("Ref Level", new NumericParameter("Ref Level", -10, "dBm"), new NumericParameter("Ref Level", 0, "dBm"));
            _inst.Add("Ref Level", levels);

            _data.AddNumericArrayValues(_inst.Data, "Ref Level", Units.NoUnits);

            Assert.Equal(new[] { "Ref Level0", "Ref Level1" }, _data.Values.Keys);
            Assert.Same(levels[1], _data.SafeGetParameter<IParameter>("Ref Level1"));
        }

        [Fact]
        public void Visibility_follows_the_flag_for_every_value_or_for_one_by_name()
        {
            _data.AddOnOffValue("Averaging");
            _data.AddNumericValue("Center Freq", Hz);
            _data.AddValue(new ActionValue("Restart"));

            // The first call hides all three values; the second, given a name, shows only Restart,
            // giving false, false, true in insertion order.
            ViewModelUtils.ToggleVMVisibility(false, _data.Values);
            ViewModelUtils.ToggleVMVisibility(true, _data.Values, "Restart");

            Assert.Equal(new[] { false, false, true }, _data.Values.Select(v => v.IsVisible));
        }
    }
}
