/*
 * Maps taps on the trace display to trace actions through an ITracesGestureCallback. Each handler
 * builds a 40-by-40-pixel square around the point, converts it to a value range without grid
 * clipping and asks the callback which traces pass through that range. A single tap selects or
 * cycles traces, a double tap on the selected trace runs a local peak search, and SetContext
 * switches to the trace context when the selected trace lies under the point.
 */
using System;
using System.Linq;
using System.Windows;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    // ============================================================
    public class TouchableTraces : TouchableElement<ITracesGestureCallback>
    {
        /// <summary>
        /// For WYSIWYG
        /// </summary>
        const int TraceTouchMargin = 20;

        public override bool HandleSingleTap(TouchCoordinate position)
        {
            return TrySelectTrace(position);
        }

        protected virtual bool TrySelectTrace(TouchCoordinate position)
        {
            var converted = CoordinateConverter.GetTraceControlCoordinatePosition(position);

            // Margin 20 for WYSIWYG
            var hitTestRectangle = GetHitTestRectangle(converted.X, converted.Y);
            var valueRange = CoordinateConverter.DisplayRectangleToValueRange(hitTestRectangle, CoordinateConverter.GridClipping.None);

            var containedTraceIndexes = Callback.GetTraceIndexesIn(valueRange).ToList();
            var count = containedTraceIndexes.Count;
            // Same cycling as for markers: with traces [0, 2, 3] and 3 selected the tap selects 0,
            // and if the selected trace is absent IndexOf gives -1 and the first is chosen.
            if (count > 0)
            {
                if (count == 1)
                {
                    Callback.SelectedTraceIndex = containedTraceIndexes[0];
                }
                else
                {
                    var currentIndex = containedTraceIndexes.IndexOf(Callback.SelectedTraceIndex);
                    Callback.SelectedTraceIndex = containedTraceIndexes[(currentIndex + 1) % count];
                }
                return true;
            }

            return false;
        }

        public override bool HandleDoubleTap(TouchCoordinate position)
        {
            var converted = CoordinateConverter.GetTraceControlCoordinatePosition(position);

            // Margin 20 for WYSIWYG
            var hitTestRectangle = GetHitTestRectangle(converted.X, converted.Y);
            var valueRange = CoordinateConverter.DisplayRectangleToValueRange(hitTestRectangle, CoordinateConverter.GridClipping.None);

            var containedTraceIndexes = Callback.GetTraceIndexesIn(valueRange);
            if (containedTraceIndexes.Contains(Callback.SelectedTraceIndex))
            {
                // The peak search is centered on the X midpoint of the hit range, around the
                // tapped column.
                var centerX = (valueRange.XMax + valueRange.XMin) / 2;
                Callback.RunLocalPeakSearch(Callback.SelectedTraceIndex, centerX);

                return true;
            }

            return false;
        }

        public override bool SetContext(Point position)
        {
            // The position is used as given, without the touch conversion that the tap handlers
            // apply.
            var hitTestRectangle = GetHitTestRectangle(position.X, position.Y);
            var valueRange = CoordinateConverter.DisplayRectangleToValueRange(hitTestRectangle, CoordinateConverter.GridClipping.None);

            var containedTraceIndexes = Callback.GetTraceIndexesIn(valueRange);
            if (containedTraceIndexes.Contains(Callback.SelectedTraceIndex))
            {
                Callback.SetTraceContext();

                return true;
            }

            return false;
        }

        protected static Int32Rect GetHitTestRectangle(double x, double y)
        {
            // The casts drop the fractional part before the margin is subtracted: a touch at
            // (100.7, 50.2) gives a square starting at (80, 30), 40 pixels wide and high.
            return new Int32Rect((int)x - TraceTouchMargin, (int)y - TraceTouchMargin, TraceTouchMargin * 2, TraceTouchMargin * 2);
        }
    }
}
