using Keysight.XFramework.Presentation;
using System.Windows;

namespace Xsa.Presentation
{
    public class TouchableZoomRectangle : TouchableElement<IZoomRectangleGestureCallback>
    {
        /// <summary>
        /// Conducts required action(s) when starting the touch gesture.
        /// </summary>
        /// <param name="position">starting point of Start gesture</param>
        public override void StartGestureHandling(TouchCoordinate position)
        {
            // The anchor corner is kept in trace control coordinates, the same space as the pan
            // points.
            var point = CoordinateConverter.GetTraceControlCoordinatePosition(position);
            _gestureStartPoint = point;
            _gestureMotionAccumulation = new TouchCoordinate(0, 0);
            // Stays empty when no pan occurs, so a plain tap never zooms.
            _rectangle = Rect.Empty;
        }

        /// <summary>
        /// Conducts required action(s) when panning on the screen.
        /// </summary>
        /// <param name="data">Touch data</param>
        /// <returns>false if pan handling is not defined for this object.</returns>
        public override bool HandlePan(TouchData data)
        {
            if (Callback.ZoomingMode)
            {
                var point = CoordinateConverter.GetTraceControlCoordinatePosition(data.MainPoint);

                // Built from two corners, so a drag in any direction gives a non-negative size.
                _rectangle = new Rect(point, _gestureStartPoint);
                Callback.SetZoomRectangle(_rectangle);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Conducts required action(s) when finishing the gesture.
        /// </summary>
        public override void FinishGestureHandling()
        {
            if (Callback.ZoomingMode && !_rectangle.IsEmpty)
            {
                // Bounds are truncated to whole pixels before conversion.
                Int32Rect rect = new Int32Rect((int)_rectangle.X, (int)_rectangle.Y,
                (int)_rectangle.Width, (int)_rectangle.Height);

                Callback.SetRange(CoordinateConverter.DisplayRectangleToValueRange(rect, CoordinateConverter.GridClipping.None));

                //hide zoom band rect
                if (Callback.HideZoomRectOnGestureFinish)
                {
                    Callback.SetZoomRectangle(Rect.Empty);
                }
            }

            // Cleared after every gesture, even when no zoom was applied, so zooming mode lasts a
            // single gesture.
            Callback.ZoomingMode = false;
        }

        #region fields

        Point _gestureStartPoint;
        TouchCoordinate _gestureMotionAccumulation;
        Rect _rectangle;

        #endregion
    }
}
