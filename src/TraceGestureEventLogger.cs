/*
 * Records named gesture events against a stopwatch and prints them as CSV on the debug output. A
 * registry flag read once in the static constructor enables it. Start resets the clock, the Add
 * methods append 0/1 samples that sharing one timestamp to form steps or spikes, and Stop writes
 * the table and clears it. Calls to the methods marked Conditional("DEBUG") are removed from
 * non-DEBUG builds.
 */
using Agilent.SA.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Xsa.Presentation
{
    public class TraceGestureEventLogger
    {
        private static readonly bool _isEnabled;
        /// <summary>
        /// The stopwatch and the list exist only when logging is enabled. They stay null otherwise,
        /// which is why every method checks _isEnabled first.
        /// </summary>
        private static readonly Stopwatch _stopwatch;
        private static readonly List<GestureEventLog> _eventLogs;

        /// <summary>
        /// Checks if this logger is enabled.
        /// </summary>
        public bool IsEnabled
        {
            // An instance property that reads the static flag.
            get { return _isEnabled; }
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static TraceGestureEventLogger()
        {
            bool value;

            const string registryKeyName = "TraceGestureEventLoggerEnabled";
            // Logging is on only when this registry value reads successfully as true. A missing or
            // unreadable value leaves it off.
            var success = InstConfiguration.RegHelper.TryGetKeyValue<bool>(
                InstConfiguration.RegistryKeys.AmplEnableDoggedPresenter,
                registryKeyName, out value);

            if (success)
            {
                _isEnabled = value;
            }
            else
            {
                _isEnabled = false;
            }

            if (_isEnabled)
            {
                _stopwatch = new Stopwatch();
                _eventLogs = new List<GestureEventLog>();
            }
        }

        /// <summary>
        /// Stars trace gesture event logging.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Start()
        {
            if (!_isEnabled)
            {
                return;
            }

            _stopwatch.Reset();
            _stopwatch.Start();
        }

        /// <summary>
        /// Adds one-time event.
        /// </summary>
        /// <param name="name">event name</param>
        [Conditional("DEBUG")]
        public static void AddOneTimeEvent(string name)
        {
            if (!_isEnabled)
            {
                return;
            }

            // Events that arrive before Start, or after Stop, are dropped.
            if (!_stopwatch.IsRunning)
            {
                return;
            }

            long timestampTicks = _stopwatch.ElapsedTicks;
            // The values 0, 1, 0 at one timestamp plot as a one-instant spike on this name's
            // column.
            _eventLogs.Add(new GestureEventLog(timestampTicks, name, 0));
            _eventLogs.Add(new GestureEventLog(timestampTicks, name, 1));
            _eventLogs.Add(new GestureEventLog(timestampTicks, name, 0));
        }

        /// <summary>
        /// Adds event start.
        /// </summary>
        /// <param name="name">event name</param>
        [Conditional("DEBUG")]
        public static void AddBeginEvent(string name)
        {
            if (!_isEnabled)
            {
                return;
            }

            if (!_stopwatch.IsRunning)
            {
                return;
            }

            long timestampTicks = _stopwatch.ElapsedTicks;
            // The values 0 then 1 raise the level. It stays at 1 in every later row until
            // AddEndEvent adds 1 then 0.
            _eventLogs.Add(new GestureEventLog(timestampTicks, name, 0));
            _eventLogs.Add(new GestureEventLog(timestampTicks, name, 1));
        }

        /// <summary>
        /// Adds event end.
        /// </summary>
        /// <param name="name">event name</param>
        [Conditional("DEBUG")]
        public static void AddEndEvent(string name)
        {
            if (!_isEnabled)
            {
                return;
            }

            if (!_stopwatch.IsRunning)
            {
                return;
            }

            long timestampTicks = _stopwatch.ElapsedTicks;
            _eventLogs.Add(new GestureEventLog(timestampTicks, name, 1));
            _eventLogs.Add(new GestureEventLog(timestampTicks, name, 0));
        }

        /// <summary>
        /// Stops trace gesture event logging.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Stop()
        {
            if (!_isEnabled)
            {
                return;
            }

            // Stop does not check IsRunning. With no logs, only the "Elapsed" header is written.
            _stopwatch.Stop();
            Debug.WriteLine(CreateOutputString());
            _eventLogs.Clear();
        }

        private static string CreateOutputString()
        {
            // Dictionary: [Name, Value]
            var names = _eventLogs.Select(log => log.Name).Distinct().OrderBy(name => name);

            // valueDict holds each name's latest level. plotOffsetDict holds a per-name scale, so
            // that stacked plots do not overlap.
            var valueDict = new Dictionary<string, double>();
            var plotOffsetDict = new Dictionary<string, double>();
            int length = names.Count();
            int i = 0;
            foreach (var name in names)
            {
                valueDict.Add(name, 0);
                // Names are sorted, and earlier names get larger scales. For example, with three
                // names A, B and C the scales are 1.2, 1.1 and 1.0, so a 1 plots at that height
                // and a 0 stays 0.
                plotOffsetDict.Add(name, (length - 1 - i) * 0.1 + 1);
                i++;
            }

            var sb = new StringBuilder();

            // CSV header
            sb.Append("\"Elapsed\"");
            foreach (var name in names)
            {
                sb.Append(", \"");
                sb.Append(name);
                sb.Append("\"");
            }
            sb.AppendLine();

            // Each log updates only its own name's level, so every row carries all the current
            // levels forward.
            foreach (var log in _eventLogs)
            {
                valueDict[log.Name] = log.Value;

                // Dividing ticks by Stopwatch.Frequency gives seconds since Start, printed with
                // nine decimals.
                var elapsedTime = (double) log.TimestampTicks / Stopwatch.Frequency;
                sb.Append(elapsedTime.ToString("F9"));

                foreach (var name in names)
                {
                    sb.Append(", ");
                    sb.Append(valueDict[name] * plotOffsetDict[name]);
                }

                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gesture event log for debugging.
        /// </summary>
        private class GestureEventLog
        {
            /// <summary>
            /// Timstamp ticks from stopwatch start
            /// </summary>
            public long TimestampTicks
            {
                get;
                private set;
            }

            /// <summary>
            /// Event name
            /// </summary>
            public string Name
            {
                get;
                private set;
            }

            /// <summary>
            /// Event value
            /// </summary>
            public double Value
            {
                get;
                private set;
            }

            /// <summary>
            /// Stores the stopwatch ticks, the event name and the level, which is 0 or 1 for the
            /// callers shown.
            /// </summary>
            public GestureEventLog(long timestampTicks, string name, double value)
            {
                TimestampTicks = timestampTicks;
                Name = name;
                Value = value;
            }
        }
    }
}
