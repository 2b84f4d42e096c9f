/*
 * Installs or removes the Windows service when run from a console, or hands it to the service
 * runtime when started by the Service Control Manager. Main hooks a domain-wide exception logger
 * first, then branches on Environment.UserInteractive. Results and errors are written through
 * LogManager.
 */
using System;
using System.ServiceProcess;
using Reason.rsEngine;
using Reason.rsEngine.rsEngineSvc;
using System.Configuration.Install;
using System.Reflection;
using System.Diagnostics;

namespace Reason.rsEngineSvc {

    static class Program
    {

        
        private static void Main(string[] args)
        {
            try
            {
                // Registered before any branch so exceptions on other threads, including the
                // running service's, still reach the log.
                System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                //If the 'service' is executed from a console, check to see if -install or -uninstall parameters were passed
                if (Environment.UserInteractive) {

                    // Only the first argument is checked, in lower case, so "/UNINSTALL" matches
                    // too; an interactive run without a recognized switch simply exits.
                    if (args != null && args.Length > 0 && (args[0].ToLower() == "-uninstall" || args[0].ToLower() == "/uninstall"))
                    {
                        try
                        {
                            // "/u" selects uninstall, and the assembly path tells InstallHelper
                            // whose installers to run.
                            string[] cmdLine = new string[2];
                            cmdLine[0] = "/u";
                            cmdLine[1] = Assembly.GetExecutingAssembly().Location;
                            ManagedInstallerClass.InstallHelper(cmdLine);
                            LogManager.logEvent(string.Empty, EventLogEntryType.Information, LogManager.LogEventTypes.ServiceRemoved);
                        }
                        catch (Exception exc)
                        {
                            // A failure here is logged, not rethrown, so the process still returns
                            // normally.
                            LogManager.logError("Service Engine","Program","Main","Error while uninstalling service: ",exc);
                        }
                        return;
                    }

                    if (args != null && args.Length > 0 && (args[0].ToLower() == "-install" || args[0].ToLower() == "/install"))
                    {
                        try
                        {
                            string[] cmdLine = new string[2];
                            cmdLine[0] = "/install";
                            cmdLine[1] = Assembly.GetExecutingAssembly().Location;
                            ManagedInstallerClass.InstallHelper(cmdLine);
                            LogManager.logEvent(string.Empty, System.Diagnostics.EventLogEntryType.Information, LogManager.LogEventTypes.ServiceInstalled);
                        }
                        catch (Exception exc)
                        {
                            LogManager.logError("Service Engine","Program","Main","Error while installing service: ",exc);
                        }
                        return;
                    }
                }
                else
                {
                    // ServiceBase.Run blocks until the service stops.
                    ServiceBase[] servicesToRun = new ServiceBase[] { new ServiceMain() };
                    ServiceBase.Run(servicesToRun);
                }
            }
            catch (Exception exc)
            {
                LogManager.logError("Service Engine","Program","Main","UnhandledException: ",exc);
            }
        }
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Any failure while logging, including a failed cast when the thrown object is not an
            // Exception, is swallowed so the handler never throws.
            try
            {LogManager.logError("Service Engine","Program","Main","UnhandledException: ",(Exception)e.ExceptionObject);
            }catch {}
        }
	    }

}
