/*
 * Central store of configuration for the add-in: provider selection, IPO user data, REST and
 * engine connection details, dial plan and dialling rules, video, theme, conferencing, DTMF, call
 * history and discovery-file settings. Most values are get-only properties. Values the rest of the
 * code may change are settable properties or have paired Change, Set or Update methods. Many
 * switches are typed as strings rather than bools. Two events report changes to the voicemail
 * number and to the handled URI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CommonInterface;

namespace Framework
{
    public interface IConfigurationDataManager : IManageable
    {
        /// <summary>
        /// Settable directly; GetProviderTypes returns the available provider types as an IList.
        /// </summary>
        ProviderType ActiveProviderType { get; set; }
        
        IList<ProviderType> GetProviderTypes();

        /* IPO Client Updated Settings & Readings */
        void updateIPOUserRegistryData( string keyName, object value );
        /// <summary>
        /// The IPO user data members form a set: updateIPOUserRegistryData takes a key name and an
        /// untyped object value, this method checks for the data, and
        /// ReadIPOCurrentUserRegistryData reads it. The IPORest properties that follow are get-only
        /// strings, the port included.
        /// </summary>
        bool IPOUserRegistryDataExists();
        void ReadIPOCurrentUserRegistryData();
        string IPORestServerIP { get; }
        string IPORestServerPort { get; }
        string IPORestUserAccount { get; }
        string IPORestUserPassword { get; }

        // New Auto Config string values
        string IPODialPlanOutsideLineAccessCode { get; }
        /// <summary>
        /// Every dial-plan value, the extension and national number length lists included, is a
        /// get-only string; the parsed dialling rules are exposed separately as DiallingRules.
        /// </summary>
        string IPODialPlanCountryCode { get; }
        string IPODialPlanAreaCode { get; }
        string IPODialPlanPBXPrefix { get; }
        string IPODialPlanInternationalAccessCode { get; }
        string IPODialPlanLongDistanceAccessCode { get; }
        string IPODialPlanExtensionLengthList { get; }
        string IPODialPlanNationalPhoneNumbLengthList { get; }
        string IPOUserEnableDialingRules { get; }
        string IPODialPlanIncludeAreaCodeValue { get; }
        bool detectCUIAutomationCLSID();

        /// <summary>
        /// Tel-typed and settable; TelecommuterNameNumberString beside it is a get-only string, and
        /// AvailableTelecommuterNumbers and SaveTelecommuterNumberToFile also concern telecommuter
        /// numbers.
        /// </summary>
        Tel TelecommuterNumber { get; set; }

        string TelecommuterNameNumberString { get; }

        /// <summary>
        /// The REST provider address and ports come from methods, SparkProviderIPAddress from a
        /// get-only property and SaceProviderPort from a settable one; all ports here are strings,
        /// not integers.
        /// </summary>
        string GetRestProviderIPAddress();
        string GetRestProviderPort();
        string GetRestProviderHttpsPort();
        string SparkProviderIPAddress { get; }
        string SaceProviderPort { get; set; }
        string EnginePath { get; }
        string EngineVersion { get; }

        string GetPbxStationNumberMaxLength();

        int OneXSetCallFwdWaitingTimer { get; }
        int EngineEnableTimeout { get; set; }

        // pre-populated UE numbers
        ObservableCollection<StringTel> PrepopulatedNumbers { get; set; }

        /// <summary>
        /// ObservableCollection raises CollectionChanged when items are added or removed, so bound
        /// views can follow item edits; assigning a new collection through the setter is a separate
        /// change from editing its items.
        /// </summary>
        ObservableCollection<StringTel> AvailableTelecommuterNumbers { get; set; }

        string OneXLogGetSettings { get; }
        /// <summary>
        /// These enable switches return strings, as do OneXProviderEnabled, EnableRedirect,
        /// EnableDTMF, VideoAutoStart, UserEnableVideo and the H.264 and H.263 codec settings
        /// further down.
        /// </summary>
        string GetRestProviderHttpsEnable();
        string GetRestProviderEnable();
        string GetRestForceNoCache();
        string OneXProviderEnabled { get; }
        string NativeClientVersion { get; }
        string NativeClientSDKVersion { get; }


        string SwitchModeTimer { get; }

        string SupportEmailAddress { get; }
        string SystemType { get; }
        bool IsForMoc { get; }

        IList<string> PBXPrefixes { get; }

        void SetIPHash(string hash);

        string ProductName { get; set; }

        Tel LastNumberDialed { get; set; }
        string LastNumberDialedContextString { get; set; }
        string MessageBoxTitle { get; }

        string GetIPHash();

        bool PublishPresenceEnabled();

        DiallingRules DiallingRules { get; }
        CodecRules CodecRules { get; }

        string OneXEngineDirectory { get; }

        string OneXDataPath { get; }

        string OneXLogPath { get; }

        string ProjectPath { get; }

        string WaveFileDirectory { get; }

        /// <summary>
        /// Takes one status string, while GetOngoingCallsAtLastShutdown returns a string array.
        /// </summary>
        void SetCallsInACallAtShutdown(string status);

        string[] GetOngoingCallsAtLastShutdown();

        Tel VoicemailDN { get; set; }

        /// <summary>
        /// VoicemailDNChanged carries plain EventArgs, while HandledURIChanged carries a
        /// HandledURIChangedEventArgs payload.
        /// </summary>
        event EventHandler<EventArgs> VoicemailDNChanged;
        event EventHandler<HandledURIChangedEventArgs> HandledURIChanged;

        int PIPRatio { get; set; }

        int PIPLocation { get; set; }

        bool DisableScreenSaver { get; set; }

        int IncomingVideoWaitTimer { get; set; }

        int OutgoingVideoWaitTimer { get; set; }

        bool AdminEnableVideo { get; set; }
        bool IsUserVideoEnabled { get; set; }

        /// <summary>
        /// Debug mode, tel URI handling and callto URI handling each have a getter here and a
        /// matching Change method below that takes the new bool.
        /// </summary>
        bool isInDebugMode();
        bool IsTelURIProtocolHandlingEnabled { get; }
        bool IsCalltoURIProtocolHandlingEnabled { get; }

        void UpdateOneXConfiguredInfo();

        void UpdateVideoPersonaMenu(bool videoEnabledinPersona);

        bool VideoRegistryCurrentState();
        bool VideoRegistryPersonaExists();
        bool IsBrandingEnabled();

        void ChangeDebugMode(bool debugMode);

        void ChangeTelURIProtocolHandlingEnabled(bool telURIProtocolHandlingEnabled);

        void ChangeCalltoURIProtocolHandlingEnabled(bool calltoURIProtocolHandlingEnabled);

        string MyClientName { get; set; }

        string ProjectName { get; }

        string CurrentDeviceType { get; }

        string LastDeclinedSessionOnRestProvider { get; set; }

        string AddinVersionNumber { get; }
        string AddinBuildNumber { get; }

        string EnableRedirect { get; }

        string EnableDTMF { get; }

        bool EngineConfigured();

        bool URLHandlerSendHash { get; }

        bool EnableCFW { get; }
        string VideoAutoStart { get; }
        string UserSessionMaxBitRate { get; }
        string UserEnableVideo { get; }

        string SipProxyServerList { get; }
        string SipControllerList { get; }
        string SipDomain { get; }
        string EnableH264 { get; }
        string EnableH2631998 { get; }
        string EnableH263 { get; }

        string UserOverridePorts { get; }
        string UserOverridePortLow { get; }
        string UserOverridePortRange { get; }

        bool IMAutoHiding { get; }

        bool HasValidMailClient { get; }

        /// <summary>
        /// The three glass colour values come from methods as UInt32 rather than from properties.
        /// </summary>
        UInt32 GetGlassColor();
        UInt32 GetGlassColorBalance();
        UInt32 GetGlassColorGlowBalance();

        bool OneXConfigured { get; set; }

        EmailMessage EmailHandler { get; }

        string GetAddinSupportDirectory { get; }
        bool IsGaldeviaDefaultThemeEnabled { get; }
        bool ThemeInRegistry { get; set; }

        bool IsScreensaverSet { get; }

        bool IsScreensaverGPOEnabled { get; set; }
        int TelephonyMode { get; }
        bool EnableSmallPhoneIcon { get; }
        void RebuildPublishedNumbers();
        bool IsSIPEndPoint { get; }
        string IconAssembly { get; }
        bool IsTabbedConversationsEnabled { get; }
        string ClientWindowName { get; set; }
        string ClientProcessName { get; set; }
        string EngineSettingsRegistryPath { get; }
        string AddinLanguage { get; set; }
        bool WebCollaborationSupported { get; set; }
        bool IsCopyRequired { get; set; }
        int TaskLogIntervalInSeconds { get; }
        int ThreadPoolSize { get; }
        void SaveTelecommuterNumberToFile();
        /// <summary>
        /// Get-only here, while ICallControlBar declares its own settable UITheme.
        /// </summary>
        int UITheme { get; }

        bool IsSkypeUIEnabled { get; }
        int PopUpShowDelay { get; }
        int PopUpHideDelay { get; }

        bool BossModeIsAvailable { get; }
        bool BossModeIsEnabled { get; set; }

        bool VDIEnvironment { get; }

        bool ResetCM323SCActiveProviderForSipEndpoint();
        void ChangeActiveProviderTypeToDefault();

        bool IsIPOEnvironment
        {
            get;
        }

        /// <summary>
        /// Conferencing settings: a list of bridges, a default bridge, UInt32 limits on bridges and
        /// access numbers, a supported flag, and ReadConferenceData with no arguments.
        /// </summary>
        List<ConferenceBridge> ConferenceBridges
        {
            get;
        }

        ConferenceBridge DefaultConferenceBridge
        {
            get;
        }

        UInt32 MaxNumberOfBridges
        {
            get;
        }

        UInt32 MaxNumberOfAccessNumbers
        {
            get;
        }

        bool ConferencingSupported
        {
            get;
        }

        RemoteClient PreviousRemoteClient { get; set; }
        bool IsPreviousRemoteClientVDI { get; }

        void ReadConferenceData();

        // Dtmf Configuration
        int DTMFPauseDelay { get; }

        int DTMFStartDelay { get; }

        int DTMFInterKeyDelay { get; }

        bool IsVideoSupported { get; }
        string LyncNativeTracingFilePath { get; }
        string LyncNativeTracingFileCriteria { get; }
        string CCELogDirectory { get; }
        bool KillProcessOnSignOut { get; }
        int SuspendStartupDelay { get; }
        int ContactButtonTimer { get; }
        int TabEnabledTimer { get; }

        bool SkipValidateSameNumber { get; set; }
        bool CallHistoryEnabled { get; set; }

        bool IsWriteMissedCallsToInbox { get; }
        int CallHistoryMaxQTime { get; }

        VideoWindowForm DefaultVideoWindowForm { get; set; }

        bool IsFullScreenVideoSupported { get; }
        string CertificateExpiryNotificationTime { get; set; }

        string PassKey { get; set; }
        string DiscoveryFileRegPath { get; }
        string DiscoveryFileUrl { get; }

        /// <summary>
        /// Takes the URL and an applyForAllUsers flag and returns bool; DiscoveryFileRegPath and
        /// DiscoveryFileUrl above are get-only.
        /// </summary>
        bool SetDiscoveryFileUrl(string url, bool applyForAllUsers);

        bool DurationTimersEnabled {  get; }
        int DurationTimer { get; }

        bool AutoConfigEnabled { get; set; }
    }
}
