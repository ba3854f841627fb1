/*
 * Callback for zoom gestures: zooming and hide-on-finish flags, a value range setter and a WPF
 * rectangle setter.
 */
using System.Windows;

namespace Xsa.Presentation
{
    public interface IZoomRectangleGestureCallback
    {
        bool ZoomingMode { get; set; }
        bool HideZoomRectOnGestureFinish { get; set; }

        void SetRange(ValueRange range);
        void SetZoomRectangle(Rect rect);
    }
}
