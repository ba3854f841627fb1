// Stand-in for the instrument's event logger: keeps what is published in memory and writes it to the trace output.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Agilent.SA.SystemInternal
{
    public class MessageLogger
    {
        public static MessageLogger Instance { get; } = new MessageLogger();

        public List<KeyValuePair<string, EventLogEntryType>> Entries { get; } = new List<KeyValuePair<string, EventLogEntryType>>();

        public void PublishData(string message, EventLogEntryType type)
        {
            lock (Entries)
            {
                Entries.Add(new KeyValuePair<string, EventLogEntryType>(message, type));
            }
            Trace.WriteLine(type + ": " + message);
        }

        public void PublishException(Exception exception)
        {
            PublishData(exception?.ToString(), EventLogEntryType.Error);
        }

        public void PublishException(string message, Exception exception, EventLogEntryType type)
        {
            PublishData(message + Environment.NewLine + exception, type);
        }
    }
}
