/*
 * Turns left-button mouse input on one UIElement into gesture callbacks. A press captures the
 * mouse and reports a start. A move of 5 pixels or more on either axis fixes a horizontal or
 * vertical mode and reports pans. A release reports a single tap when no mode was fixed, then
 * reports finished. Handlers are added by Subscribe and removed by Unsubscribe. The press flag,
 * the initial position and the gesture mode are shared by all handlers and by
 * ForceAbortGestureAction.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public class MouseActionEventManager : IXGestureAbortControl
    {
        public MouseActionEventManager(UIElement eventSource, IGestureCallback callback)
        {
            EventSource = eventSource;
            Callback = callback;
            // All three holder roles point at the event source. This holder is passed with every
            // touch event raised here.
            _gestureInfoHolder = new GestureInfoHolder()
            {
                GestureFeedbackOwner = eventSource,
                GestureOwner = eventSource,
                RefElement = eventSource
            };

            // The abort acts only while the button is held and a pan mode has been fixed, so a
            // press that could still become a tap is left alone. It raises finished but no tap.
            ForceAbortGestureAction = () =>
            {
                if (_gestureMode == null)
                {
                    return;
                }

                if (_isLeftButtonPressed == false)
                {
                    return;
                }

                // The flag is cleared before ReleaseMouseCapture, because releasing raises
                // LostMouseCapture, and with the flag already false OnLostInputDeviceConnection is
                // not invoked. The later button-up then returns early.
                _isLeftButtonPressed = false;
                EventSource.ReleaseMouseCapture();

                // インストゥルメント側がコンパネ側が持っているタッチ情報を直接使うことはできないので新しくイベントを発行しなおす
                Callback.OnFinishedTouch(EventSource, new RoutedEventArgs(XGestureRoutedEvents.FinishedEvent));
            };
        }

        /// <summary>Callback which is called when lost lost mouse capture unexpectedly.</summary>
        public Action OnLostInputDeviceConnection
        {
            get;
            set;
        }

        public UIElement EventSource
        {
            get; 
            private set;
        }

        public IGestureCallback Callback
        {
            get; 
            private set;
        }

        /// <summary>
        /// Get-only and assigned once in the constructor.
        /// </summary>
        public Action ForceAbortGestureAction
        {
            get; 
        }

        #region Mouse Event Handling

        /// <summary>
        /// This event handler is fired when capture is lost unexpectedly
        /// occurs e.g. when canceling drag&amp;drop by pressing Escape key.
        /// </summary>
        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            // This fires only for a capture loss the handlers here did not cause, since they clear
            // the flag before they release capture themselves.
            if (_isLeftButtonPressed)
            {
                OnLostInputDeviceConnection?.Invoke();
            }
        }

        #endregion

        #region Mouse Action Handlers

        /// <summary>
        /// Each call adds the four handlers again, so calling it twice without Unsubscribe delivers
        /// every event twice.
        /// </summary>
        public void Subscribe()
        {
            EventSource.MouseLeftButtonDown += OnMouseLeftButtonDown;
            EventSource.MouseLeftButtonUp += OnMouseLeftButtonUp;
            EventSource.MouseMove += OnMouseMove;
            EventSource.LostMouseCapture += OnLostMouseCapture;
        }

        public void Unsubscribe()
        {
            EventSource.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            EventSource.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            EventSource.MouseMove -= OnMouseMove;
            EventSource.LostMouseCapture -= OnLostMouseCapture;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse lets moves and the button-up outside the element still reach
            // these handlers. Resetting the mode starts a fresh gesture.
            EventSource.CaptureMouse();
            _initialPosition = e.GetPosition(EventSource);
            _isLeftButtonPressed = true;
            _gestureMode = null;
            var touchEventArgs = new TouchPositionRoutedEventArgs(XGestureRoutedEvents.StartingEvent,
                PointToTouchCoordinate(_initialPosition), _gestureInfoHolder);
            Callback.OnStartingTouch(EventSource, touchEventArgs);
            e.Handled = true;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isLeftButtonPressed == false)
            {
                return;
            }

            // Clearing the flag first keeps the LostMouseCapture raised by the release from being
            // treated as an unexpected loss.
            _isLeftButtonPressed = false;
            EventSource.ReleaseMouseCapture();

            // A tap is reported only when the movement stayed under 5 pixels on both axes. It
            // carries the press position, not the release position.
            if (_gestureMode == null)
            {
                var touchEventArgs = new TouchPositionRoutedEventArgs(XGestureRoutedEvents.SingleTapEvent,
                    PointToTouchCoordinate(_initialPosition), _gestureInfoHolder);
                Callback.OnSingleTapTouch(EventSource, touchEventArgs);
            }

            var routedEventArgs = new RoutedEventArgs(XGestureRoutedEvents.FinishedEvent);
            Callback.OnFinishedTouch(EventSource, routedEventArgs);
            e.Handled = true;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_isLeftButtonPressed == false)
            {
                return;
            }

            if (e.MouseDevice.Captured != EventSource)
            {
                // A mouse move event is fired when capture is withdrawn by pressing the Escape key,
                // but should not be considered a pan event.
                return;
            }

            // The delta is the press position minus the current position, measured from the press
            // and not from the previous move. For example, press at (100,100) and pointer at
            // (120,104) give a delta of (-20,-4). The int casts truncate toward zero.
            var diff = _initialPosition - e.GetPosition(EventSource);
            var delta = new TouchCoordinate((int) diff.X, (int) diff.Y);

            if (_gestureMode == null)
            {
                int absX = Math.Abs(delta.X);
                int absY = Math.Abs(delta.Y);
                // Until one axis moves 5 pixels or more, no pan is sent. For example, a delta of
                // (-3,4) returns here.
                if (absX < 5 && absY < 5)
                {
                    return;
                }

                const double alphaMargin = 1.5;

                // 水平方向のドラッグの場合は若干遊びを持たせてモードを判定する
                bool isHorizontal = (absX * alphaMargin) >= absY;

                // The mode is horizontal when absX*1.5 >= absY. For example, absX 10 and absY 14
                // gives 15 >= 14, which is horizontal, while absY 16 gives vertical. Once chosen,
                // the mode holds until the next press.
                _gestureMode = isHorizontal ? GestureMode.Horizontal : GestureMode.Vertical;
            }

            // DeltaPoint and DeltaPointTotal both get the cumulative delta since the press.
            var touchData = new TouchData
            {
                MainPoint = PointToTouchCoordinate(e.GetPosition(EventSource)), 
                DeltaPoint = delta, 
                DeltaPointTotal = delta, 
                FlickMode = FlickMode.None, 
                GestureMode = _gestureMode.Value
            };
            var touchArgs = new TouchDataRoutedEventArgs(XGestureRoutedEvents.PanEvent, touchData, _gestureInfoHolder);
            Callback.OnPanTouch(EventSource, touchArgs);
            e.Handled = true;
        }

        #endregion
                     

        /// <summary>
        /// Fractional coordinates are truncated toward zero.
        /// </summary>
        private static TouchCoordinate PointToTouchCoordinate(Point point)
        {
            return new TouchCoordinate((int) point.X, (int) point.Y);
        }

        private readonly GestureInfoHolder _gestureInfoHolder;
        private Point _initialPosition;
        private bool _isLeftButtonPressed;
        private GestureMode? _gestureMode;

        /// <summary>
        /// Supplies the element roles that the touch event arguments carry.
        /// </summary>
        private class GestureInfoHolder : IXGestureInfoHolder
        {
            public UIElement GestureFeedbackOwner
            {
                get; 
                set;
            }

            public UIElement GestureOwner
            {
                get; 
                set;
            }

            public UIElement RefElement
            {
                get; 
                set;
            }
        }
    }
}
