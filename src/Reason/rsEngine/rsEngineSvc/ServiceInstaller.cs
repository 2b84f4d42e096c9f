using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine.rsEngineSvc
{
    [RunInstaller(true)]
    public class ServiceInstaller : Installer
    {
        private IContainer _container;
        private readonly System.ServiceProcess.ServiceInstaller _serviceInstaller;
        private readonly ServiceProcessInstaller _processInstaller;

        public ServiceInstaller()
        {
            _container = new Container();
            _processInstaller = new ServiceProcessInstaller();
            _serviceInstaller = new System.ServiceProcess.ServiceInstaller();
            _processInstaller.Account = ServiceAccount.LocalSystem;
            _processInstaller.Username = null;
            _processInstaller.Password = null;
            _serviceInstaller.ServiceName = "rsEngineSvc";
            _serviceInstaller.DisplayName = rsResources.NAME;
            _serviceInstaller.Description = rsResources.Service;
            _serviceInstaller.StartType = ServiceStartMode.Automatic;
            _serviceInstaller.Committed += delegate { OnCommited(); };
            Installers.AddRange(new Installer[] { _processInstaller, _serviceInstaller });
        }

        public static void OnCommited()
        {
            #region Vars

            IntPtr hSCM = IntPtr.Zero;
            IntPtr hService = IntPtr.Zero;

            #endregion

            try
            {
                hSCM = NativeMethods.OpenSCManager(null, null, NativeMethods.SCM_ACCESS.SC_MANAGER_ALL_ACCESS);
                if (hSCM == IntPtr.Zero)
                    throw new Exception(String.Format("Failed to open service control manager: Error {0}", Marshal.GetLastWin32Error()));

                hService = NativeMethods.OpenService(hSCM, "rsEngineSvc", NativeMethods.SERVICE_ACCESS.SERVICE_ALL_ACCESS);
                if (hService == IntPtr.Zero)
                    throw new Exception(String.Format("Failed to open service: Error {0}", Marshal.GetLastWin32Error()));

                ConfigureServiceFailureActions(hService);
                ConfigureServiceSidInfo(hService);

                if (Core.GetInstance.WscClientEnable)
                    ConfigureServiceLaunchProtection(hService);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
            finally
            {
                if (hService != IntPtr.Zero)
                    NativeMethods.CloseServiceHandle(hService);

                if (hSCM != IntPtr.Zero)
                    NativeMethods.CloseServiceHandle(hSCM);
            }
        }

        private static void ConfigureServiceLaunchProtection(IntPtr hService)
        {
            IntPtr lpLaunchProtection = IntPtr.Zero;
            if (!ServiceUtils.IsSupportedAntimalwareService())
                return;
            try
            {
                var launchProtection = new NativeMethods.SERVICE_LAUNCH_PROTECTED_INFO
                {
                    dwLaunchProtected = NativeMethods.SERVICE_LAUNCH_PROTECTED.ProtectedAntimalware
                };

                lpLaunchProtection =
                    Marshal.AllocHGlobal(Marshal.SizeOf(launchProtection));
                Marshal.StructureToPtr(launchProtection, lpLaunchProtection, false);
                if (!NativeMethods.ChangeServiceConfig2(hService,
                    NativeMethods.SERVICE_CONFIG.SERVICE_CONFIG_LAUNCH_PROTECTED,
                    lpLaunchProtection))
                {
                    throw new Exception(String.Format("Failed to change service configuration: Error {0}", Marshal.GetLastWin32Error()));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
            finally
            {
                if (lpLaunchProtection != IntPtr.Zero)
                    Marshal.FreeHGlobal(lpLaunchProtection);
            }
        }

        private static void ConfigureServiceSidInfo(IntPtr hService)
        {
            IntPtr lpServiceSid = IntPtr.Zero;

            try
            {
                var serviceSidInfo = new NativeMethods.SERVICE_SID_INFO
                {
                    dwServiceSidType = (uint)NativeMethods.SERVICE_SID_TYPE.SERVICE_SID_TYPE_UNRESTRICTED
                };

                lpServiceSid = Marshal.AllocHGlobal(Marshal.SizeOf(serviceSidInfo));
                Marshal.StructureToPtr(serviceSidInfo, lpServiceSid, false);

                if (!NativeMethods.ChangeServiceConfig2(hService,
                    NativeMethods.SERVICE_CONFIG.SERVICE_CONFIG_SERVICE_SID_INFO,
                    lpServiceSid))
                {
                    throw new Exception(String.Format("Failed to change service configuration: Error {0}", Marshal.GetLastWin32Error()));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
            finally
            {
                if (lpServiceSid != IntPtr.Zero)
                    Marshal.FreeHGlobal(lpServiceSid);
            }
        }

        private static void ConfigureServiceFailureActions(IntPtr hService)
        {
            IntPtr lpFailureActions = IntPtr.Zero;
            IntPtr lpsaActions = IntPtr.Zero;

            try
            {
                var firstAction = new NativeMethods.SC_ACTION
                {
                    Type = NativeMethods.SC_ACTION_TYPE.SC_ACTION_RESTART,
                    Delay = 15000
                };

                const uint dwActionsSize = 3;
                lpsaActions = Marshal.AllocHGlobal(Marshal.SizeOf(firstAction) * (int)dwActionsSize);
                Marshal.StructureToPtr(firstAction, lpsaActions, false);

                var secondAction = new NativeMethods.SC_ACTION
                {
                    Type = NativeMethods.SC_ACTION_TYPE.SC_ACTION_RESTART,
                    Delay = 60000
                };

                IntPtr lpSecondAction = new IntPtr(lpsaActions.ToInt64() + Marshal.SizeOf(firstAction));
                Marshal.StructureToPtr(secondAction, lpSecondAction, false);

                var thirdAction = new NativeMethods.SC_ACTION
                {
                    Type = NativeMethods.SC_ACTION_TYPE.SC_ACTION_RESTART,
                    Delay = 300000
                };

                IntPtr lpThirdAction = new IntPtr(lpSecondAction.ToInt64() + Marshal.SizeOf(secondAction));
                Marshal.StructureToPtr(thirdAction, lpThirdAction, false);

                var failureActions = new NativeMethods.SERVICE_FAILURE_OPTIONS
                {
                    dwResetPeriod = 86400,
                    lpRebootMsg = "",
                    lpCommand = "",
                    cActions = dwActionsSize,
                    lpsaActions = lpsaActions
                };

                lpFailureActions = Marshal.AllocHGlobal(Marshal.SizeOf(failureActions));
                Marshal.StructureToPtr(failureActions, lpFailureActions, false);

                if (!NativeMethods.ChangeServiceConfig2(hService,
                    NativeMethods.SERVICE_CONFIG.SERVICE_CONFIG_FAILURE_ACTIONS,
                    lpFailureActions))
                {
                    throw new Exception(String.Format("Failed to change service configuration: Error {0}", Marshal.GetLastWin32Error()));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
            finally
            {
                if (lpFailureActions != IntPtr.Zero)
                    Marshal.FreeHGlobal(lpFailureActions);

                if (lpsaActions != IntPtr.Zero)
                    Marshal.FreeHGlobal(lpsaActions);
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && _container != null)
                _container.Dispose();

            base.Dispose(disposing);
        }
    }
}
