// Stand-in for the instrument's message line: keeps the posted messages in memory and logs them.
using System.Collections.Generic;
using System.Diagnostics;
using Agilent.SA.SystemInternal;

namespace Agilent.SA.InstInterfaces
{
    public class MessageService : IMessageService
    {
        public List<string> Advisories { get; } = new List<string>();

        public void PostAdvisoryMsg(string message)
        {
            lock (Advisories)
                Advisories.Add(message);
            MessageLogger.Instance.PublishData(message, EventLogEntryType.Information);
        }
    }
}
