using Reason.rsEngine.rsEngineSvc.ServiceLibrary;
using Reason.rsEngine.rsEngineSvc.ServiceLibrary.ServiceApplication;
using System;
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;

namespace EngineLauncher
{
    internal static class Program2
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Main(string[] args)
        {
            try
            {
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

                AppDomain.CurrentDomain.SetData(ProtectMeHelper.ServerTimeout, TimeSpan.FromMinutes(1));

                if (Environment.UserInteractive)
                {
                    Reason.rsEngine.Core.GetInstance.Initialize("");

                    if (args != null && args.Length > 0)
                        if (args[0].ToLowerInvariant() == "-i" || args[0].ToLowerInvariant() == "/i")
                        {
                            try
                            {
                                ManagedInstallerClass.InstallHelper(new String[] { Assembly.GetExecutingAssembly().Location });
                            }
                            catch (Exception ex)
                            {
                                Reason.rsEngine.Loggers.Application.GetInstance.LogError(Assembly.GetExecutingAssembly().GetName().Name,
                                    PublicVariables.ValueSeperators.CurrentClassName, System.Reflection.MethodBase.GetCurrentMethod().Name, "", ex);
                            }
                            return;
                        }

                    if (args != null && args.Length > 0)
                        if (args[0].ToLowerInvariant() == "-u" || args[0].ToLowerInvariant() == "/u")
                            try
                            {
                                ManagedInstallerClass.InstallHelper(new String[] { "/u", Assembly.GetExecutingAssembly().Location });
                            }
                            catch (Exception ex)
                            {
                                Reason.rsEngine.Loggers.Application.GetInstance.LogError(Assembly.GetExecutingAssembly().GetName().Name,
                                    PublicVariables.ValueSeperators.CurrentClassName, System.Reflection.MethodBase.GetCurrentMethod().Name, "", ex);
                            }
                }
                else
                {
                    ServiceBase.Run(new ServiceBase[] { new Reason.rsEngine.rsEngineSvc.ServiceMain() });
                }
            }
            catch (Exception ex)
            {
                Reason.rsEngine.Loggers.Application.GetInstance.LogError(Assembly.GetExecutingAssembly().GetName().Name,
                                    PublicVariables.ValueSeperators.CurrentClassName, System.Reflection.MethodBase.GetCurrentMethod().Name, "", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }
    }



}
