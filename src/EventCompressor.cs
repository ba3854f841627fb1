using System;
using System.Windows.Threading;

namespace Xsa.Presentation
{
    /// <summary>
    /// EventCompressor is a utility to help compressing fast events (e.g.mouse events)
    /// to less frequent applications events
    /// </summary>
    public class EventCompressor
    {
        /// <summary>
        /// RunAction will be called when the timer has elapsed and no start was initiated
        /// </summary>
        protected Action RunAction { get; set; }

        protected Dispatcher _dispatcher;
        protected DispatcherTimer _timer;
        private bool _timerRunning = false;

        /// <summary>
        /// Constructor that creates the compressor while allowing client to specify dispatcher,
        /// interval and the worker action to be run when invoking Start
        /// </summary>
        /// <param name="dispatcher">execution dispatcher to be used</param>
        /// <param name="interval">TimeSpan interval to wait before running the worker callback action</param>
        /// <param name="runAction">callback action which will be called</param>
        public EventCompressor(
            Dispatcher dispatcher,
            TimeSpan interval,
            Action runAction)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }
            _dispatcher = dispatcher;
            // Bound to the given dispatcher, so Tick and RunAction run on its thread.
            _timer = new DispatcherTimer(DispatcherPriority.Normal, _dispatcher);
            _timer.Interval = interval;
            _timer.Tick += TimerTick;
            this.RunAction = runAction;
        }

        /// <summary>
        /// Public method for starting notifier's compression timer
        /// </summary>
        public void Start()
        {
            RunImpl();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // Stopping first makes each burst fire once; a Start from inside RunAction begins a
            // new interval.
            _timer.Stop();
            _timerRunning = false;
            RunAction();
        }

        private void RunImpl()
        {
            // Start the timer from the dispatcher thread only.
            if (_dispatcher.CheckAccess())
            {
                RunOnDispatcher();
                return;
            }

            // Off-thread calls are queued, so Start can return before the timer starts;
            // _timerRunning is only touched on the dispatcher thread, needing no lock.
            _dispatcher.BeginInvoke((Action)(() => { RunOnDispatcher(); }));
        }

        private void RunOnDispatcher()
        {
            // Calls made while the timer runs do not restart it, so RunAction fires one interval
            // after the first Start of a burst, not the last.
            if (!_timerRunning)
            {
                _timer.Start();
                _timerRunning = true;
            }
        }
    }
}
