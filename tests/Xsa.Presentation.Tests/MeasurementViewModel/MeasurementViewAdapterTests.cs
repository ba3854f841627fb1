/*
 * Tests that MeasurementViewAdapter keeps one selected-window value per view, keyed by view name,
 * and that SelectedWindow reads and writes the value of the active view. View(name, n) builds a
 * view with n results, and that count bounds the window numbers.
 */
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Xsa.Presentation.Common.ViewModels;
using Xunit;

namespace Xsa.Presentation.Tests.MeasurementViewModel
{
    public class MeasurementViewAdapterTests
    {
        private static ViewInfo View(string name, int results)
        {
            var view = new ViewInfo(name, name);
            for (int i = 1; i <= results; i++)
                view.AddResult(new ResultInfo(name + i, name + " " + i, -1));
            return view;
        }

        [Fact]
        public void The_selected_window_is_the_active_views_and_stays_among_its_windows()
        {
            var info = new MeasurementInfo("SAN", View("Normal", 2), View("Gated", 3));
            var adapter = new MeasurementViewAdapter(new Measurement(new DataDictionary(), info));
            var changes = new List<string>();
            foreach (var window in adapter.SelectedWindowCollection)
                window.Value.AfterValueChanged += (s, e) => changes.Add(window.Key);

            // Normal goes from 1 to 2. Gated starts at 1, 5 is limited to Gated's three results to
            // give 3, and switching back to Normal returns its 2. Each view's value changes once,
            // hence one event per view.
            adapter.SelectedWindow = 2;
            info.ActiveViewInfo = info.ViewInfos[1];
            var gatedAtFirst = adapter.SelectedWindow;
            adapter.SelectedWindow = 5;
            var gated = adapter.SelectedWindow;
            info.ActiveViewInfo = info.ViewInfos[0];

            Assert.Equal(1, gatedAtFirst);
            Assert.Equal(3, gated);
            Assert.Equal(2, adapter.SelectedWindow);
            Assert.Equal(new[] { "Normal", "Gated" }, changes);
        }

        [Fact]
        public void A_view_made_later_gets_its_window_when_it_is_first_shown()
        {
            var info = new MeasurementInfo("SAN", View("Normal", 1));
            var adapter = new MeasurementViewAdapter(new Measurement(new DataDictionary(), info));
            var userView = View("My View", 2);
            userView.IsUserGen = true;
            // The user view is added after the adapter exists; its entry is present once that view
            // is active and a window is set, and Normal stays at 1.
            info.AddUserViewInfo(userView);
            info.ActiveViewInfo = userView;

            adapter.SelectedWindow = 2;

            Assert.Equal(2, adapter.SelectedWindowCollection["My View"].Value);
            Assert.Equal(1, adapter.SelectedWindowCollection["Normal"].Value);
        }
    }
}
