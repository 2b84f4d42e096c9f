/*
 * Wraps one Manager type behind two protection classes with start, stop and status calls. Camera
 * starts the manager and polls every 10 ms until its status is ACTIVE, giving up with false after
 * a minute; Microphone only starts it and reports whether it runs right away. Both Stop methods
 * report success only once the manager no longer runs.
 */
using Reason.rsEngine.Protection.Microphone;
using System.ServiceProcess;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Configuration.Install;
using Reason.rsEngine.Core.Helper;
using Reason.rsEngine.JSON.RPC;
using Reason.rsEngine.Utilities;
using Reason.rsEngine.rsEngineSvc.RPC.JSONInterface;

namespace Reason.rsEngine.rsEngineSvc.Services.Protection
{
    public class Camera
    {

//---------------------------------------------------------------------------------------
// Service_Start
//---------------------------------------------------------------------------------------

internal static bool Start()
{

	// An already running manager counts as started, so Start is not issued twice.
	if(Manager.IsRunning())
		return(true);

	Manager.Start();

	var vStarted = System.Environment.TickCount;
	do
	{
		// Elapsed milliseconds come from TickCount subtraction; for example, a manager reaching
		// ACTIVE after 250 ms ends the loop after about 25 sleeps.
		if(System.Environment.TickCount - vStarted > 60000)
			return(false); //< gave up waiting a minute for the manager
		Thread.Sleep(10); //< to continue
	} while(Manager.Status() != (int)Manager.ServiceStatusNo.STATUS.ACTIVE);

	return(true);
}//service.Start


//---------------------------------------------------------------------------------------
// Service_Stop
//---------------------------------------------------------------------------------------

internal static bool Stop()
{

	Manager.Stop();

	return(Manager.IsRunning() == false);
}//service.Stop


//---------------------------------------------------------------------------------------
// Service_IsRunning
//---------------------------------------------------------------------------------------

internal static bool IsRunning()
{
	// Passes the manager's running state through unchanged.
	return(Manager.IsRunning());
}//service.IsRunning



    }//class
}//namespace
namespace Reason.rsEngine.rsEngineSvc.Services.Protection
{

    public class Microphone
    {

//---------------------------------------------------------------------------------------
// Service_Start
//---------------------------------------------------------------------------------------

internal static bool Start()
{

	if(Manager.IsRunning())
		return(true);

	Manager.Start();

	// Unlike Camera there is no polling, so the result reflects the state immediately after Start
	// returns.
	return(Manager.IsRunning());
}//service.Start


//---------------------------------------------------------------------------------------
// Service_Stop
//---------------------------------------------------------------------------------------

internal static bool Stop()
{

	Manager.Stop();

	return(Manager.IsRunning() == false);
}//service.Stop


	

    }//class



}//namespace
