/*
 * Fixed display name and description text for the rsEngine service.
 */
namespace Reason.rsEngine.Utilities
{
    public static class rsResources
    {
        public const string NAME = "rsEngine Service";

        public const string Service = "Runs the rsEngine service engine (rsEngineSvc).";
    }
}
