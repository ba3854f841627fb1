/*
 * Callback for trace gestures. It gets or sets the selected trace, lists trace indexes within a
 * value range, sets trace context and runs local peak search.
 */
using System.Collections.Generic;

namespace Xsa.Presentation
{
    public interface ITracesGestureCallback
    {
        int SelectedTraceIndex
        {
            get;
            set;
        }

        IEnumerable<int> GetTraceIndexesIn(ValueRange range);
        void SetTraceContext();

        void RunLocalPeakSearch(int traceIndex, double center);
    }
}
