namespace Reason.rsEngine.rsEngineSvc.ServiceLibrary
{
    public static class ProtectMeHelper
    {
        /// <summary>The AppDomain data key under which the server's timeout is kept.</summary>
        public const string ServerTimeout = "ServerTimeout";
    }
}
