/*
 * Starts and stops the programs protection manager. Start succeeds at once if the manager already
 * runs, fails when no user session is active, and otherwise starts it and waits for ACTIVE status.
 * Stop reports whether the manager has actually stopped.
 */
using Reason.rsEngine.Protection.Programs;
using System.ServiceProcess;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Configuration.Install;
using Reason.rsEngine.Core.Helper;
using Reason.rsEngine.JSON.RPC;
using Reason.rsEngine.Utilities;
using Reason.rsEngine.rsEngineSvc.RPC.JSONInterface;

namespace App.Stubs
{
     internal class StubController
    {


//---------------------------------------------------------------------------------------
// Service_Start
//---------------------------------------------------------------------------------------

internal static bool Start()
{

	// An already running manager counts as started, so the session check and Start are skipped.
	if(Reason.rsEngine.Protection.Programs.Manager.IsRunning())
		return(true);

    
	// start only for active account or service
	if(!Utilities.IsUserSessionActive())
	{
		return(false);
	}
     

	Manager.Start();

	var vStarted = System.Environment.TickCount;
	// The timeout is tested before each sleep and the status after it, so even an immediate ACTIVE
	// costs one 10 ms sleep.
	do
	{
		// TickCount is in milliseconds, so 60000 is a minute; in the default unchecked context the
		// difference stays correct even when TickCount wraps around.
		if(System.Environment.TickCount - vStarted > 60000)
			return(false); //< gave up waiting a minute for the manager
		Thread.Sleep(10); //< to continue
	} while(Reason.rsEngine.Protection.Programs.Manager.Status() != (int)Reason.rsEngine.Protection.Programs.Manager.ServiceStatusNo.STATUS.ACTIVE);


	return(true);
}//service.Start


//---------------------------------------------------------------------------------------
// Service_Stop
//---------------------------------------------------------------------------------------

internal static bool Stop()
{

	Reason.rsEngine.Protection.Programs.Manager.Stop();

	// True only if the manager reports it is no longer running right after Stop returns.
	return(Reason.rsEngine.Protection.Programs.Manager.IsRunning() == false);
}//service.Stop






    }//class


}
