/*
 * Maps touch gestures to marker actions through an IMarkersGestureCallback, using a
 * MarkerDisplayInfo taken from the host to find which markers lie under a point. At gesture start
 * it records whether the touch is on the selected marker and whether it is on that marker's band,
 * and later pan and pinch events act only when those flags are set. Taps select or cycle markers,
 * and a double tap on the selected marker runs a peak search. SetHost must run before any gesture
 * so that DisplayInfo is set.
 */
using System;
using System.Linq;
using System.Windows;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    // ============================================================
    public abstract class MarkerDisplayInfo
    {
        /// <summary>
        /// The order of the returned indexes sets the order in which repeated taps cycle through
        /// overlapping markers.
        /// </summary>
        public abstract System.Collections.Generic.IEnumerable<int> GetMarkerIndexesAt(Point position);

        public abstract System.Collections.Generic.IEnumerable<int> GetBandMarkerIndexesAt(Point position);

    }

    // ============================================================
    public class TouchableMarkers : TouchableElement<IMarkersGestureCallback>
    {
        /// <summary>
        /// Null between gestures; set at start and cleared at finish, and SetContext uses it
        /// instead of a fresh hit test while it is set.
        /// </summary>
        bool? _gestureStartedOnSelectedMarker;
        bool _isChangingBand;
        /// <summary>
        /// XScale of the previous pinch event, so each bandwidth update passes only the change
        /// since then; reset to 1 at gesture start.
        /// </summary>
        double _previousBandScale;

        public MarkerDisplayInfo DisplayInfo { get; set; }

        // -------------------------------------------------
        public override void SetHost (ITraceGestureControllerHost host)
        {
            base.SetHost(host);

            DisplayInfo = host.GetService<MarkerDisplayInfo>();
        }

        // -------------------------------------------------
        public override void StartGestureHandling(TouchCoordinate position)
        {
            base.StartGestureHandling(position);

            var converted = CoordinateConverter.GetTraceControlCoordinatePosition(position);
            // Hit tests use the converted position, so DisplayInfo is queried in trace-control
            // coordinates.
            _gestureStartedOnSelectedMarker = DisplayInfo.GetMarkerIndexesAt(converted).Contains(Callback.SelectedMarkerIndex);
            _isChangingBand = DisplayInfo.GetBandMarkerIndexesAt(converted).Contains(Callback.SelectedMarkerIndex);
            _previousBandScale = 1.0;
        }

        // -------------------------------------------------
        public override bool HandleSingleTap(TouchCoordinate position)
        {
            return TrySelectMarker(position);
        }

        // -------------------------------------------------
        protected virtual bool TrySelectMarker(TouchCoordinate position)
        {
            var converted = CoordinateConverter.GetTraceControlCoordinatePosition(position);
            var indexes = DisplayInfo.GetMarkerIndexesAt(converted).ToList();
            var count = indexes.Count;
            // One hit selects that marker; several hits move from the selected one to the next in
            // the list, wrapping around. If the selected marker is not among them, IndexOf gives
            // -1 and the first is chosen. Example: with hits [2, 5, 7], 5 selected gives 7 and 7
            // selected gives 2.
            if (count > 0)
            {
                if (count == 1)
                {
                    Callback.SelectedMarkerIndex = indexes[0];
                }
                else
                {
                    var currentIndex = indexes.IndexOf(Callback.SelectedMarkerIndex);
                    Callback.SelectedMarkerIndex = indexes[(currentIndex + 1) % count];
                }
                return true;
            }

            return false;
        }

        // -------------------------------------------------
        public override bool HandleDoubleTap(TouchCoordinate position)
        {
            var converted = CoordinateConverter.GetTraceControlCoordinatePosition(position);
            var indexes = DisplayInfo.GetMarkerIndexesAt(converted);
            // The peak search runs only when the double tap lands on the marker already selected;
            // other markers are not selected here.
            if (indexes.Contains(Callback.SelectedMarkerIndex))
            {
                Callback.RunPeakSearch(Callback.SelectedMarkerIndex);
                return true;
            }

            return false;
        }

        // -------------------------------------------------
        public override bool HandlePan(TouchData data)
        {
            // The marker moves only if the gesture began on the selected marker; otherwise the pan
            // is reported as not handled.
            if(_gestureStartedOnSelectedMarker.HasValue && _gestureStartedOnSelectedMarker.Value)
            {
                var newMarkerPosition = CoordinateConverter.GetTraceControlCoordinatePosition(data.MainPoint);
                var newX = CoordinateConverter.XPositionToValue(newMarkerPosition.X);
                var newY = CoordinateConverter.YPositionToValue(newMarkerPosition.Y);

                // Index 0 is shown in the undo/redo label as Marker 1.
                var markerNumber = Callback.SelectedMarkerIndex + 1; // Make it base-1
                Callback.SetMarkerPosition(
                    Callback.SelectedMarkerIndex, 
                    newX,
                    newY,
                    new GestureUndoRedoInfo("Pan on Marker " + markerNumber, () => "Pan on Marker " + markerNumber));

                return true;
            }

            return false;
        }

        // -------------------------------------------------
        public override bool HandlePinch(TouchData data)
        {
            if (data.GestureMode == GestureMode.XPinch)
            {
                if (_isChangingBand)
                {
                    // Turns the cumulative scale into a per-event factor: cumulative scales of 1.2
                    // and then 1.5 send 1.2 and then 1.25.
                    var bandScale = data.XScale / _previousBandScale;
                    var markerNumber = Callback.SelectedMarkerIndex + 1; // Make it base-1
                    Callback.UpdateBandwidth(
                        Callback.SelectedMarkerIndex, 
                        bandScale,
                        new GestureUndoRedoInfo("Pinch on Marker " + markerNumber, () => "Pinch on Marker " + markerNumber));
                    _previousBandScale = data.XScale;

                    return true;
                }

                // X pinches that did not start on the selected marker's band, and all Y pinches,
                // are reported as not handled.
                return false;
            }

            return false;
        }

        // -------------------------------------------------
        public override void FinishGestureHandling()
        {
            // Only the start flag is cleared; the band flag and band scale are reset at the next
            // start.
            _gestureStartedOnSelectedMarker = null;
        }

        // -------------------------------------------------
        public override bool SetContext(Point position)
        {
            bool isMarker;
            // During a gesture the flag from its start decides; otherwise the position is
            // hit-tested as given, without conversion.
            if(_gestureStartedOnSelectedMarker.HasValue)
            {
                isMarker = _gestureStartedOnSelectedMarker.Value;
            }
            else
            {
                isMarker = DisplayInfo.GetMarkerIndexesAt(position).Contains(Callback.SelectedMarkerIndex);
            }

            if(isMarker)
            {
                Callback.SetMarkerContext();
                return true;
            }

            return false;
        }
    }

}
