/*
 * Checks how panels and result view models under a mode react to navigation: selecting results and
 * result sets while a settings panel is active feeds the view data's ResultChanged and
 * ResultSetChanged callbacks, and a settings panel built over a measurement adds values by key.
 * The constructor builds the mode, puts a navigation service over it into the shared context, and
 * registers Averaging, so every view model made with that context navigates through the same
 * service.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class ViewModelAdapterTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly ServiceContext _context = new ServiceContext();
        private readonly Measurement _meas;
        private readonly ModeViewModelBaseEx _mode;
        private readonly NavigationService _navigation;

        public ViewModelAdapterTests()
        {
            _inst.Add("Averaging", new BooleanParameter("Averaging"));
            _meas = new Measurement(_inst.Data, new MeasurementInfo("Swept SA", new ViewInfo("Normal", "Normal")));
            _mode = new ModeViewModelBaseEx(null, new Locator("SA"), _context);
            _navigation = new NavigationService(_mode);
            _context.Add<INavigationService>(_navigation);
        }

        /// <summary>
        /// Adds the view model under the mode so navigation can reach it, and returns it so it can
        /// be assigned in one expression.
        /// </summary>
        private T Child<T>(T child) where T : IViewModel
        {
            _mode.AddChild(child);
            return child;
        }

        [Fact]
        public void An_active_settings_panel_hands_the_selected_result_to_its_view_datas_callbacks()
        {
            var seen = new List<string>();
            var info = new ValuesInfo();
            // Each callback records the leaf name of the view model it receives, so the list shows
            // which selections reached the view data and in what order.
            info.Callbacks.Add("ResultChanged", new Action<IViewModel>(vm => seen.Add("result " + vm.ViewLocator.LeafTokenName)));
            info.Callbacks.Add("ResultSetChanged", new Action<IViewModel>(vm => seen.Add("set " + vm.ViewLocator.LeafTokenName)));
            var data = new ViewData(_meas, info, _context);
            var settings = Child(new SettingsPanelViewModelEx(data, _mode, _mode.ViewLocator.CreateChild("Settings"), _context));
            var frequency = Child(new HardkeyPanelViewModelEx(data, _mode, _mode.ViewLocator.CreateChild("Frequency"), _context));
            var normal = Child(new ResultSetViewModelEx(data, _mode, _mode.ViewLocator.CreateChild("Normal"), _context));
            var spectrum = new ResultViewModelEx(data, normal, normal.ViewLocator.CreateChild("Spectrum"), _context);
            normal.AddChild(spectrum);

            var trace = new ResultViewModelEx(data, normal, normal.ViewLocator.CreateChild("Trace"), _context);
            normal.AddChild(trace);

            // Trace: settings becomes active; selecting Spectrum and then the Normal set fire
            // ResultChanged and ResultSetChanged once each; after Frequency is selected, selecting
            // Trace records nothing, so only two entries appear.
            _navigation.Select(settings.ViewLocator);
            _navigation.Select(spectrum.ViewLocator);
            _navigation.Select(normal.ViewLocator);
            _navigation.Select(frequency.ViewLocator);
            _navigation.Select(trace.ViewLocator);

            Assert.Equal(new[] { "result Spectrum", "set Normal" }, seen);
            Assert.True(frequency.IsActive);
            Assert.False(settings.IsActive);
            // The hard-key panel's view data exposes the measurement that the shared ViewData was
            // built over.
            Assert.Same(_meas, frequency.ViewData.Measurement);
        }

        [Fact]
        public void A_settings_panel_over_a_measurement_adds_an_auto_manual_value_by_key()
        {
            // This panel is built from the measurement alone, with locator SA then Settings,
            // rather than from a ViewData.
            var panel = new SettingsPanelViewModelExProbe(_meas, _mode, _context);

            panel.AddAutoManual("Averaging");

            Assert.Equal("Auto", ((BooleanParamValue)panel.Values["Averaging"]).Converter.ConvertToString(true));
            // The auto/manual value wraps the very parameter registered on the instrument under
            // Averaging.
            Assert.Same(_inst.Data["Averaging"], ((BooleanParamValue)panel.Values["Averaging"]).Parameter);
        }

        private class SettingsPanelViewModelExProbe : SettingsPanelViewModelEx
        {
            public SettingsPanelViewModelExProbe(IMeasurementEx meas, IViewModel parent, ServiceContext context)
                : base(meas, parent, new Locator("SA", "Settings"), context)
            {
            }

            /// <summary>
            /// Exposes the protected AddAutoManualValue to the test.
            /// </summary>
            public void AddAutoManual(string key)
            {
                AddAutoManualValue(key);
            }
        }
    }
}
