/*
 * Declares the events the engine service pushes to each connected client over the duplex session
 * opened through IEngineService. Every operation is one-way, so the service never waits for the
 * client to handle an event and never learns of a client-side fault. On-demand scan events carry a
 * session id string, which lets a client match them to the scans it started.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Reason.rsEngine.rsEngineSvc.Services.Scan.Facade;

namespace Reason.rsEngine.rsEngineSvc.Services
{
    /// <summary>
    /// No Namespace is set here, so callback messages use WCF's default namespace rather than
    /// urn:Reason/rsEngineSvc. Changing the namespace would change their action names.
    /// </summary>
    [ServiceContract]
    public interface IEngineServiceCallback
    {
        /// <summary>
        /// Config and settings events carry no payload, so a client learns new values by re-reading
        /// them through the service getters.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Data_Config_OnConfigUpdated();

        [OperationContract(IsOneWay = true)]
        void Data_Settings_OnSettingsUpdate();

        [OperationContract(IsOneWay = true)]
        void Helper_OnKillHelper();

        [OperationContract(IsOneWay = true)]
        void Helper_OnKillChrome();

        /// <summary>
        /// The window is identified by process, title and class name strings, and attempts is
        /// passed through as an int with no range set by the contract.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Helper_OnSetTopMostWindow(string processName, string titleName, string className, int attempts);

        [OperationContract(IsOneWay = true)]
        void License_OnRecheck();

        [OperationContract(IsOneWay = true)]
        void Protection_Microphone_OnStartMicProtection();

        [OperationContract(IsOneWay = true)]
        void Protection_Microphone_OnStopSignal();

        [OperationContract(IsOneWay = true)]
        void Protection_Programs_OnNewProgramInstalled();

        /// <summary>
        /// Bait file creation is reported through three separate no-argument events: start, end and
        /// failure.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Protection_Ransomware_OnBaitFileCreationStarted();

        [OperationContract(IsOneWay = true)]
        void Protection_Ransomware_OnBaitFileCreationEnded();

        [OperationContract(IsOneWay = true)]
        void Protection_Ransomware_OnBaitFileCreationFailed();

        [OperationContract(IsOneWay = true)]
        void RPC_OnMessage(string json);

        /// <summary>
        /// The on-access state changes arrive as four no-argument events.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Scan_OnAccess_OnAccess_OnStarted();

        [OperationContract(IsOneWay = true)]
        void Scan_OnAccess_OnAccess_OnStopped();

        [OperationContract(IsOneWay = true)]
        void Scan_OnAccess_OnAccess_OnPaused();

        [OperationContract(IsOneWay = true)]
        void Scan_OnAccess_OnAccess_OnResumed();

        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnStage(string id, string scanStage);

        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnDetection(string id, Detection detection);

        /// <summary>
        /// Each progress message carries a percent, a details string and a scanned count together.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnProgress(string id, int percent, string details, int scanned);

        /// <summary>
        /// Canceled and Completed deliver the full Detection list, while OnDetection delivers
        /// detections one at a time.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnScanCanceled(string id, List<Detection> detections);

        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnScanPaused(string id);

        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnScanResumed(string id);

        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnScanError(string id, string details, bool critical);

        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnScanCompleted(string id, List<Detection> detections, int duration);

        /// <summary>
        /// scanType arrives here as a string, although Start takes the ScanType enum.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Scan_OnDemand_ScanSession_OnScanStarted(string id, string scanType, bool scheduled);
    }
}
