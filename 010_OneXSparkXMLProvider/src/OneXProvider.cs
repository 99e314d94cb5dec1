/*
 * Places and controls calls, audio, video, settings and feature buttons through the Spark engine.
 * Each public request becomes a SparkXML message with a fresh request id and goes out through
 * Send. Whatever the engine sends back enters OnEngineMessageReceived and is passed to the
 * SparkXMLEventHandler built in the constructor, which holds most of the shared state: login and
 * registration flags, feature states and the ids of pending requests. Enable must succeed before
 * any request reaches the engine. It starts the engine process, subscribes to its messages and
 * logs in, blocking while it polls the handler's flags. Disable logs off and drops the engine, and
 * after that Send only logs and discards messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;
using Framework;

namespace OneXSparkXMLProvider
{
    /// <summary>
    /// The provider that places and controls calls through the one-X / Flare (Spark) engine: each request goes to the
    /// engine as a SparkXML message, and what the engine sends back is handed to the SparkXMLEventHandler.
    /// </summary>
    public class OneXProvider : IProvider
    {
        private const string LOGTAG = "OneXProvider: ";
        /// <summary>
        /// Polling interval in milliseconds for the wait loops in Login and LoggOff. With the
        /// default timeout the loop sleeps at most 30000 / 50 = 600 times.
        /// </summary>
        private const int LOGIN_WAIT_STEP = 50;
        /// <summary>
        /// Used whenever the configured EngineEnableTimeout is zero or negative.
        /// </summary>
        private const int DEFAULT_LOGIN_TIMEOUT = 30000;

        #region Private fields
        private IBootstrapper myBootstrapper;
        private OneXProcessManager myOneXProcessManager;
        private IConfigurationDataManager myConfigurationDataManager;
        private ILanguageManager myLanguageManager;
        private PreferredDeviceManager myPreferredDeviceManager;
        private IPopupManager myPopupManager;
        /// <summary>
        /// Created once in the constructor and never replaced. Every engine message goes to it, and
        /// the flags it sets are what Login and LoggOff poll.
        /// </summary>
        private SparkXMLEventHandler eventHandler;
        private DiallingRules diallingRules;
        private CodecRules codecRules;
        private SecurityRules securityRules = new SecurityRules();
        /// <summary>
        /// Stays null until Enable has started the engine process, and Disable sets it back to
        /// null. Send, EndCall and the bool-returning setters all test it.
        /// </summary>
        private IEngine engine;
        /// <summary>
        /// Taken from the configuration in the constructor and again in Enable, unless
        /// SwitchLoginModeOnSpark has chosen it. It decides the login mode and DeviceType.
        /// </summary>
        private ProviderType myProviderType;
        /// <summary>
        /// Reset at the start of each Enable. It is set by Enable or Login when they fail, and read
        /// through GetProviderEnableError.
        /// </summary>
        private ProviderEnableError enableError = ProviderEnableError.None;
        /// <summary>
        /// Set by Login from the handler's registration flag. Cleared by LoggOff and
        /// ProviderForcedOut.
        /// </summary>
        private bool providerInService;
        private bool isDifferentExtension;
        /// <summary>
        /// Set by SwitchLoginModeOnSpark and never cleared here. Once it is set, Enable keeps the
        /// switched provider type instead of rereading the configuration.
        /// </summary>
        private bool loginModeSwitched;
        /// <summary>
        /// Only ever changed through Interlocked.Increment, so ids start at 1 and stay distinct
        /// across threads.
        /// </summary>
        private int lastRequestId;
        #endregion

        #region Constructor
        /// <summary>
        /// Collects the managers from the bootstrapper. The dialling and codec rule instances read
        /// here are the ones later merged by SetDialPlanSettings and SetAdvancedSettings.
        /// </summary>
        public OneXProvider(IBootstrapper bootstrapper, OneXProcessManager oneXProcessManager)
        {
            myBootstrapper = bootstrapper;
            myOneXProcessManager = oneXProcessManager;
            myConfigurationDataManager = bootstrapper.ConfigurationDataManager;
            myLanguageManager = bootstrapper.LanguageManager;
            myPreferredDeviceManager = bootstrapper.PreferredDeviceManager;
            myPopupManager = bootstrapper.PopupManager;
            myProviderType = myConfigurationDataManager.ActiveProviderType;

            diallingRules = myConfigurationDataManager.DiallingRules;
            codecRules = myConfigurationDataManager.CodecRules;

            // The handler gets the same rule objects, managers and bootstrapper that the provider
            // works with.
            eventHandler = new SparkXMLEventHandler(diallingRules, codecRules, securityRules, myPreferredDeviceManager, myLanguageManager,
                                                    myConfigurationDataManager, bootstrapper.UserOptionsPaneManager, bootstrapper, myPopupManager);
        }
        #endregion

        #region IManageable
        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initialize");
        }

        /// <summary>
        /// The steps run in order: refuse if another engine app runs, start the engine, subscribe
        /// once, mark the handler ready, refresh the provider type, log in, and only then publish
        /// the dialling rules. Each failure returns false with enableError set.
        /// </summary>
        public bool Enable()
        {
            enableError = ProviderEnableError.None;
            // A false answer means another application owns the engine, so nothing is started.
            if (!myOneXProcessManager.ShouldStartEngine())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "one-X Communicator is running, the engine is not started");
                enableError = ProviderEnableError.AnotherEngineAppIsRunning;
                return false;
            }
            if (myOneXProcessManager.StartEngine() != OneXProcessManager.ReturnCode.Success)
            {
                enableError = ProviderEnableError.EngineNotAvailable;
                return false;
            }
            // The null check keeps a single subscription across repeated Enable calls. Disable
            // unsubscribes and clears the field, so the next Enable subscribes again.
            if (engine == null)
            {
                engine = ServiceLocator.Current.GetInstance<IEngine>();
                engine.MessageReceived += OnEngineMessageReceived;
            }
            // Set before Login, so both flags are already true while Login waits for the engine's
            // answers.
            eventHandler.IsSparkEngineReady = true;
            eventHandler.IsSparkProviderEnabled = true;
            if (!loginModeSwitched)
            {
                // the configuration may have been corrected since the provider was created
                myProviderType = myConfigurationDataManager.ActiveProviderType;
            }
            // Blocks the calling thread until registration, a refused login or the timeout.
            if (!Login())
            {
                return false;
            }
            // Tel.MyDiallingRules is static and is assigned only after a successful login.
            Tel.MyDiallingRules = diallingRules;
            return true;
        }

        /// <summary>
        /// LoggOff runs first because it returns at once when engine is null. Only after it are the
        /// handler flags cleared and the engine dropped. Always returns true.
        /// </summary>
        public bool Disable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Disable");
            LoggOff();
            eventHandler.IsSparkProviderEnabled = false;
            eventHandler.ClearCallInfo();
            if (engine != null)
            {
                engine.MessageReceived -= OnEngineMessageReceived;
                engine = null;
            }
            return true;
        }
        #endregion

        #region Engine
        private int NextRequestId()
        {
            return Interlocked.Increment(ref lastRequestId);
        }

        /// <summary>
        /// Messages are not queued. A request made before Enable or after Disable is logged and
        /// lost, and the caller is not told.
        /// </summary>
        private void Send(BaseMessage message)
        {
            if (engine == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Engine not started, dropping " + message);
                return;
            }
            engine.SendMessage(message);
        }

        /// <summary>
        /// Feature flags can only turn true here, because |= never clears them and nothing in this
        /// class resets them. An "ec500" feature sets both the EC500 flag and the extend-call flag.
        /// Every message, feature or not, then goes to the handler.
        /// </summary>
        private void OnEngineMessageReceived(object sender, EngineMessageEventArgs e)
        {
            ASTFeature feature = e.Message as ASTFeature;
            if (feature != null)
            {
                // the engine reports the feature buttons the user has: those features are offered
                // (extending a live call is EC500's, as AddinConversationManager.ExtendCallFeatureIsEnabled has it)
                IsEC500FeatureEnabled |= feature.fnu == "ec500";
                IsSACFeatureEnabled |= feature.fnu == "send-all-calls";
                IsSparkExtendCallButtonEnabled |= feature.fnu == "ec500" || feature.fnu == "extend-call";
            }
            eventHandler.HandleSparkXMLEvent(e.Message);
        }

        /// <summary>
        /// The four result flags are cleared before the request goes out. Otherwise a value left
        /// from an earlier login could end the wait loop at once.
        /// </summary>
        private bool Login()
        {
            eventHandler.IsLoginResponseReceived = false;
            eventHandler.IsSparkEngineLoginSuccess = false;
            eventHandler.IsInvalidLoginCredentials = false;
            eventHandler.IsEndpointRegistered = false;
            eventHandler.IsLoginRequestSent = true;

            LoginRequest request = new LoginRequest();
            request.requestId = NextRequestId();
            request.userName = AccountManager.Instance.GetUserAccount();
            request.password = AccountManager.Instance.GetUserPassword();
            request.serverList = AccountManager.Instance.GetServerList();
            // SetLoginMode returns a dictionary, and only its "LoginMode" entry is sent.
            request.loginMode = eventHandler.SetLoginMode(myProviderType)["LoginMode"];
            // The telecommuter number is added only for the telecommuter type with a non-empty
            // number. In every other case the field is left unset.
            if (myProviderType == ProviderType.GetProviderType("telecommuter") && !Tel.IsNullOrEmpty(myConfigurationDataManager.TelecommuterNumber))
            {
                request.telecommuterNumber = myConfigurationDataManager.TelecommuterNumber.DiallableNumber;
            }
            Send(request);

            // For example, a configured timeout of 0 falls back to 30000 ms.
            int timeout = myConfigurationDataManager.EngineEnableTimeout > 0 ? myConfigurationDataManager.EngineEnableTimeout : DEFAULT_LOGIN_TIMEOUT;
            // The loop ends when the endpoint registers, or when a login response arrives that
            // reports failure, or when the timeout runs out. A successful response without
            // registration keeps it waiting. The counter adds the step per sleep rather than
            // measuring elapsed time.
            for (int waited = 0; waited < timeout && !eventHandler.IsEndpointRegistered &&
                 !(eventHandler.IsLoginResponseReceived && !eventHandler.IsSparkEngineLoginSuccess); waited += LOGIN_WAIT_STEP)
            {
                Thread.Sleep(LOGIN_WAIT_STEP);
            }

            // Success means only that the endpoint registered. A successful login response alone
            // does not count.
            providerInService = eventHandler.IsEndpointRegistered;
            if (!providerInService)
            {
                // Invalid credentials take precedence. Otherwise any response means LoginError,
                // and no response at all means ServerUnreachable, as when the timeout passes in
                // silence.
                enableError = eventHandler.IsInvalidLoginCredentials ? ProviderEnableError.InvalidLoginCredentials
                            : eventHandler.IsLoginResponseReceived ? ProviderEnableError.LoginError : ProviderEnableError.ServerUnreachable;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Login " + (providerInService ? "succeeded" : "failed: " + enableError));
            return providerInService;
        }

        /// <summary>
        /// Convenience overload that takes a fresh request id.
        /// </summary>
        private void SendSettings(IEnumerable<KeyValuePair<string, string>> values)
        {
            SendSettings(values, NextRequestId());
        }

        /// <summary>
        /// Sends the settings to the engine in the request of that id
        /// </summary>
        private void SendSettings(IEnumerable<KeyValuePair<string, string>> values, int requestId)
        {
            // Each key/value pair becomes one Setting, in enumeration order. An empty input still
            // sends a request with an empty array.
            List<Setting> settings = new List<Setting>();
            foreach (KeyValuePair<string, string> value in values)
            {
                Setting setting = new Setting();
                setting.name = value.Key;
                setting.value = value.Value;
                settings.Add(setting);
            }
            SetSettingsRequest request = new SetSettingsRequest();
            request.requestId = requestId;
            request.settings = settings.ToArray();
            Send(request);
        }

        /// <summary>
        /// Sends one SetASTFeatureRequest. Destination is null in every call here except call
        /// forwarding turned on.
        /// </summary>
        private void SendFeature(string fnu, string state, string destination)
        {
            SetASTFeatureRequest request = new SetASTFeatureRequest();
            request.requestId = NextRequestId();
            request.fnu = fnu;
            request.state = state;
            request.destination = destination;
            Send(request);
        }

        /// <summary>
        /// Anything other than "on", including null or "off", yields "on". For example, an EC500On
        /// of "on" gives "off".
        /// </summary>
        private static string Toggle(string state)
        {
            return state == "on" ? "off" : "on";
        }
        #endregion

        #region Provider state
        public bool IsRestartRequired
        {
            get { return eventHandler.IsRestartRequired; }
            set { eventHandler.IsRestartRequired = value; }
        }

        public ProviderType GetProviderType()
        {
            return myProviderType;
        }

        /// <summary>
        /// Requires both this class's flag and the handler's current registration. A later
        /// unregistration seen by the handler shows as out of service even though providerInService
        /// is still true.
        /// </summary>
        public bool ProviderInService
        {
            get { return providerInService && eventHandler.IsEndpointRegistered; }
        }

        public ProviderEnableError GetProviderEnableError()
        {
            return enableError;
        }

        public bool IsEC500FeatureEnabled { get; set; }

        public bool IsSACFeatureEnabled { get; set; }

        /// <summary>
        /// True from the moment GetSettingsRequestVideo sends until the handler records the answer.
        /// </summary>
        public bool IsGetSettingsRequestVideoInProgress
        {
            get { return eventHandler.SentGetSettingsReqVideo && !eventHandler.RcvGetSettingsRsp; }
        }

        public bool IsSparkExtendCallButtonEnabled { get; set; }

        public bool IsRemoteClientVDI
        {
            get { return eventHandler.RemoteClientType == RemoteClient.VDI; }
        }

        public bool IsEnableErrorDisplayed { get; private set; }

        /// <summary>
        /// Compares the lower-case type name: "cm323" gives "computer", "telecommuter" gives
        /// "telecommuter", and any other type gives "phone".
        /// </summary>
        public string DeviceType
        {
            get
            {
                switch (myProviderType.ToString().ToLower())
                {
                    case "cm323":
                        return "computer";
                    case "telecommuter":
                        return "telecommuter";
                    default:
                        return "phone";
                }
            }
        }

        public bool IsProviderDisabled
        {
            get { return !eventHandler.IsSparkProviderEnabled; }
        }

        public bool IsDifferentExtension()
        {
            return isDifferentExtension;
        }

        public void SetIsDifferentExtension(bool isDiffExt)
        {
            isDifferentExtension = isDiffExt;
        }

        /// <summary>
        /// Logs off first when in service, then records the new type and marks the switch so that
        /// later Enable calls keep it. A non-null telecommuter number is written to the
        /// configuration. Without an engine it returns true without logging in, and the type takes
        /// effect at the next Enable.
        /// </summary>
        public bool SwitchLoginModeOnSpark(bool isDeviceOutofService, ProviderType providerType, Tel telecommuterNumber)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Switching login mode to " + providerType);
            if (providerInService)
            {
                LoggOff();
            }
            myProviderType = providerType;
            loginModeSwitched = true;
            if (telecommuterNumber != null)
            {
                myConfigurationDataManager.TelecommuterNumber = telecommuterNumber;
            }
            if (engine == null)
            {
                return true;
            }
            return Login();
        }

        public void ClearCallInfo()
        {
            eventHandler.ClearCallInfo();
        }

        /// <summary>
        /// The engine logs as the add-in does: debug level in debug mode, else one level less (information)
        /// </summary>
        public void UpdateProviderLogLevel()
        {
            // Sends the add-in's level in debug mode and one below it otherwise, as a string
            // setting.
            int level = myConfigurationDataManager.isInDebugMode() ? Constants.LogLevelIntValue : Constants.LogLevelIntValue - 1;
            SendSettings(new[] { new KeyValuePair<string, string>(Constants.LocalLogLevel, level.ToString()) });
        }

        /// <summary>
        /// Only clears the handler's flag. The wait loop in Login does not read it.
        /// </summary>
        public void CancelLogin()
        {
            eventHandler.IsLoginRequestSent = false;
        }

        /// <summary>
        /// Returns at once without an engine or a registered endpoint. Otherwise it sends the
        /// logoff and waits until the handler reports the endpoint unregistered, or until the
        /// timeout. providerInService is cleared either way.
        /// </summary>
        public void LoggOff()
        {
            if (engine == null || !eventHandler.IsEndpointRegistered)
            {
                return;
            }
            eventHandler.IsLogoffStarted = true;
            LogoffRequest request = new LogoffRequest();
            request.requestId = NextRequestId();
            Send(request);
            int timeout = myConfigurationDataManager.EngineEnableTimeout > 0 ? myConfigurationDataManager.EngineEnableTimeout : DEFAULT_LOGIN_TIMEOUT;
            for (int waited = 0; waited < timeout && eventHandler.IsEndpointRegistered; waited += LOGIN_WAIT_STEP)
            {
                Thread.Sleep(LOGIN_WAIT_STEP);
            }
            providerInService = false;
        }

        /// <summary>
        /// Sends nothing to the engine. It only marks the provider out of service and clears the
        /// handler's call data.
        /// </summary>
        public void ProviderForcedOut()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Provider forced out");
            providerInService = false;
            eventHandler.ClearCallInfo();
        }

        /// <summary>
        /// Logs in again only when an engine exists, the provider is enabled and the endpoint is
        /// not registered. On failure Login records enableError, and its result is ignored here.
        /// </summary>
        public void handleRecoverFromSuspendMode()
        {
            if (engine != null && !eventHandler.IsEndpointRegistered && eventHandler.IsSparkProviderEnabled)
            {
                Login();
            }
        }
        #endregion

        #region Calls
        /// <summary>
        /// The request id is registered with the called number before sending, so the handler can
        /// tie the engine's answer to this call. A null called Tel fails before anything is sent.
        /// </summary>
        public void MakeCall(Tel calling, Tel called, bool bVideo = false)
        {
            CreateSessionRequest request = new CreateSessionRequest();
            request.requestId = NextRequestId();
            request.remoteAddress = called.DiallableNumber;
            request.video = bVideo;
            eventHandler.AddActiveMakeCallRequest(request.requestId, called);
            Send(request);
        }

        public void AnswerCall(string sessionid)
        {
            AcceptSessionRequest request = new AcceptSessionRequest();
            request.requestId = NextRequestId();
            // Int32.Parse throws on a non-numeric session id, before anything is sent. The same
            // holds for every method here that parses a session id.
            request.connectionId = Int32.Parse(sessionid);
            // wait for the EstablishedEvent before the answer counts
            eventHandler.HandleDeferredAnswerCall(request);
            Send(request);
        }

        /// <summary>
        /// Goes through the engine's RequestEndSession directly instead of a message. Without an
        /// engine nothing happens, and the id is not even parsed.
        /// </summary>
        public void EndCall(string sessionid)
        {
            if (engine != null)
            {
                engine.RequestEndSession(Int32.Parse(sessionid));
            }
        }

        public void HoldCall(string sessionid)
        {
            HoldSessionRequest request = new HoldSessionRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(sessionid);
            Send(request);
        }

        public void RetrieveCall(string sessionid)
        {
            UnholdSessionRequest request = new UnholdSessionRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(sessionid);
            // The handler starts waiting for the unhold response before the request is sent, so an
            // early answer is not missed.
            eventHandler.WaitForUnHoldSessionResponse(sessionid);
            Send(request);
        }

        public void TransferCall(string fromSessionid, string toSessionid)
        {
            TransferSessionRequest request = new TransferSessionRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(fromSessionid);
            // Both session ids are parsed before sending, so either one being non-numeric stops
            // the transfer.
            request.targetConnectionId = Int32.Parse(toSessionid);
            Send(request);
        }

        public void SendDialpadRequest(string sessionsid, string dialpadKeys)
        {
            SendDTMFRequest request = new SendDTMFRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(sessionsid);
            request.digits = dialpadKeys;
            Send(request);
        }

        public void GetCallSessionInformationList(string sessionid)
        {
            // The session id is stored before sending, so the handler can attach the engine's
            // answer to it.
            eventHandler.storeConnectIDForCallSessionInfoQuery(sessionid);
            GetCallSessionInformationRequest request = new GetCallSessionInformationRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(sessionid);
            Send(request);
        }

        public void IgnoreCall(string sessionid, int denialCode)
        {
            // Handled exactly like EndCall.
            EndCall(sessionid);
        }

        /// <summary>
        /// Redirects an alerting call (redirectUri is its session id) to another number, e.g. the voice mail
        /// </summary>
        public void RedirectCall(string redirectUri, Tel redirectedTel)
        {
            RedirectSessionRequest request = new RedirectSessionRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(redirectUri);
            request.remoteAddress = redirectedTel.DiallableNumber;
            Send(request);
        }

        /// <summary>
        /// Brings a call whose media is on another device (a remote session) to this endpoint
        /// </summary>
        public void JoinCall(string sessionid)
        {
            JoinSessionRequest request = new JoinSessionRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(sessionid);
            Send(request);
        }

        public void SetConferenceHeldStates(string confId, string state)
        {
            // Changes only the handler's conference state. Nothing is sent to the engine.
            eventHandler.SetMyConferenceToThisState(confId, state);
        }

        public void ExtendCall()
        {
            // Turns the extend-call feature on without a destination. CancelExtendCall turns it
            // off the same way.
            SendFeature("extend-call", "on", null);
        }

        public void CancelExtendCall()
        {
            SendFeature("extend-call", "off", null);
        }

        /// <summary>
        /// Creates a conference around the active call; the engine reports it on that call's session
        /// </summary>
        public void CreateConference()
        {
            CreateConferenceRequest request = new CreateConferenceRequest();
            request.requestId = NextRequestId();
            Send(request);
        }

        /// <summary>
        /// Ends the conference and all its calls
        /// </summary>
        public void EndConference(string conferenceId, string sessionid)
        {
            // Only the conference id goes into the request; the session id does not.
            EndConferenceRequest request = new EndConferenceRequest();
            request.requestId = NextRequestId();
            request.conferenceId = conferenceId;
            Send(request);
        }

        public void JoinToConference(string sessionid, string conferenceId)
        {
            JoinConferenceRequest request = new JoinConferenceRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(sessionid);
            request.conferenceId = conferenceId;
            Send(request);
        }

        public void RemoveFromConference(string sessionid, string conferenceId)
        {
            RemoveFromConferenceRequest request = new RemoveFromConferenceRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(sessionid);
            request.conferenceId = conferenceId;
            Send(request);
        }

        public void HoldConference(string conferenceId)
        {
            HoldConferenceRequest request = new HoldConferenceRequest();
            request.requestId = NextRequestId();
            request.conferenceId = conferenceId;
            Send(request);
        }

        public void UnholdConference(string conferenceId)
        {
            UnholdConferenceRequest request = new UnholdConferenceRequest();
            request.requestId = NextRequestId();
            request.conferenceId = conferenceId;
            Send(request);
        }
        #endregion

        #region Event handlers
        public void SetCallEventHandler(ICallEventHandler handler)
        {
            // Each of these setters only hands a target to the handler, which delivers the
            // matching events to it.
            eventHandler.CallEventHandler = handler;
        }

        public void SetCallForwardingEventHandler(ICallForwardingManager handler)
        {
            eventHandler.CallForwardingManager = handler;
        }

        public void SetMessageWaitingEventHandler(IMessageWaitingManager handler)
        {
            eventHandler.MessageWaitingManager = handler;
        }

        public void SetEC500EventHandler(IEC500Manager handler)
        {
            eventHandler.EC500Manager = handler;
        }

        public void SetSACEventHandler(ISACManager handler)
        {
            eventHandler.SACManager = handler;
        }

        public void SetAudioEventHandler(IAudioManager handler)
        {
            eventHandler.AudioEventHandler = handler;
        }

        public void SetVideoEventHandler(IVideoManager handler)
        {
            eventHandler.VideoEventHandler = handler;
        }

        public void SetSettingsEventHandler(SettingsManager handler)
        {
            eventHandler.SettingEventHandler = handler;
        }
        #endregion

        #region Call forwarding, EC500, Send All Calls
        public string SetCallForwarding(string forwardHref, Tel forwardedUri)
        {
            // The href is ignored, and the result is always an empty string.
            SetSparkCallForwarding(forwardedUri);
            return string.Empty;
        }

        public void SetSparkCallForwarding(Tel forwardedUri)
        {
            // A null or empty Tel turns forwarding off. For example, a number sends "call-fwd"
            // "on" with that number, while Tel.EMPTY sends "off" with a null destination. The
            // handler is flagged and its timer started before the request goes out.
            bool on = !Tel.IsNullOrEmpty(forwardedUri);
            eventHandler.HandleCallForwardingEvent(true);
            eventHandler.StartSetCallForwardingWaitingTimer();
            SendFeature("call-fwd", on ? "on" : "off", on ? forwardedUri.DiallableNumber : null);
        }

        public void CancelCallForwarding(string forwardHref)
        {
            // Cancelling is the same as setting forwarding to an empty number.
            SetSparkCallForwarding(Tel.EMPTY);
        }

        public string GetForwardsHref(string line)
        {
            return string.Empty;
        }

        public StringStringDictionary GetCallForwardingStatus(string forwardsHref)
        {
            // Built from the last call-fwd feature the handler holds. The dictionary stays empty
            // until one has arrived, and a null destination reads as an empty string.
            StringStringDictionary status = new StringStringDictionary();
            if (eventHandler.AstCallFwdFeature != null)
            {
                status["State"] = eventHandler.AstCallFwdFeature.state;
                status["Destination"] = eventHandler.AstCallFwdFeature.destination ?? string.Empty;
            }
            return status;
        }

        public string GetCallForwarding()
        {
            return eventHandler.AstCallFwdFeature == null ? string.Empty : eventHandler.AstCallFwdFeature.destination ?? string.Empty;
        }

        public string GetSparkCallForwardingStatus()
        {
            return eventHandler.ForwardingOn;
        }

        public void StopCallForwardingWaitTimer(bool wait)
        {
            // The timer is stopped before the handler is told, with the caller's flag.
            eventHandler.StopSetCallForwardingWaitingTimer();
            eventHandler.HandleCallForwardingEvent(wait);
        }

        public string SetEC500(string ec500Href)
        {
            SetSparkEC500();
            return string.Empty;
        }

        public string SetSAC(string sacHref)
        {
            SetSparkSAC();
            return string.Empty;
        }

        public void SetSparkEC500()
        {
            // Flips the state the handler last recorded rather than setting a fixed one, so two
            // calls in a row turn EC500 back. SetSparkSAC works the same way.
            SendFeature("ec500", Toggle(eventHandler.EC500On), null);
        }

        public void SetSparkSAC()
        {
            SendFeature("send-all-calls", Toggle(eventHandler.SACOn), null);
        }

        public void CancelEC500(string EC500Href)
        {
            // Cancel always sends "off", whatever the current state.
            SendFeature("ec500", "off", null);
        }

        public void CancelSAC(string SACHref)
        {
            SendFeature("send-all-calls", "off", null);
        }

        public string GetEC500sHref(string line)
        {
            return string.Empty;
        }

        public string GetSACsHref(string line)
        {
            return string.Empty;
        }

        public StringStringDictionary GetEC500Status(string EC500sHref)
        {
            StringStringDictionary status = new StringStringDictionary();
            // The only key is "State", holding the handler's raw EC500 state.
            status["State"] = eventHandler.EC500On;
            return status;
        }

        public StringStringDictionary GetSACStatus(string SACsHref)
        {
            StringStringDictionary status = new StringStringDictionary();
            status["State"] = eventHandler.SACOn;
            return status;
        }

        public string SparkEC500State()
        {
            return eventHandler.EC500On;
        }

        public string SparkSACState()
        {
            return eventHandler.SACOn;
        }

        /// <summary>
        /// The call functions the engine carries out
        /// </summary>
        public IList<string> GetSupportedFunctions()
        {
            // The same list for every call, taken from the handler class.
            return SparkXMLEventHandler.CallFunctions();
        }

        /// <summary>
        /// The functions each call allows in the state the engine reported, by session id
        /// </summary>
        public IDictionary<string, IList<string>> ExtractSupportedFunctionsFromResponse()
        {
            return eventHandler.SessionFunctions();
        }
        #endregion

        #region Audio
        public bool GetAudioDevices()
        {
            GetAudioDevicesRequest request = new GetAudioDevicesRequest();
            request.requestId = NextRequestId();
            Send(request);
            // The result only shows whether an engine was there to take the request, not whether
            // any devices were found. The other bool-returning requests below work the same way.
            return engine != null;
        }

        public void SetAudioDevices(Dictionary<AudioInterface.Type, AudioDeviceInfo> audioDevices, bool ringerEnabled, bool ringerSecondarySpecified)
        {
            SetAudioDevicesRequest request = new SetAudioDevicesRequest();
            request.requestId = NextRequestId();
            foreach (KeyValuePair<AudioInterface.Type, AudioDeviceInfo> device in audioDevices)
            {
                // The device's own Type picks the field. If two entries share a type, the later
                // one in enumeration wins. Other types are skipped, and a field no entry sets
                // stays unset in the request.
                switch (device.Value.Type)
                {
                    case Constants.PlaybackDevice:
                        request.playbackGuid = device.Value.Guid;
                        break;
                    case Constants.RecordDevice:
                        request.microphoneGuid = device.Value.Guid;
                        break;
                    case Constants.Ringer:
                        request.ringerGuid = device.Value.Guid;
                        break;
                }
            }
            request.enableRingerDevice = ringerEnabled;
            request.enableRingViaSecondDevice = ringerSecondarySpecified;
            Send(request);
        }

        public void SetAudioDeviceVolume(string deviceType, string deviceName, int volume, string deviceGUID)
        {
            SetVolumeRequest request = new SetVolumeRequest();
            request.requestId = NextRequestId();
            request.deviceType = AudioDeviceType.GetTypeFromName(deviceType);
            request.guid = deviceGUID;
            request.volume = volume;
            Send(request);
        }

        public void GetAudioDeviceVolume(string deviceType, string deviceName, string deviceGUID)
        {
            GetVolumeRequest request = new GetVolumeRequest();
            request.requestId = NextRequestId();
            request.deviceType = AudioDeviceType.GetTypeFromName(deviceType);
            request.guid = deviceGUID;
            Send(request);
        }

        public void MuteUnmuteSpeaker(string deviceType, string deviceName, int volume, string deviceGUID)
        {
            SetVolumeRequest request = new SetVolumeRequest();
            request.requestId = NextRequestId();
            request.deviceType = AudioDeviceType.GetTypeFromName(deviceType);
            request.guid = deviceGUID;
            request.volume = volume;
            // A volume of 0 counts as mute. The request id goes into the matching handler field,
            // so the handler can recognise the response.
            if (volume == 0)
            {
                eventHandler.MuteSpeakerRequestId = request.requestId;
            }
            else
            {
                eventHandler.UnMuteSpeakerRequestId = request.requestId;
            }
            Send(request);
        }

        public void MuteMicrophone()
        {
            MuteAdaptorRequest request = new MuteAdaptorRequest();
            request.requestId = NextRequestId();
            request.mediaType = MediaType.TYPE.AUDIO;
            Send(request);
        }

        public void UnmuteMicrophone()
        {
            UnmuteAdaptorRequest request = new UnmuteAdaptorRequest();
            request.requestId = NextRequestId();
            request.mediaType = MediaType.TYPE.AUDIO;
            Send(request);
        }

        public void MuteRemoteClient()
        {
            // The remote client is muted the same way as the local microphone.
            MuteMicrophone();
        }

        public void UnMuteRemoteClient()
        {
            UnmuteMicrophone();
        }
        #endregion

        #region Settings
        public bool SetAccountSettings(StringStringDictionary dictionary)
        {
            SendSettings(dictionary);
            return engine != null;
        }

        public bool SetLoginSettings(StringIntDictionary dictionary)
        {
            List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
            foreach (KeyValuePair<string, int> value in dictionary)
            {
                // Each int is sent as its ToString text, for example 3 becomes "3".
                values.Add(new KeyValuePair<string, string>(value.Key, value.Value.ToString()));
            }
            SendSettings(values);
            return engine != null;
        }

        public bool SetLoginSettingsForTeleCommuterMode(StringIntDictionary loginModeDictionary, StringStringDictionary teleCommuterNumberDictionary)
        {
            // Login settings go out first, then the account settings. The result reflects only the
            // second call.
            SetLoginSettings(loginModeDictionary);
            return SetAccountSettings(teleCommuterNumberDictionary);
        }

        public bool SetAdvancedSettings(AdvancedSetting AdvancedSettings)
        {
            // The new codecs are merged into the kept rules, and the whole merged set is sent, not
            // just the change.
            codecRules.Merge(AdvancedSettings.Codecs);
            SendSettings(codecRules.ToDictionary(new SparkXMLSettingsNameMap()));
            return engine != null;
        }

        public DiallingRules GetDiallingRules()
        {
            return diallingRules;
        }

        public CodecRules GetCodecRules()
        {
            return codecRules;
        }

        public SecurityRules GetSecurityRules()
        {
            return securityRules;
        }

        public bool SetDialPlanSettings(DialPlanSettings dialPlanSettings)
        {
            // The merge updates the rules the handler and the static Tel.MyDiallingRules use. The
            // settings then pass through the handler's EnableDialingRules before sending.
            diallingRules.Merge(dialPlanSettings.Rules);
            Tel.MyDiallingRules = diallingRules;
            SendSettings(eventHandler.EnableDialingRules(diallingRules.ToDictionary(new SparkXMLSettingsNameMap())));
            return engine != null;
        }

        public bool SetTeleCommuterPhoneNumber(TeleCommuterSetting teleCommuterSetting)
        {
            // A null TelecommuterNumber in the setting fails before sending.
            SendSettings(new[] { new KeyValuePair<string, string>(Constants.TELECOMMUTER_NUMBER, teleCommuterSetting.TelecommuterNumber.DiallableNumber) });
            return engine != null;
        }

        /// <summary>
        /// The identity certificate (by thumbprint, empty for none) the engine presents on its secure connection
        /// </summary>
        public bool SetCertificateSetting(string thumbprint)
        {
            // The setting name comes from the name map. An empty thumbprint means no certificate.
            SendSettings(new[] { new KeyValuePair<string, string>(new SparkXMLSettingsNameMap().IdentityCertificate, thumbprint) });
            return engine != null;
        }

        public void GetSelectSettingsRequest(string[] settings)
        {
            SendGetSettings(settings, NextRequestId());
        }

        /// <summary>
        /// Asks the engine for the named settings (all of them when none are named) in the request of that id
        /// </summary>
        private void SendGetSettings(string[] settings, int requestId)
        {
            // (the message class, not the member of the same name)
            Galdevia.UCA.SparkManager.GetSettingsRequest request = new Galdevia.UCA.SparkManager.GetSettingsRequest();
            request.requestId = requestId;
            request.names = settings;
            Send(request);
        }

        public void GetSettingsRequest()
        {
            // A null list asks for all settings.
            GetSelectSettingsRequest(null);
        }
        #endregion

        #region Video
        /// <summary>
        /// The windows (handles) the engine renders the local and the remote video in
        /// </summary>
        public void SendVideoWindowControlRequest(string localPanel, string RemotePanel)
        {
            SetVideoWindowRequest request = new SetVideoWindowRequest();
            request.requestId = NextRequestId();
            // The window handles are passed as strings, and the engine renders into them.
            request.localWindow = localPanel;
            request.remoteWindow = RemotePanel;
            Send(request);
        }

        public void StartVideo(string connectionId)
        {
            SendVideoAction(connectionId, Constants.MediaActionStart);
        }

        public void StopVideo(string connectionId)
        {
            SendVideoAction(connectionId, Constants.MediaActionStop);
        }

        public void ResumeVideo(string connectionId)
        {
            SendVideoAction(connectionId, Constants.MediaActionUnmute);
        }

        public void PauseVideo(string connectionId)
        {
            SendVideoAction(connectionId, Constants.MediaActionMute);
        }

        /// <summary>
        /// All four video actions share one request type. Pause and resume are sent as the mute and
        /// unmute media actions.
        /// </summary>
        private void SendVideoAction(string connectionId, string action)
        {
            SessionMediaActionRequest request = new SessionMediaActionRequest();
            request.requestId = NextRequestId();
            request.connectionId = Int32.Parse(connectionId);
            request.mediaType = MediaType.TYPE.VIDEO;
            request.action = action;
            Send(request);
        }

        public bool GetVideoCameraInfo()
        {
            GetVideoCameraInfoRequest request = new GetVideoCameraInfoRequest();
            request.requestId = NextRequestId();
            Send(request);
            return engine != null;
        }

        public bool GetSettingsRequestVideo(IList<string> settings)
        {
            // the answer is told from the other settings answers by the id of the request
            eventHandler.RcvGetSettingsRsp = false;
            eventHandler.SentGetSettingsReqVideo = true;
            // The id is stored before the request is sent, so even a quick answer can be matched.
            // A null settings list fails in the List constructor after the flags are already set.
            eventHandler.SentGetSettingsReqIdVideo = NextRequestId();
            SendGetSettings(new List<string>(settings).ToArray(), eventHandler.SentGetSettingsReqIdVideo);
            return engine != null;
        }

        public bool SetSettingsRequestVideo(StringStringDictionary dictionary)
        {
            eventHandler.RcvSetSettingsRsp = false;
            eventHandler.SentSetSettingsReqVideo = true;
            // Mirrors the get case. RcvSetSettingsRsp stays false until the handler matches the
            // answer to this id.
            eventHandler.SentSetSettingsReqIdVideo = NextRequestId();
            SendSettings(dictionary, eventHandler.SentSetSettingsReqIdVideo);
            return engine != null;
        }
        #endregion
    }
}
