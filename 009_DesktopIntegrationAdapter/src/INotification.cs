/*
 * Declares the three contracts the adapter's event side works against. INotification is the
 * client: it supplies its session id and ClientConfig, and it receives one callback for each kind
 * of server event, grouped into calls, conferences, device features, voicemail and presence, and
 * session state. IAdapter exposes the login state, extension and monitor id, plus a way to stop
 * the heartbeat timer. ICSTAService is the event channel: it is started with a server URL and a
 * callback URL, is fed through GetCallEvents, and keeps what it receives in an observable
 * collection.
 */
using System.Collections.Generic;

namespace DesktopIntegration.Adapter
{
    /// <summary>
    /// The client of the adapter: its session and settings, and the callbacks CSTAEventHandler raises for the events of the CTI server.
    /// </summary>
    public interface INotification
    {
        /// <summary>The client session id; events for other sessions are dropped.</summary>
        string SessionId { get; }
        ClientConfig Config { get; }

        #region Calls
        /// <summary>
        /// Incoming and alerting calls carry the parties as plain device strings, together with the
        /// connection, the media, the user data, the services allowed on the call and the event
        /// cause.
        /// </summary>
        void IncomingCall(string callingDevice, ConnectionID connection, MediaClassComponents media, string userData, CallControlServices services, EventCause cause);
        void AlertingCall(string calledDevice, string callingDevice, ConnectionID connection, MediaClassComponents media, string userData, CallControlServices services, EventCause cause);
        /// <summary>
        /// Additional services arrive as an AdditionalServiceType array, whose entries equal to
        /// NONE carry no service; isHeld reports that the connected call is already on hold.
        /// </summary>
        void ConnectedCall(string alertingDevice, string answeringDevice, string callingDevice, ConnectionID connection, MediaClassComponents media, bool isHeld, AdditionalServiceType[] additionalServices, string userName, string userData, CallControlServices services, EventCause cause);
        void ConsultedCall(string originalCallId, string consultedCallId, string callingDevice, string alertingDevice, CallControlServices services);
        /// <summary>
        /// Takes ConnectedCall's parameters except the event cause.
        /// </summary>
        void CallUnParked(string alertingDevice, string answeringDevice, string callingDevice, ConnectionID connection, MediaClassComponents media, bool isHeld, AdditionalServiceType[] additionalServices, string userName, string userData, CallControlServices services);
        void ClearedCall(ConnectionID connection, CallControlServices services);
        void HeldCall(ConnectionID connection, MediaClassComponents media, CallControlServices services);
        void RetrievedCall(ConnectionID connection, MediaClassComponents media, CallControlServices services);
        void FailedCall(string calledDevice, ConnectionID connection, string reason, CallControlServices services);
        void OriginatedCall(string callingDevice, string calledDevice, ConnectionID connection, string userData, CallControlServices services);
        void CallInformationReceived(string device, string calledPartyName, string callingDevice, string callingPartyName, ConnectionID connection, CallControlServices services, AdditionalServiceType[] additionalServices);
        void CallMuted(string device, bool muted);
        /// <summary>
        /// The park slot is a number rather than a device string, and the call is named only by its
        /// id.
        /// </summary>
        void CallParked(string callId, int parkSlot);
        void CallRecordingStarted(string callId);
        void CallRecordingStopped(string callId);
        #endregion

        #region Conferences
        void ConferencedCall(Conferencce conference, CallControlServices services);
        void ConferenceParticipantHeld(Conferencce conference, bool held);
        void ConferenceParticipantMuted(Conferencce conference, bool muted);
        void ConferenceLocked(Conferencce conference);
        void ConferenceActiveSpeaker(Conferencce conference);
        #endregion

        #region Device and features
        /// <summary>
        /// The ring count arrives as a short and the ring duration as a string.
        /// </summary>
        void ForwardingEvent(string device, string forwardTo, bool forwardStatus, ForwardingType forwardingType, ForwardDefault forwardDefault, short ringCount, string ringDuration);
        void SnapshotDataReceived(List<SnapshotDeviceResponseInfo> snapshotData);
        void DeviceOnHook();
        void DeviceOffHook();
        void DoNotDisturbSelfPresence(bool doNotDisturbOn);
        void SystemOutOfService(EventCause cause);
        void SystemBackInService(EventCause cause);
        #endregion

        #region Voicemail, presence, directory
        void NewVoiceMessage(string senderDevice, string messageId);
        void VoiceMessageStateChanged(string messageId, voicemailStates newState);
        void VoiceMessageSnapshotReceived(List<AVMsnapshotData> snapshotData);
        void ReceivedCallLog(CallLogEvent callLog);
        void ContactXMPPPresenceChange(List<PresenceState> presenceStates);
        void ContactTelephonyPresenceChange(telephonyPresenceEvent presence);
        void DirectoryUpdated();
        void IMReceived(string message, string from);
        void PhotoChange(PhotoChangedEvent photoChanged);
        #endregion

        #region Session
        void UserLoggedOut(logoutEventReasonCode reason);
        void ServerLinkDown();
        void ServerLinkUp();
        void AdapterErrorOccured(AdapterError error);
        #endregion
    }

    /// <summary>The adapter's state that the event handlers and the event channel read.</summary>
    public interface IAdapter
    {
        /// <summary>
        /// IsUserLoggedIn, Extension and MonitorId are read-only through this interface.
        /// </summary>
        bool IsUserLoggedIn { get; }
        string Extension { get; }
        string MonitorId { get; }
        void StopHeartbeatTimer();
    }

    /// <summary>The channel that delivers the CTI server's events.</summary>
    public interface ICSTAService
    {
        /// <summary>
        /// Start and Stop report success as a bool, and IsStarted exposes the current state.
        /// </summary>
        bool Start(string serverUrl, string callbackUrl);
        bool Stop();
        void GetCallEvents(System.IO.Stream request);
        /// <summary>
        /// Events is settable and typed as object, so a reader must test the type of each event it
        /// takes from it.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<object> Events { get; set; }
        bool IsStarted { get; }
    }
}
