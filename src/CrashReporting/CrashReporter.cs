/*
 * While diagnostics are on, each unhandled exception in the process is appended to CrashReport.log
 * in Core's data folder as a UTC round-trip timestamp line followed by the exception's text. Start
 * subscribes the handler and turns the flag on, Stop only unsubscribes, and SetDiagnosticsEnabled
 * can switch reporting on or off without touching the subscription.
 */
using System;
using System.IO;
using Reason.rsEngine;

namespace CrashReporting
{
    /// <summary>While diagnostics are on, writes a crash report of each unhandled exception to CrashReport.log in the engine's data folder.</summary>
    public static class CrashReporter
    {
        /// <summary>
        /// Volatile so that a change made on one thread is seen by the handler running on another.
        /// </summary>
        private static volatile bool _vDiagnosticsEnabled;

        public static void Start()
        {
            // Removing before adding keeps a repeated Start from registering the handler twice,
            // which would write each report twice.
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            SetDiagnosticsEnabled(true);
        }

        public static void SetDiagnosticsEnabled(bool enabled)
        {
            _vDiagnosticsEnabled = enabled;
        }

        public static void Stop()
        {
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (_vDiagnosticsEnabled)
                File.AppendAllText(Path.Combine(Core.GetInstance.DataFolder, "CrashReport.log"),
                    DateTime.UtcNow.ToString("o") + Environment.NewLine + e.ExceptionObject + Environment.NewLine);
        }
    }
}
