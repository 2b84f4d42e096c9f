/*
 * Builds one tab-separated line per error or debug event, starting with a UTC round-trip timestamp
 * and the level, and appends it to Application.log under Core's data folder. Optional details go
 * in a last field as key=value pairs joined by semicolons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Reason.rsEngine.Loggers
{
    /// <summary>Appends the program's errors and debug events to Application.log in the engine's data folder.</summary>
    public class Application
    {
        private static readonly object _vLock = new object();

        public static Application GetInstance { get; } = new Application();

        public void LogError(string assembly, string className, string method, string message, Exception ex, Dictionary<string, string> details = null)
        {
            // With a null ex both null-conditional parts turn into empty text, so the last field
            // is just ": ".
            Write("Error", new[] { assembly, className, method, message, ex?.GetType().FullName + ": " + ex?.Message }, details);
        }

        public void LogDebugEvent(string source, string message, Dictionary<string, string> details)
        {
            Write("Debug", new[] { source, message }, details);
        }

        private static void Write(string level, string[] fields, Dictionary<string, string> details)
        {
            // Example: LogDebugEvent("rsEngine", "Stopping Service #2", null) gives
            // "<timestamp>\tDebug\trsEngine\tStopping Service #2".
            var vLine = DateTime.UtcNow.ToString("o") + "\t" + level + "\t" + string.Join("\t", fields);
            if (details != null)
                vLine += "\t" + string.Join(";", details.Select(d => d.Key + "=" + d.Value));

            // The lock is static, so appends from every instance in this process are serialized
            // and lines do not interleave.
            lock (_vLock)
                File.AppendAllText(Path.Combine(Core.GetInstance.DataFolder, "Application.log"), vLine + Environment.NewLine);
        }
    }
}
