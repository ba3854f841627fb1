using Keysight.XFramework.Presentation;
using Agilent.SA.Utils;
using System.Windows;

namespace Xsa.Presentation
{
    /// <summary>
    /// A class used to allow reaction of Display trace to the gestures.
    /// </summary>
    public class TouchableDisplayTrace : TouchableElement<IDisplayTraceGestureCallback>
    {
        /// <summary>
        /// Conducts required action(s) when panning on the screen.
        /// </summary>
        /// <param name="data">Touch data</param>
        /// <returns>false if pan handling is not defined for this object.</returns>
        public override bool HandlePan(TouchData data)
        {
            var point = CoordinateConverter.GetTraceControlCoordinatePosition(data.MainPoint);
            double currentYPosition = Callback.GetDisplayTraceYPosition();
            double currentTouchPosition = point.Y;

            if (_selected)
            {
                // A touch exactly on the trace moves nothing but still counts as handled.
                if (currentTouchPosition < currentYPosition)
                {
                    _deltaPosition = currentYPosition - currentTouchPosition;
                    // Each pan step moves at most _yMargin: a touch 25 away moves the trace 10, so
                    // it catches up over several pan events.
                    Callback.DecrementPosition(_deltaPosition >= _yMargin ? _yMargin : _deltaPosition);
                }
                else if (currentTouchPosition > currentYPosition)
                {
                    _deltaPosition = currentTouchPosition - currentYPosition;
                    Callback.IncrementPosition(_deltaPosition >= _yMargin ? _yMargin : _deltaPosition);
                }
                _lastYPosition = currentTouchPosition;
                _lastCurrentYPosition = currentYPosition;
                return true;
            }

            // Pans that did not start near the trace are reported unhandled.
            return false;
        }

        /// <summary>
        /// Conducts required action(s) when starting the touch gesture.
        /// </summary>
        /// <param name="position">starting point of Start gesture</param>
        public override void StartGestureHandling(TouchCoordinate position)
        {
            base.StartGestureHandling(position);
            var point = CoordinateConverter.GetTraceControlCoordinatePosition(position);
            double currentYPosition = Callback.GetDisplayTraceYPosition();
            double currentTouchPosition = point.Y;
            // Selection needs the touch within _yMargin (10) of the trace, inclusive: with the
            // trace at 100, touches from 90 to 110 select it.
            if ((currentTouchPosition + _yMargin >= currentYPosition) &&
                (currentTouchPosition - _yMargin <= currentYPosition))
            {
                _selected = true;
            }
        }

        /// <summary>
        /// Conducts required action(s) when finishing the gesture.
        /// </summary>
        public override void FinishGestureHandling()
        {
            // Cleared so the next gesture must start near the trace again.
            _selected = false;
        }


        #region fields

        double _lastYPosition;
        double _lastCurrentYPosition;
        bool _selected = false;
        double _yMargin = 10.0;
        double _deltaPosition;

        #endregion
    }
}
