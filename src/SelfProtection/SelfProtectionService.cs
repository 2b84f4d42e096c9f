/*
 * Exposes static start, stop, running-check and unload-state calls that forward to Manager. Start
 * skips the call when the manager already runs; Start and Stop return nothing, so callers learn
 * the outcome only through IsRunning.
 */
using Reason.rsEngine.Protection.Self;
using Reason.rsEngine.Utilities;

namespace SelfProtection
{
    class SelfProtectionService
    {

        internal static Manager SelfManager;

//---------------------------------------------------------------------------------------
// Service_Start
//---------------------------------------------------------------------------------------

internal static void Start()
{

	if(Manager.IsRunning())
		return;
     
	Manager.Start();

}//service.Start


//---------------------------------------------------------------------------------------
// Service_Stop
//---------------------------------------------------------------------------------------

internal static void Stop()
{

	// Stop is issued even when the manager is not running; no check precedes it.
	Manager.Stop();

}//service.Stop


//---------------------------------------------------------------------------------------
// Service_IsRunning
//---------------------------------------------------------------------------------------

internal static bool IsRunning()
{
	return(Manager.IsRunning());
}//service.IsRunning


//---------------------------------------------------------------------------------------
// Service_SetUnloadState
//---------------------------------------------------------------------------------------

internal static void SetUnloadState(bool allow)
{
    // The allow flag is passed to the manager unchanged.
    Manager.SetUnloadState(allow);
    
}//service.SetUnloadState






    }
}
