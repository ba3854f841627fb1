/*
 * Receives a touch gesture's events: start, tap and long-press points as coordinates, pan and
 * pinch as touch data, then a finish call.
 */
namespace Xsa.Presentation
{
    public interface ITouchCallback
    {
        void OnStartTouch(tCoordinate point);
        void OnSingleTapTouch(tCoordinate point);
        void OnDoubleTapTouch(tCoordinate point);
        void OnLongPressTouch(tCoordinate point);
        void OnPanTouch(tTouchData touchData);
        void OnPinchTouch(tTouchData touchData);
        void OnFinishTouch();
    }
}
