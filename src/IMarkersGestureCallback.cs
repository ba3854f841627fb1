/*
 * Callback for marker gestures keyed by marker index. It covers selection, placement with undo
 * info, peak search and bandwidth scaling by a ratio.
 */
namespace Xsa.Presentation
{
    public interface IMarkersGestureCallback
    {
        int SelectedMarkerIndex { get; set; }
        void SetMarkerPosition(int markerIndex, double xValue, double yValue, GestureUndoRedoInfo info);
        void RunPeakSearch(int markerIndex);
        void UpdateBandwidth(int markerIndex, double ratio, GestureUndoRedoInfo info);
        void SetMarkerContext();
    }
}
