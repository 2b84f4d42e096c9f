/*
 * Groups on-access scanning control into internal static Start and Stop entry points, with a
 * private OnStarting step beside Start. The type holds no state, so callers need no instance to
 * start or stop it.
 */
using System.ServiceModel;
using System.Runtime.CompilerServices;
using Reason.rsEngine.rsEngineSvc.Services.Scan.OnDemand;
using Reason.rsEngine.rsEngineSvc.Services.Scan.Facade;
using Reason.rsLogger;

namespace Reason.rsEngine.rsEngineSvc.Services.Scan
{
    public class OnAccess
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OnAccess()
        {
        }

        #region Starting Controller

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Start()
        {
        }

        /// <summary>
        /// Private, so only code inside OnAccess can call this step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnStarting()
        {
        }

        #endregion Starting Controller

        #region Stopping Controller

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Stop()
        {
        }

        #endregion Stopping Controller
    }
}
