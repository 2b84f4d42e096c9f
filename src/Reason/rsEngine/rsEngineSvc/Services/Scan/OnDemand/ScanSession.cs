/*
 * ScanType and ScanTrigger are the two enums that Scan_OnDemand_ScanSession_Start takes to
 * describe the kind of scan and what started it.
 */
using System.Runtime.Serialization;

namespace Reason.rsEngine.rsEngineSvc.Services.Scan.OnDemand
{
    [DataContract]
    public enum ScanType
    {
        [EnumMember]
        Quick,
        [EnumMember]
        Full,
        [EnumMember]
        Custom
    }

    public enum ScanTrigger
    {
        [EnumMember]
        FirstRun,
        [EnumMember]
        Manual,
        [EnumMember]
        Periodic
    }
}
