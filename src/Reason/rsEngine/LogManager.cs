/*
 * Writes install and remove events to the Windows event log and forwards errors to the Application
 * file logger.
 */
using System;
using System.Diagnostics;

namespace Reason.rsEngine
{
    public static class LogManager
    {
        public enum LogEventTypes
        {
            ServiceInstalled,
            ServiceRemoved
        }

        /// <summary>Writes one entry to the system event log.</summary>
        public static void logEvent(string message, EventLogEntryType type, LogEventTypes eventType)
        {
            // Example: ServiceRemoved with message "" gives the text "ServiceRemoved" after
            // trimming and event ID 1, the enum's position.
            EventLog.WriteEntry("rsEngineSvc", (eventType + " " + message).Trim(), type, (int)eventType);
        }

        public static void logError(string app, string className, string method, string message, Exception ex)
        {
            Loggers.Application.GetInstance.LogError(app, className, method, message, ex);
        }
    }
}
