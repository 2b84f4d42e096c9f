/*
 * Browser identities returned by the primary and default browser queries; only members marked
 * [EnumMember] on this data contract cross the wire.
 */
using System.Runtime.Serialization;

namespace Reason.rsEngine.rsEngineSvc.Services.Utilities
{
    [DataContract]
    public enum Browsers
    {
        [EnumMember]
        InternetExplorer,
        [EnumMember]
        MicrosoftEdge,
        [EnumMember]
        MozillaFirefox,
        [EnumMember]
        GoogleChrome,
        [EnumMember]
        GoogleChromium
    }
}
