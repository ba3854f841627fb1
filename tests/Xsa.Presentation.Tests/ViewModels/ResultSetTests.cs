/*
 * Exercises result set view models built over a Swept SA measurement whose view infos are Normal
 * and Spectrogram. The tests cover how adding and removing results updates the matching view
 * info's result list and the layout's window leaves, how each layout numbers its windows, and how
 * blank and proxy results name and title themselves. The constructor makes the ViewData and
 * ServiceContext anew for each test, and the Result helper builds each result as a child of a
 * given set's locator. A last test checks that the dirty marker value stays set while a gesture
 * preview parameter is true.
 */
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class ResultSetTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly ServiceContext _context = new ServiceContext();
        private readonly ViewInfo _normal = new ViewInfo("Normal", "Normal");
        /// <summary>
        /// Built over a measurement that holds the _normal instance, so a set named Normal is
        /// expected to find that same object.
        /// </summary>
        private readonly ViewData _data;

        public ResultSetTests()
        {
            var meas = new Measurement(_inst.Data, new MeasurementInfo("Swept SA", _normal, new ViewInfo("Spectrogram", "Spectrogram")));
            _data = new ViewData(meas, ValuesInfo.Empty, _context);
        }

        private ResultViewModelEx Result(IViewModel set, string name, string label, int number)
        {
            // The label is set through the Name value after construction, so a result's name and
            // its label can differ, as Spectrum and Swept SA do below.
            var result = new ResultViewModelEx(_data, set, set.ViewLocator.CreateChild(name), _context) { ResultNumber = number };
            result.Name.Value = label;
            return result;
        }

        [Fact]
        public void A_result_set_keeps_its_view_infos_results_in_step_with_its_windows()
        {
            var set = new DualHorizontalResultViewModel(_data, null, new Locator("SA", "Normal"), _context);
            // Naming the set Normal is what ties it to _normal; the later assertion that ViewInfo
            // is that same object depends on it.
            set.SetName("Normal");
            var spectrum = Result(set, "Spectrum", "Swept SA", 1);
            var trace = Result(set, "Trace", "Zoomed", 2);

            set.SetResults(new List<ResultViewModelEx> { spectrum, trace });
            // After SetResults fills both windows, adding spectrum again and removing trace leaves
            // the view info listing only Spectrum, with label Swept SA and number 1, and the
            // second window empty.
            set.AddResult(spectrum);
            set.RemoveResult(trace);

            Assert.Same(_normal, set.ViewInfo);
            Assert.Equal(new[] { "Spectrum" }, _normal.Results.Select(r => r.Name));
            Assert.Equal(("Swept SA", 1), (_normal.Results[0].Label, _normal.Results[0].Number));
            Assert.Equal(new object[] { spectrum, null }, set.GetLeafNodes().Select(n => n.Content));
        }

        [Theory]
        [InlineData(typeof(DualHorizontalResultViewModel), 2)]
        [InlineData(typeof(DualVerticalResultViewModel), 2)]
        [InlineData(typeof(DualVertHorzResultViewModel), 3)]
        [InlineData(typeof(SingleVertDualHorzResultViewModel), 3)]
        [InlineData(typeof(TriVerticalResultViewModel), 3)]
        [InlineData(typeof(TriHorizontalResultViewModel), 3)]
        [InlineData(typeof(QuadResultViewModel), 4)]
        [InlineData(typeof(TriVertHorzResultViewModel), 4)]
        [InlineData(typeof(TriHorzDualVertResultViewModel), 4)]
        [InlineData(typeof(QuadVertHorzResultViewModel), 5)]
        [InlineData(typeof(TriHorzTriVertResultViewModel), 5)]
        [InlineData(typeof(HexVertQuadVertViewModel), 6)]
        public void Each_layout_opens_with_its_windows_numbered_in_order(System.Type layout, int windows)
        {
            // Every layout type is built by reflection through the same four-argument constructor,
            // so each listed type needs a public constructor taking view data, parent, locator and
            // context.
            var set = (ResultSetViewModelEx)System.Activator.CreateInstance(layout, _data, null, new Locator("SA", layout.Name), _context);

            // Worked case: QuadResultViewModel expects leaf ordinals 1, 2, 3, 4 in the order
            // GetLeafNodes returns them.
            Assert.Equal(Enumerable.Range(1, windows), set.GetLeafNodes().Select(n => n.Ordinal));
        }

        [Fact]
        public void A_result_set_named_after_no_view_has_no_view_info_and_lists_nothing()
        {
            var set = new ResultSetViewModelEx(_data, null, new Locator("SA", "User"), _context);
            // User 1 matches neither view info of the measurement, so the set gets no ViewInfo and
            // adding a result leaves the Normal list empty.
            set.SetName("User 1");

            set.AddResult(Result(set, "Spectrum", "Swept SA", 1));

            Assert.Null(set.ViewInfo);
            Assert.Empty(_normal.Results);
        }

        [Fact]
        public void A_result_is_named_after_its_locator_and_the_blank_one_says_so_in_its_title()
        {
            // Result number 3 and the name No data combine into the title 3  No data, with two
            // spaces between them, while the result name comes from the locator leaf BlankResult1.
            var blank = new BlankResultViewModel(_data, null, new Locator("SA", "BlankResult1"), _context) { ResultNumber = 3 };

            Assert.Equal("BlankResult1", blank.ResultName);
            Assert.Equal("No data", blank.Name.Value);
            Assert.Equal("3  No data", blank.WindowTitle.Label);
        }

        [Fact]
        public void A_proxy_shows_the_result_it_selects_under_its_own_number_and_title()
        {
            var proxy = new ProxyResultViewModel(_data, null, new Locator("SA", "Proxy"), _context) { ResultNumber = 2 };
            proxy.Name.GetFunction = () => "Spectrum";
            var shown = Result(proxy, "Spectrum", "Swept SA", 5);

            // With no SelectFunc yet, the update leaves ViewModelValue null; once SelectFunc
            // returns shown, the next update shows it, gives it the proxy's number 2 in place of
            // its own 5, and titles it with the proxy's name.
            proxy.UpdateViewModel();
            Assert.Null(proxy.ViewModelValue.Value);
            proxy.SelectFunc = () => shown;
            proxy.UpdateViewModel();

            Assert.Same(shown, proxy.ViewModelValue.Value);
            Assert.Equal(2, shown.ResultNumber);
            Assert.Equal("2  Spectrum", shown.WindowTitle.Label);
        }

        [Fact]
        public void The_dirty_marker_holds_while_a_gesture_is_in_preview()
        {
            var dirty = _inst.Add("DirtyMarker", new BooleanParameter("DirtyMarker"));
            // Preview starts true, so a gesture is in progress when the dirty flag is first
            // changed.
            var preview = _inst.Add("IsGestureInPreview", new BooleanParameter("IsGestureInPreview", true));
            var set = new ResultSetViewModelEx(_data, null, new Locator("SA", "Normal"), _context);
            var marker = (IViewValue)Result(set, "Spectrum", "Swept SA", 1).Values["DirtyMarker"];

            // Trace: dirty true gives true; dirty false while preview is still true gives true;
            // once preview goes false the value reads false.
            dirty.Value = true;
            var dirtied = marker.Value;
            dirty.Value = false;
            var held = marker.Value;
            preview.Value = false;

            Assert.Equal(new object[] { true, true, false }, new[] { dirtied, held, marker.Value });
        }
    }
}
