/*
 * Declares the operations a telephony provider offers: placing and controlling calls and
 * conferences, forwarding, audio and video devices, settings, login and logoff. Events flow the
 * other way, through manager objects attached with the Set...EventHandler methods. Forwarding and
 * the EC500 and SAC features each come in two forms. One form passes a string href that is
 * obtained per line and then reused for set, cancel and status calls. The other form is a
 * Spark-prefixed call that takes no href. Most call, conference and video commands return void and
 * name their target by a session, conference or connection id string.
 */
namespace Framework
{
    public interface IProvider : IManageable
    {
        bool IsRestartRequired { get; set; }
        ProviderType GetProviderType();
        bool ProviderInService { get; }
        /// <summary>
        /// Gives the ProviderEnableError reason behind the enable state; its zero value is None.
        /// </summary>
        ProviderEnableError GetProviderEnableError();
        bool IsEC500FeatureEnabled { get; set; }
        bool IsSACFeatureEnabled { get; set; }
        bool IsGetSettingsRequestVideoInProgress { get; }
        bool IsSparkExtendCallButtonEnabled { get; set; }
        bool IsRemoteClientVDI { get; }
        bool IsEnableErrorDisplayed { get; }
        /// <summary>
        /// Takes the device's out-of-service flag, the target ProviderType and a telecommuter Tel,
        /// and returns a bool.
        /// </summary>
        bool SwitchLoginModeOnSpark(bool isDeviceOutofService, ProviderType providerType, Tel telecommuterNumber);
        void ClearCallInfo();
        string DeviceType { get; }
        /// <summary>
        /// Callers that omit bVideo pass false.
        /// </summary>
        void MakeCall(Tel calling, Tel called, bool bVideo = false);
        void EndCall(string sessionid);
        void SetConferenceHeldStates(string confId, string state);
        void TransferCall(string fromSessionid, string toSessionid);
        void handleRecoverFromSuspendMode();
        void ExtendCall();
        void CancelExtendCall();
        void CreateConference();
        void GetCallSessionInformationList(string sessionid);
        void EndConference(string conferenceId, string sessionid);
        void JoinToConference(string sessionid, string conferenceId);
        void RemoveFromConference(string sessionid, string conferenceId);
        void HoldConference(string conferenceId);
        void UnholdConference(string conferenceId);
        void AnswerCall(string sessionid);
        void HoldCall(string sessionid);        
        void RetrieveCall(string sessionid);
        void RedirectCall(string redirectUri, Tel redirectedTel);
        void JoinCall(string sessionid);
        void SendDialpadRequest(string sessionsid, string dialpadKeys);
        /// <summary>
        /// Each of these methods attaches one manager, and SetSettingsEventHandler alone takes the
        /// concrete SettingsManager class rather than an interface.
        /// </summary>
        void SetCallEventHandler(ICallEventHandler handler);
        void SetCallForwardingEventHandler(ICallForwardingManager handler);
        void SetMessageWaitingEventHandler(IMessageWaitingManager handler);
        void SetEC500EventHandler(IEC500Manager handler);
        void SetSACEventHandler(ISACManager handler);
        void SetAudioEventHandler(IAudioManager handler);
        void SetVideoEventHandler(IVideoManager handler);
        void SetSettingsEventHandler(SettingsManager handler);

        /// <summary>
        /// GetForwardsHref turns a line into an href, and that href is then passed to
        /// GetCallForwardingStatus and CancelCallForwarding; SetSparkCallForwarding needs only the
        /// target Tel.
        /// </summary>
        string SetCallForwarding(string forwardHref, Tel forwardedUri);
        void SetSparkCallForwarding(Tel forwardedUri);
        void CancelCallForwarding(string forwardHref);
        string GetForwardsHref(string line);
        StringStringDictionary GetCallForwardingStatus(string forwardsHref);
        string GetCallForwarding();
        string GetSparkCallForwardingStatus();

        /// <summary>
        /// EC500 and SAC follow the forwarding pattern: Get...sHref takes a line, the href feeds
        /// Set, Cancel and Get...Status, while SetSpark... and Spark...State take no href.
        /// </summary>
        string SetEC500(string ec500Href);
        string SetSAC(string sacHref);
        void SetSparkEC500();
        void SetSparkSAC();
        void StopCallForwardingWaitTimer(bool wait);
        void CancelEC500(string EC500Href);
        void CancelSAC(string SACHref);
        string GetEC500sHref(string line);
        string GetSACsHref(string line);
        StringStringDictionary GetEC500Status(string EC500sHref);       
        StringStringDictionary GetSACStatus(string SACsHref);
        string SparkEC500State();
        string SparkSACState();
        System.Collections.Generic.IList<string> GetSupportedFunctions();
        bool GetAudioDevices();
        /// <summary>
        /// Devices arrive keyed by AudioInterface.Type, so there is at most one device per type,
        /// with two ringer flags passed alongside.
        /// </summary>
        void SetAudioDevices(System.Collections.Generic.Dictionary<AudioInterface.Type, AudioDeviceInfo> audioDevices, bool ringerEnabled,bool ringerSecondarySpecified);
        /// <summary>
        /// Devices are addressed by type, name and GUID strings, and volume is an int;
        /// MuteUnmuteSpeaker uses the same four arguments.
        /// </summary>
        void SetAudioDeviceVolume(string deviceType, string deviceName, int volume, string deviceGUID);
        void GetAudioDeviceVolume(string deviceType, string deviceName, string deviceGUID);
        void MuteMicrophone();
        void UnmuteMicrophone();
        void MuteRemoteClient();
        void UnMuteRemoteClient();
        void MuteUnmuteSpeaker(string deviceType, string deviceName, int volume, string deviceGUID);
        /// <summary>
        /// Takes no argument and returns a map from a string key to a list of strings.
        /// </summary>
        System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<string>> ExtractSupportedFunctionsFromResponse();
        bool SetAccountSettings(StringStringDictionary dictionary);
        bool SetLoginSettings(StringIntDictionary dictionary);
        /// <summary>
        /// Telecommuter login takes the login mode dictionary plus a separate string dictionary
        /// holding the number.
        /// </summary>
        bool SetLoginSettingsForTeleCommuterMode(StringIntDictionary loginModeDictionary, StringStringDictionary teleCommuterNumberDictionary);
        bool SetAdvancedSettings(AdvancedSetting AdvancedSettings);
        DiallingRules GetDiallingRules();
        CodecRules GetCodecRules();
        SecurityRules GetSecurityRules();
        bool SetDialPlanSettings(DialPlanSettings dialPlanSettings);        
        bool SetTeleCommuterPhoneNumber(TeleCommuterSetting teleCommuterSetting);
        void IgnoreCall(string sessionid, int denialCode);
        void SendVideoWindowControlRequest(string localPanel, string RemotePanel);
        void StartVideo(string connectionId);
        void StopVideo(string connectionId);
        void ResumeVideo(string connectionId);
        void PauseVideo(string connectionId);
        bool GetVideoCameraInfo();
        /// <summary>
        /// GetSelectSettingsRequest names the settings it wants, while GetSettingsRequest takes no
        /// arguments.
        /// </summary>
        void GetSelectSettingsRequest(string[] settings);
        void GetSettingsRequest();
        /// <summary>
        /// The video settings get and set calls return bool, and their progress shows in
        /// IsGetSettingsRequestVideoInProgress.
        /// </summary>
        bool GetSettingsRequestVideo(System.Collections.Generic.IList<string> settings);
        bool SetSettingsRequestVideo(StringStringDictionary dictionary);
        bool SetCertificateSetting(string thumbprint);
        /// <summary>
        /// Read by IsDifferentExtension and written by SetIsDifferentExtension.
        /// </summary>
        bool IsDifferentExtension();
        void SetIsDifferentExtension(bool isDiffExt);
        bool IsProviderDisabled { get;}
        void UpdateProviderLogLevel();
        void CancelLogin();
        void LoggOff();
        void ProviderForcedOut();

    }
}
