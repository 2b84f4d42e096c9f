using System;
using Microsoft.Win32;

namespace Reason.rsEngine.Utilities
{
    public static class ServiceUtils
    {
        /// <summary>True on Windows 8.1 or later, where a service may run as a protected antimalware service.</summary>
        public static bool IsSupportedAntimalwareService()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return false;

            // Environment.OSVersion stops at 6.2 for a program without a compatibility manifest; the registry does not.
            var vVersion = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion", null) as string;
            return vVersion != null && new Version(vVersion) >= new Version(6, 3);
        }
    }
}
