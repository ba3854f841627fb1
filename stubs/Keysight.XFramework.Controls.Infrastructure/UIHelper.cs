// Stand-in for the framework's UI helpers.
using System.Threading;

namespace Keysight.XFramework.Controls.Infrastructure
{
    public static class UIHelper
    {
        /// <summary>
        /// Decrements the location atomically unless it is at the lower bound already, and returns the
        /// value it had before: 1 (with bound 0) means the last attachment was released.
        /// </summary>
        public static int BoundedInterlockedDerement(ref int location, int lowerBound)
        {
            while (true)
            {
                var current = Volatile.Read(ref location);
                if (current <= lowerBound)
                    return current;
                if (Interlocked.CompareExchange(ref location, current - 1, current) == current)
                    return current;
            }
        }
    }
}
