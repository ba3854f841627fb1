/*
 * Callback for grid gestures. It takes committed and preview X and Y range updates that carry
 * undo/redo info, autoscale on either axis or both, and Y-axis and grid context calls.
 */
namespace Xsa.Presentation
{
	public interface IGridGestureCallback
	{
        void UpdateXRange(double xStart, double xStop, GestureUndoRedoInfo info);
        void UpdateYRange(double yStart, double yStop, GestureUndoRedoInfo info);
        void PreviewXRange(double xStart, double xStop, GestureUndoRedoInfo info);
        void PreviewYRange(double yStart, double yStop, GestureUndoRedoInfo info);
        void AutoScaleX();
        void AutoScaleY();
        void AutoScale();
        void SetYAxisContext();
        void SetGridContext();
	}
}
