/*
 * Plays gestures into the trace gesture controller through its protected hooks and checks, from
 * string logs, what touchable elements and a map callback receive. The first test covers the
 * dispatch order over several elements. The second covers how a TouchableMap turns pans into
 * horizontal and vertical steps, and the third how CoordinateConverter builds a value range from
 * side values.
 */
using System.Collections.Generic;
using Keysight.XFramework.Presentation;
using Xsa.Presentation;
using Xunit;

namespace Xsa.Presentation.Tests.Gestures
{
    // The trace control drives the controller through its protected hooks.
    public class TraceGestureTests
    {
        /// <summary>
        /// Each method forwards to one hook, so a test plays a gesture as Start, any taps or pans,
        /// then Finish.
        /// </summary>
        private class Controller : TraceGestureController
        {
            public Controller() : base(null) { }
            public void Start(int x, int y) => OnTouchStarting(new TouchCoordinate(x, y));
            public void Tap(int x, int y) => OnSingleTap(new TouchCoordinate(x, y));
            public void Pan(TouchData data) => OnPan(data);
            public void Finish() => OnTouchFinished();
        }

        /// <summary>
        /// Logs each call as its name plus the call, and answers taps and pans with _handles, which
        /// decides whether the controller offers the gesture to the next element.
        /// </summary>
        private class Element : TouchableElement
        {
            private readonly string _name;
            private readonly bool _handles;
            private readonly List<string> _log;

            public Element(string name, bool handles, List<string> log)
            {
                _name = name;
                _handles = handles;
                _log = log;
            }

            public override void SetDataContext(object dataContext) => _log.Add(_name + " context");
            public override void StartGestureHandling(TouchCoordinate position) => _log.Add(_name + " start");
            public override bool HandleSingleTap(TouchCoordinate position) => Log("tap");
            public override bool HandlePan(TouchData data) => Log("pan");
            public override void FinishGestureHandling() => _log.Add(_name + " finish");

            private bool Log(string what)
            {
                _log.Add(_name + " " + what);
                return _handles;
            }
        }

        private class Map : IMapGestureCallback
        {
            public readonly List<string> Calls = new List<string>();
            public void SetMapVerticalPosition(double deltaPosition) => Calls.Add("V" + deltaPosition);
            public void SetMapHorizontalPosition(double deltaPosition) => Calls.Add("H" + deltaPosition);
            public void SetMapContext(double xPosition, double yPosition) => Calls.Add("C");
            public void SetMarkerPosition(int markerIndex) => Calls.Add("M");
        }

        private class View
        {
            public IMapGestureCallback PanelMap { get; } = new Map();
        }

        private static TouchData MousePan(int dx, int dy, GestureMode mode)
        {
            // As the mouse source sends it: no touch points, a cumulative delta, no flick.
            var delta = new TouchCoordinate(dx, dy);
            return new TouchData { DeltaPoint = delta, DeltaPointTotal = delta, FlickMode = FlickMode.None, GestureMode = mode };
        }

        [Fact]
        public void Gestures_go_to_the_elements_in_order_until_one_handles_them()
        {
            var log = new List<string>();
            var controller = new Controller();
            controller.AddElement(new Element("a", false, log));
            // Called between adds: a logs its context now, and b and c log theirs as they are
            // added.
            controller.SetDataContext(new object());
            controller.AddElement(new Element("b", true, log));
            controller.AddElement(new Element("c", true, log));

            controller.Start(1, 1);
            controller.Tap(1, 1);
            controller.Pan(MousePan(0, 9, GestureMode.Vertical));
            controller.Finish();

            // Start and finish reach all three elements, while tap and pan stop at b, the first
            // element that returns true.
            Assert.Equal(new[]
            {
                "a context", "b context", "c context",
                "a start", "b start", "c start",
                "a tap", "b tap",
                "a pan", "b pan",
                "a finish", "b finish", "c finish"
            }, log);
        }

        [Fact]
        public void Map_turns_a_mouse_drag_into_steps_and_limits_vertical_steps()
        {
            var view = new View();
            var map = (Map)view.PanelMap;
            var controller = new Controller();
            // The map is given only a property name; after SetDataContext(view) it calls the Map
            // instance that View.PanelMap holds.
            controller.AddElement(new TouchableMap { CallbackName = nameof(View.PanelMap) });
            controller.SetDataContext(view);

            controller.Start(0, 0);
            // Totals of 5 then 12 give steps of 5 and 12 - 5 = 7. The second Start resets the
            // total, so the X pan of 4 gives 4, not 4 - 12.
            controller.Pan(MousePan(5, 0, GestureMode.Horizontal));
            controller.Pan(MousePan(12, 0, GestureMode.Horizontal));
            controller.Start(0, 0);
            controller.Pan(MousePan(4, 0, GestureMode.X));
            // A touch pan with one point gives its DeltaPoint of 6 as the step.
            controller.Pan(new TouchData { DeltaPoint = new TouchCoordinate(6, 0), NumberOfTouchPoints = 1, GestureMode = GestureMode.X });
            // Vertical and Y pans of 25, -25 and 3 come out as 10, -10 and 3, so a vertical step
            // is capped at 10 in either direction.
            controller.Pan(MousePan(0, 25, GestureMode.Vertical));
            controller.Pan(MousePan(0, -25, GestureMode.Y));
            controller.Pan(MousePan(0, 3, GestureMode.Y));

            Assert.Equal(new[] { "H5", "H7", "H4", "H6", "V10", "V-10", "V3" }, map.Calls);
        }

        [Fact]
        public void Side_values_become_a_range_with_the_top_as_y_max()
        {
            // The second and fourth values become YMax and YMin: (100, -10, 300, -30) gives X from
            // 100 to 300 and Y from -30 to -10.
            var range = CoordinateConverter.CreateValueRangeFromSideValues(100, -10, 300, -30);

            Assert.Equal((100.0, 300.0, -30.0, -10.0), (range.XMin, range.XMax, range.YMin, range.YMax));
        }
    }
}
