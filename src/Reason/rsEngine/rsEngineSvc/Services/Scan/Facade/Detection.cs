/*
 * Defines a data-contract record describing one scan detection. Each public field is marked
 * DataMember, so it is serialized by name whenever the record is passed through a data-contract
 * serializer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Reason.rsEngine.rsEngineSvc.Services.Scan.Facade
{
    [DataContract]
    public class Detection
    {
        public Detection() { }

        [DataMember]
        public string Type;

        [DataMember]
        public string Id;
        
        [DataMember]
        public string DetectionName;

        [DataMember]
        public string DisplayName;

        [DataMember]
        public string Source;

        [DataMember]
        public string Risk;

        [DataMember]
        public string[] SupportedActions;

        [DataMember]
        public string Status;

        /// <summary>
        /// A value type, so an unset Date is still serialized, as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime Date;

        [DataMember]
        public string FilePath;

        [DataMember]
        public bool IsDocument;

        [DataMember]
        public string ExtensionId;

        [DataMember]
        public string CommandLine;

        [DataMember]
        public bool IsDocumentRule;
    }
}
