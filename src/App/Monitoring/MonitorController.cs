/*
 * Supplies start and stop entry points for monitoring that do no work: both return true at once,
 * so a caller always sees success.
 */
namespace App.Monitoring
{
     internal class MonitorController
    {


//---------------------------------------------------------------------------------------
// Service_Start
//---------------------------------------------------------------------------------------

internal static bool Start()
{
	// Nothing is started here; the true result is fixed.
	return(true);
}//service.Start


//---------------------------------------------------------------------------------------
// Service_Stop
//---------------------------------------------------------------------------------------

internal static bool Stop()
{
	return(true);
}//service.Stop


    }//class


}
