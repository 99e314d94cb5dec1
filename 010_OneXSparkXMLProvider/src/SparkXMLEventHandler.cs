/*
 * Keeps the call state for each session in two paired dictionaries: string fields such as "State",
 * "sessionid", the party names and "RemoteCall" in one, and the "calling"/"called" Tel values in
 * the other. Both are keyed by connection id, or by "requestId" plus a number for outgoing calls
 * not yet bound to a session. Incoming session updates are checked against these maps and either
 * deferred through the DelayedEventManager or turned into CallEventArgs for the call event
 * handler. Engine audio responses are rebuilt into playback, microphone and ringer lists, and
 * popups are queued on the WPF dispatcher. A System.Timers timer ends the wait for a
 * call-forwarding answer. Entries must be added to and removed from both maps together, because
 * lookups check one map and then read the other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Framework;
using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;
using System.Text;
using System.Timers;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Threading;
using System.Windows;

namespace OneXSparkXMLProvider
{
    // handle incoming SPARK event messages 
    public partial class SparkXMLEventHandler
    {
        /// <summary>
        /// Handler shape for LogoffStatusUpdate; LoginStatusUpdate below uses the twin delegate
        /// with the same signature.
        /// </summary>
        public delegate void OnexEndpointUnRegisteredHandler(object sender, EventArgs args);
        public delegate void OnexEndpointRegisteredHandler(object sender, EventArgs args);
        /// <summary>
        /// HandleSACEvent calls this after checking only callEventHandler, so it has to be assigned
        /// before that method runs.
        /// </summary>
        public ISACManager SACManager { get; set; }
        /// <summary>
        /// Set by CreateRecordingDeviceListFromAudioResponse and read by
        /// BuildGetAudioDevicesResponse to work out the total audio device count.
        /// </summary>
        internal int NumAvailableRecDevices { get; set; }
        internal int NumAvailablePlaybackDevices { get; set; }
        public event OnexEndpointUnRegisteredHandler LogoffStatusUpdate;
        public event OnexEndpointRegisteredHandler LoginStatusUpdate;
        public bool IsSparkEngineReady { get; set; }
        /// <summary>
        /// The constructor starts this at -1 and LastLoginFailureReasonCode at 0, and both stay
        /// that way until something assigns them.
        /// </summary>
        public int LastLoginStatusCode { get; set; }
        public int LastLoginFailureReasonCode { get; set; }
        public bool IsExtensionInUse { get; set; }
        public bool IsAtMaximumRegistration { get; set; }
        public INetworkEventHandler NetworkEventHandler { get; set; }
        /// <summary>
        /// Prefix on the log lines written in this part of the class, so its messages can be told
        /// apart in a shared log.
        /// </summary>
        private const string LOGTAG = "SparkXMLEventHandler: ";
        private bool rcvSetSettingsRsp = false;
        private bool rcvGetSettingsRsp = false;
        private bool advancedSettingsReaded = false;
        private bool setloginModeRsp = false;

        /// <summary>
        /// Paired with sentSetSettingsReqIdVideo and sentGetSettingsReqIdVideo, which start at -1
        /// until a request id is stored.
        /// </summary>
        private bool sentSetSettingsReqVideo = false;
        private bool sentGetSettingsReqVideo = false;

        /// <summary>
        /// Three-valued marker for how a playback device count moved: no change, up, or down.
        /// </summary>
        private enum PlayBackDevicesNumType
        {
            NONE = 0,
            INCREMENT = 1,
            DECREMENT = 2,
        }

        private enum RecordDevicesNumType
        {
            NONE = 0,
            INCREMENT = 1,
            DECREMENT = 2,
        }

        #region Private fields
        /// <summary>
        /// The three rule sets are taken as they are from the constructor and kept for the object's
        /// lifetime.
        /// </summary>
        private DiallingRules diallingRules;
        private CodecRules codecRules;
        private SecurityRules securityRules;

        private ICallEventHandler callEventHandler;
        private IPresenceEventHandler presenceEventHandler;
        private IAudioManager audioEventHandler;
        private IVideoManager videoEventHandler;
        private ICallForwardingManager callForwardingManager;
        private IMessageWaitingManager messageWaitingManager;
        private IEC500Manager ec500Manager;
        private PreferredDeviceManager preferredDeviceMgr;
        private ILanguageManager myLanguageManager;
        private IContactManager myContactManager;
        private IConfigurationDataManager myConfigurationDataManager;
        private IUserOptionsPaneManager myUserOptionsPaneManager;
        private SettingsManager settingEventHandler;
        private IClientManager clientManager;
        private LyncNetworkStateManager myNetworkStateManager;

        private ICallHistoryManager myCallHistoryManager;
        private ICertificateManager myCertificateManager;

        /// <summary>
        /// String data for each session, keyed by connection id or by the key that
        /// ActiveCallRequestId builds. The code here reads "State", "sessionid", "callingName",
        /// "calledName" and "RemoteCall" from each entry.
        /// </summary>
        private Dictionary<string, StringStringDictionary> myResults =
            new Dictionary<string, StringStringDictionary>();

        // Dictionary entries for conferences are called ConferenceIDs in order to differentiate them from calls, 
        // which just use the connection ID.
        private Dictionary<string, StringStringDictionary> myConferenceResults =
            new Dictionary<string, StringStringDictionary>();

        /// <summary>
        /// Holds the "calling" and "called" Tel values, keyed the same way as myResults.
        /// IamCalledParty checks a key in myResults and then reads this map, so the two must carry
        /// the same keys.
        /// </summary>
        private Dictionary<string, StringTelDictionary> myTelResults =
            new Dictionary<string, StringTelDictionary>();

        /// <summary>
        /// Working entry that HandleDeferredAnswerCall and UpdateRemoteProperty point at an entry
        /// in myResults, so writing through it changes the stored session.
        /// </summary>
        private StringStringDictionary myResult = new StringStringDictionary();
        private StringTelDictionary myTelResult = new StringTelDictionary();

        /// <summary>
        /// A single instance reused by SetLoginMode and returned to its callers, so every caller
        /// holds the same object.
        /// </summary>
        private StringIntDictionary loginModeSettings = new StringIntDictionary();

        /// <summary>
        /// -1 until ClientId is assigned.
        /// </summary>
        private int clientId = -1;

        private int sentSetSettingsReqIdVideo = -1;
        private int sentGetSettingsReqIdVideo = -1;

        /// <summary>
        /// -1 means no GetAudioDevicesResponse has been handled yet; after the first one it is 0 or
        /// a real count.
        /// </summary>
        private int numAvailableAudioDevices = -1;

        private string forwardingOn = string.Empty;
        private string ec500On = string.Empty;
        private string sacOn = string.Empty;

        private bool isShutDownSucceeded = false;
        private bool isLogoffSucceeded = false;
        private bool isLogoffStarted = false;
        private bool isEndpointRegistered = false;
        private bool isUserAddressAdded = false;
        private bool isSparkProviderEnabled = false;
        private bool isEndpointUnRegisteredUnexpected = false;
        private bool isLoginResponseReceived = false;
        private bool isSparkEngineLoginSuccess = false;
        private bool isInvalidLoginCredentials = false;
        private bool isOutOfService = false;
        private bool isInternalError = false;
        private bool isCertError = false;
        private RemoteClient remoteClientType;

        /// <summary>
        /// Guards waitingForUnholdSessionResponse and waitingForUnholdSessionId so the flag and the
        /// id change together.
        /// </summary>
        private object unholdSessionResponseLock = new object();
        private bool waitingForUnholdSessionResponse = false;

        private XMLMessageFactory messageFactory = new XMLMessageFactory();
        /// <summary>
        /// Both are resolved from the ServiceLocator when the instance is created, so the locator
        /// must be configured before any constructor call.
        /// </summary>
        private IEngine engine = ServiceLocator.Current.GetInstance<IEngine>();
        private ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();

        /// <summary>
        /// The AST feature packets stay null until assigned; HandleExtendCallEvent does nothing
        /// while astExtendCallFeature is null.
        /// </summary>
        private ASTFeature astCallFwdFeature = null;
        private ASTFeature astExtendCallFeature = null;
        private ASTFeature astEC500Feature = null;
        private ASTFeature astSACFeature = null;

        /// <summary>
        /// BuildGetAudioDevicesResponse compares this with the connect and disconnect transitions
        /// to decide whether a removal or arrival popup is needed.
        /// </summary>
        private USBDeviceChange.TYPE deviceTypeOfChange;

        /// <summary>
        /// Configured wait in milliseconds. SetCallForwardingTimer raises it to at least 40000
        /// before creating the timer.
        /// </summary>
        private int oneXSetCallFwdWaitingTimer;
        private System.Timers.Timer setCallForwardingWaitingTimer;
        /// <summary>
        /// Holds events back for each connection id; ProcessSessionUpdateEvent and
        /// HandleDeferredAnswerCall route events through it.
        /// </summary>
        private DelayedEventManager delayedEventManager;
        private CallSessionInformationListManger callSessionInformationListManger;

        private IConversationManager myConversationManager;
        private IPopupManager myPopupManager;
        /// <summary>
        /// All three lists are replaced on every GetAudioDevicesResponse and passed together to the
        /// audio handler.
        /// </summary>
        private AudioDeviceList playback;
        private AudioDeviceList recording;
        private AudioDeviceList alerting;

        private bool isLoginRequestSent;
        private bool cachedEnableVideoState;
        private bool checkVideoRestart = false;
        private bool isRestartRequried;
        /// <summary>
        /// -999 until WaitForUnHoldSessionResponse stores a parsed session id.
        /// </summary>
        private int waitingForUnholdSessionId = -999;
        private Object SessionUpdatedLock = new Object();
        private System.Timers.Timer waitSessionUpdateTimer = new System.Timers.Timer();
        private IBootstrapper myBootstrapper;

        #endregion

        #region Constructor
        /// <summary>
        /// Stores the collaborators and takes several managers from the bootstrapper. It then
        /// builds the call-forwarding timer and leaves it stopped. The configuration manager is
        /// assigned before its timer value is read, and the timer is created before its Elapsed
        /// handler is attached; reordering either pair would dereference a null field.
        /// </summary>
        public SparkXMLEventHandler(DiallingRules diallingRules, CodecRules codecRules, SecurityRules securityRules,
                                    PreferredDeviceManager preferredDeviceManager, ILanguageManager langMgr,
                                    IConfigurationDataManager configDataMgr,
                                    IUserOptionsPaneManager userOptionsPaneMgr,
                                    IBootstrapper bootstrapper, IPopupManager popupMgr)
        {
            this.diallingRules = diallingRules;
            this.codecRules = codecRules;
            this.securityRules = securityRules;
            this.preferredDeviceMgr = preferredDeviceManager;
            this.myLanguageManager = langMgr;
            this.myConfigurationDataManager = configDataMgr;
            // Reads from the field assigned on the line above, so these two assignments cannot
            // swap places.
            this.oneXSetCallFwdWaitingTimer = myConfigurationDataManager.OneXSetCallFwdWaitingTimer;
            this.myConversationManager = bootstrapper.ConversationManager;
            myPopupManager = popupMgr;
            this.myCallHistoryManager = bootstrapper.CallHistoryManager;
            this.myCertificateManager = bootstrapper.CertificateManager;

            this.clientManager = bootstrapper.ClientManager;
            this.myNetworkStateManager = bootstrapper.NetworkStateManager;

            // The delayed-event manager gets this handler, so deferred events can be delivered
            // back to it later.
            this.delayedEventManager = new DelayedEventManager(this, configDataMgr);

            this.presenceEventHandler = bootstrapper.PresenceEventHandler;

            this.myContactManager = bootstrapper.ContactManager;

            callSessionInformationListManger = new CallSessionInformationListManger(this);

            // Creates the timer object that the next two lines configure; the Elapsed subscription
            // would throw on a null timer if this ran later.
            SetCallForwardingTimer(this.oneXSetCallFwdWaitingTimer);
            this.setCallForwardingWaitingTimer.Elapsed += new ElapsedEventHandler(SetCallForwardingWaitingTimer_Tick);
            // The timer stays off until StartSetCallForwardingWaitingTimer turns it on.
            this.setCallForwardingWaitingTimer.Enabled = false;

            myBootstrapper = bootstrapper;
            // Initial login state: the engine is not ready, no status code yet (-1), and the
            // extension and registration flags are cleared.
            IsSparkEngineReady = false;
            LastLoginStatusCode = -1;
            LastLoginFailureReasonCode = 0;
            IsExtensionInUse = false;
            IsAtMaximumRegistration = false;

        }
        #endregion

        /// <summary>
        /// The interval never drops below 40000 ms. For example, 30000 gives 40000, 40000 gives
        /// 40000, and 60000 gives 60000. This also keeps zero or negative settings away from the
        /// Timer constructor, which rejects them.
        /// </summary>
        private void SetCallForwardingTimer(int oneXSetCallFwdWaitingTimer)
        {
            if (oneXSetCallFwdWaitingTimer <= 40000)
            {
                setCallForwardingWaitingTimer =
                    new System.Timers.Timer(40000);
            }
            else
            {
                setCallForwardingWaitingTimer = new System.Timers.Timer(oneXSetCallFwdWaitingTimer);
            }
        }

        /// <summary>
        /// Returns null instead of throwing for an unknown session, so every caller here checks for
        /// null before reading fields.
        /// </summary>
        private StringStringDictionary GetMyResult(String sessionId)
        {
            if (myResults.ContainsKey(sessionId))
                return (StringStringDictionary)myResults[sessionId];

            return null;
        }

        //Timeout
        void SetCallForwardingWaitingTimer_Tick(object sender, ElapsedEventArgs e)
        {
            HandleCallForwardingEvent(false);
            StopSetCallForwardingWaitingTimer();
        }

        private StringStringDictionary GetMyConferenceResult(String conferenceId)
        {
            if (myConferenceResults.ContainsKey(conferenceId))
                return (StringStringDictionary)myConferenceResults[conferenceId];

            return null;
        }

        /// <summary>
        /// False both for an unknown session and for a state mismatch; the comparison is an exact,
        /// case-sensitive string match such as "connected".
        /// </summary>
        public bool IsMyConnectionInThisState(String sessionId, String state)
        {
            StringStringDictionary myResult = GetMyResult(sessionId);

            if ((myResult != null) && (myResult["State"] == state))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// "RemoteCall" holds the text "true" or "false", as written by UpdateRemoteProperty; any
        /// other value, or no entry, gives false.
        /// </summary>
        public bool IsMyConnectionARemoteSession(string sessionId)
        {
            StringStringDictionary myResult = GetMyResult(sessionId);

            if ((myResult != null) && (myResult["RemoteCall"] == "true"))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Same check as IsMyConnectionInThisState, but against myConferenceResults, which is keyed
        /// by conference id.
        /// </summary>
        public bool IsMyConferenceInThisState(String confId, String state)
        {
            StringStringDictionary myResult = GetMyConferenceResult(confId);

            if ((myResult != null) && (myResult["State"] == state))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only changes an existing entry. For an unknown session it creates nothing and returns
        /// false.
        /// </summary>
        public bool SetMyConversationToThisState(String sessId, String state)
        {
            StringStringDictionary myResult = GetMyResult(sessId);

            if (myResult != null)
            {
                myResult["State"] = state;
                return true;
            }

            return false;
        }

        public bool SetMyConferenceToThisState(String confId, String state)
        {
            StringStringDictionary myResult = GetMyConferenceResult(confId);

            if (myResult != null)
            {
                myResult["State"] = state;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hands the session id, a fixed numeric argument and the current EC500 manager to the
        /// call-session information list manager.
        /// </summary>
        public void storeConnectIDForCallSessionInfoQuery(String sessionId)
        {
            callSessionInformationListManger.CallInfoResponseEvent(sessionId, 1000, ec500Manager);
        }

        /// <summary>
        /// The flag and the id are written under unholdSessionResponseLock, so a reader taking the
        /// same lock sees them as a pair. sessionId must be decimal integer text, because
        /// Int32.Parse throws FormatException otherwise.
        /// </summary>
        public void WaitForUnHoldSessionResponse(String sessionId)
        {
            lock (unholdSessionResponseLock)
            {
                waitingForUnholdSessionResponse = true;
                waitingForUnholdSessionId = Int32.Parse(sessionId);
            }
        }

        public int ClientId
        {
            set { clientId = value; }
            get { return clientId; }
        }

        public ICallEventHandler CallEventHandler
        {
            // the call events pass the call history on their way: it writes each call's record when the call ends
            set { callEventHandler = myCallHistoryManager == null ? value : new CallHistoryTracker(value, myCallHistoryManager); }
            // Whenever a call history manager was present at construction, this returns the
            // CallHistoryTracker wrapper, not the object that was passed to the setter.
            get
            {
                return callEventHandler;
            }
        }

        public IPresenceEventHandler PresenceEventHandler
        {
            set { presenceEventHandler = value; }
            get
            {
                return presenceEventHandler;
            }
        }

        public IAudioManager AudioEventHandler
        {
            set { audioEventHandler = value; }
            get
            {
                return audioEventHandler;
            }
        }

        public IVideoManager VideoEventHandler
        {
            get { return this.videoEventHandler; }
            set { this.videoEventHandler = value; }
        }

        public SettingsManager SettingEventHandler
        {
            set { settingEventHandler = value; }
            get
            {
                return settingEventHandler;
            }
        }

        public ICallForwardingManager CallForwardingManager
        {
            set
            {
                callForwardingManager = value;
            }
            get
            {
                return callForwardingManager;
            }
        }

        public IMessageWaitingManager MessageWaitingManager
        {
            set
            {
                messageWaitingManager = value;
            }
            get
            {
                return messageWaitingManager;
            }
        }

        public IEC500Manager EC500Manager
        {
            set
            {
                ec500Manager = value;
            }
            get
            {
                return ec500Manager;
            }
        }

        public bool IsShutDownSucceeded
        {
            set
            {
                isShutDownSucceeded = value;
            }
            get
            {
                return isShutDownSucceeded;
            }
        }

        public bool IsLogoffSucceeded
        {
            set
            {
                isLogoffSucceeded = value;
            }
            get
            {
                return isLogoffSucceeded;
            }
        }

        public bool IsEndpointRegistered
        {
            set
            {
                isEndpointRegistered = value;
            }
            get
            {
                return isEndpointRegistered;
            }
        }

        public bool IsUserAddressAdded
        {
            set
            {
                isUserAddressAdded = value;
            }
            get
            {
                return isUserAddressAdded;
            }
        }

        public bool IsEndpointUnRegisteredUnexpected
        {
            set
            {
                isEndpointUnRegisteredUnexpected = value;
            }
            get
            {
                return isEndpointUnRegisteredUnexpected;
            }
        }

        public bool IsLoginResponseReceived
        {
            set
            {
                isLoginResponseReceived = value;
            }
            get
            {
                return isLoginResponseReceived;
            }
        }

        public bool IsSparkEngineLoginSuccess
        {
            set
            {
                isSparkEngineLoginSuccess = value;
            }
            get
            {
                return isSparkEngineLoginSuccess;
            }
        }

        public bool IsInternalError
        {
            set
            {
                isInternalError = value;
            }
            get
            {
                return isInternalError;
            }
        }

        public bool IsSparkProviderEnabled
        {
            set
            {
                isSparkProviderEnabled = value;
            }
            get
            {
                return isSparkProviderEnabled;
            }
        }

        public int NumAvailableAudioDevices
        {
            set
            {
                numAvailableAudioDevices = value;
            }
            get
            {
                return numAvailableAudioDevices;
            }
        }

        public bool IsInvalidLoginCredentials
        {
            set
            {
                isInvalidLoginCredentials = value;
            }
            get
            {
                return isInvalidLoginCredentials;
            }
        }

        public bool IsOutOfService
        {
            set
            {
                isOutOfService = value;
            }
            get
            {
                return isOutOfService;
            }
        }

        public bool IsCertError
        {
            set { isCertError = value; }
            get { return isCertError; }
        }

        public string ForwardingOn
        {
            set { forwardingOn = value; }
            get { return forwardingOn; }
        }

        public ASTFeature AstCallFwdFeature
        {
            set
            {
                astCallFwdFeature = value;
            }
            get
            {
                return astCallFwdFeature;
            }
        }

        public ASTFeature AstExtendCallFeature
        {
            set
            {
                astExtendCallFeature = value;
            }
            get
            {
                return astExtendCallFeature;
            }
        }

        public string EC500On
        {
            set { ec500On = value; }
            get { return ec500On; }
        }

        public string SACOn
        {
            set { sacOn = value; }
            get { return sacOn; }
        }

        public ASTFeature AstEC500Feature
        {
            set
            {
                astEC500Feature = value;
            }
            get
            {
                return astEC500Feature;
            }
        }

        public ASTFeature AstSACFeature
        {
            set
            {
                astSACFeature = value;
            }
            get
            {
                return astSACFeature;
            }
        }

        public bool RcvSetSettingsRsp
        {
            set { rcvSetSettingsRsp = value; }
            get { return rcvSetSettingsRsp; }
        }

        public bool RcvGetSettingsRsp
        {
            set { rcvGetSettingsRsp = value; }
            get { return rcvGetSettingsRsp; }
        }

        public bool SentSetSettingsReqVideo
        {
            set { sentSetSettingsReqVideo = value; }
            get { return sentSetSettingsReqVideo; }
        }

        public bool SentGetSettingsReqVideo
        {
            set { sentGetSettingsReqVideo = value; }
            get { return sentGetSettingsReqVideo; }
        }

        public int SentSetSettingsReqIdVideo
        {
            set { sentSetSettingsReqIdVideo = value; }
            get { return sentSetSettingsReqIdVideo; }
        }

        public int SentGetSettingsReqIdVideo
        {
            set { sentGetSettingsReqIdVideo = value; }
            get { return sentGetSettingsReqIdVideo; }
        }

        /// <summary>
        /// BuildSetVolumeResponse compares incoming request ids with this and with
        /// UnMuteSpeakerRequestId; both start at -1.
        /// </summary>
        internal int MuteSpeakerRequestId
        {
            get { return muteSpeakerRequestId; }
            set { muteSpeakerRequestId = value; }
        }

        internal int UnMuteSpeakerRequestId
        {
            get { return unMuteSpeakerRequestId; }
            set { unMuteSpeakerRequestId = value; }
        }

        internal bool IsLoginRequestSent
        {
            set { isLoginRequestSent = value; }
            get { return isLoginRequestSent; }
        }

        public bool SetloginModeRsp
        {
            get { return setloginModeRsp; }
            set { setloginModeRsp = value; }
        }

        /// <summary>
        /// -1 until a link recovery progress status is recorded.
        /// </summary>
        private int lastLinkRecoveryProgressStatusCode = -1;

        private int muteSpeakerRequestId = -1;
        private int unMuteSpeakerRequestId = -1;

        public int LastLinkRecoveryProgressStatusCode
        {
            get { return lastLinkRecoveryProgressStatusCode; }
            set { lastLinkRecoveryProgressStatusCode = value; }
        }

        internal RemoteClient RemoteClientType
        {
            set { remoteClientType = value; }
            get { return remoteClientType; }
        }

        #region Event handlers

        /// <summary>
        /// The remote side is "called" by default and "calling" when the local number is the called
        /// party. The event is then deferred if this connection already has held events, if the
        /// client is signed out (5000 ms), if the remote address is one character long, or if the
        /// address grew by exactly one character. Otherwise the stored "State" picks the branch:
        /// connected or held sessions update the remote party, unknown sessions with an address go
        /// through the invalid-number check or processCallEvent, and the rest fall to the
        /// remote-connect case.
        /// </summary>
        private void ProcessSessionUpdateEvent(String myRemoteAddress, StringStringDictionary myResult, StringTelDictionary myTelResult, SessionUpdatedEvent sessionUpdatedEvent)
        {
            // Defaults assume the local user placed the call, so the remote party is the called
            // side.
            string remoteParty = "called";
            string remotePartyName = "calledName";
            if (IamCalledParty(myResult["sessionid"]))
            {
                remoteParty = "calling";
                remotePartyName = "callingName";
            }
            String account = AccountManager.Instance.GetUserAccount();
            Tel remotePartyAddress = new TelString(sessionUpdatedEvent.remoteAddress);


            // While events for this connection are held, new ones go to the delayed manager and
            // are not processed now.
            if (delayedEventManager.IsDelayingEventsForThisConnectionId(sessionUpdatedEvent.connectionId.ToString()))
            {
                delayedEventManager.HandleEvent(sessionUpdatedEvent.connectionId.ToString(), sessionUpdatedEvent);
                return;
            }

            // A signed-out client gets the event replayed after a fixed 5000 ms wait.
            if (clientManager.IsClientSignedOut)
            {
                delayedEventManager.DelayEvent(sessionUpdatedEvent.connectionId.ToString(), sessionUpdatedEvent, 5000);
                return;
            }

            if (sessionUpdatedEvent.remoteAddress.Length == 1)
            {
                //sometimes, the remote address will come in as "#", need to give it more time to resolve this.
                delayedEventManager.DelayEvent(sessionUpdatedEvent.connectionId.ToString(), sessionUpdatedEvent, Constants.ShortSessionUpdatedEventTimer);
                return;
            }

            // If the stored remote number is known, Tel.Equals matches it, and the new address is
            // exactly one character longer, the longer number is stored and the event is held
            // again. For example, a stored OriginalLength of 4 and a new length of 5 gives a
            // difference of 1, so the number is replaced and the event is deferred.
            if (!Tel.UNKNOWNNUMBERTEL.Equals(myTelResult[remoteParty]) &&
                remotePartyAddress.Equals(myTelResult[remoteParty]) &&
                remotePartyAddress.OriginalLength - myTelResult[remoteParty].OriginalLength == 1)
            {
                myTelResult[remoteParty] = remotePartyAddress;
                delayedEventManager.DelayEvent(sessionUpdatedEvent.connectionId.ToString(), sessionUpdatedEvent, Constants.ShortSessionUpdatedEventTimer);
                return;
            }

            // For sessions already connected or held, only the remote number is refreshed and the
            // event is re-sent with the unchanged state.
            if ((myResult["State"] == "connected")
                        ||//Handle Conference Participant 
                        (myResult["State"] == "held")) //Handle unHold the held session
            {
                if (!IamCalledParty(myResult["sessionid"]))
                {
                    // When the remote is the called side, an address shorter than the extension
                    // length is replaced by the unknown-number Tel. When the remote is the calling
                    // side, the address is stored as it came.
                    if (remotePartyAddress.LengthLessThanExtentionLength)
                    {
                        myTelResult[remoteParty] = Tel.UNKNOWNNUMBERTEL;
                    }
                    else
                    {
                        myTelResult[remoteParty] = remotePartyAddress;
                    }
                }
                else
                {
                    myTelResult[remoteParty] = remotePartyAddress;
                }

                // This path keeps the stored state and only adds whether a remote session is
                // established.
                CallEventArgs myCallEventArgs = CreateCallEventArgs(myTelResult["calling"], myResult["callingName"], myTelResult["called"],
                                    myResult["calledName"], myResult["sessionid"], myResult["State"]);
                myCallEventArgs.IsRemoteSessionEstablished = sessionUpdatedEvent.remoteSession;
                callEventHandler.HandleCallEvent(myCallEventArgs);
            }
            else if (!Tel.IsNullOrEmpty(remotePartyAddress) && !String.IsNullOrEmpty(account))
            {
                // An address that starts with "+" and has fewer characters after the "+" than the
                // account is treated as an invalid called party. For example, "+123" with account
                // "12345" leaves 3 characters against 5, so the call is reported as "makingcall"
                // with the invalid-called-party reason.
                if (myRemoteAddress.StartsWith("+") && myRemoteAddress.Remove(0, 1).Length < account.Length)
                {
                    myTelResult[remoteParty] = remotePartyAddress;
                    // Without a remote user name in the event, the Tel's FriendlyName is used as
                    // the display name.
                    if (string.IsNullOrEmpty(sessionUpdatedEvent.remoteUserName))
                    {
                        myResult[remotePartyName] = myTelResult[remoteParty].FriendlyName;
                    }
                    else
                    {
                        myResult[remotePartyName] = sessionUpdatedEvent.remoteUserName;
                    }

                    myResult["State"] = "makingcall";

                    callEventHandler.HandleCallEvent(new CallEventArgs(myTelResult["calling"], myResult["callingName"], myTelResult["called"],
                                myResult["calledName"], myResult["sessionid"], myResult["State"], ConversationStateReasonText.GetReasonText("String_InvalidCalledParty")));
                }
                else
                {
                    // Every other valid address goes to processCallEvent, which works out whether
                    // this is the first sight of the called or calling side.
                    processCallEvent(myResult, myTelResult, sessionUpdatedEvent, remotePartyAddress);
                }
            }
            else
            {
                // The SIP-endpoint configuration skips this block entirely. Otherwise, if the
                // conditions below are not all met, the event produces no call event at all.
                if (!myConfigurationDataManager.IsSIPEndPoint)
                {
                    //hack to work around "In VDI CM mode, we get a "connected" event before a "connecting" event.""
                    if ((myResult["State"] == "connecting") &&
                         Tel.IsNullOrEmpty(remotePartyAddress) && sessionUpdatedEvent.remoteSession && /* spark provider starts "connecting" with remote (calling party) unknown, for local calls yet to be answered, thus null */
                         ((preferredDeviceMgr.ActiveProvider.GetProviderType() == ProviderType.GetProviderType("cm323sc")) ||
                          (preferredDeviceMgr.ActiveProvider.GetProviderType() == ProviderType.GetProviderType("cm323")))
                       )
                    {
                        // Forces the state to "connected" and marks the call as outgoing, because
                        // this path starts from a "connecting" state with no remote address.
                        myResult["State"] = "connected";

                        CallEventArgs callEventArgs = CreateCallEventArgs(myTelResult["calling"], myResult["callingName"], myTelResult["called"],
                                            myResult["calledName"], myResult["sessionid"], myResult["State"]);
                        callEventArgs.IsRemoteSessionEstablished = string.Equals(myResult["RemoteCall"], "true");
                        callEventArgs.IsOutgoing = true;
                        callEventHandler.HandleCallEvent(callEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Any earlier "LoginMode" entry is removed first, so repeated calls replace the value
        /// instead of adding another. The provider type's text is lower-cased before matching:
        /// "cm323" gives 1, "cm323sc" gives 2, "telecommuter" gives 3, and anything else also gives
        /// 2. The shared loginModeSettings instance is returned, so earlier callers see the new
        /// value too.
        /// </summary>
        public StringIntDictionary SetLoginMode(ProviderType providerType)
        {
            if (loginModeSettings.ContainsKey("LoginMode"))
                loginModeSettings.Remove("LoginMode");

            switch (providerType.ToString().ToLower())
            {
                case "cm323":
                    loginModeSettings.Add("LoginMode", Int32.Parse("1"));
                    break;
                case "cm323sc":
                    loginModeSettings.Add("LoginMode", Int32.Parse("2"));
                    break;
                case "telecommuter":
                    loginModeSettings.Add("LoginMode", Int32.Parse("3"));
                    break;
                default:
                    loginModeSettings.Add("LoginMode", Int32.Parse("2"));
                    break;
            }
            return loginModeSettings;
        }

        /// <summary>
        /// Writes three add-in switches, each set to 0, into the caller's dictionary and returns
        /// that same object.
        /// </summary>
        public StringIntDictionary DisableOneXCAddin(StringIntDictionary oneXCAddinSettings)
        {
            oneXCAddinSettings.Add("UserEnableWebDialIE", Int32.Parse("0"));
            oneXCAddinSettings.Add("UserEnableWebDialFirefox", Int32.Parse("0"));
            oneXCAddinSettings.Add("UserEnableOutlookIntegrator", Int32.Parse("0"));

            return oneXCAddinSettings;
        }

        /// <summary>
        /// The setting name comes from SparkXMLSettingsNameMap and its value is the text "1"; the
        /// caller's dictionary is changed and returned.
        /// </summary>
        public StringStringDictionary EnableDialingRules(StringStringDictionary oneXCCS1KSettings)
        {
            SparkXMLSettingsNameMap settingNameMap = new SparkXMLSettingsNameMap();
            oneXCCS1KSettings.Add(settingNameMap.EnableDialingRules, "1");
            return oneXCCS1KSettings;
        }

        /// <summary>
        /// The guard tests callEventHandler but the call goes to callForwardingManager, so the
        /// forwarding manager must be set whenever a call event handler is. The timer's expiry
        /// calls this with isWait false.
        /// </summary>
        public void HandleCallForwardingEvent(bool isWait)
        {
            if (callEventHandler != null)
            {
                if (isWait)
                {
                    callForwardingManager.HandleCallForwardingEvent(new CallForwardingEventArgs("computer", true));
                }
                else
                {
                    callForwardingManager.HandleCallForwardingEvent(new CallForwardingEventArgs("computer", false));
                }
            }
        }

        /// <summary>
        /// Guarded by callEventHandler like the forwarding handler, while the call goes through
        /// ec500Manager.
        /// </summary>
        public void HandleEC500Event()
        {
            if (callEventHandler != null)
            {
                ec500Manager.HandleEC500Event(new EC500EventArgs("computer", false));
            }
        }

        public void HandleSACEvent()
        {
            if (callEventHandler != null)
            {
                SACManager.HandleSACEvent(new SendAllCallsEventArgs("computer", false));
            }
        }

        /// <summary>
        /// Uses the feature packet stored by HandleExtendCallASTFeature. The matching conversation
        /// is completed only when the packet's state is "off" and that conversation has an
        /// extension in progress; in every other case only the log line is written.
        /// </summary>
        public void HandleExtendCallEvent()
        {
            if (callEventHandler != null && astExtendCallFeature != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "HandleExtendCallEvent" +
                    " : astExtendCallFeature.fnu: " + astExtendCallFeature.fnu + " astExtendCallFeature.state: " + astExtendCallFeature.state +
                    " astExtendCallFeature.type: " + astExtendCallFeature.type);
                IConversation convCallToBeExtended = myConversationManager.FindAssociatedConversationforExtendCall();
                if (convCallToBeExtended != null && astExtendCallFeature.state == "off" &&
                        convCallToBeExtended.IsCallExtendedInProgress)
                {
                    convCallToBeExtended.HandleCallExtendedSuccessfully();
                }
            }
        }

        /// <summary>
        /// A null status array gives an empty list that still carries the resource type, plus a log
        /// line. Otherwise each DeviceStatus becomes an AudioDeviceInfo in array order.
        /// </summary>
        private AudioDeviceList BuildAudioDeviceList(string resourceType, DeviceStatus[] statusList)
        {
            AudioDeviceList deviceList = new AudioDeviceList(resourceType);

            if (statusList == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "BuildGetAudioDevicesResponse - no " + resourceType + " list");
            }
            else
            {
                List<AudioDeviceInfo> infoList = new List<AudioDeviceInfo>();

                foreach (DeviceStatus status in statusList)
                {
                    infoList.Add(new AudioDeviceInfo(status.type, status.guid, status.name, status.state, status.preferred, status.volume, status.volumeSpecified, status.available));
                }

                deviceList.SetDevices(infoList);
            }

            return deviceList;
        }

        /// <summary>
        /// The recording and playback lists are built first because their available counts set the
        /// total. If either side is 0 the total is 0, otherwise it is their sum: 2 playback and 1
        /// microphone give 3, while 2 and 0 give 0. The ringer list is built next. The
        /// device-change checks need both playback and recording lists to be non-empty.
        /// </summary>
        private void BuildGetAudioDevicesResponse(GetAudioDevicesResponse response)
        {
            #region New device list events
            CreateRecordingDeviceListFromAudioResponse(response);
            CreatePlaybackDeviceListFromAudioResponse(response);

            if (this.NumAvailableRecDevices == 0 || this.NumAvailablePlaybackDevices == 0)
            {
                this.NumAvailableAudioDevices = 0;
            }
            else
            {
                this.NumAvailableAudioDevices =
                    this.NumAvailablePlaybackDevices + this.NumAvailableRecDevices;
            }

            CreateAlertingDeviceListFromAudioResponse(response);
            #region Handling active device removal while on a call
            if (this.playback.DeviceCount > 0 && this.recording.DeviceCount > 0)
            {
                // A disconnect that lowers both the playback and the recording count ends every
                // in-call session and shows an in-call error. With no call, a dialog is shown
                // instead.
                if (this.deviceTypeOfChange.Equals(USBDeviceChange.TYPE.FROMCONNECTEDTODISCONNECTED) &&
                playback.DeviceCountChange.Equals(AudioDeviceList.DeviceCountChangeType.DECREMENT) &&
                recording.DeviceCountChange.Equals(AudioDeviceList.DeviceCountChangeType.DECREMENT))
                {
                    if (IsCallExist())
                    {
                        //End call.
                        IList<string> convs = GetConversationsInACall();
                        // Session ids come from GetConversationsInACall, which only returns
                        // non-empty ids; int.Parse still requires them to be numeric text.
                        foreach (string sessionId in convs)
                        {
                            engine.RequestEndSession(int.Parse(sessionId));
                        }
                        //Show message
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            myPopupManager.ShowErrorMsg(Application.Current.MainWindow, myLanguageManager.GetDisplayText("String_ConfiguredDeviceInACallNotAvailable"));
                        }), DispatcherPriority.Normal);
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            myPopupManager.ShowErrorMsgDialog(Application.Current.MainWindow, myLanguageManager.GetDisplayText("String_ConfiguredDeviceNotAvailable"), MessageBoxButton.OK);
                        }), DispatcherPriority.Normal);
                    }
                }
                else if (this.deviceTypeOfChange.Equals(USBDeviceChange.TYPE.FROMDISCONNECTEDTOCONNECTED) && !IsCallExist() &&
                playback.DeviceCountChange.Equals(AudioDeviceList.DeviceCountChangeType.INCREMENT) &&
                recording.DeviceCountChange.Equals(AudioDeviceList.DeviceCountChangeType.INCREMENT))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        myPopupManager.ShowErrorMsgDialog(Application.Current.MainWindow, myLanguageManager.GetDisplayText("String_ConfiguredDeviceAvailable"), MessageBoxButton.OK);
                    }), DispatcherPriority.Normal);
                }
            }
            #endregion
            #endregion

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Number of available audio devices = " + this.NumAvailableAudioDevices);

            // The assembled lists reach the audio handler only when a call event handler is set
            // and the provider is enabled; otherwise they are only stored in the fields.
            if ((callEventHandler != null) && (IsSparkProviderEnabled))
            {
                audioEventHandler.HandleAudioEvent(new AudioSettingEventArgs("GetAudioDevicesResponse", playback, recording, alerting, response.enableRingerDevice));
            }
        }

        private void CreatePlaybackDeviceListFromAudioResponse(GetAudioDevicesResponse response)
        {
            // The count and the list are reset before rebuilding, so a response without a playback
            // list leaves 0 available and an empty list.
            this.NumAvailablePlaybackDevices = 0;

            playback = new AudioDeviceList();
            if (!(response.playbackList is null))
            {
                playback = BuildAudioDeviceList("playback", response.playbackList);
                this.NumAvailablePlaybackDevices += playback.AvailableCount;
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "CreatePlaybackDeviceListFromAudioResponse : Playback device list is empty");
            }
        }

        private void CreateRecordingDeviceListFromAudioResponse(GetAudioDevicesResponse response)
        {
            // Same reset as for playback, so a missing microphone list makes the total available
            // count 0.
            this.NumAvailableRecDevices = 0;

            recording = new AudioDeviceList();
            if (!(response.microphoneList is null))
            {
                recording = BuildAudioDeviceList("microphone", response.microphoneList);
                this.NumAvailableRecDevices += recording.AvailableCount;
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "CreateRecordingDeviceListFromAudioResponse : Microphone device list is empty");
            }
        }

        private void CreateAlertingDeviceListFromAudioResponse(GetAudioDevicesResponse response)
        {
            alerting = new AudioDeviceList();
            if (!(response.ringerList is null))
            {
                alerting = BuildAudioDeviceList("ringer", response.ringerList);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "CreateAlertingDeviceListFromAudioResponse : Ringer device list is empty");
            }

            // The secondary-ringing flag is copied even when the response carries no ringer list.
            alerting.IsSecondaryRingingDeviceEnabled = response.enableRingViaSecondDevice;
        }

        private void BuildSetAudioDevicesResponse(SetAudioDevicesResponse response)
        {
            audioEventHandler.HandleAudioEvent(new AudioSettingEventArgs("SetAudioDevicesResponse", response.statusCode, response.reason));
        }

        //mute
        private void BuildSetVolumeResponse(SetVolumeResponse response)
        {
            if (response.requestId == muteSpeakerRequestId)
            {
                audioEventHandler.HandleAudioEvent(new AudioSettingEventArgs("MuteSpeakerResponse", response.statusCode, response.reason));
            }
            else if (response.requestId == unMuteSpeakerRequestId)
            {
                audioEventHandler.HandleAudioEvent(new AudioSettingEventArgs("UnMuteSpeakerResponse", response.statusCode, response.reason));
            }
            else
            {
                audioEventHandler.HandleAudioEvent(new AudioSettingEventArgs("SetVolumeResponse", response.statusCode, response.reason));
            }

        }

        private void BuildGetVolumeResponse(GetVolumeResponse response)
        {
            // Only successful reads (status 0) are forwarded; failed ones are dropped without
            // logging.
            if ((callEventHandler != null) && (response.statusCode == 0))
            {
                audioEventHandler.HandleAudioEvent(new AudioSettingEventArgs("GetVolumeResponse", AudioDeviceType.GetNameFromType(response.deviceType), response.volume));
            }
        }

        /// <summary>
        /// Only for an enabled, in-service provider of type "cm323". The message lists the playback
        /// change, then two line breaks and the microphone change. If only the microphone changed,
        /// the text still starts with those two line breaks. If neither flag is set, the text is
        /// empty and no dialog is queued.
        /// </summary>
        private void HandleAudioDeviceSelectionChangedEvent(AudioDeviceSelectionEvent eventInfo)
        {
            StringBuilder events = new StringBuilder();
            //if provider is not CM323 and not enabled, do not show the popup.
            if (!preferredDeviceMgr.ProviderEnabled || !preferredDeviceMgr.ActiveProvider.ProviderInService ||
                !(preferredDeviceMgr.ActiveProvider.GetProviderType() == ProviderType.GetProviderType("cm323")))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "Provider not enabled/in service or not in CM323 mode, not presenting popup for AudioDeviceSelectionChanged event");
                return;
            }

            if (eventInfo.activePlaybackChanged)
            {
                if (!string.IsNullOrEmpty(eventInfo.selectedPlaybackDevice))
                {
                    events.Append(myLanguageManager.GetDisplayText("String_PlayBackDeviceSwitched"));
                    events.AppendLine();
                    events.Append(eventInfo.selectedPlaybackDevice);
                }
                else
                {
                    events.Append(myLanguageManager.GetDisplayText("String_NoActivePlayBackDevice"));
                }

            }
            if (eventInfo.activeMicrophoneChanged)
            {
                events.AppendLine();
                events.AppendLine();

                if (!string.IsNullOrEmpty(eventInfo.selectedMicrophoneDevice))
                {
                    events.Append(myLanguageManager.GetDisplayText("String_MicrophoneDeviceSwitched"));
                    events.AppendLine();
                    events.Append(eventInfo.selectedMicrophoneDevice);
                }
                else
                {
                    events.Append(myLanguageManager.GetDisplayText("String_NoActiveMicrophoneDevice"));
                }
            }

            string inforText = events.ToString();
            if (!string.IsNullOrEmpty(inforText))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    myPopupManager.ShowErrorMsgDialog(Application.Current.MainWindow, inforText, MessageBoxButton.OK);
                }), DispatcherPriority.Normal);
            }

        }

        /// <summary>
        /// The mute flag is set at once on the calling thread. The call-control icons are refreshed
        /// later on the UI thread for each conversation in a call that has a control bar.
        /// </summary>
        private void UpdateRemoteClientMuteState(bool muted)
        {
            this.audioEventHandler.AudioMuted = muted;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                IList<IConversation> convs = this.myConversationManager.GetConversationsInACall();
                foreach (IConversation con in convs)
                {
                    if (con != null && con.CallControlBar != null)
                        con.CallControlBar.UpdateMuteIcon();
                }
            }), DispatcherPriority.Normal);
        }
        #endregion

        /// <summary>
        /// myResult may point at an entry from myResults, so clearing it empties that shared entry
        /// before the whole map is cleared.
        /// </summary>
        public void ClearCallInfo()
        {
            myResult.Clear();
            this.myResults.Clear();

            this.myTelResult.Clear();
            this.myTelResults.Clear();
        }

        /// <summary>
        /// Display names are taken from each Tel's DiallableNumber, so calling and called must not
        /// be null. A null reason selects the builder without a reason.
        /// </summary>
        public void HandleCleanUpCallEvent(Tel calling, Tel called, string sessionid,
                                                string state, ConversationStateReasonText reason)
        {
            if (reason is null)
            {
                this.callEventHandler.HandleCallEvent(CreateCallEventArgs(calling, calling.DiallableNumber, called,
                                                                          called.DiallableNumber, sessionid, state));
            }
            else
            {
                this.callEventHandler.HandleCallEvent(CreateCallEventArgsWithReason(calling, calling.DiallableNumber, called,
                                                                        called.DiallableNumber, sessionid, state, reason));
            }

        }

        /// <summary>
        /// Both call-args builders pass the new object through WithFunctions;
        /// CreateConferenceEventArgs returns its object as it is.
        /// </summary>
        private CallEventArgs CreateCallEventArgs(Tel calling, string callingName, Tel called, string calledName, string sessionID, string state)
        {
            return WithFunctions(new CallEventArgs(calling, callingName, called, calledName, sessionID, state));
        }

        private ConferenceEventArgs CreateConferenceEventArgs(string conferenceID, string sessionID, string state)
        {
            return new ConferenceEventArgs(conferenceID, sessionID, state);
        }

        private CallEventArgs CreateCallEventArgsWithReason(Tel calling, string callingName, Tel called, string calledName, string sessionID, string state, ConversationStateReasonText reason)
        {
            return WithFunctions(new CallEventArgs(calling, callingName, called, calledName, sessionID, state, reason));
        }

        /// <summary>
        /// Unlike ClearCallInfo, this leaves the myResult and myTelResult working fields untouched.
        /// </summary>
        public void CleanupCachedCallData()
        {
            this.myResults.Clear();
            this.myTelResults.Clear();
        }

        /// <summary>
        /// Removing an id that is not present changes nothing, since Dictionary.Remove just returns
        /// false.
        /// </summary>
        public void CleanupCachedCurrentCallData(string curSessionId)
        {
            this.myResults.Remove(curSessionId);
            this.myTelResults.Remove(curSessionId);
        }

        /// <summary>
        /// Every entry whose "State" is exactly "connected" is put on hold through the active
        /// provider. Placeholders from AddActiveMakeCallRequest carry "makingcall" and are skipped.
        /// </summary>
        public void HoldActiveSessionsForAnswerFailed()
        {
            if (myResults == null || myResults.Count < 1)
            {
                return;
            }

            foreach (StringStringDictionary dict in myResults.Values)
            {
                if ("connected" == dict["State"])
                {
                    preferredDeviceMgr.ActiveProvider.HoldCall(dict["sessionid"]);
                }
            }
        }


        /// <summary>
        /// The branch depends on which side is still unknown. An empty or unknown "called" side is
        /// filled from the event, and the call becomes "connecting". Otherwise an empty or unknown
        /// "calling" side is filled, and the call becomes "alerting". When both are known, the
        /// event is re-sent only for a remote session or a connected state.
        /// </summary>
        private void processCallEvent(StringStringDictionary myResult, StringTelDictionary myTelResult, SessionUpdatedEvent sessionUpdatedEvent, Tel remotePartyAddress)
        {

            if (Tel.IsNullOrEmpty(myTelResult["called"]) || Tel.UNKNOWNNUMBERTEL.Equals(myTelResult["called"]))
            {

                myTelResult["called"] = remotePartyAddress;
                myResult["calledName"] = sessionUpdatedEvent.remoteUserName;

                myResult["State"] = "connecting";
                callEventHandler.HandleCallEvent(CreateCallEventArgs(myTelResult["calling"], myResult["callingName"],
                                myTelResult["called"], myResult["calledName"],
                                myResult["sessionid"], myResult["State"]));

            }
            else if (Tel.IsNullOrEmpty(myTelResult["calling"]) || Tel.UNKNOWNNUMBERTEL.Equals(myTelResult["calling"]))
            {

                // Incoming numbers shorter than the extension length are shown as the
                // unknown-number Tel, not as the short address.
                if (remotePartyAddress.LengthLessThanExtentionLength)
                {
                    myTelResult["calling"] = Tel.UNKNOWNNUMBERTEL;
                }
                else
                {
                    myTelResult["calling"] = remotePartyAddress;
                }


                myResult["callingName"] = sessionUpdatedEvent.remoteUserName;
                myResult["State"] = "alerting";

                CallEventArgs callEvt =
                    CreateCallEventArgs(myTelResult["calling"],
                        myResult["callingName"],
                        myTelResult["called"],
                        myResult["calledName"], myResult["sessionid"],
                        myResult["State"]);

                callEvt.IsRemoteSessionEstablished = sessionUpdatedEvent.remoteSession;

                callEventHandler.HandleCallEvent(callEvt);
            }
            else
            {
                CallEventArgs callEvt = CreateCallEventArgs(myTelResult["calling"],
                        myResult["callingName"],
                        myTelResult["called"],
                        myResult["calledName"],
                        myResult["sessionid"],
                        myResult["State"]);
                callEvt.IsRemoteSessionEstablished = sessionUpdatedEvent.remoteSession;
                if (sessionUpdatedEvent.remoteSession || (myResult["State"] == "connected")) // to handle connected state by remote session
                    callEventHandler.HandleCallEvent(callEvt);
            }
        }

        /// <summary>
        /// True as soon as any stored "State" counts as in-call under
        /// AddinConversationState.isInACall; an empty map gives false.
        /// </summary>
        private bool IsCallExist()
        {
            if (myResults == null || myResults.Count < 1)
            {
                return false;
            }
            foreach (StringStringDictionary dict in myResults.Values)
            {
                if (AddinConversationState.isInACall(dict["State"]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the session ids of in-call entries and skips entries with an empty or null
        /// "sessionid".
        /// </summary>
        private IList<String> GetConversationsInACall()
        {
            IList<String> conversationsInACall = new List<String>();

            if (IsCallExist())
            {
                foreach (StringStringDictionary dict in myResults.Values)
                {
                    if (AddinConversationState.isInACall(dict["State"]))
                    {
                        if (!String.IsNullOrEmpty(dict["sessionid"]))
                        {
                            conversationsInACall.Add(dict["sessionid"]);
                        }
                    }
                }
            }
            return conversationsInACall;
        }

        #region SetCallForwadingTimeoutSetting

        /// <summary>
        /// Locks on the timer object so concurrent start and stop calls do not interleave; an
        /// already running countdown is left as it is.
        /// </summary>
        public void StartSetCallForwardingWaitingTimer()
        {
            lock (setCallForwardingWaitingTimer)
            {
                if (!setCallForwardingWaitingTimer.Enabled)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Start set call forwarding waiting timer.");
                    setCallForwardingWaitingTimer.Start();
                }
            }
        }

        /// <summary>
        /// Also called from the timer's own Elapsed handler once it has fired, which keeps the
        /// timer from repeating.
        /// </summary>
        public void StopSetCallForwardingWaitingTimer()
        {
            lock (setCallForwardingWaitingTimer)
            {
                if (setCallForwardingWaitingTimer.Enabled)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Stop call forwarding waiting timer.");
                    setCallForwardingWaitingTimer.Stop();
                }
            }
        }
        #endregion

        /// <summary>
        /// The key is checked in myResults but read from myTelResults. A connection present only in
        /// the first map makes the Dictionary indexer throw KeyNotFoundException, which is turned
        /// into false.
        /// </summary>
        bool IamCalledParty(String connectionId)
        {
            if (myResults.ContainsKey(connectionId))
            {
                // This assumes that the local endpoint has a phone number --- it wouldn't work if it was an account
                try
                {
                    if (myTelResults[connectionId]["called"].Equals(Tel.MyNumber))
                    {
                        return true;
                    }
                }
                catch (KeyNotFoundException)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// direction is a map key such as "called", and the name goes under direction + "Name",
        /// here "calledName". The text joins two localized strings with a space.
        /// </summary>
        void SetRemotePartyUnknown(ref StringStringDictionary myLocalResult, ref StringTelDictionary myLocalTelResult, string direction)
        {
            myLocalTelResult[direction] = Tel.UNKNOWNNUMBERTEL;
            myLocalResult[direction + "Name"] = myLanguageManager.GetDisplayText("String_Unknown") + " " + myLanguageManager.GetDisplayText("String_Number");
        }

        /// <summary>
        /// Unknown connections are ignored. A known one becomes the working myResult. If the
        /// connection already has held events, the request is passed to them; otherwise it is held
        /// for 7500 ms.
        /// </summary>
        public void HandleDeferredAnswerCall(AcceptSessionRequest request)
        {
            if (myResults.ContainsKey(request.connectionId.ToString()))
            {
                myResult = myResults[request.connectionId.ToString()];

                if (delayedEventManager.IsDelayingEventsForThisConnectionId(request.connectionId.ToString()))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "Unexpected request to Defer AnswerCall. Session " + request.connectionId + " is already handling a deferred event");
                    delayedEventManager.HandleEvent(request.connectionId.ToString(), request);
                    return;
                }

                delayedEventManager.DelayEvent(request.connectionId.ToString(), request, 7500);
            }
        }

        /// <summary>
        /// msg is a language key, resolved to display text before the error popup is shown.
        /// </summary>
        public void DisplayErrorMsg(string msg)
        {
            myPopupManager.ShowErrorMsg(myLanguageManager.GetDisplayText(msg));
        }

        public bool CheckVideoRestart
        {
            get { return this.checkVideoRestart; }
            set { this.checkVideoRestart = value; }
        }

        /// <summary>
        /// Backed by isRestartRequried; the field keeps that spelling.
        /// </summary>
        public bool IsRestartRequired
        {
            set
            {
                isRestartRequried = value;
            }
            get
            {
                return isRestartRequried;
            }
        }
        /// <summary>
        /// Stores a placeholder for an outgoing call under ActiveCallRequestId, so request 42 is
        /// stored as "requestId42". The local number is the caller and the state is "makingcall".
        /// Dictionary.Add throws ArgumentException if the id is already present, and a throw on the
        /// first Add leaves the second map unchanged.
        /// </summary>
        public void AddActiveMakeCallRequest(int requestId, Tel called)
        {
            StringStringDictionary myResult = new StringStringDictionary();
            StringTelDictionary myTelResult = new StringTelDictionary();

            myResult["requestid"] = requestId.ToString();
            myTelResult["calling"] = Tel.MyNumber;
            myResult["callingName"] = myConfigurationDataManager.MyClientName;
            myTelResult["called"] = called;
            myResult["State"] = "makingcall";

            this.myResults.Add(ActiveCallRequestId(requestId), myResult);
            this.myTelResults.Add(ActiveCallRequestId(requestId), myTelResult);
        }

        private void RemoveActiveMakeCallRequest(int requestId)
        {
            this.myResults.Remove(ActiveCallRequestId(requestId));
            this.myTelResults.Remove(ActiveCallRequestId(requestId));
        }

        /// <summary>
        /// The prefix keeps these keys apart from plain numeric connection ids in the same maps.
        /// </summary>
        private static string ActiveCallRequestId(int requestId)
        {
            return "requestId" + requestId;
        }

        /// <summary>
        /// When the provider's extend-call button is disabled, the packet is ignored and the
        /// previously stored feature stays in place.
        /// </summary>
        private void HandleExtendCallASTFeature(ASTFeature ecFeature)
        {
            if (preferredDeviceMgr.ActiveProvider.IsSparkExtendCallButtonEnabled)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Storing Extend Call AST Feature packet" + ecFeature);
                astExtendCallFeature = ecFeature;
                HandleExtendCallEvent();
            }
        }

        /// <summary>
        /// A null session id, or one with no matching conversation, is logged and ignored.
        /// Otherwise a new conference wrapping that conversation replaces the active conference
        /// each time.
        /// </summary>
        private void HandleConferenceIdInSessionUpdatedEvent(string sessionID, string conferenceID)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                LOGTAG + "HandleConferenceIdInSessionUpdatedEvent" +
                    " sessionID=" + sessionID + " conferenceID=" + conferenceID);

            if (sessionID != null)
            {
                IConversation conv = this.myConversationManager.findAssociatedConversationbySessionID(sessionID);

                if (conv != null)
                {
                    IConference conf = new AddinConference(myBootstrapper, conv, null);
                    conf.ConferenceId = conferenceID;
                    this.myConversationManager.ActiveConference = conf;
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                        LOGTAG + "Ignoring event, can't find conversation with specified session id");
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "Ignoring event, session id is empty");
            }

        }

        #region Temp Conference
        /*****************************************************************
         * Click to Conference temporary conferences are created on the *
         * provider, another function will take care of building this    *
         * *****************************************************************/
        private bool ContainsTempConferenceContact(ContactDictionary participants)
        {
            // Matches on each contact's text: it must start with "CONFERENCE" and contain the
            // localized audio-conference string, so the result depends on the current display
            // language.
            foreach (IContact contact in participants.Values)
            {
                String entryName = contact.ToString();
                if (entryName.StartsWith("CONFERENCE") &&
                    entryName.Contains(myLanguageManager.GetDisplayText("String_AudioConference")))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on each key's text, where ContainsTempConferenceContact matches on the contact.
        /// When nothing matches, it returns the last key examined, or the empty string for an empty
        /// dictionary.
        /// </summary>
        private String GetTempConferenceContact(ContactDictionary participants)
        {
            String key = String.Empty;
            foreach (KeyValuePair<AddinURI, IContact> participant in participants)
            {
                key = participant.Key.ToString();
                if (key.StartsWith("CONFERENCE") &&
                    key.Contains(myLanguageManager.GetDisplayText("String_AudioConference")))
                {
                    break;
                }
            }
            return key;
        }
        #endregion


        /// <summary>
        /// The audio media-metric subscription is started only outside a VDI environment;
        /// endMediaMetricMonitor applies the same condition to stopping it.
        /// </summary>
        private void startMediaMetricMonitor()
        {
            if (!this.myBootstrapper.ConfigurationDataManager.VDIEnvironment)
            {
                engine.RequestStartMetricMonitor(MetricSubFrequency.TYPE.SUBSCRIPTION, "audioMediaMetrics");
            }
        }

        private void endMediaMetricMonitor()
        {
            if (!this.myBootstrapper.ConfigurationDataManager.VDIEnvironment)
            {
                engine.RequestEndMetricMonitor(MetricSubFrequency.TYPE.SUBSCRIPTION, "audioMediaMetrics");
            }
        }

        /// <summary>
        /// Cuts the address at the first "@": "1234@host" gives "1234", and an address without "@"
        /// is returned as it is.
        /// </summary>
        private string normalizeRemoteAddress(string remoteAddress)
        {
            if (remoteAddress.Contains("@"))
            {
                return remoteAddress.Substring(0, remoteAddress.IndexOf("@"));
            }
            return remoteAddress;
        }

        /// <summary>
        /// Sends a request to unmute the audio adaptor straight to the engine; no response handling
        /// is tied to it here.
        /// </summary>
        private void SendUnmuteAdaptorRequest()
        {
            UnmuteAdaptorRequest unmuteAdaptorRequest = new UnmuteAdaptorRequest();
            unmuteAdaptorRequest.mediaType = MediaType.TYPE.AUDIO;
            engine.SendMessage(unmuteAdaptorRequest);
        }

        /// <summary>
        /// Also points the shared myResult field at the entry as a side effect. An unknown
        /// connection id is only logged.
        /// </summary>
        private void UpdateRemoteProperty(bool isRemoteSession, String connectionId)
        {
            if (myResults.ContainsKey(connectionId))
            {
                myResult = myResults[connectionId];

                if (isRemoteSession)
                {
                    myResult["RemoteCall"] = "true";
                }
                else
                {
                    myResult["RemoteCall"] = "false";
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                LOGTAG + "UpdateRemoteProperty, the myResults does not contain the connection id : " + connectionId);
            }
        }
    }
}
