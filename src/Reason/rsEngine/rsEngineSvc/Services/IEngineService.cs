/*
 * Declares the duplex, session-based WCF contract that clients use to drive the engine service.
 * Operations are named Area_Subarea_Action and cover shell integration, core identity, settings,
 * licensing, protection modules, on-access and on-demand scanning, utilities and Wsc control. A
 * client must open a session-capable binding and supply an IEngineServiceCallback implementation,
 * which the service uses to push events back on the same session. Every operation except
 * RPC_PostMessage is request-reply, so callers wait for a reply even from void methods.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Reason.rsEngine.rsEngineSvc.Services.License;
using Reason.rsEngine.rsEngineSvc.Services.Scan.OnDemand;
using Reason.rsEngine.rsEngineSvc.Services.Utilities;

namespace Reason.rsEngine.rsEngineSvc.Services
{
    /// <summary>
    /// SessionMode.Required makes the host refuse bindings without sessions, such as basic HTTP,
    /// and CallbackContract ties one callback channel to each session. Each default action is built
    /// from Namespace, the interface name and the operation name, e.g. Core_UUID maps to
    /// urn:Reason/rsEngineSvc/IEngineService/Core_UUID, so renaming any of these breaks clients
    /// built against the old contract.
    /// </summary>
    [ServiceContract(
        SessionMode = SessionMode.Required, 
        CallbackContract = typeof(IEngineServiceCallback),
        Namespace = "urn:Reason/rsEngineSvc"
      )]
    public interface IEngineService
    {
        /// <summary>
        /// Each ContextMenus call answers with a single bool, so a caller can call Exists after Add
        /// or Remove to confirm the resulting state.
        /// </summary>
        [OperationContract]
        bool Client_ContextMenus_Exists();

        [OperationContract]
        bool Client_ContextMenus_Add();

        [OperationContract]
        bool Client_ContextMenus_Remove();

        [OperationContract]
        bool Client_Icons_Drop();

        [OperationContract]
        bool Client_Icons_FirstDrop();

        /// <summary>
        /// Although void, this call is request-reply: it returns only after the service handler
        /// finishes, and a fault raised there surfaces at the caller.
        /// </summary>
        [OperationContract]
        void Client_LastActivity_Update();

        [OperationContract]
        void Client_Launcher_RequestFocus();

        [OperationContract]
        void Client_Launcher_RequestRenew();

        [OperationContract]
        void Core_SetLastUserSID(string sid);

        [OperationContract]
        string Core_GetLastUserSID();

        /// <summary>
        /// List&lt;string&gt; is serialized as an array, so clients generated from metadata may see
        /// string[] instead.
        /// </summary>
        [OperationContract]
        List<string> Core_GetMachineIds();

        [OperationContract]
        string Core_GetMachineId();

        [OperationContract]
        string Core_UUID();

        [OperationContract]
        string Core_InstallTime();

        [OperationContract]
        bool Core_Dev();

        [OperationContract]
        bool Core_DebugMenu();

        [OperationContract]
        void Core_SetLanguageCode(string languageCode);

        [OperationContract]
        string Core_GetLanguageCode();

        [OperationContract]
        string Core_GetEngineVersion();

        [OperationContract]
        string Core_GetProductVersion();

        [OperationContract]
        bool Core_IsLogs();

        /// <summary>
        /// Configuration crosses the wire as one JSON string, so adding config fields does not
        /// change the contract, but clients must parse the string themselves.
        /// </summary>
        [OperationContract]
        string Data_Config_GetJSON();

        [OperationContract]
        void Data_Settings_ActivatePresentationMode(int time);

        [OperationContract]
        bool Data_Settings_IsPresentationModeActive();

        /// <summary>
        /// Settings are addressed by string name and written here as strings, but they are read
        /// back through separate typed getters for string, Int32, Int64 and DateTime.
        /// </summary>
        [OperationContract]
        void Data_Settings_SetSetting(string name, string value);

        [OperationContract]
        void Data_Settings_SetTrustProtectionLevel(string level);

        [OperationContract]
        string Data_Settings_GetTrustProtectionLevel();

        [OperationContract]
        string Data_Settings_GetSettingString(string name);

        [OperationContract]
        bool Data_Settings_IsBroadDetectionEnabled();

        [OperationContract]
        void Data_Settings_SetBroadDetectionEnabled(bool enabled);

        [OperationContract]
        int Data_Settings_GetSettingInt32(string name);

        [OperationContract]
        long Data_Settings_GetSettingInt64(string name);

        [OperationContract]
        DateTime Data_Settings_GetSettingDateTime(string name);

        [OperationContract]
        bool Data_Settings_RetailDemoMode();

        [OperationContract]
        void Helper_HelperReady();

        [OperationContract]
        void Helper_ChromeKillStatus(bool wasKilled);

        [OperationContract]
        bool Register(int pid);

        /// <summary>
        /// errorCode travels in the same reply message as the LicenseState return value, so the
        /// caller gets both only after the call completes.
        /// </summary>
        [OperationContract]
        LicenseState License_Activate(string licenseKey, out string errorCode);

        [OperationContract]
        LicenseState License_GetState(out string errorCode);

        [OperationContract]
        void License_Clear();

        /// <summary>
        /// SessionActive and SessionInactive take identical arguments, so the same process id and
        /// path can be matched across both calls.
        /// </summary>
        [OperationContract]
        void Protection_Microphone_SessionActive(uint processId, string processPath);

        [OperationContract]
        void Protection_Microphone_SessionInactive(uint processId, string processPath);

        /// <summary>
        /// The Programs and Ransomware modules each keep runtime state (Start, Stop, IsRunning)
        /// apart from the stored setting (IsEnabled, SetEnabled).
        /// </summary>
        [OperationContract]
        bool Protection_Programs_Monitor_Start();

        [OperationContract]
        bool Protection_Programs_Monitor_Stop();

        [OperationContract]
        bool Protection_Programs_Monitor_IsRunning();

        [OperationContract]
        bool Protection_Programs_IsLicensed();

        [OperationContract]
        bool Protection_Programs_IsEnabled();

        [OperationContract]
        void Protection_Programs_SetEnabled(bool enabled);

        /// <summary>
        /// The registry location is passed as three separate strings, and executablePath comes back
        /// in the same reply as the bool.
        /// </summary>
        [OperationContract]
        bool Protection_Programs_Uninstall(string regHive, string regRootKey, string regKey,
            out string executablePath);

        [OperationContract]
        bool Protection_Ransomware_IsLicensed();

        [OperationContract]
        bool Protection_Ransomware_IsEnabled();

        [OperationContract]
        void Protection_Ransomware_SetEnabled(bool enabled);

        [OperationContract]
        bool Protection_Ransomware_Start();

        [OperationContract]
        bool Protection_Ransomware_Stop();

        [OperationContract]
        bool Protection_Ransomware_IsRunning();

        [OperationContract]
        bool Protection_Ransomware_IsLoadingBaitFiles();

        /// <summary>
        /// The count and the total size are separate requests, so the two readings may come from
        /// different moments.
        /// </summary>
        [OperationContract]
        int Protection_Ransomware_GetNumOfBaitFiles();

        [OperationContract]
        double Protection_Ransomware_GetTotalSizeOfBaitFiles();

        [OperationContract]
        void Protection_Self_Start();

        [OperationContract]
        void Protection_Self_Stop();

        [OperationContract]
        bool Protection_Self_IsRunning();

        [OperationContract]
        void Protection_Self_SetUnloadState(bool allow);

        /// <summary>
        /// This is the only one-way operation: the client does not wait, gets no reply and sees no
        /// fault from the handler, which is why it must return void. Its counterpart in the
        /// callback contract is RPC_OnMessage, which also carries a JSON string.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RPC_PostMessage(string json);

        [OperationContract]
        bool Scan_OnAccess_IsControlExposed();

        [OperationContract]
        bool Scan_OnAccess_Start();

        /// <summary>
        /// Stop takes a permanently flag and Pause takes a minute count. IsRunning and IsPaused
        /// report these two states separately.
        /// </summary>
        [OperationContract]
        bool Scan_OnAccess_Stop(bool permanently);

        [OperationContract]
        bool Scan_OnAccess_Pause(int pauseMinutes);

        [OperationContract]
        bool Scan_OnAccess_IsRunning();

        [OperationContract]
        bool Scan_OnAccess_IsPaused();

        /// <summary>
        /// Each protection type pairs a void Enable setter with an IsEnabled getter, so a caller
        /// reads the value back with the getter to confirm a change.
        /// </summary>
        [OperationContract]
        void Scan_OnAccess_EnableProcessProtection(bool enable);

        [OperationContract]
        bool Scan_OnAccess_IsEnabledProcessProtection();

        [OperationContract]
        void Scan_OnAccess_EnableFileProtection(bool enable);

        [OperationContract]
        bool Scan_OnAccess_IsEnabledFileProtection();

        [OperationContract]
        void Scan_OnAccess_EnableNetworkProtection(bool enable);

        [OperationContract]
        bool Scan_OnAccess_IsEnabledNetworkProtection();

        [OperationContract]
        void Scan_OnAccess_EnableExtensionProtection(bool enable);

        [OperationContract]
        bool Scan_OnAccess_IsEnabledExtensionProtection();

        [OperationContract]
        void Scan_OnAccess_EnableBrowserAssetProtection(bool enable);

        [OperationContract]
        bool Scan_OnAccess_IsEnabledBrowserAssetProtection();

        [OperationContract]
        void Scan_OnAccess_EnableOfficeProtection(bool enable);

        [OperationContract]
        bool Scan_OnAccess_IsEnabledOfficeProtection();

        [OperationContract]
        void Scan_OnAccess_EnableBrowserCacheProtection(bool enable);

        [OperationContract]
        bool Scan_OnAccess_IsEnabledBrowserCacheProtection();

        [OperationContract]
        void Scan_OnAccess_EnableAutoQuarantine(bool enable);

        [OperationContract]
        bool Scan_OnAccess_IsEnabledAutoQuarantine();

        /// <summary>
        /// The result is an int count, so the contract allows more than one on-demand scan session
        /// to be active at once.
        /// </summary>
        [OperationContract]
        int Scan_OnDemand_ScanSessions_CountActiveScans();

        /// <summary>
        /// The returned string is what the per-session operations below and the ScanSession
        /// callbacks use as id. The null default for directoryList applies only to callers compiled
        /// against this interface, and the argument is still sent as null.
        /// </summary>
        [OperationContract]
        string Scan_OnDemand_ScanSession_Start(ScanType scanType, ScanTrigger scanTrigger, List<string> directoryList = null);

        [OperationContract]
        bool Scan_OnDemand_ScanSession_IsScanning(string id);

        [OperationContract]
        bool Scan_OnDemand_ScanSession_Cancel(string id);

        [OperationContract]
        bool Scan_OnDemand_ScanSession_Pause(string id);

        [OperationContract]
        bool Scan_OnDemand_ScanSession_IsPaused(string id);

        [OperationContract]
        bool Scan_OnDemand_ScanSession_Resume(string id);

        [OperationContract]
        long Scan_OnDemand_LastQuickScan();

        [OperationContract]
        long Scan_OnDemand_LastFullScan();

        /// <summary>
        /// Each schedule setting has its own get and set request, so changing several settings is
        /// not atomic.
        /// </summary>
        [OperationContract]
        bool Scan_OnDemand_ScheduleScan_IsEnabled();

        [OperationContract]
        void Scan_OnDemand_ScheduleScan_Enable(bool enable);

        [OperationContract]
        bool Scan_OnDemand_ScheduleScan_IsScanModeQuick();

        [OperationContract]
        void Scan_OnDemand_ScheduleScan_ScanModeQuick(bool quick);

        [OperationContract]
        bool Scan_OnDemand_ScheduleScan_IsScanTriggerDaily();

        [OperationContract]
        void Scan_OnDemand_ScheduleScan_ScanTriggerDaily(bool daily);

        [OperationContract]
        int Scan_OnDemand_ScheduleScan_GetScanTriggerDayOfWeek();

        [OperationContract]
        void Scan_OnDemand_ScheduleScan_ScanTriggerDayOfWeek(int day);

        [OperationContract]
        int Scan_OnDemand_ScheduleScan_GetScanTriggerHourOfDay();

        [OperationContract]
        void Scan_OnDemand_ScheduleScan_ScanTriggerHourOfDay(int hour);

        [OperationContract]
        bool Scan_OnDemand_ScheduleScan_IsScanTriggerRecommended();

        [OperationContract]
        void Scan_OnDemand_ScheduleScan_ScanTriggerRecommended(bool recommended);

        [OperationContract]
        Dictionary<string, bool> Utilities_File_GetSubFolders(string folderPath);

        [OperationContract]
        string Utilities_OSUtils_OSVersionString();

        /// <summary>
        /// The primary browser and the default browser are separate queries, and each answers with
        /// a Browsers value.
        /// </summary>
        [OperationContract]
        Browsers Utilities_Browsers_GetPrimaryBrowser();

        [OperationContract]
        Browsers Utilities_Browsers_GetDefaultBrowser();

        /// <summary>
        /// The Wsc operations take no arguments and return void, so any failure reaches the caller
        /// only as a fault.
        /// </summary>
        [OperationContract]
        void Wsc_Enable();

        [OperationContract]
        void Wsc_Disable();

        [OperationContract]
        void Wsc_UpdateSignatures();

        [OperationContract]
        void Wsc_Uninstall();
    }
}
