/*
 * Hosts the engine as a Windows service. The constructor initializes the Core singleton and
 * declares which control events the service accepts. OnStart launches CrashReporter.Start on a
 * dedicated thread, and OnStop disables diagnostics, aborts and joins that thread, then stops
 * CrashReporter. Power and shutdown callbacks switch diagnostics and queue status entries through
 * the Business singleton. Every handler catches its own exceptions and logs them through the
 * Application singleton rather than letting them reach the service host.
 */
#region Using

using CrashReporting;
using Reason.rsEngine.Loggers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;

#endregion

namespace Reason.rsEngine.rsEngineSvc
{
    public partial class ServiceMain : ServiceBase
    {
        /// <summary>
        /// Created and started in OnStart to run CrashReporter.Start; OnStop aborts and joins it.
        /// </summary>
        private Thread _vEngineThread;
        /// <summary>
        /// Disposed in Dispose only when disposing is true and it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer _vComponents;

        /// <summary>
        /// The Can* flags decide which callbacks the host delivers: pause and continue are off,
        /// while stop, session change, power and shutdown are on, so OnPowerEvent and OnShutdown
        /// are invoked.
        /// </summary>
        public ServiceMain()
        {
            InitializeBase(this);
            InitializeComponent();
            CanStop = true;
            CanPauseAndContinue = false;
            CanHandleSessionChangeEvent = true;
            CanHandlePowerEvent = true;
            CanShutdown = true;
        }

        private void InitializeBase(ServiceBase service)
        {
            // Runs from the constructor, before ServiceName is set and before any OnStart.
            Core.GetInstance.Initialize("");
        }

        private void InitializeComponent()
        {
            ServiceName = "rsEngine";
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                // Asks the service control manager for 300000 ms, which is five more minutes for
                // the pending start.
                RequestAdditionalTime(300000);
                // Set before the engine thread is created, so threads without an explicitly
                // assigned culture use invariant formatting.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
                // The engine runs off the control thread so OnStart can return while
                // CrashReporter.Start keeps running.
                _vEngineThread = new Thread(CrashReporter.Start);
                _vEngineThread.Start();
            }
            catch (Exception vEx)
            {
                // The inner try keeps a logging failure inside OnStart, so even a failed thread
                // start does not propagate as a start error.
                try
                {
                    var vAppLogger = Application.GetInstance;
                    vAppLogger?.LogError(Assembly.GetExecutingAssembly().GetName().Name, nameof(ServiceMain), nameof(OnStart), rsLogger.GeneralMessages.rsException, vEx, null);
                }
                catch (Exception){}
            }
            finally
            {
                base.OnStart(args);
            }
        }

        protected override void OnStop()
        {
            try
            {
                var vAppLogger = Application.GetInstance;
                vAppLogger?.LogDebugEvent("rsEngine", "Stopping Service #2", null);
                CrashReporter.SetDiagnosticsEnabled(false);
                // The thread is null if OnStart failed before creating it; Join blocks until the
                // aborted thread has actually ended.
                if (_vEngineThread != null && _vEngineThread.IsAlive)
                {
                    _vEngineThread.Abort();
                    _vEngineThread.Join();
                }
                // Called only after the engine thread has been handled, so the stop happens once
                // the thread has finished.
                CrashReporter.Stop();
            }
            catch (Exception vEx)
            {
                try
                {
                    var vAppLogger = Application.GetInstance;
                    vAppLogger?.LogError(Assembly.GetExecutingAssembly().GetName().Name, nameof(ServiceMain), nameof(OnStop), rsLogger.GeneralMessages.rsException, vEx, null);
                }
                catch (Exception){}
            }
            finally
            {
                base.OnStop();
            }
        }

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            try
            {
                var vAppLogger = Application.GetInstance;
                vAppLogger?.LogDebugEvent("rsEngine", "Power Event => " + powerStatus, null);

                // Only Suspend turns diagnostics off; every other status, including ResumeSuspend,
                // turns them back on.
                CrashReporter.SetDiagnosticsEnabled(powerStatus != PowerBroadcastStatus.Suspend);

                var vBusinessLog = Business.GetInstance;

                // Statuses other than Suspend and ResumeSuspend queue no event log.
                switch (powerStatus)
                {
                    case PowerBroadcastStatus.Suspend:
                        vBusinessLog?.AddQueuedEventLog(new Business.EventLog(new Dictionary<string, string> { { "rsEngine", "rsEngineSvc" }, { "Service", "Service received OnShutdown signal. Service stopped." } }, "Status"), false);
                        break;
                    case PowerBroadcastStatus.ResumeSuspend:
                        vBusinessLog?.AddQueuedEventLog(new Business.EventLog(new Dictionary<string, string> { { "rsEngine", "rsEngineSvc" }, { "Service", "Service received OnResume signal. Service stopped." } }, "Status"), false);
                        break;
                }
            }
            catch (Exception vEx)
            {
                var vAppLogger = Application.GetInstance;
                vAppLogger?.LogError(Assembly.GetExecutingAssembly().GetName().Name, nameof(ServiceMain), nameof(OnPowerEvent), rsLogger.GeneralMessages.rsException, vEx, null);
            }

            // Reached whether or not the try block threw, so the base result is always returned.
            return base.OnPowerEvent(powerStatus);
        }

        protected override void OnShutdown()
        {
            try
            {
                var vAppLogger = Application.GetInstance;
                vAppLogger?.LogDebugEvent("rsEngine", "Service received OnShutdown signal", null);

                // Shutdown only disables diagnostics and queues a status entry; it does not abort
                // the engine thread or call CrashReporter.Stop.
                CrashReporter.SetDiagnosticsEnabled(false);

                var vBusinessLog = Business.GetInstance;
                vBusinessLog?.AddQueuedEventLog(new Business.EventLog(new Dictionary<string, string> { { "rsEngine", "rsEngineSvc" }, { "Service", "Service received OnShutdown signal. Service stopped." } }, "Status"), false);
            }
            catch (Exception vEx)
            {
                var vAppLogger = Application.GetInstance;
                vAppLogger?.LogError(Assembly.GetExecutingAssembly().GetName().Name, nameof(ServiceMain), nameof(OnShutdown), rsLogger.GeneralMessages.rsException, vEx, null);
            }

            base.OnShutdown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_vComponents != null)
                {
                    _vComponents.Dispose();
                }
            }
            base.Dispose(disposing);
        }

    }
}
