/*
 * Routes every message from the engine to the handler for its type and keeps the per-call records
 * that the rest of the handler reads. Each call lives in myResults (names and state) and
 * myTelResults (numbers), keyed by connection id, or by the key from ActiveCallRequestId while an
 * own MakeCall waits for its session. Conferences live in myConferenceResults. Session events
 * update these records and raise call events through callEventHandler; audio, video, settings,
 * login and feature messages set flags or go to the audio, video, message-waiting and call-list
 * managers. Established and terminating events for a connection the delayedEventManager is holding
 * go to it instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Framework;
using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;
using Microsoft.Practices.ServiceLocation;

namespace OneXSparkXMLProvider
{
    // handle incoming SPARK event messages: the dispatcher
    public partial class SparkXMLEventHandler
    {
        /// <summary>
        /// Read by the EndpointUnregisteredEvent branch to tell a requested logoff from an
        /// unregistration nobody asked for; a new registration clears it.
        /// </summary>
        internal bool IsLogoffStarted
        {
            get { return isLogoffStarted; }
            set { isLogoffStarted = value; }
        }

        /// <summary>
        /// Entry point of every message the engine sends (and of the events the DelayedEvents hand back):
        /// each goes to its handler.
        /// </summary>
        public void HandleSparkXMLEvent(BaseMessage sparkEvent)
        {
            // Every message is logged as XML at verbose level before any handling, including those
            // that match no branch.
            logger.Write(TraceEventType.Verbose, LOGTAG + "HandleSparkXMLEvent: " + messageFactory.ToXml(sparkEvent));

            // The branches are tested in order and only the first match runs. A message type that
            // appears in an earlier branch never reaches the last branch, which logs the failed
            // responses nothing else took.
            if (sparkEvent is SessionCreatedEvent)
            {
                HandleSessionCreatedEvent((SessionCreatedEvent)sparkEvent);
            }
            else if (sparkEvent is IncomingSessionEvent)
            {
                HandleIncomingSessionEvent((IncomingSessionEvent)sparkEvent);
            }
            else if (sparkEvent is SessionUpdatedEvent)
            {
                HandleSessionUpdatedEvent((SessionUpdatedEvent)sparkEvent);
            }
            else if (sparkEvent is EstablishedEvent)
            {
                HandleEstablishedEvent((EstablishedEvent)sparkEvent);
            }
            else if (sparkEvent is SessionEndedEvent || sparkEvent is FailedEvent)
            {
                // Ended and failed sessions share one handler, which finds the connection id in
                // whichever type arrived.
                HandleTerminatingEvent(sparkEvent);
            }
            else if (sparkEvent is HoldSessionResponse)
            {
                HandleHoldSessionResponse((HoldSessionResponse)sparkEvent);
            }
            else if (sparkEvent is UnholdSessionResponse)
            {
                HandleUnholdSessionResponse((UnholdSessionResponse)sparkEvent);
            }
            else if (sparkEvent is CallSessionInformationResponse)
            {
                CallSessionInformationResponse response = (CallSessionInformationResponse)sparkEvent;
                // The call list is keyed by the connection id as a string, the same form used for
                // the myResults keys.
                callSessionInformationListManger.HandleEvent(response.connectionId.ToString(), response.connectionState);
            }
            else if (sparkEvent is ASTFeature)
            {
                HandleASTFeature((ASTFeature)sparkEvent);
            }
            else if (sparkEvent is GetAudioDevicesResponse)
            {
                BuildGetAudioDevicesResponse((GetAudioDevicesResponse)sparkEvent);
            }
            else if (sparkEvent is SetAudioDevicesResponse)
            {
                BuildSetAudioDevicesResponse((SetAudioDevicesResponse)sparkEvent);
            }
            else if (sparkEvent is SetVolumeResponse)
            {
                BuildSetVolumeResponse((SetVolumeResponse)sparkEvent);
            }
            else if (sparkEvent is GetVolumeResponse)
            {
                BuildGetVolumeResponse((GetVolumeResponse)sparkEvent);
            }
            else if (sparkEvent is AudioDeviceSelectionEvent)
            {
                HandleAudioDeviceSelectionChangedEvent((AudioDeviceSelectionEvent)sparkEvent);
            }
            else if (sparkEvent is MuteAdaptorResponse || sparkEvent is UnmuteAdaptorResponse)
            {
                ResponseMessage response = (ResponseMessage)sparkEvent;
                // The message's type name tells the audio handler which of the two settings
                // answered, together with the status code and reason.
                audioEventHandler.HandleAudioEvent(new AudioSettingEventArgs(sparkEvent.GetType().Name, response.statusCode, response.reason));
            }
            else if (sparkEvent is MuteStateEvent)
            {
                // With a VDI remote client the engine's mute state goes to the remote client;
                // otherwise it becomes the local audio handler's state.
                if (remoteClientType == RemoteClient.VDI)
                {
                    UpdateRemoteClientMuteState(((MuteStateEvent)sparkEvent).muted);
                }
                else
                {
                    audioEventHandler.AudioMuted = ((MuteStateEvent)sparkEvent).muted;
                }
            }
            else if (sparkEvent is MessageWaitingEvent)
            {
                // Without a message-waiting manager the indication is dropped.
                if (messageWaitingManager != null)
                    messageWaitingManager.MessageWaiting = ((MessageWaitingEvent)sparkEvent).messageWaiting;
            }
            else if (sparkEvent is LoginResponse)
            {
                LoginResponse response = (LoginResponse)sparkEvent;
                // Both the status code and the failure reason code receive the response's status
                // code. A status of 0 counts as success and 1 as invalid credentials; any other
                // code leaves both flags false. The received flag is set after the status fields.
                LastLoginStatusCode = response.statusCode;
                LastLoginFailureReasonCode = response.statusCode;
                IsSparkEngineLoginSuccess = response.statusCode == 0;
                IsInvalidLoginCredentials = response.statusCode == 1;
                IsLoginResponseReceived = true;
            }
            else if (sparkEvent is EndpointRegisteredEvent)
            {
                // A registration clears the unexpected-unregistration, out-of-service and
                // logoff-started flags before LoginStatusUpdate subscribers, if any, are notified.
                IsEndpointUnRegisteredUnexpected = false;
                IsOutOfService = false;
                isLogoffStarted = false;
                IsEndpointRegistered = true;
                if (LoginStatusUpdate != null)
                {
                    LoginStatusUpdate(this, EventArgs.Empty);
                }
            }
            else if (sparkEvent is LogoffResponse)
            {
                // Only the outcome is stored here; the registration flags change when the
                // EndpointUnregisteredEvent arrives.
                IsLogoffSucceeded = ((LogoffResponse)sparkEvent).statusCode == 0;
            }
            else if (sparkEvent is EndpointUnregisteredEvent)
            {
                // Without a logoff in progress the unregistration counts as unexpected and out of
                // service: isLogoffStarted false makes both flags true, true makes both false.
                IsEndpointUnRegisteredUnexpected = !isLogoffStarted;
                IsOutOfService = !isLogoffStarted;
                IsEndpointRegistered = false;
                if (LogoffStatusUpdate != null)
                {
                    LogoffStatusUpdate(this, EventArgs.Empty);
                }
            }
            else if ((sparkEvent is HoldConferenceResponse || sparkEvent is UnholdConferenceResponse) && ((ResponseMessage)sparkEvent).statusCode == 0)
            {
                // Only a status of 0 enters this branch; a failed hold or unhold of a conference
                // falls through to the log at the end. The response type picks both the id field
                // and the new state.
                bool held = sparkEvent is HoldConferenceResponse;
                SetConferenceState(held ? ((HoldConferenceResponse)sparkEvent).conferenceId : ((UnholdConferenceResponse)sparkEvent).conferenceId,
                                   held ? AddinConversationState.Held : AddinConversationState.Connected);
            }
            else if (sparkEvent is EndConferenceResponse && ((EndConferenceResponse)sparkEvent).statusCode == 0)
            {
                string conferenceId = ((EndConferenceResponse)sparkEvent).conferenceId;
                // An unknown conference id does nothing. A known one is removed first and then
                // reported as ended with the session id stored when the conference was first seen.
                StringStringDictionary conference = GetMyConferenceResult(conferenceId);
                if (conference != null)
                {
                    myConferenceResults.Remove(conferenceId);
                    callEventHandler.HandleCallEvent(CreateConferenceEventArgs(conferenceId, conference["sessionid"], AddinConversationState.Ended));
                }
            }
            else if (sparkEvent is SetSettingsResponse || sparkEvent is GetSettingsResponse)
            {
                HandleSettingsResponse((ResponseMessage)sparkEvent);
            }
            else if (sparkEvent is SessionMediaActionResponse)
            {
                SessionMediaActionResponse response = (SessionMediaActionResponse)sparkEvent;
                // The requested action goes in the values; HandleVideoEvent adds the status code.
                StringStringDictionary values = new StringStringDictionary();
                values["action"] = response.action;
                HandleVideoEvent(Constants.SessionMediaActionResponse, response.connectionId.ToString(), response.statusCode, values);
            }
            else if (sparkEvent is SessionMediaVideoActivityEvent)
            {
                // the engine changed the session's video itself (e.g. started the video of a video call)
                SessionMediaVideoActivityEvent activity = (SessionMediaVideoActivityEvent)sparkEvent;
                StringStringDictionary values = new StringStringDictionary();
                values["action"] = activity.action;
                // This is an event, not the answer to a request, so its status code is passed as
                // 0.
                HandleVideoEvent(Constants.SessionMediaVideoActivityEvent, activity.connectionId.ToString(), 0, values);
            }
            else if (sparkEvent is VideoSignalingIdleEvent)
            {
                // the session's video ended (e.g. with the session)
                HandleVideoEvent(Constants.VideoSignalingIdleEvent, ((VideoSignalingIdleEvent)sparkEvent).connectionId.ToString(), 0, null);
            }
            else if (sparkEvent is GetVideoCameraInfoResponse)
            {
                // the cameras (name = id), and the one in use
                GetVideoCameraInfoResponse response = (GetVideoCameraInfoResponse)sparkEvent;
                StringStringDictionary values = new StringStringDictionary();
                // A null camera list counts as empty. Cameras are keyed by name, so a repeated
                // name keeps the id of the last such camera.
                foreach (Camera camera in response.cameras ?? new Camera[0])
                {
                    values[camera.name] = camera.id;
                }
                if (response.selectedCamera != null)
                {
                    // The camera in use is stored under the preferred-camera setting key and
                    // replaces a camera entry of that name.
                    values[VideoManager.PreferredCameraSetting] = response.selectedCamera;
                }
                HandleVideoEvent(Constants.GetVideoCameraInfoResponse, null, response.statusCode, values);
            }
            else if (sparkEvent is SetVideoWindowResponse)
            {
                // The window answer concerns no session, so no connection id is passed.
                HandleVideoEvent(Constants.SetVideoWindowResponse, null, ((SetVideoWindowResponse)sparkEvent).statusCode, null);
            }
            else if (sparkEvent is ResponseMessage && ((ResponseMessage)sparkEvent).statusCode != 0)
            {
                // Catch-all for failed responses that matched no earlier branch; a successful
                // unmatched response is only visible in the verbose log above.
                logger.Write(TraceEventType.Information, LOGTAG + sparkEvent + " failed: " + ((ResponseMessage)sparkEvent).statusCode + " " + ((ResponseMessage)sparkEvent).reason);
            }
        }

        #region Session events

        /// <summary>
        /// Tells an own MakeCall session from one started elsewhere. For the first, the pending
        /// records are moved to the connection id and an outgoing connecting event is raised. For
        /// the second, a record with this client as calling party and state "makingcall" is created
        /// with no event. A connection id that is already known and matches no pending request
        /// leaves everything unchanged.
        /// </summary>
        private void HandleSessionCreatedEvent(SessionCreatedEvent sessionCreatedEvent)
        {
            string connectionId = sessionCreatedEvent.connectionId.ToString();
            // A pending MakeCall is stored under this key, built from the request id, until its
            // session is created.
            string requestKey = ActiveCallRequestId(sessionCreatedEvent.requestId);

            if (myResults.ContainsKey(requestKey))
            {
                // the session of our own MakeCall request
                StringStringDictionary result = myResults[requestKey];
                StringTelDictionary telResult = myTelResults[requestKey];
                // Both pending records are read into locals before RemoveActiveMakeCallRequest
                // runs, so they are still at hand below.
                RemoveActiveMakeCallRequest(sessionCreatedEvent.requestId);

                result["sessionid"] = connectionId;
                result["calledName"] = sessionCreatedEvent.remoteUserName ?? string.Empty;
                result["RemoteCall"] = "false";
                result["State"] = "connecting";
                // The same record objects are now reachable by connection id, which later session
                // events use.
                myResults[connectionId] = result;
                myTelResults[connectionId] = telResult;

                CallEventArgs callEvt = CreateCallEventArgs(telResult["calling"], result["callingName"], telResult["called"],
                                                            result["calledName"], connectionId, result["State"]);
                callEvt.IsOutgoing = true;
                callEventHandler.HandleCallEvent(callEvt);
            }
            else if (!myResults.ContainsKey(connectionId))
            {
                // a call started outside the add-in (e.g. from the desk phone): the remote party comes with the session update
                StringStringDictionary result = new StringStringDictionary();
                StringTelDictionary telResult = new StringTelDictionary();
                result["sessionid"] = connectionId;
                result["RemoteCall"] = "false";
                telResult["calling"] = Tel.MyNumber;
                result["callingName"] = myConfigurationDataManager.MyClientName;
                telResult["called"] = Tel.EMPTY;
                result["calledName"] = string.Empty;
                result["State"] = "makingcall";
                myResults[connectionId] = result;
                myTelResults[connectionId] = telResult;
            }
        }

        /// <summary>
        /// A repeated incoming event for a known connection is ignored. A new record puts this
        /// client as called party, leaves the caller empty and sets state "idle", and raises no
        /// call event.
        /// </summary>
        private void HandleIncomingSessionEvent(IncomingSessionEvent incomingSessionEvent)
        {
            string connectionId = incomingSessionEvent.connectionId.ToString();
            if (myResults.ContainsKey(connectionId))
            {
                return;
            }

            StringStringDictionary result = new StringStringDictionary();
            StringTelDictionary telResult = new StringTelDictionary();
            result["sessionid"] = connectionId;
            result["RemoteCall"] = "false";
            telResult["calling"] = Tel.EMPTY;
            result["callingName"] = string.Empty;
            telResult["called"] = Tel.MyNumber;
            result["calledName"] = myConfigurationDataManager.MyClientName;
            result["State"] = "idle";
            if (string.IsNullOrEmpty(incomingSessionEvent.remoteAddress))
            {
                // With no remote address the calling party is marked unknown right away.
                SetRemotePartyUnknown(ref result, ref telResult, "calling");
            }
            myResults[connectionId] = result;
            myTelResults[connectionId] = telResult;
        }

        /// <summary>
        /// Events for connections without a record are logged and dropped. The remote property and
        /// the session update are applied before the conference id is considered.
        /// </summary>
        private void HandleSessionUpdatedEvent(SessionUpdatedEvent sessionUpdatedEvent)
        {
            string connectionId = sessionUpdatedEvent.connectionId.ToString();
            if (!myResults.ContainsKey(connectionId))
            {
                logger.Write(TraceEventType.Verbose, LOGTAG + "SessionUpdatedEvent for unknown session " + connectionId);
                return;
            }

            UpdateRemoteProperty(sessionUpdatedEvent.remoteSession, connectionId);
            ProcessSessionUpdateEvent(sessionUpdatedEvent.remoteAddress ?? string.Empty, myResults[connectionId], myTelResults[connectionId], sessionUpdatedEvent);

            string conferenceId = sessionUpdatedEvent.conferenceId;
            // The record is checked again so that the indexer below cannot throw if the session is
            // gone by then.
            if (!string.IsNullOrEmpty(conferenceId) && myResults.ContainsKey(connectionId))
            {
                myResults[connectionId]["conferenceid"] = conferenceId;
                // The first session to report a conference id becomes its leader. If sessions 5
                // and 7 both report "c1", session 5 creates the conference record with sessionid
                // 5; session 7 only gets the conference id written into its own record.
                if (!myConferenceResults.ContainsKey(conferenceId))
                {
                    // a new conference, reported on its leader's session; the sessions joined later are only recorded
                    StringStringDictionary conference = new StringStringDictionary();
                    conference["sessionid"] = connectionId;
                    conference["State"] = AddinConversationState.Connected;
                    myConferenceResults[conferenceId] = conference;
                    HandleConferenceIdInSessionUpdatedEvent(connectionId, conferenceId);
                }
            }
        }

        /// <summary>
        /// A connection the delayedEventManager is holding gets the event queued, before the record
        /// check. Otherwise a known call becomes "connected" and is reported, then video is enabled
        /// and media metric monitoring starts.
        /// </summary>
        private void HandleEstablishedEvent(EstablishedEvent establishedEvent)
        {
            string connectionId = establishedEvent.connectionId.ToString();
            if (delayedEventManager.IsDelayingEventsForThisConnectionId(connectionId))
            {
                delayedEventManager.HandleEvent(connectionId, establishedEvent);
                return;
            }
            if (!myResults.ContainsKey(connectionId))
            {
                return;
            }

            StringStringDictionary result = myResults[connectionId];
            StringTelDictionary telResult = myTelResults[connectionId];
            result["State"] = "connected";

            CallEventArgs callEvt = CreateCallEventArgs(telResult["calling"], result["callingName"], telResult["called"],
                                                        result["calledName"], connectionId, result["State"]);
            // RemoteCall holds the text "true" or "false"; only an exact "true" marks the session
            // as remotely established.
            callEvt.IsRemoteSessionEstablished = string.Equals(result["RemoteCall"], "true");
            // The call counts as outgoing unless this client is its called party.
            callEvt.IsOutgoing = !IamCalledParty(connectionId);
            callEventHandler.HandleCallEvent(callEvt);
            // the call can carry video now
            HandleVideoEvent(Constants.EstablishedEvent, connectionId, 0, null);

            startMediaMetricMonitor();
        }

        /// <summary>
        /// Failure of a pending MakeCall is checked first, by request id, and handled before the
        /// delay check, because no connection record exists yet. Otherwise the event is queued for
        /// a delayed connection, ignored for an unknown one, or cleans up the call.
        /// </summary>
        private void HandleTerminatingEvent(BaseMessage terminatingEvent)
        {
            FailedEvent failedEvent = terminatingEvent as FailedEvent;
            // The cast assumes that only FailedEvent or SessionEndedEvent reaches this method,
            // which the dispatcher's branch ensures.
            string connectionId = failedEvent != null ? failedEvent.connectionId.ToString() : ((SessionEndedEvent)terminatingEvent).connectionId.ToString();

            if (failedEvent != null && myResults.ContainsKey(ActiveCallRequestId(failedEvent.requestId)))
            {
                // our MakeCall request failed before a session was created
                string requestKey = ActiveCallRequestId(failedEvent.requestId);
                StringTelDictionary telResult = myTelResults[requestKey];
                RemoveActiveMakeCallRequest(failedEvent.requestId);
                // The pending request is reported as failed under its request key, with the
                // invalid-called-party reason text.
                HandleCleanUpCallEvent(telResult["calling"], telResult["called"], requestKey, "failed", ConversationStateReasonText.GetReasonText("String_InvalidCalledParty"));
                return;
            }

            if (delayedEventManager.IsDelayingEventsForThisConnectionId(connectionId))
            {
                delayedEventManager.HandleEvent(connectionId, terminatingEvent);
                return;
            }
            if (!myResults.ContainsKey(connectionId))
            {
                return;
            }

            // The call is reported as failed or disconnected before its cached data is cleared, so
            // the cleanup still finds the numbers and names.
            HandleCleanUpCallEvent(myTelResults[connectionId]["calling"], myTelResults[connectionId]["called"], connectionId,
                                   failedEvent != null ? "failed" : "disconnected", null);
            CleanupCachedCurrentCallData(connectionId);

            // Media metric monitoring stops only when no call is left.
            if (!IsCallExist())
            {
                endMediaMetricMonitor();
            }
        }

        private void HandleHoldSessionResponse(HoldSessionResponse response)
        {
            string connectionId = response.connectionId.ToString();
            // A failed hold or one for an unknown session is only logged; the record keeps its
            // state.
            if (response.statusCode != 0 || !myResults.ContainsKey(connectionId))
            {
                logger.Write(TraceEventType.Information, LOGTAG + "Hold of session " + connectionId + " failed: " + response.reason);
                return;
            }

            SetMyConversationToThisState(connectionId, "held");
            callEventHandler.HandleCallEvent(CreateCallEventArgs(myTelResults[connectionId]["calling"], myResults[connectionId]["callingName"],
                                                                 myTelResults[connectionId]["called"], myResults[connectionId]["calledName"],
                                                                 connectionId, "held"));
        }

        private void HandleUnholdSessionResponse(UnholdSessionResponse response)
        {
            string connectionId = response.connectionId.ToString();
            // The wait for this session's unhold is released under the lock before the status
            // check, so a failed answer also ends the wait. An answer for another session leaves
            // the wait set.
            lock (unholdSessionResponseLock)
            {
                if (waitingForUnholdSessionResponse && waitingForUnholdSessionId == response.connectionId)
                {
                    waitingForUnholdSessionResponse = false;
                    waitingForUnholdSessionId = -999;
                }
            }
            // Failure or an unknown session is logged and the record keeps its state.
            if (response.statusCode != 0 || !myResults.ContainsKey(connectionId))
            {
                logger.Write(TraceEventType.Information, LOGTAG + "Unhold of session " + connectionId + " failed: " + response.reason);
                return;
            }

            SetMyConversationToThisState(connectionId, "connected");
            callEventHandler.HandleCallEvent(CreateCallEventArgs(myTelResults[connectionId]["calling"], myResults[connectionId]["callingName"],
                                                                 myTelResults[connectionId]["called"], myResults[connectionId]["calledName"],
                                                                 connectionId, "connected"));
        }

        /// <summary>
        /// The conference and each of its calls are held or back
        /// </summary>
        private void SetConferenceState(string conferenceId, string state)
        {
            // The conference record changes first, then each session record carrying this
            // conference id gets the same state and a call event.
            SetMyConferenceToThisState(conferenceId, state);
            // The loop runs over a copy of myResults so the dictionary can change during the call
            // events without breaking the enumeration. Records without a conference id are
            // skipped.
            foreach (KeyValuePair<string, StringStringDictionary> result in new List<KeyValuePair<string, StringStringDictionary>>(myResults))
            {
                string sessionConference;
                if (result.Value.TryGetValue("conferenceid", out sessionConference) && sessionConference == conferenceId)
                {
                    result.Value["State"] = state;
                    callEventHandler.HandleCallEvent(CreateCallEventArgs(myTelResults[result.Key]["calling"], result.Value["callingName"],
                                                                         myTelResults[result.Key]["called"], result.Value["calledName"], result.Key, state));
                }
            }
        }

        #endregion

        #region Settings and video

        /// <summary>
        /// The answer to a settings request: a video one goes to the video manager
        /// </summary>
        private void HandleSettingsResponse(ResponseMessage response)
        {
            if (response is GetSettingsResponse)
            {
                // The received flag is set for any settings answer. Only the answer whose request
                // id matches the outstanding video request goes to the video manager, and its sent
                // flag is cleared so it is forwarded once.
                RcvGetSettingsRsp = true;
                if (SentGetSettingsReqVideo && response.requestId == SentGetSettingsReqIdVideo)
                {
                    SentGetSettingsReqVideo = false;
                    StringStringDictionary values = new StringStringDictionary();
                    // A null settings list counts as empty; a repeated setting name keeps its last
                    // value.
                    foreach (Setting setting in ((GetSettingsResponse)response).settings ?? new Setting[0])
                    {
                        values[setting.name] = setting.value;
                    }
                    HandleVideoEvent(Constants.VideoGetSettingsResponse, null, response.statusCode, values);
                }
            }
            else
            {
                RcvSetSettingsRsp = true;
                if (SentSetSettingsReqVideo && response.requestId == SentSetSettingsReqIdVideo)
                {
                    SentSetSettingsReqVideo = false;
                    HandleVideoEvent(Constants.VideoSetSettingsResponse, null, response.statusCode, null);
                }
            }
            // A failed answer is logged whether or not it was forwarded.
            if (response.statusCode != 0)
            {
                logger.Write(TraceEventType.Information, LOGTAG + response + " failed: " + response.statusCode + " " + response.reason);
            }
        }

        /// <summary>
        /// Hands a video event (with the request's result as its statusCode value) to the video manager
        /// </summary>
        private void HandleVideoEvent(string eventType, string connectionId, int statusCode, StringStringDictionary values)
        {
            // Without a video handler the event is dropped. Null values become an empty
            // dictionary, and the status code is added as text under "statusCode", replacing any
            // entry of that name: status 3 becomes "3".
            if (videoEventHandler != null)
            {
                values = values ?? new StringStringDictionary();
                values["statusCode"] = statusCode.ToString();
                videoEventHandler.HandleSparkVideoEvent(new Video.VideoEventArgs(eventType, connectionId, values));
            }
        }

        #endregion

        #region Call functions

        /// <summary>
        /// The functions a call allows in each state (the names SupportedFunctionsManager and the REST links use)
        /// </summary>
        private static readonly Dictionary<string, string[]> functionsByState = new Dictionary<string, string[]>
        {
            { AddinConversationState.Alerting, new[] { "answer", "redirect", "disconnect" } },
            { AddinConversationState.Connected, new[] { "hold", "disconnect", "generate_dtmf", "Mute", "speakervolumecontrol" } },
            { AddinConversationState.Held, new[] { "retrieve", "disconnect" } },
            { AddinConversationState.Connecting, new[] { "disconnect" } },
        };

        /// <summary>
        /// All the call functions the engine carries out
        /// </summary>
        public static IList<string> CallFunctions()
        {
            // The per-state lists are flattened and duplicates removed: "disconnect" appears in
            // all four states but once in the result, which holds eight names.
            return functionsByState.Values.SelectMany(f => f).Distinct().ToList();
        }

        /// <summary>
        /// The call's event carries the call's own id and the functions its state allows (AddinConversation.HasConnectionURI)
        /// </summary>
        internal static CallEventArgs WithFunctions(CallEventArgs e)
        {
            // ConnectionURIs is always replaced, so an event without a session id ends with an
            // empty set. Otherwise the session id goes under the connection key and under each
            // function its state allows; a state missing from the table, such as "idle", gets only
            // the connection key.
            string[] allowed;
            e.ConnectionURIs = new StringStringDictionary();
            if (!string.IsNullOrEmpty(e.SessionID))
            {
                e.ConnectionURIs[Constants.CONNECTION_URI] = e.SessionID;
                if (e.State != null && functionsByState.TryGetValue(e.State, out allowed))
                {
                    foreach (string function in allowed)
                    {
                        e.ConnectionURIs[function] = e.SessionID;
                    }
                }
            }
            return e;
        }

        /// <summary>
        /// The functions each call allows in the state the engine reported, by session id
        /// </summary>
        public IDictionary<string, IList<string>> SessionFunctions()
        {
            // Built from a copy of myResults. Records without a session id, or whose state is not
            // in the table, are left out; two records with the same session id give one entry.
            Dictionary<string, IList<string>> functions = new Dictionary<string, IList<string>>();
            foreach (KeyValuePair<string, StringStringDictionary> result in new List<KeyValuePair<string, StringStringDictionary>>(myResults))
            {
                string sessionId;
                string[] allowed;
                if (result.Value.TryGetValue("sessionid", out sessionId) && functionsByState.TryGetValue(result.Value["State"], out allowed))
                {
                    functions[sessionId] = allowed.ToList();
                }
            }
            return functions;
        }

        #endregion

        #region Feature events

        private void HandleASTFeature(ASTFeature feature)
        {
            // For call forwarding, EC500 and send-all-calls the feature and its on/off state are
            // stored before the feature's handler runs. Call forwarding also stops the timer that
            // waits for a forwarding change. Extend-call goes to its own handler, and any other
            // feature is logged and ignored.
            switch (feature.fnu)
            {
                case "call-fwd":
                    AstCallFwdFeature = feature;
                    ForwardingOn = feature.state;
                    StopSetCallForwardingWaitingTimer();
                    HandleCallForwardingEvent(false);
                    break;
                case "ec500":
                    AstEC500Feature = feature;
                    EC500On = feature.state;
                    HandleEC500Event();
                    break;
                case "send-all-calls":
                    AstSACFeature = feature;
                    SACOn = feature.state;
                    HandleSACEvent();
                    break;
                case "extend-call":
                    HandleExtendCallASTFeature(feature);
                    break;
                default:
                    logger.Write(TraceEventType.Verbose, LOGTAG + "Ignoring AST feature " + feature.fnu);
                    break;
            }
        }

        #endregion
    }
}
