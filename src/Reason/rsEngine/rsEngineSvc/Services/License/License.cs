/*
 * Defines the WCF data contracts for reporting license state: a license's flags, key and
 * expiration, plus a list of features that each carry their own id, name and expiration.
 */
using System.Collections.Generic;
using System.ServiceProcess;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Runtime.Serialization;

namespace Reason.rsEngine.rsEngineSvc.Services.License
{
	[DataContract]
	public class LicenseState
	{
        [DataMember] public bool IsLicensed;
        [DataMember] public bool IsExpired;
        [DataMember] public bool PayToRemove;
        [DataMember] public bool WasActivated;
        [DataMember] public string LicenseKey;
        [DataMember] public long Expiration;

        /// <summary>
        /// Defaults to null, as no constructor creates it.
        /// </summary>
        [DataMember] public List<Feature> Features;
	}

	[DataContract]
	public class Feature
	{
        [DataMember] public int Id;
        [DataMember] public string Name;
        [DataMember] public long Expiration;
    }

}
