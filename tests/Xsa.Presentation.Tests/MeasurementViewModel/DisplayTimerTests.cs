/*
 * Tests DisplayTimer with an update action that counts and a dispatch action that either runs the
 * update at once or queues it. The timer hands updates to the dispatch only between
 * StartDisplayUpdate and StopDisplayUpdate, and not again while one it handed over is still
 * waiting. WaitFor polls the condition every 5 ms and returns false after 5 seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Xsa.Presentation.Common.ViewModels;
using Xunit;

namespace Xsa.Presentation.Tests.MeasurementViewModel
{
    public class DisplayTimerTests
    {
        private static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 5000)
                    return false;
                Thread.Sleep(5);
            }
            return true;
        }

        [Fact]
        public void While_started_the_screen_is_updated_every_interval_and_stopping_ends_it()
        {
            int updates = 0;
            // Updates arrive while the test thread sleeps or polls, so the count is changed
            // through Interlocked.
            using (var timer = new DisplayTimer(() => Interlocked.Increment(ref updates), update => update()))
            {
                timer.SetInterval(TimeSpan.FromMilliseconds(10));
                Thread.Sleep(50);
                var beforeStart = updates;
                timer.StartDisplayUpdate();
                var updated = WaitFor(() => updates >= 3);
                timer.StopDisplayUpdate();
                // After 30 ms for a tick already under way, the count must not change over the
                // next 60 ms.
                Thread.Sleep(30);
                var atStop = updates;
                Thread.Sleep(60);

                Assert.Equal(0, beforeStart);
                Assert.True(updated);
                Assert.Equal(atStop, updates);
            }
        }

        [Fact]
        public void An_update_still_waiting_in_the_dispatch_is_not_handed_over_again()
        {
            var waiting = new List<Action>();
            int updates = 0;
            using (var timer = new DisplayTimer(() => updates++, update => { lock (waiting) waiting.Add(update); }))
            {
                timer.SetInterval(TimeSpan.FromMilliseconds(10));
                timer.StartDisplayUpdate();
                WaitFor(() => waiting.Count > 0);
                // Six intervals pass with the first update still queued; the single entry shows
                // that none was handed over meanwhile.
                Thread.Sleep(60);
                Action first;
                lock (waiting)
                {
                    Assert.Single(waiting);
                    first = waiting[0];
                }
                // Running the queued update lets the timer hand over another, while updates stays
                // 1 because that one is never run.
                first();
                var handedAgain = WaitFor(() => waiting.Count == 2);
                timer.StopDisplayUpdate();

                Assert.Equal(1, updates);
                Assert.True(handedAgain);
            }
        }
    }
}
