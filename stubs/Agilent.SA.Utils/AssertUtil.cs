// Stand-in for the instrument's debug assertions: a failed assertion (or one given as failed by its message alone) is logged, never thrown.
using System.Diagnostics;
using Agilent.SA.SystemInternal;

namespace Agilent.SA.Utils
{
    public static class AssertUtil
    {
        public static void DebugAssert(string message)
        {
            MessageLogger.Instance.PublishData(message, EventLogEntryType.Warning);
        }

        public static void DebugAssert(string key, bool condition, string message = null, string detail = null, object context = null)
        {
            if (!condition)
            {
                MessageLogger.Instance.PublishData(key + ": " + message + " " + detail, EventLogEntryType.Warning);
            }
        }
    }
}
