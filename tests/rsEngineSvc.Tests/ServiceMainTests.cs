/*
 * Tests the service's lifecycle and power handlers by calling them directly and checking what each
 * one appends to the log files in Core's data folder. Application.log lines are matched against
 * the tab layout that Application.Write produces, and Business.log lines against the layout that
 * Business.AddQueuedEventLog produces.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using CrashReporting;
using Reason.rsEngine;
using Reason.rsEngine.rsEngineSvc;
using Reason.rsLogger;
using Xunit;

namespace rsEngineSvc.Tests
{
    public class ServiceMainTests
    {
        /// <summary>
        /// Exposes the protected handlers; new hides the inherited Stop member so the test calls
        /// OnStop directly.
        /// </summary>
        private class TestService : ServiceMain
        {
            public void Start() => OnStart(new string[0]);
            public new void Stop() => OnStop();
            public void Shutdown() => OnShutdown();
            public void Power(PowerBroadcastStatus status) => OnPowerEvent(status);
        }

        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own service
        /// object.
        /// </summary>
        private readonly TestService _service = new TestService();

        // What the service appends to a log in Core's data folder while the action runs.
        private static string Appended(string log, System.Action action)
        {
            // Compares text lengths in characters before and after the action; the result is empty
            // if the file still does not exist afterwards.
            var path = Path.Combine(Core.GetInstance.DataFolder, log);
            var before = File.Exists(path) ? File.ReadAllText(path).Length : 0;
            action();
            return File.Exists(path) ? File.ReadAllText(path).Substring(before) : "";
        }

        [Fact]
        public void Stop_LogsStoppingService()
        {
            Assert.Contains("\tDebug\trsEngine\tStopping Service #2", Appended("Application.log", _service.Stop));
        }

        [Fact]
        public void Shutdown_QueuesStatusEvent()
        {
            // Fields are the event type, the values joined as key=value pairs with semicolons, and
            // sendNow, which is False here.
            Assert.Contains("\tStatus\trsEngine=rsEngineSvc;Service=Service received OnShutdown signal. Service stopped.\tFalse",
                Appended("Business.log", _service.Shutdown));
        }

        [Fact]
        public void PowerEvents_QueueSuspendAndResumeOnly()
        {
            // Suspend is expected to queue the OnShutdown text, ResumeSuspend the OnResume text,
            // and BatteryLow nothing at all.
            Assert.Contains("Service=Service received OnShutdown signal. Service stopped.",
                Appended("Business.log", () => _service.Power(PowerBroadcastStatus.Suspend)));
            Assert.Contains("Service=Service received OnResume signal. Service stopped.",
                Appended("Business.log", () => _service.Power(PowerBroadcastStatus.ResumeSuspend)));
            Assert.Equal("", Appended("Business.log", () => _service.Power(PowerBroadcastStatus.BatteryLow)));
        }

        [Fact]
        public void PowerEvents_LeaveCrashReportsOnOnceResumed()
        {
            _service.Power(PowerBroadcastStatus.Suspend);
            _service.Power(PowerBroadcastStatus.ResumeSuspend);
            _service.Power(PowerBroadcastStatus.BatteryLow);
            // Calls the private handler through reflection, so no real unhandled exception is
            // needed. A report appears only while CrashReporter's static flag is true, and that
            // flag is shared with every other test in the process.
            var report = typeof(CrashReporter).GetMethod("OnUnhandledException", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Contains("crash after resume", Appended("CrashReport.log",
                () => report.Invoke(null, new object[] { null, new UnhandledExceptionEventArgs(new Exception("crash after resume"), false) })));
        }

        [Fact]
        public void Start_LogsTheExceptionThatStoppedIt()
        {
            // The exception's message follows ": ", so the test matches only up to the type name.
            Assert.Contains("\tError\trsEngineSvc\tServiceMain\tOnStart\t" + GeneralMessages.rsException + "\tSystem.NotImplementedException: ",
                Appended("Application.log", _service.Start));
        }
    }
}
