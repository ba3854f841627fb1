/*
 * Callback for map gestures: delta shifts on each axis, map context at a point, and marker
 * positioning by index.
 */
namespace Xsa.Presentation
{
    public interface IMapGestureCallback
    {
        void SetMapVerticalPosition(double deltaPosition);
        void SetMapHorizontalPosition(double deltaPosition);
        void SetMapContext(double xPosition, double yPosition);
        void SetMarkerPosition(int markerIndex);
    }
}
