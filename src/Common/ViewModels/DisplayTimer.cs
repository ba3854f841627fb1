/*
 * A System.Threading.Timer fires Tick on a pool thread each interval once StartDisplayUpdate has
 * run, and Tick wraps the update and passes it to the caller's dispatch delegate. A pending flag
 * stops a second update from being queued while one is still waiting. Start, Stop and SetInterval
 * change the timer under a lock on it, so the running flag and the period change together. Dispose
 * stops the timer before releasing it.
 */
using System;
using System.Threading;

namespace Xsa.Presentation.Common.ViewModels
{
    /// <summary>
    /// Updates a measurement's screen while the display is on: every interval it hands the update to the dispatch
    /// (the screen's thread, at the screen's priority). An update still waiting there is not handed over again.
    /// </summary>
    public class DisplayTimer : IDisposable
    {
        private static readonly TimeSpan DefaultInterval = TimeSpan.FromMilliseconds(100);

        private readonly Action _update;
        private readonly Action<Action> _dispatch;
        private readonly Timer _timer;
        private TimeSpan _interval = DefaultInterval;
        private bool _running;
        /// <summary>
        /// Holds 1 while an update waits in the dispatch and 0 otherwise, and only Interlocked
        /// calls change it.
        /// </summary>
        private int _pending;

        public DisplayTimer(Action update, Action<Action> dispatch)
        {
            _update = update;
            _dispatch = dispatch;
            // Built with no due time, so it never fires until StartDisplayUpdate sets a period.
            _timer = new Timer(Tick);
        }

        public int GetInterval()
        {
            return (int)_interval.TotalMilliseconds;
        }

        public void SetInterval(TimeSpan interval)
        {
            lock (_timer)
            {
                _interval = interval;
                if (_running)
                {
                    _timer.Change(_interval, _interval);
                }
            }
        }

        public void StartDisplayUpdate()
        {
            lock (_timer)
            {
                _running = true;
                _timer.Change(_interval, _interval);
            }
        }

        public void StopDisplayUpdate()
        {
            lock (_timer)
            {
                _running = false;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            StopDisplayUpdate();
            _timer.Dispose();
        }

        private void Tick(object state)
        {
            if (!_running || Interlocked.CompareExchange(ref _pending, 1, 0) != 0)
            {
                return;
            }
            _dispatch(() =>
            {
                try
                {
                    _update();
                }
                finally
                {
                    // Cleared in finally, so an update that throws does not block every later
                    // tick.
                    Interlocked.Exchange(ref _pending, 0);
                }
            });
        }
    }
}
