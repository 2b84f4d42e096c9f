/*
 * Declares the Win32 service-control-manager calls and structures used to change a service's
 * configuration. The typical order is OpenSCManager, then OpenService on that handle, then one
 * ChangeServiceConfig2 call per setting with lpInfo pointing to the matching unmanaged struct,
 * then CloseServiceHandle on both handles. The enum values are the Win32 constants those calls
 * expect, so they must not be renumbered.
 */
using System;
using System.Runtime.InteropServices;

namespace Reason.rsEngine.Utilities
{
    /// <summary>The advapi32 service configuration calls that the service installer makes.</summary>
    public static class NativeMethods
    {
        [Flags]
        public enum SCM_ACCESS : uint
        {
            SC_MANAGER_ALL_ACCESS = 0xF003F
        }

        [Flags]
        public enum SERVICE_ACCESS : uint
        {
            SERVICE_ALL_ACCESS = 0xF01FF
        }

        public enum SERVICE_CONFIG : uint
        {
            /// <summary>
            /// The info level tells ChangeServiceConfig2 how to read lpInfo: 2 expects
            /// SERVICE_FAILURE_OPTIONS, 5 expects SERVICE_SID_INFO, and 12 expects
            /// SERVICE_LAUNCH_PROTECTED_INFO.
            /// </summary>
            SERVICE_CONFIG_FAILURE_ACTIONS = 2,
            SERVICE_CONFIG_SERVICE_SID_INFO = 5,
            SERVICE_CONFIG_LAUNCH_PROTECTED = 12
        }

        public enum SC_ACTION_TYPE : uint
        {
            SC_ACTION_RESTART = 1
        }

        public enum SERVICE_SID_TYPE : uint
        {
            SERVICE_SID_TYPE_UNRESTRICTED = 1
        }

        public enum SERVICE_LAUNCH_PROTECTED : uint
        {
            ProtectedAntimalware = 3
        }

        /// <summary>
        /// One recovery step; Delay is in milliseconds before the action runs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SC_ACTION
        {
            public SC_ACTION_TYPE Type;
            public uint Delay;
        }

        /// <summary>
        /// Field order must match the native SERVICE_FAILURE_ACTIONS layout; lpsaActions must point
        /// to an unmanaged array of cActions SC_ACTION entries, and dwResetPeriod is in seconds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SERVICE_FAILURE_OPTIONS
        {
            public uint dwResetPeriod;
            public string lpRebootMsg;
            public string lpCommand;
            public uint cActions;
            public IntPtr lpsaActions;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SERVICE_SID_INFO
        {
            public uint dwServiceSidType;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SERVICE_LAUNCH_PROTECTED_INFO
        {
            public SERVICE_LAUNCH_PROTECTED dwLaunchProtected;
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call returned IntPtr.Zero or
        /// false.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, SCM_ACCESS dwDesiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, SERVICE_ACCESS dwDesiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ChangeServiceConfig2(IntPtr hService, SERVICE_CONFIG dwInfoLevel, IntPtr lpInfo);

        /// <summary>
        /// Handles from both OpenSCManager and OpenService are released through this call.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseServiceHandle(IntPtr hSCObject);
    }
}
