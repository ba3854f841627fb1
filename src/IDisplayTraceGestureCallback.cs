/*
 * Callback that reports a display trace's Y position and shifts it up or down by a given step
 * size.
 */
namespace Xsa.Presentation
{
    public interface IDisplayTraceGestureCallback
    {
        double GetDisplayTraceYPosition();

        void IncrementPosition(double sizeOfIncrement);

        void DecrementPosition(double sizeOfDecrement);
    }
}
