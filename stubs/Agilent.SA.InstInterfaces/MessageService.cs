// Stand-in for the instrument's message line: keeps the posted messages in memory and logs them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Agilent.SA.SystemInternal;

namespace Agilent.SA.InstInterfaces
{
    public class MessageService : IMessageService
    {
        public List<string> Advisories { get; } = new List<string>();
        public List<KeyValuePair<Enum, string>> Errors { get; } = new List<KeyValuePair<Enum, string>>();

        public void PostAdvisoryMsg(string message)
        {
            lock (Advisories)
                Advisories.Add(message);
            MessageLogger.Instance.PublishData(message, EventLogEntryType.Information);
        }

        public void PostErrorMsg(Enum code, string message)
        {
            lock (Errors)
                Errors.Add(new KeyValuePair<Enum, string>(code, message));
            MessageLogger.Instance.PublishData(Convert.ToInt32(code) + ", " + message, EventLogEntryType.Error);
        }
    }
}
