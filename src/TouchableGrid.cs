/*
 * Turns touch gestures on the trace grid into axis range changes sent to an IGridGestureCallback.
 * StartGestureHandling records the grid's value range and rectangle, and each pan or pinch event
 * computes a new range from that record and the gesture's total movement or scale, not from the
 * previous event. When the previewer is enabled (the default, which a registry value read once in
 * the static constructor can change), each step only previews its range and stores it, and
 * FinishGestureHandling commits the last stored range with its undo/redo info. Double taps
 * auto-scale one or both axes, depending on where the touch lands.
 */
using System;
using System.Windows;
using Keysight.XFramework.Presentation;
using Xsa.InstConfiguration;

namespace Xsa.Presentation
{
    // ============================================================
    public class TouchableGrid : TouchableElement<IGridGestureCallback>
    {
        /// <summary>
        /// Pixel band for the axis hit tests: within 20 of the grid's bottom counts as the X axis,
        /// an X below 20 as the Y axis.
        /// </summary>
        private const int AxisHitTestMargin = 20;

        #region Static Members

        /// <summary>
        /// Defaults to true; the static constructor can replace it from the registry before any
        /// instance exists.
        /// </summary>
        private static readonly bool _previewerEnabled = true;

        public static bool PreviewerEnabled
        {
            get { return _previewerEnabled; }
        }

        #endregion

        private Rect _gridRectangle;

        /// <summary>
        /// Zoom center in data values, fixed on the first pinch event of a gesture so later events
        /// zoom about the same point; cleared at gesture start.
        /// </summary>
        private Point? _pinchCenterValues;

        /// <summary>
        /// Last previewed range awaiting commit; the axis the gesture did not touch holds NaN so
        /// FinishGestureHandling skips it.
        /// </summary>
        private ValueRange? _updatePendingValueRange;
        private GestureUndoRedoInfo _undoRedoInfoForPendingValues;

        /// <summary>
        /// Range at gesture start; every pan and pinch event is computed from it, so events do not
        /// build on each other's results.
        /// </summary>
        protected ValueRange InitialValueRange { get; set; }

        public override void StartGestureHandling(TouchCoordinate position)
        {
            base.StartGestureHandling(position);

            // Must run before any pan or pinch event, because those handlers read this range and
            // divide by the rectangle's size.
            InitialValueRange = CoordinateConverter.GridValueRange;
            _gridRectangle = CoordinateConverter.GridRectangle;
            _pinchCenterValues = null;
            _updatePendingValueRange = null;
            _undoRedoInfoForPendingValues = null;
        }

        private static readonly GestureUndoRedoInfo UndoRedoInfoPanX = new GestureUndoRedoInfo("Pan X", () => "Pan X");
        private static readonly GestureUndoRedoInfo UndoRedoInfoPanY = new GestureUndoRedoInfo("Pan Y", () => "Pan Y");
        private static readonly GestureUndoRedoInfo UndoRedoInfoPinchX = new GestureUndoRedoInfo("Pinch X", () => "Pinch X");
        private static readonly GestureUndoRedoInfo UndoRedoInfoPinchY = new GestureUndoRedoInfo("Pinch Y", () => "Pinch Y");

        static TouchableGrid()
        {
            bool isEnabled;
            // The default is changed only when the registry value can be read.
            if (RegHelper.TryGetKeyValue(RegistryKeys.Plugin, "TraceGesturePreviewerEnabled", out isEnabled))
            {
                _previewerEnabled = isEnabled;
            }
        }

        public override bool HandleDoubleTap(TouchCoordinate position)
        {
            var isOnXAxis = IsOnXAxis(position);
            var isOnYAxis = IsOnYAxis(position);

            // Both flags true (the bottom-left corner) or both false (inside the grid) auto-scale
            // both axes.
            if (isOnXAxis == isOnYAxis)
            {
                Callback.AutoScale();
            }
            else if (isOnXAxis)
            {
                Callback.AutoScaleX();
            }
            else
            {
                Callback.AutoScaleY();
            }
            return true;
        }

        public override bool HandlePan(TouchData data)
        {
            if (data.GestureMode == GestureMode.X)
            {
                HandleHorizontalPan(data);
            }
            else if (data.GestureMode == GestureMode.Y)
            {
                HandleVerticalPan(data);
            }
            return true;
        }

        private void HandleHorizontalPan(TouchData data)
        {
            var xStart = InitialValueRange.XMin;
            var xEnd = InitialValueRange.XMax;
            var rangeWidth = xEnd - xStart;

            double deltaDisplayPoint;
            // In flick mode the total distance is kept but its sign comes from the latest step, so
            // the range moves in the direction of the last movement.
            if (data.FlickMode == FlickMode.None)
            {
                deltaDisplayPoint = data.DeltaPointTotal.X;
            }
            else
            {
                deltaDisplayPoint = Math.Abs(data.DeltaPointTotal.X) * Math.Sign(data.DeltaPoint.X);
            }

            if (deltaDisplayPoint == 0)
            {
                return;
            }

            // Example: a range of 100 to 200 on a 500-pixel-wide grid with a 50-pixel drag gives a
            // ratio of 0.1, a delta of 10 and a new range of 110 to 210.
            var deltaRatio = deltaDisplayPoint / _gridRectangle.Width;
            var deltaValue = rangeWidth * deltaRatio;

            var newXStart = xStart + deltaValue;
            var newXEnd = newXStart + rangeWidth;

            // Adjusting because of precision problem.
            var newRangeWidth = newXEnd - newXStart;
            var rangeWidthDiff = newRangeWidth - rangeWidth;
            // Recomputing the end from start plus width can round the width up; the end is then
            // pulled back by slightly more than the excess to keep the width from growing.
            if (rangeWidthDiff > 0)
            {
                newXEnd -= rangeWidthDiff * 1.000001;
            }

            // This force to AV Grid behave smoothly.
            if (PreviewerEnabled == false)
            {
                Callback.UpdateXRange(newXStart, newXEnd, UndoRedoInfoPanX);
            }
            else
            {
                // With the previewer only a preview is sent; the range is stored with NaN Y limits
                // for FinishGestureHandling to commit.
                Callback.PreviewXRange(newXStart, newXEnd, UndoRedoInfoPanX);
                _updatePendingValueRange = new ValueRange(newXStart, newXEnd, double.NaN, double.NaN);
                _undoRedoInfoForPendingValues = UndoRedoInfoPanX;
            }
        }

        private void HandleVerticalPan(TouchData data)
        {
            var yMin = InitialValueRange.YMin;
            var yMax = InitialValueRange.YMax;
            var ySpan = yMax - yMin;

            // Unlike the horizontal pan, flick mode gets no special handling here.
            var deltaDisplayPoint = data.DeltaPointTotal.Y;
            if (deltaDisplayPoint == 0)
            {
                return;
            }

            var deltaRatio = deltaDisplayPoint / _gridRectangle.Height;
            var deltaValue = ySpan * deltaRatio;
            
            // Subtracted, opposite to the horizontal case: a positive delta of a tenth of the
            // height on a span of -100 to 0 gives a delta of 10 and a new range of -110 to -10.
            var newYMin = yMin - deltaValue;
            var newYMax = yMax - deltaValue;

            if (PreviewerEnabled == false)
            {
                Callback.UpdateYRange(newYMin, newYMax, UndoRedoInfoPanY);
            }
            else
            {
                Callback.PreviewYRange(newYMin, newYMax, UndoRedoInfoPanY);
                _updatePendingValueRange = new ValueRange(double.NaN, double.NaN, newYMin, newYMax);
                _undoRedoInfoForPendingValues = UndoRedoInfoPanY;
            }
        }

        public override bool HandlePinch(TouchData data)
        {
            if (data.GestureMode == GestureMode.XPinch)
            {
                HandleHorizontalPinch(data);
            }
            else if (data.GestureMode == GestureMode.YPinch)
            {
                HandleVerticalPinch(data);
            }
            return true;
        }

        private void HandleHorizontalPinch(TouchData data)
        {
            // A zero scale would make the zoom ratio infinite, so such events are ignored.
            if (data.XScale == 0)
            {
                return;
            }

            double xZoomCenter;

            // On the first round, init the center point.
            if (_pinchCenterValues != null)
            {
                xZoomCenter = _pinchCenterValues.Value.X;
            }
            else
            {
                var pinchCenterPoint = CoordinateConverter.GetTraceControlCoordinatePosition(data.MainPoint);
                xZoomCenter = CoordinateConverter.XPositionToValue(pinchCenterPoint.X);
                _pinchCenterValues = new Point(xZoomCenter, 0);
            }

            // The ratio is the inverse of the scale: spreading the fingers to scale 2 halves the
            // visible width.
            var xZoomRatio = 1 / data.XScale;
            var xRangeWidth = (InitialValueRange.XMax - InitialValueRange.XMin) * xZoomRatio;

            // Keeps the zoom center at the same value, since start = center - ratio * (center -
            // old start). Example: range 0 to 100, center 40, scale 2 give ratio 0.5, start 20,
            // width 50 and end 70.
            var nXStart = (1 - xZoomRatio) * xZoomCenter + xZoomRatio * InitialValueRange.XMin;
            var nXEnd = nXStart + xRangeWidth;

            if (PreviewerEnabled == false)
            {
                Callback.UpdateXRange(nXStart, nXEnd, UndoRedoInfoPinchX);
            }
            else
            {
                Callback.PreviewXRange(nXStart, nXEnd, UndoRedoInfoPinchX);
                _updatePendingValueRange = new ValueRange(nXStart, nXEnd, double.NaN, double.NaN);
                _undoRedoInfoForPendingValues = UndoRedoInfoPinchX;
            }
        }

        private void HandleVerticalPinch(TouchData data)
        {
            if (data.YScale == 0)
            {
                return;
            }

            double yZoomCenter;

            // On the first round, init the center point.
            if (_pinchCenterValues != null)
            {
                yZoomCenter = _pinchCenterValues.Value.Y;
            }
            else
            {
                var pinchCenterPoint = CoordinateConverter.GetTraceControlCoordinatePosition(data.MainPoint);
                yZoomCenter = CoordinateConverter.YPositionToValue(pinchCenterPoint.Y);
                _pinchCenterValues = new Point(0, yZoomCenter);
            }

            var yZoomRatio = 1 / data.YScale;
            var ySpan = (InitialValueRange.YMax - InitialValueRange.YMin) * yZoomRatio;

            // The start comes from an overridable method, so subclasses can change where the Y
            // range is anchored during a pinch.
            var nYStart = GetVerticalPinchYStart(yZoomRatio, yZoomCenter);
            var nYEnd = nYStart + ySpan;

            if (PreviewerEnabled == false)
            {
                Callback.UpdateYRange(nYStart, nYEnd, UndoRedoInfoPinchY);
            }
            else
            {
                Callback.PreviewYRange(nYStart, nYEnd, UndoRedoInfoPinchY);
                _updatePendingValueRange = new ValueRange(double.NaN, double.NaN, nYStart, nYEnd);
                _undoRedoInfoForPendingValues = UndoRedoInfoPinchY;
            }
        }

        /// <summary>
        /// Same center-keeping formula as the X pinch: range -100 to 0, center -50 and ratio 0.5
        /// give start -75 and, with span 50, end -25.
        /// </summary>
        protected virtual double GetVerticalPinchYStart(double yZoomRatio, double yZoomCenter)
        {
            return (1 - yZoomRatio) * yZoomCenter + yZoomRatio * InitialValueRange.YMin;
        }

        /// <summary>
        /// Commits only the axes stored by the last preview. Nothing is sent when the previewer is
        /// off, because those handlers already updated directly, or when no event moved the range;
        /// the stored range is reset at the next gesture start, not here.
        /// </summary>
        public override void FinishGestureHandling()
        {
            if (_updatePendingValueRange.HasValue)
            {
                var pendingRange = _updatePendingValueRange.Value;

                // NaN limits mark the axis the gesture did not change.
                if (!(Double.IsNaN(pendingRange.XMin) || Double.IsNaN(pendingRange.XMax)))
                {
                    Callback.UpdateXRange(pendingRange.XMin, pendingRange.XMax, _undoRedoInfoForPendingValues);
                }

                if (!(Double.IsNaN(pendingRange.YMin) || Double.IsNaN(pendingRange.YMax)))
                {
                    Callback.UpdateYRange(pendingRange.YMin, pendingRange.YMax, _undoRedoInfoForPendingValues);
                }
            }
        }

        public override bool SetContext(Point position)
        {
            // Only the Y-axis strip gets its own context; a touch on the X-axis strip falls under
            // the grid context.
            if (IsOnYAxis(position))
            {
                Callback.SetYAxisContext();
            }
            else
            {
                Callback.SetGridContext();
            }

            return true;
        }

        private bool IsOnXAxis(TouchCoordinate point)
        {
            var converted = CoordinateConverter.GetTraceControlCoordinatePosition(point);

            // Points within 20 pixels above the grid's bottom edge, or anywhere below it, count as
            // the X axis.
            return CoordinateConverter.GridRectangle.Bottom - AxisHitTestMargin < converted.Y;
        }

        private bool IsOnYAxis(TouchCoordinate point)
        {
            var converted = CoordinateConverter.GetTraceControlCoordinatePosition(point);
            return IsOnYAxis(converted);
        }

        /// <summary>
        /// Takes a Point with no coordinate conversion; SetContext passes its position straight in.
        /// </summary>
        private bool IsOnYAxis(Point point)
        {
            return point.X < AxisHitTestMargin;
        }
    }
}
