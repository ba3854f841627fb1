using System.Windows;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// It makes PanelMap object of interlayer work to gestures of touch.
    /// </summary>
    public class TouchableMap : TouchableElement<IMapGestureCallback>
    {
        /// <summary>
        /// It processes when 'Start' gesture occurs.
        /// </summary>
        /// <param name="position">Drag start position</param>
        public override void StartGestureHandling(TouchCoordinate position)
        {
            // Resets the wheel baseline for each gesture.
            _lastX = 0;
        }

        /// <summary>
        /// It process when 'Pan' gesture occurs.
        /// </summary>
        /// <param name="data">TouchData which has detailed information about gesture</param>
        /// <returns>
        /// Return true, when this class handles this kind of gesture.
        /// </returns>
        public override bool HandlePan(TouchData data)
        {
            if (data.GestureMode == GestureMode.Horizontal)
            {
                // Here, workaround for the wheel data
                int deltaX = data.DeltaPoint.X - (data.NumberOfTouchPoints == 0 ? _lastX : 0);
                _lastX = data.DeltaPoint.X;

                Callback.SetMapHorizontalPosition(deltaX);
            }
            else if (data.GestureMode == GestureMode.Vertical)
            {
                int deltaY = data.DeltaPoint.Y;

                // Clamped to ±_maxDelta. With 10, a delta of 25 becomes 10 and -25 becomes -10.
                if (deltaY > _maxDelta)
                {
                    deltaY = _maxDelta;
                }
                else if (deltaY < -1 * _maxDelta)
                {
                    deltaY = -1 * _maxDelta;
                }

                Callback.SetMapVerticalPosition(deltaY);
            }
            // Claims every pan, including modes it ignores.
            return true;
        }

        /// <summary>
        /// Whenever an event which does not correspond to slider occurs, this method
        /// is invoked. 
        /// </summary>
        /// <param name="position">The position to be set (usually where the map is tapped)</param>
        /// <returns>
        /// Return true, when this class handles this kind of event.
        /// </returns>
        public override bool SetContext(Point position)
        {
            // X is converted to a value, but Y is passed on as a display position.
            double xValue = CoordinateConverter.XPositionToValue(position.X);
            Callback.SetMapContext(xValue, position.Y);
            return true;
        }

        #region Fields
        protected int _lastX;
        protected int _maxDelta = 10;
        #endregion
    }
}
