using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Reason.rsEngine.Loggers
{
    /// <summary>
    /// Queues business events in Business.log in the engine's data folder. Nothing in this program
    /// sends that queue: the server that would is not part of it.
    /// </summary>
    public class Business
    {
        private static readonly object _vLock = new object();

        public static Business GetInstance { get; } = new Business();

        public class EventLog
        {
            public EventLog(Dictionary<string, string> values, string type)
            {
                Values = values;
                Type = type;
            }

            public Dictionary<string, string> Values { get; }

            public string Type { get; }
        }

        public void AddQueuedEventLog(EventLog eventLog, bool sendNow)
        {
            var vLine = DateTime.UtcNow.ToString("o") + "\t" + eventLog.Type + "\t"
                + string.Join(";", eventLog.Values.Select(v => v.Key + "=" + v.Value)) + "\t" + sendNow;

            lock (_vLock)
                File.AppendAllText(Path.Combine(Core.GetInstance.DataFolder, "Business.log"), vLine + Environment.NewLine);
        }
    }
}
