/*
 * Turns call-control event objects into notifications on an INotification client, and keeps
 * conference state that later events consult. OnEvent picks a handler by the event's runtime type.
 * Most handlers copy the event's fields into one client call made on a new
 * single-threaded-apartment thread, so the caller returns at once and handlers for different
 * events may run at the same time. OnConferencedEvent and OnCallOriginatedEvent run on the calling
 * thread instead. OnConferencedEvent builds and updates entries in the Conferences list, which the
 * cleared, held, retrieved, mute, lock and active-speaker handlers read to choose between
 * conference-level and plain call notifications. Private-data XML is turned into typed objects by
 * a Deserilizer, and a few helpers convert between bytes, hex and ASCII text.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using Galdevia.CSTA;
using Galdevia.ClientAdapter.NativePhone;
using System.Threading;
using Galdevia.UCA.Logger;


namespace DesktopIntegration.Adapter
{
    /// <summary>
    /// One instance serves one client and one adapter, and every worker thread it starts shares the
    /// fields below.
    /// </summary>
    public class CSTAEventHandler
    {
        /// <summary>
        /// Receives every notification produced here and supplies configuration that handlers read:
        /// extension, user name, bridge number, heartbeat policy and application ID.
        /// </summary>
        private INotification _client;
        /// <summary>
        /// Supplies MonitorId, which tells whether a conference event belongs to this adapter's own
        /// monitor, and stops the heartbeat timer when the server link drops.
        /// </summary>
        private IAdapter adapter;
        /// <summary>
        /// Turns private-data XML fragments into typed objects, choosing the target by the type
        /// name passed as the first argument.
        /// </summary>
        private Deserilizer deserializer;
        /// <summary>
        /// Conferences known to this handler, looked up by ConnectionId. Only OnConferencedEvent
        /// adds or removes entries, on the caller's thread; the other conference handlers read the
        /// list from their worker threads with no lock.
        /// </summary>
        private List<Conferencce> Conferences = new List<Conferencce>();
        /// <summary>
        /// Assigned only by the constructor, and only when the client, its Config and the
        /// application ID are all non-null; otherwise it stays null.
        /// </summary>
        private ILogger adapterLogger;

        /// <summary>
        /// Sets ClassType on every read before returning the logger, so each log entry is
        /// attributed to this class. It throws NullReferenceException if the constructor never
        /// assigned adapterLogger.
        /// </summary>
        public ILogger AdapterLogger
        {
            get 
            {
                adapterLogger.ClassType = typeof(CSTAEventHandler);
                return adapterLogger; 
            }
        }

        /// <summary>
        /// Stores the client and adapter and creates the deserializer. A logger is obtained only
        /// when client.Config.applicationID is available.
        /// </summary>
        public CSTAEventHandler(INotification client,IAdapter _adapter)
        {
            _client = client;
            adapter = _adapter;
            deserializer = new Deserilizer();

            // Checking each link of the chain avoids a NullReferenceException when no client or
            // configuration is supplied.
            if (client != null && client.Config != null && client.Config.applicationID != null)
            {
                try
                {
                    // The logger is requested per type and per application ID.
                    adapterLogger = LoggingService.GetLogger(typeof(CSTAEventHandler), client.Config.applicationID);
                }
                catch (Exception)
                {
                    DummmyLogger.Instance.ClassType = typeof(CSTAEventHandler);
                    adapterLogger = DummmyLogger.Instance;
                    throw;
                }
            }
            
        }

        /// <summary>
        /// Hands an event received from the server (an object WebSocketService adds to its Events) to its handler.
        /// </summary>
        internal void OnEvent(Object obj)
        {
            // Types are tested in this order and the first match wins, so if one event type
            // derives from another listed type, the earlier test decides the handler. An
            // unrecognised type only produces a debug entry. A null obj fails every test and
            // reaches GetType in the last branch, which throws NullReferenceException. Most
            // handlers return as soon as their thread starts, but OnConferencedEvent and
            // OnCallOriginatedEvent do their work here and let exceptions reach this caller.
            if (obj is DeliveredEvent) OnCallDeliveredEvent(obj);
            else if (obj is EstablishedEvent) OnCallEstablishedEvent(obj);
            else if (obj is OriginatedEvent) OnCallOriginatedEvent(obj);
            else if (obj is HeldEvent) OnCallHeldEvent(obj);
            else if (obj is RetrievedEvent) OnCallRetrievedEvent(obj);
            else if (obj is ConnectionClearedEvent) OnCallClearedEvent(obj);
            else if (obj is FailedEvent) OnCallFailedEvent(obj);
            else if (obj is ServiceInitiatedEvent) OnServiceInitiatedEvent(obj);
            else if (obj is CallInformationEvent) OnCallInformationEvent(obj);
            else if (obj is ForwardingEvent) OnForwardingEvent(obj);
            else if (obj is SnapshotDeviceData) OnSnapshotDataReceived(obj);
            else if (obj is AVMNewMessageEvent) OnAVMNewMessageEvent(obj);
            else if (obj is AVMMessageStateChangedEvent) OnAVMMessageStateChangedEvent(obj);
            else if (obj is AVMSnapshotEvent) OnAVMSnapshotEvent(obj);
            else if (obj is OutOfServiceEvent) OnOutOfServiceEvent(obj);
            else if (obj is BackInServiceEvent) OnBackInServiceEvent(obj);
            else if (obj is CallLogEvent) OnCallLogEvent(obj);
            else if (obj is ConferencedEvent) OnConferencedEvent(obj);
            else if (obj is MicrophoneMuteEvent) OnCallMutedEvent(obj);
            else if (obj is QueuedEvent) OnCallParkedEvent(obj);
            else if (obj is ConferenceLockedEvent) OnConferenceLockedEvent(obj);
            else if (obj is ConferenceActiveSpeakerEvent) OnConferenceActiveSpeakerEvent(obj);
            else if (obj is logoutEvent) OnLogoutEvent(obj);
            else if (obj is ARSRecordCallStartedEvent) OnARSRecordCallStartedEvent(obj);
            else if (obj is ARSRecordCallStoppedEvent) OnARSRecordCallStoppedEvent(obj);
            else if (obj is presenceStates) OnXMPPPresenceChangeEvent(obj);
            else if (obj is telephonyPresenceEvent) OnTelephonyPresenceChangeEvent(obj);
            else if (obj is directoryEvent) OnDirectoryChangeEvent(obj);
            else if (obj is IMToReceiveEvent) OnIMToReceiveEvent(obj);
            else if (obj is PhotoChangedEvent) PhotoChangedEvent(obj);
            else if (obj is DoNotDisturbEvent) DoNotDisturbSelfPresence(obj);
            else AdapterLogger.LogDebug("OnEvent", "No handler for event " + obj.GetType().Name);
        }

        /// <summary>
        /// Reads the input two characters at a time as a hex byte and appends the character with
        /// that code, so "4142" yields "AB". A trailing odd character is ignored, so "414" gives
        /// "A". An empty string returns empty, and a non-hex pair throws FormatException from
        /// Int32.Parse.
        /// </summary>
        public string HexString2Ascii(string hexString)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i <= hexString.Length - 2; i += 2)
            {
                // Convert.ToChar maps the parsed value 0 to 255 straight to the UTF-16 character
                // with that code, so values above 127 become Latin-1 characters rather than '?'.
                sb.Append(Convert.ToString(Convert.ToChar(Int32.Parse(hexString.Substring(i, 2),
                System.Globalization.NumberStyles.HexNumber))));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reports a ringing call from a background STA thread. It sends IncomingCall when the
        /// local connection is alerting and the endpoint rule below allows it, and AlertingCall
        /// when the local connection is connected. If the called, calling or alerting device or the
        /// connection is absent, an IncompleteServerResponse error is raised instead. Events that
        /// carry an associated called device are dropped without any notification.
        /// </summary>
        public void OnCallDeliveredEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    // The thread casts the captured obj rather than its eventdata parameter. Both
                    // refer to the same object, because Start receives obj.
                    DeliveredEvent evtData = (DeliveredEvent)obj;
                    DeviceID alertingDeviceId = null;
                    DeviceID callingDeviceId = null;
                    DeviceID calledDeviceId;

                    AssociatedCalledDeviceID associatedCalledDeviceId = null;
                    if (evtData.calledDevice != null && evtData.callingDevice != null && evtData.alertingDevice != null && evtData.connection != null)
                    {
                        alertingDeviceId = (DeviceID)evtData.callingDevice.Item;
                        callingDeviceId = (DeviceID)evtData.calledDevice.Item;
                        calledDeviceId = (DeviceID)evtData.calledDevice.Item;
                        associatedCalledDeviceId = evtData.associatedCalledDevice;
                        // An associated called device ends processing here, before any private
                        // data is read or the client is told anything.
                        if(associatedCalledDeviceId!=null)
                        { return; }

                        // PRIMARY stays in effect when there is no private data or when it does
                        // not deserialize to additionalCallInfo.
                        EndpointType endpointtype = EndpointType.PRIMARY;

                        //DUPLICATE CHECK CODE
                        try
                        {
                            if (evtData.extensions.privateData != null && evtData.extensions.privateData.@private != null)
                            {
                                // Only the first private element is examined, through its
                                // InnerXml. A null extensions, an empty Any array or a null
                                // element throws, and the catch below handles it.
                                Object thisInstanceInfo = deserializer.Deserlize(typeof(additionalCallInfo).Name, evtData.extensions.privateData.@private.Any[0].InnerXml);

                                if (thisInstanceInfo is additionalCallInfo)
                                {
                                    string callingPartyName = ((additionalCallInfo)thisInstanceInfo).callingPartyInfo.callerName;
                                    string calledPartyName = ((additionalCallInfo)thisInstanceInfo).calledPartyInfo.callerName;
                                    endpointtype = ((additionalCallInfo)thisInstanceInfo).endpointType;
                                }
                            }

                        }
                        catch (Exception extraEx)
                        {
                            AdapterLogger.LogError("OnCallDeliveredEvent", "Exception occured while filtering the unwanted duplicate event", "EXCEPTION MESSAGE : " + extraEx.Message
                                    , "STACKTRACE : " + extraEx.StackTrace);
                            // Rethrowing sends the exception to the outer catch, which logs it a
                            // second time, so an unreadable private-data block stops the
                            // notification entirely.
                            throw;
                        }

                        // Only the alerting and connected local states notify the client; any
                        // other state leaves the event without effect.
                        if (evtData.localConnectionInfo == LocalConnectionState.alerting)
                        {
                            if (!string.IsNullOrEmpty(alertingDeviceId.Value))
                            {
                                // Incoming calls are reported in two combinations only: after-call
                                // work running with a PRIMARY endpoint, or after-call work not
                                // running with any other endpoint type. For example, with
                                // after-call work running and a non-PRIMARY endpoint, IncomingCall
                                // is not sent.
                                if ((Utilities.isACWRunning() && endpointtype == EndpointType.PRIMARY) || (!Utilities.isACWRunning() && endpointtype != EndpointType.PRIMARY))
                                {
                                // userData.Item is cast to a byte array and decoded as ASCII, so a
                                // null or non-byte user-data value throws and is only logged.
                                _client.IncomingCall(alertingDeviceId.Value, evtData.connection, MediaClassComponents.audio
                                , ConvertByteArrayToString((byte[])evtData.userData.Item),
                                                evtData.servicesPermitted.callControlServices, evtData.cause);
                            }
                            }
                            AdapterLogger.LogDebug("OnCallDeliveredEvent", string.Format("Client notified of {0} with call id :{1}", "IncomingCall", evtData.connection.Items[0].ToString()));
                        }
                        else if (evtData.localConnectionInfo == LocalConnectionState.connected)
                        {
                            // AlertingCall carries the same user data, permitted services and
                            // cause as IncomingCall, plus the calling device id first.
                            _client.AlertingCall(callingDeviceId.Value, alertingDeviceId.Value, evtData.connection,
                                                     MediaClassComponents.audio, ConvertByteArrayToString((byte[])evtData.userData.Item),
                                                     evtData.servicesPermitted.callControlServices, evtData.cause);
                            AdapterLogger.LogDebug("OnCallDelivered Event", string.Format("Client notified of {0} with call id :{1}", "AlertingCall", evtData.connection.Items[0].ToString()));
                        }
                    }
                    else
                    {
                        // The error says the response is incomplete but not which of the four
                        // fields was absent.
                        _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse"));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnCallDeliveredEvent", "Exception occured while notifying client", "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            // The apartment state must be set before Start, because SetApartmentState throws once
            // the thread is running; every handler below follows the same order.
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Reports one device's forwarding settings from a background STA thread. An event without
        /// a device raises IncompleteServerResponse instead.
        /// </summary>
        public void OnForwardingEvent(Object obj)
        {
            Thread ars = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        ForwardingEvent evtData = (ForwardingEvent)obj;
                        DeviceID localstationId = null;
                        DeviceID fwdToId = null;
                        // These defaults are replaced from the event whenever a device is present,
                        // and are unused otherwise.
                        bool fwdStatus = false;
                        ForwardingType fwdType = ForwardingType.forwardBusy;
                        ForwardDefault fwdDefault = ForwardDefault.forwardDN;
                        short ringCount = 4;

                        if (evtData.device != null)
                        {
                            // The device Item is cast to DeviceID; any other type throws
                            // InvalidCastException, which is logged.
                            localstationId = (DeviceID)evtData.device.Item;
                            fwdToId = evtData.forwardTo;
                            fwdStatus = evtData.forwardStatus;
                            fwdType = evtData.forwardingType;
                            fwdDefault = evtData.forwardDefault;
                            ringCount = evtData.ringCount;
                            string ringDuration = evtData.ringDuration;
                            // An absent forward-to device is passed on as null rather than as an
                            // empty string, so the client must accept a null target.
                            _client.ForwardingEvent(localstationId.Value, fwdToId != null ? fwdToId.Value : null, fwdStatus, fwdType, fwdDefault, ringCount, ringDuration);
                        }
                        else
                        {
                            _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse"));
                        }
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnForwardingEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ars.SetApartmentState(ApartmentState.STA);
            ars.Start(obj);
        }

        /// <summary>
        /// Copies the snapshot entries into a list and hands it to the client from a background STA
        /// thread. The cast runs on the calling thread, so an object of the wrong type fails there,
        /// and a null snapshotData array throws inside the thread while it is enumerated.
        /// </summary>
        public void OnSnapshotDataReceived(Object obj)
        {
            SnapshotDeviceData evtData = (SnapshotDeviceData)obj;

            Thread ars = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                List<SnapshotDeviceResponseInfo> snapshotData = new List<SnapshotDeviceResponseInfo>();
                foreach (SnapshotDeviceResponseInfo data in evtData.snapshotData)
                {
                    snapshotData.Add(data);
                }
                _client.SnapshotDataReceived(snapshotData);
                AdapterLogger.LogDebug("OnSnapshotDataReceived", "Client notified of snapshot data");
            }));
            ars.SetApartmentState(ApartmentState.STA);
            ars.Start(obj);
        }

        /// <summary>
        /// Builds a three-slot list of additional services from private data and call
        /// characteristics, reads caller and called names from an additionalCallInfo element, and
        /// passes both, with the device and connection, to CallInformationReceived. If either
        /// parsing step throws, the exception is logged and rethrown, and the client is not
        /// notified.
        /// </summary>
        public void OnCallInformationEvent(Object obj)
        {
            CallInformationEvent evtData = (CallInformationEvent)obj;

            Thread ars = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        // Stays null unless private data is present or the call is a voice-unit
                        // call. The client must handle both a null list and slots that hold the
                        // enum's default value.
                        AdditionalServiceType[] additionalServicesList = null;

                        String calledParty = string.Empty;
                        String callerParty = string.Empty;

                        try
                        {
                            if (evtData.extensions.privateData != null && evtData.extensions.privateData.@private != null)
                            {
                                // Slot positions are fixed: 0 for call recording, 1 for manual
                                // recording and 2 for a call currently being recorded.
                                additionalServicesList = new AdditionalServiceType[3];

                                Object isCallRecordingServiceAvailable = null;
                                Object isManualRecordingServiceAvailable = null;

                                if (evtData.extensions.privateData.@private.Any.Length > 0)
                                {
                                    // Elements are parsed whole, through OuterXml, as
                                    // additionalInfo. A flag counts only when its intValue matches
                                    // the slot's code and booleanFlag is true. Example: element 0
                                    // with intValue 1 and booleanFlag true sets slot 0 to
                                    // CALLRECORDING, while intValue 1 with booleanFlag false
                                    // leaves slot 0 unset.
                                    isCallRecordingServiceAvailable = deserializer.Deserlize(typeof(additionalInfo).Name, evtData.extensions.privateData.@private.Any[0].OuterXml);
                                }
                                if (evtData.extensions.privateData.@private.Any.Length > 1)
                                {
                                    isManualRecordingServiceAvailable = deserializer.Deserlize(typeof(additionalInfo).Name, evtData.extensions.privateData.@private.Any[1].OuterXml);
                                }

                                if (isCallRecordingServiceAvailable != null && isCallRecordingServiceAvailable is additionalInfo)
                                {
                                    if (((additionalInfo)isCallRecordingServiceAvailable).intValue == 1 && ((additionalInfo)isCallRecordingServiceAvailable).booleanFlag)
                                    {
                                        additionalServicesList[0] = AdditionalServiceType.CALLRECORDING;
                                    }
                                }
                                // Element 1 must carry intValue 2, so an element 1 whose intValue
                                // is 1 is ignored.
                                if (isManualRecordingServiceAvailable != null && isManualRecordingServiceAvailable is additionalInfo)
                                {
                                    if (((additionalInfo)isManualRecordingServiceAvailable).intValue == 2 && ((additionalInfo)isManualRecordingServiceAvailable).booleanFlag)
                                    {
                                        additionalServicesList[1] = AdditionalServiceType.RECORDINGMANUAL;
                                    }
                                }
                            }
                            // This flag is checked even when there is no private data, and the
                            // list is created on demand. A voice-unit call without private data
                            // therefore yields a list with only slot 2 set.
                            if (evtData.callCharacteristics != null && evtData.callCharacteristics.voiceUnitCall)
                            {
                                if (additionalServicesList == null)
                                {
                                    additionalServicesList = new AdditionalServiceType[3];
                                }
                                additionalServicesList[2] = AdditionalServiceType.ISCALLCURRENTLYBEINGRECORDED;
                            }
                        }
                        catch (Exception exA)
                        {
                            AdapterLogger.LogError("OnCallInformationEvent", "Exception occured while retrieving the additionalInfo...", "EXCEPTION MESSAGE : " + exA.Message, "STACKTRACE : " + exA.StackTrace);
                            throw;
                        }

                        try
                        {
                            if (evtData.extensions.privateData != null && evtData.extensions.privateData.@private != null)
                            {
                                Object thisInstanceInfo = null;

                                // Elements are tried in turn and the first one that deserializes
                                // to a non-null result is kept. If that result is not
                                // additionalCallInfo, both names stay empty.
                                for (int index = 0; index < evtData.extensions.privateData.@private.Any.Length; index++)
                                {
                                    thisInstanceInfo = deserializer.Deserlize(typeof(additionalCallInfo).Name, evtData.extensions.privateData.@private.Any[index].InnerXml);
                                    if (thisInstanceInfo != null)
                                    {
                                        break;
                                    }
                                }


                                if (thisInstanceInfo is additionalCallInfo)
                                {
                                    calledParty = ((additionalCallInfo)thisInstanceInfo).calledPartyInfo.callerName;
                                    callerParty = ((additionalCallInfo)thisInstanceInfo).callingPartyInfo.callerName;
                                }
                            }
                        }
                        catch (Exception extraEx)
                        {
                            AdapterLogger.LogError("OnCallInformationEvent", "Exception occured while called and calling party name", "EXCEPTION MESSAGE : " + extraEx.Message
                                    , "STACKTRACE : " + extraEx.StackTrace);
                            throw;
                        }

                        // deviceInfo, callingDevice, servicesPermitted and connection are used
                        // without null checks; if one is absent the call throws and the outer
                        // catch logs it.
                        _client.CallInformationReceived(evtData.deviceInfo.Value, calledParty,
                            ((DeviceID)evtData.callingDevice.Item).Value, callerParty, evtData.connection,
                            evtData.servicesPermitted.callControlServices, additionalServicesList);
                        AdapterLogger.LogDebug("OnCallInformationEvent", string.Format("Client notified of {0} for call id : {1}", "CallInformationReceived", evtData.connection.Items[0].ToString()));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnCallInformationEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }

                }));
            ars.SetApartmentState(ApartmentState.STA);
            ars.Start(obj);
        }

        /// <summary>
        /// Reports an outgoing call directly on the calling thread, so an exception from the client
        /// is logged and rethrown to OnEvent's caller. The calling device and originated connection
        /// must be present; otherwise IncompleteServerResponse is raised.
        /// </summary>
        public void OnCallOriginatedEvent(Object obj)
        {
            OriginatedEvent evtData = (OriginatedEvent)obj;
            DeviceID origNo = null;
            DeviceID dialNo = null;
            if (evtData.callingDevice != null && evtData.originatedConnection != null)
            {
                origNo = (DeviceID)evtData.callingDevice.Item;
                // calledDevice is not part of the null check above, so an absent called device
                // throws here, before the try block, and nothing is logged.
                dialNo = (DeviceID)evtData.calledDevice.Item;
                try
                {
                    _client.OriginatedCall(origNo.Value, dialNo.Value, evtData.originatedConnection, "", evtData.servicesPermitted.callControlServices);
                    AdapterLogger.LogDebug("OnCallFailedEvent", string.Format("Client notified of {0} with call id : {1}", "FailedCall", evtData.originatedConnection.Items[0].ToString()));
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnCallFailedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    throw;
                }
            }
            else
            {
                _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse"));
            }

            if (dialNo != null && dialNo.Value != null && dialNo.Value.Length == 3)
            {
                Thread ar1 = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                    {
                    }));
                ar1.SetApartmentState(ApartmentState.STA);
                ar1.Start(obj);
            }
        }

        private  static ParameterizedThreadStart ar = null;

        /// <summary>
        /// Classifies an established call from a background STA thread as a consultation, a pickup
        /// or an ordinary connection, and sends ConsultedCall, CallUnParked or ConnectedCall to
        /// match. An event without an established connection raises an error that names that field.
        /// </summary>
        public void OnCallEstablishedEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {

                    EstablishedEvent evtData = (EstablishedEvent)obj;
                    // Four fixed slots: 0 call recording, 1 manual recording, 2 conference call, 3
                    // currently being recorded. Unset slots keep the enum's default value, and
                    // this array is never null, unlike the three-slot list in
                    // OnCallInformationEvent.
                    AdditionalServiceType[] additionalServicesList = new AdditionalServiceType[4];

                    try
                    {
                        if (evtData.extensions.privateData != null && evtData.extensions.privateData.@private != null)
                        {
                            Object isCallRecordingServiceAvailable = null;
                            Object isManualRecordingServiceAvailable = null;
                            Object isConferenceCallServiceAvailable = null;

                            // Elements 0, 1 and 2 need intValue 1, 2 and 3 respectively, each with
                            // booleanFlag true. Example: three elements with intValue 1, 2, 3 and
                            // every flag true fill slots 0 to 2.
                            if (evtData.extensions.privateData.@private.Any.Length > 0)
                            {
                                isCallRecordingServiceAvailable = deserializer.Deserlize(typeof(additionalInfo).Name, evtData.extensions.privateData.@private.Any[0].OuterXml);
                            }
                            if (evtData.extensions.privateData.@private.Any.Length > 1)
                            {
                                isManualRecordingServiceAvailable = deserializer.Deserlize(typeof(additionalInfo).Name, evtData.extensions.privateData.@private.Any[1].OuterXml);
                            }
                            if (evtData.extensions.privateData.@private.Any.Length > 2)
                            {
                                isConferenceCallServiceAvailable = deserializer.Deserlize(typeof(additionalInfo).Name, evtData.extensions.privateData.@private.Any[2].OuterXml);
                            }

                            if (isCallRecordingServiceAvailable != null && isCallRecordingServiceAvailable is additionalInfo)
                            {
                                if (((additionalInfo)isCallRecordingServiceAvailable).intValue == 1 && ((additionalInfo)isCallRecordingServiceAvailable).booleanFlag)
                                {
                                    additionalServicesList[0] = AdditionalServiceType.CALLRECORDING;
                                }
                            }
                            if (isManualRecordingServiceAvailable != null && isManualRecordingServiceAvailable is additionalInfo)
                            {
                                if (((additionalInfo)isManualRecordingServiceAvailable).intValue == 2 && ((additionalInfo)isManualRecordingServiceAvailable).booleanFlag)
                                {
                                    additionalServicesList[1] = AdditionalServiceType.RECORDINGMANUAL;
                                }
                            }
                            if (isConferenceCallServiceAvailable != null && isConferenceCallServiceAvailable is additionalInfo)
                            {
                                if (((additionalInfo)isConferenceCallServiceAvailable).intValue == 3 && ((additionalInfo)isConferenceCallServiceAvailable).booleanFlag)
                                {
                                    additionalServicesList[2] = AdditionalServiceType.ISCONFERENCECALL;
                                }
                            }
                            
                        }
                        if (evtData.callCharacteristics != null && evtData.callCharacteristics.voiceUnitCall)
                        {
                            additionalServicesList[3] = AdditionalServiceType.ISCALLCURRENTLYBEINGRECORDED;
                        }
                    }
                    catch (Exception exA)
                    {
                        AdapterLogger.LogError("OnCallEstablishedEvent", "Exception occured while retrieving the additionalInfo...", "EXCEPTION MESSAGE : " + exA.Message, "STACKTRACE : " + exA.StackTrace);
                        throw;
                    }

                    DeviceID alertingDeviceId = null;
                    DeviceID activatingDeviceId = null;
                    // If either device is absent, both ids stay null, and whichever notification
                    // follows throws on .Value; the exception is only logged.
                    if (evtData.calledDevice != null && evtData.callingDevice != null)
                    {
                        alertingDeviceId = (DeviceID)evtData.calledDevice.Item;
                        activatingDeviceId = (DeviceID)evtData.callingDevice.Item;
                        
                    }

                    bool isHeld = false;
                    // Only the hold local state sets isHeld. The value goes to CallUnParked and
                    // ConnectedCall but not to ConsultedCall.
                    if (evtData.localConnectionInfo == LocalConnectionState.hold)
                    {
                        isHeld = true;
                    }

                    string originalCallId = "";
                    if ((evtData.establishedConnection != null))
                    {
                        // The global call linkage id is taken as the original call id; it stays
                        // empty when no linkage id is present.
                        if (evtData.callLinkageData != null && evtData.callLinkageData !=null && evtData.callLinkageData.globalCallData.globalCallLinkageID != null 
                            && evtData.callLinkageData.globalCallData.globalCallLinkageID.Item != null)
                            {
                                originalCallId = evtData.callLinkageData.globalCallData.globalCallLinkageID.Item ;
                            }

                            
                        // A linkage id that differs from this connection's id marks a consultation
                        // call. Example: linkage id "C1" with established connection "C2" gives
                        // ConsultedCall("C1", "C2", ...). When both are "C1", or the linkage id is
                        // empty, the cause chooses between CallUnParked and ConnectedCall.
                        if (!string.IsNullOrEmpty(originalCallId) && originalCallId != evtData.establishedConnection.Items[0].ToString())
                        {
                            _client.ConsultedCall(originalCallId, evtData.establishedConnection.Items[0].ToString(),activatingDeviceId.Value, alertingDeviceId.Value
                                            , evtData.servicesPermitted.callControlServices);
                            AdapterLogger.LogDebug("OnCallEstablishedEvent", string.Format("Client notified of {0} with original call id : {1} and consulted call id : {2}", "ConsultedCall", originalCallId, evtData.establishedConnection.Items[0].ToString()));
                        }
                        else if (evtData.cause == EventCause.callPickup)
                        {
                            // For a pickup, null is passed where ConnectedCall receives the
                            // service list, so the recording and conference flags computed above
                            // reach the client only through ConnectedCall.
                            _client.CallUnParked(alertingDeviceId.Value, alertingDeviceId.Value, activatingDeviceId.Value, evtData.establishedConnection,
                                        MediaClassComponents.audio, isHeld,
                                        null,
                                        _client.Config.uName,  ConvertByteArrayToString((byte[])evtData.userData.Item),
                                        evtData.servicesPermitted.callControlServices);
                            AdapterLogger.LogDebug("OnCallEstablishedEvent", string.Format("Client notified of {0} with call id : {1}", "CallUnParked", evtData.establishedConnection.Items[0].ToString()));
                        }
                        else
                        {
                            // ConnectedCall also forwards the event's cause, which CallUnParked
                            // does not receive.
                            _client.ConnectedCall(alertingDeviceId.Value, alertingDeviceId.Value,
                                        activatingDeviceId.Value, evtData.establishedConnection,
                                        MediaClassComponents.audio, isHeld,
                                        additionalServicesList,
                                        _client.Config.uName, ConvertByteArrayToString((byte[])evtData.userData.Item),
                                        evtData.servicesPermitted.callControlServices,evtData.cause);
                            AdapterLogger.LogDebug("OnCallEstablishedEvent", string.Format("Client notified of {0} with call id : {1}", "ConnectedCall", evtData.establishedConnection.Items[0].ToString()));
                        }
                    }
                    else
                    {
                        _client.AdapterErrorOccured(new AdapterError("Connection Id missing in Established Event server response..."));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnCallEstablishedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Tells the client that a connection has ended, unless it is the primary call of a known
        /// conference. For those calls, OnConferencedEvent sends ClearedCall itself when the
        /// conference empties or this user drops out. The info entry is written on the calling
        /// thread before the worker starts.
        /// </summary>
        public void OnCallClearedEvent(Object obj)
        {
            AdapterLogger.LogInfo("OnCallClearedEvent", "Processing OnCallClearedEvent.");
            ConnectionClearedEvent evtData = (ConnectionClearedEvent)obj;

            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    // Conferences with an empty PrimaryCall never match, so a conference built
                    // only from another monitor's events cannot suppress this notification.
                    // Example: a conference whose PrimaryCall is "C7" suppresses a cleared event
                    // for "C7" but not one for "C8".
                    Conferencce conf = Conferences.Find(c => { return !string.IsNullOrEmpty(c.PrimaryCall) && c.PrimaryCall == evtData.droppedConnection.Items[0].ToString(); });
                    if (conf != null)
                    { return; }
                    
                        if (conf == null)
                        {
                            // The conference entry is not removed here; only OnConferencedEvent
                            // removes entries.
                            _client.ClearedCall(evtData.droppedConnection, evtData.servicesPermitted.callControlServices);
                            AdapterLogger.LogDebug("OnCallClearedEvent", string.Format("Client notified of {0} with call id : {1}", "ClearedCall", evtData.droppedConnection.Items[0].ToString()));
                        }
                    
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnCallClearedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Reports a held call. When the hold belongs to a known conference and the held connection
        /// is not that conference's primary call, the matching participant is marked held first and
        /// ConferenceParticipantHeld precedes HeldCall.
        /// </summary>
        public void OnCallHeldEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    HeldEvent evtData = (HeldEvent)obj;
                    // The conference is found through the global call linkage id. If
                    // callLinkageData is absent this line throws, and the event is only logged.
                    string conferenceId = evtData.callLinkageData.globalCallData.globalCallLinkageID.Item;

                    var conf = Conferences.Find(confId => confId.ConnectionId == conferenceId);
                    // A conference's primary call, an unknown conference or an empty linkage id
                    // all lead to the plain HeldCall branch below.
                    if (!string.IsNullOrEmpty(conferenceId) && conf != null && evtData.heldConnection.Items[0].ToString() != conf.PrimaryCall)
                    {
                        // Participants are matched on the holding device's id. If none matches,
                        // the loop ends with neither ConferenceParticipantHeld nor HeldCall sent,
                        // so the client hears nothing for this event.
                        foreach (var participant in conf.Participants)
                        {
                            if (participant.DeviceId.Value == ((DeviceID)evtData.holdingDevice.Item).Value)
                            {
                                participant.IsHeld = true;
                                // The whole conference object is sent with the participant's
                                // IsHeld already set, so the client sees the state of every
                                // participant at once.
                                _client.ConferenceParticipantHeld(conf, true);
                                AdapterLogger.LogDebug("OnCallHeldEvent", string.Format("Client notified of {0} with participant id : {1}", "ConferenceParticipantHeld(true)", participant.Id));

                                _client.HeldCall(evtData.heldConnection, MediaClassComponents.audio, evtData.servicesPermitted.callControlServices);
                                AdapterLogger.LogDebug("OnCallHeldEvent", string.Format("Client notified of {0} with call id : {1}", "HeldCall", evtData.heldConnection.Items[0].ToString()));
                                break;
                            }
                        }
                    }
                    else
                    {
                        _client.HeldCall(evtData.heldConnection, MediaClassComponents.audio, evtData.servicesPermitted.callControlServices);
                        AdapterLogger.LogDebug("OnCallHeldEvent", string.Format("Client notified of {0} with call id : {1}", "HeldCall", evtData.heldConnection.Items[0].ToString()));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnCallHeldEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Works like OnCallHeldEvent in reverse. A conference participant matched on the
        /// retrieving device has IsHeld cleared, and ConferenceParticipantHeld(conf, false) is sent
        /// before RetrievedCall; in every other case only RetrievedCall is sent.
        /// </summary>
        public void OnCallRetrievedEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    RetrievedEvent evtData = (RetrievedEvent)obj;
                    string conferenceId = evtData.callLinkageData.globalCallData.globalCallLinkageID.Item;

                    var conf = Conferences.Find(confId => confId.ConnectionId == conferenceId);
                    if (!string.IsNullOrEmpty(conferenceId) && conf != null && evtData.retrievedConnection.Items[0].ToString() != conf.PrimaryCall)
                    {
                        foreach (var participant in conf.Participants)
                        {
                            // As in the held handler, when no participant matches, neither
                            // notification is sent.
                            if (participant.DeviceId.Value == ((DeviceID)evtData.retrievingDevice.Item).Value)
                            {
                                participant.IsHeld = false;
                                _client.ConferenceParticipantHeld(conf, false);
                                AdapterLogger.LogDebug("OnCallRetrievedEvent", string.Format("Client notified of {0} with participant id : {1}", "ConferenceParticipantHeld(false)", participant.Id));

                                _client.RetrievedCall(evtData.retrievedConnection, MediaClassComponents.audio, evtData.servicesPermitted.callControlServices);
                                AdapterLogger.LogDebug("OnCallRetrievedEvent", string.Format("Client notified of {0} with call id : {1}", "RetrievedCall", evtData.retrievedConnection.Items[0].ToString()));
                                break;
                            }
                        }
                    }
                    else
                    {
                        _client.RetrievedCall(evtData.retrievedConnection, MediaClassComponents.audio, evtData.servicesPermitted.callControlServices);
                        AdapterLogger.LogDebug("OnCallRetrievedEvent", string.Format("Client notified of {0} with call id : {1}", "RetrievedCall", evtData.retrievedConnection.Items[0].ToString()));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnCallRetrievedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Chooses a notification by whether the failing device has an id value. With a value,
        /// FailedCall is sent for the called device's id; with a null value, DeviceOnHook is sent.
        /// Both are sent from background STA threads.
        /// </summary>
        public void OnCallFailedEvent(Object obj)
        {
            FailedEvent evtData = (FailedEvent)obj;
            // This cast and dereference run on the calling thread, so an absent failingDevice
            // throws back to OnEvent's caller instead of being logged here.
            if (((DeviceID)evtData.failingDevice.Item).Value != null)
            {
                if (evtData != null)
                {
                    Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                    {
                        try
                        {
                            // If calledDevice or callingDevice is absent, the cast throws inside
                            // the thread and the exception is logged, so no FailedCall is sent.
                            DeviceID calledNo = (DeviceID)evtData.calledDevice.Item;
                            DeviceID cltId = (DeviceID)evtData.callingDevice.Item;
                            _client.FailedCall(calledNo.Value, evtData.failedConnection, "", evtData.servicesPermitted.callControlServices);
                            AdapterLogger.LogDebug("OnCallFailedEvent", string.Format("Client notified of {0} with call id : {1}", "FailedCall", evtData.failedConnection.Items[0].ToString()));
                        }
                        catch (Exception ex)
                        {
                            AdapterLogger.LogError("OnCallFailedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                        }
                    }));
                    ar.SetApartmentState(ApartmentState.STA);
                    ar.Start(obj);
                }
            }
            else
            {
                Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        _client.DeviceOnHook();
                        AdapterLogger.LogDebug("OnCallFailedEvent", string.Format("Client notified of {0}", "DeviceOnHook"));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnCallFailedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
                ar.SetApartmentState(ApartmentState.STA);
                ar.Start(obj);
            }
        }

        /// <summary>
        /// Treats a service-initiated event as the device going off hook. Beyond the cast, no field
        /// of the event is read.
        /// </summary>
        public void OnServiceInitiatedEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        ServiceInitiatedEvent evtData = (ServiceInitiatedEvent)obj;

                        _client.DeviceOffHook();
                        AdapterLogger.LogDebug("OnServiceInitiatedEvent", string.Format("Client notified of {0}", "DeviceOffHook"));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnServiceInitiatedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Passes the sender's device id and the message id of a new voice message to
        /// NewVoiceMessage. An absent sender device throws, and the exception is logged.
        /// </summary>
        public void OnAVMNewMessageEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        AVMNewMessageEvent evtData = (AVMNewMessageEvent)obj;

                        _client.NewVoiceMessage(evtData.senderDevice.Value, evtData.messageId);
                        AdapterLogger.LogDebug("OnAVMNewMessageEvent", string.Format("Client notified of {0} with message id : {1}", "NewVoiceMessage", evtData.messageId));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnAVMNewMessageEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }

                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Passes a voice message's id and new state to the client unchanged.
        /// </summary>
        public void OnAVMMessageStateChangedEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        AVMMessageStateChangedEvent evtData = (AVMMessageStateChangedEvent)obj;

                        _client.VoiceMessageStateChanged(evtData.messageId, evtData.newState);
                        AdapterLogger.LogDebug("OnAVMMessageStateChangedEvent", string.Format("Client notified of {0} with message id : {1}", "VoiceMessageStateChanged", evtData.messageId));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnAVMMessageStateChangedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Copies the voice-message snapshot into a list. A null array yields an empty list, so the
        /// client is still called and receives no entries.
        /// </summary>
        public void OnAVMSnapshotEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        AVMSnapshotEvent evtData = (AVMSnapshotEvent)obj;

                        List<AVMsnapshotData> snapshotData = new List<AVMsnapshotData>();
                        if (evtData.snapshotDataList != null)
                        {
                            foreach (AVMsnapshotData data in evtData.snapshotDataList)
                            {
                                snapshotData.Add(data);
                            }
                        }
                        _client.VoiceMessageSnapshotReceived(snapshotData);
                        AdapterLogger.LogDebug("OnAVMSnapshotEvent", string.Format("Client notified of {0}", "VoiceMessageSnapshotReceived"));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnAVMSnapshotEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Passes the cause of a system outage to SystemOutOfService and logs it.
        /// </summary>
        public void OnOutOfServiceEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        OutOfServiceEvent evtData = (OutOfServiceEvent)obj;

                        _client.SystemOutOfService(evtData.cause);
                        AdapterLogger.LogDebug("OnOutOfServiceEvent", string.Format("Client notified of {0} with cause : {1}", "SystemOutOfService", evtData.cause.ToString()));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnOutOfServiceEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Passes the cause of the return to service to SystemBackInService.
        /// </summary>
        public void OnBackInServiceEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        BackInServiceEvent evtData = (BackInServiceEvent)obj;

                        _client.SystemBackInService(evtData.cause);
                        AdapterLogger.LogDebug("OnBackInServiceEvent", string.Format("Client notified of {0}", "SystemBackInService"));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnBackInServiceEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Hands the call log event object itself to ReceivedCallLog, without copying its fields.
        /// </summary>
        public void OnCallLogEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        CallLogEvent evtData = (CallLogEvent)obj;
                        if (evtData != null)
                        {
                            _client.ReceivedCallLog(evtData);
                            AdapterLogger.LogDebug("OnCallLogEvent", string.Format("Client notified of {0}", "ReceivedCallLog"));
                        }
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnCallLogEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }

                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Decodes bytes as 7-bit ASCII, and the encoder's default replacement turns any byte above
        /// 127 into '?', so {0x41, 0xC3} gives "A?". A null array throws ArgumentNullException.
        /// User data, correlator data and private-data strings all pass through here.
        /// </summary>
        public string ConvertByteArrayToString(byte[] input)
        {
            ASCIIEncoding enc = new ASCIIEncoding();
            return enc.GetString(input);
        }
        /// <summary>
        /// Writes each byte as two lowercase hex digits with no separator, so {0x0A, 0xFF} gives
        /// "0aff" and an empty array gives "". The builder's capacity is exactly two characters per
        /// byte.
        /// </summary>
        public static string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Accepts hex with or without dashes, such as "41-42" or "4142", turns each pair into a
        /// byte and decodes the bytes as ASCII, giving "AB" in both cases. With an odd number of
        /// digits, the integer division drops the last one. A non-hex pair throws FormatException.
        /// </summary>
        public string FromHexToStr(string hex)
        {
            hex = hex.Replace("-", "");
            int newasize = hex.Length / 2;
            byte[] raw = new byte[newasize];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return System.Text.Encoding.ASCII.GetString(raw);
        }
        /// <summary>
        /// Writes each character's code as at least two lowercase hex digits, so "AB" becomes
        /// "4142". Characters above U+00FF produce three or four digits, and that output no longer
        /// splits into pairs for FromHexToStr.
        /// </summary>
        public string ConvertToHex(string asciiString)
        {
            string hex = "";
            foreach (char c in asciiString)
            {
                int tmp = c;
                hex += String.Format("{0:x2}", (uint)System.Convert.ToUInt32(tmp.ToString()));
            }
            return hex;
        }
        /// <summary>
        /// Keeps the Conferences list in step with conference events, working on the calling
        /// thread, and then notifies the client. It finds or creates the conference named by the
        /// correlator data, adds participants from the connection list, and applies flow direction
        /// and private-data names and hold states. It then sends ConferencedCall, or ClearedCall
        /// for the primary call when the connection list is empty or this user's own extension has
        /// dropped out. Because it runs synchronously, updates are applied in the order events
        /// arrive, and exceptions are logged and rethrown to the caller.
        /// </summary>
        internal void OnConferencedEvent(Object obj)
        {
            try
            {
                ConferencedEvent evtData = (ConferencedEvent)obj;

                Conferencce currentConference = null;
                // The conference id is the correlator data decoded as ASCII. The held, retrieved,
                // mute, lock and active-speaker handlers compare the ids they receive with the
                // ConnectionId stored from this value.
                var conferenceId = ConvertByteArrayToString((byte[])evtData.correlatorData.Item);

                AdapterLogger.LogDebug("OnConferencedEvent", string.Format("Received conference event for conference with conference id : {0} and Montor id : {1}", conferenceId, evtData.monitorCrossRefID));

                bool conferenceAlreadyFound = false;
                // A linear search reuses the first conference whose ConnectionId equals the
                // decoded id.
                foreach (Conferencce item in Conferences)
                {
                    if (item.ConnectionId == conferenceId)
                    {
                        currentConference = item;
                        conferenceAlreadyFound = true;
                        AdapterLogger.LogDebug("OnConferencedEvent", string.Format("Conference with conference id : {0} found in adapter conference list.", conferenceId));
                        break;
                    }
                    if (conferenceAlreadyFound)
                        break;
                }

                var isMeetMeConference = false;

                if (!conferenceAlreadyFound)
                {
                    // A conference counts as meet-me only when the private-data byte string
                    // decodes to exactly "true"; any other text, including "True", makes it ad
                    // hoc. The flag is fixed when the conference is created and is never read
                    // again from later events.
                    if (evtData.extensions != null && evtData.extensions.privateData != null && evtData.extensions.privateData.@string != null)
                    {
                        var meetMeConferenceString = ConvertByteArrayToString(evtData.extensions.privateData.@string);

                        if (meetMeConferenceString == "true")
                            isMeetMeConference = true;
                    }
                    var userdata = string.Empty;
                    var primaryCallId = string.Empty;

                    // Only events for this adapter's own monitor supply the primary call id. A
                    // conference created from another monitor's event keeps an empty PrimaryCall
                    // until an own-monitor event updates it.
                    if (adapter.MonitorId == evtData.monitorCrossRefID)
                    {
                        if (evtData.primaryOldCall.Items != null && evtData.primaryOldCall.Items.Length > 0)
                        {
                            primaryCallId = evtData.primaryOldCall.Items[0].ToString();
                        }
                    }

                    if (evtData.userData.Item != null)
                    {
                        userdata = ConvertByteArrayToString((byte[])evtData.userData.Item);
                    }

                    // The new conference joins the list before it has any participants, so if a
                    // later step throws, the entry stays in the list.
                    currentConference = new Conferencce(primaryCallId, conferenceId,isMeetMeConference,userdata);
                    Conferences.Add(currentConference);
                    AdapterLogger.LogDebug("OnConferencedEvent", string.Format("Creating conference with conference id : {0}  , primary call id : {1}   and  adding to adapter conference list. isMeetMeConference = {2}", conferenceId, primaryCallId,isMeetMeConference.ToString()));
                }
                else if (adapter.MonitorId == evtData.monitorCrossRefID)
                {
                    // For a conference that already exists, an own-monitor event replaces
                    // PrimaryCall with the event's primary old call.
                    if (evtData.primaryOldCall.Items != null && evtData.primaryOldCall.Items.Length>0 && currentConference !=null)
                    {
                        currentConference.PrimaryCall = evtData.primaryOldCall.Items[0].ToString();
                    }
                }

                // An empty or absent connection list is taken as the end of the conference.
                if (evtData.conferenceConnections != null && evtData.conferenceConnections.Length > 0)
                {
                    foreach (var items in evtData.conferenceConnections)
                    {
                        if (items.endpoint.Item != null)
                        {
                            // Participants are keyed by the endpoint's device id. An endpoint that
                            // is already present is not added again, and one without a new
                            // connection is skipped.
                            if (!currentConference.Contains(((DeviceID)items.endpoint.Item).Value) && items.newConnection.Items != null)
                            {
                                var newConnectionId = items.newConnection.Items[0].ToString();
                                // connectionID is replaced by the old connection id when one is
                                // given.
                                Participant newParticipant = new Participant(((DeviceID)items.endpoint.Item).Value, newConnectionId)
                                {
                                    DeviceId = (DeviceID)items.endpoint.Item
                                };
                                if (items.oldConnection != null && items.oldConnection.Items != null)
                                    newParticipant.connectionID = items.oldConnection.Items[0].ToString();

                                currentConference.Add(newParticipant);
                                // The originator is worked out again after each addition, so it is
                                // set as soon as the matching participant joins.
                                SetConferenceOriginator(currentConference, evtData, currentConference.IsMeetMeConference);
                            }

                            // Flow direction is applied to every endpoint that has resulting
                            // connection info, whether it was just added or was already present.
                            if (items.resultingConnectionInfo != null)
                            {
                                Participant currentParticipant = currentConference.Find(((DeviceID)items.endpoint.Item).Value);
                                UpdateParticipant(items, currentParticipant);
                            }
                        }
                    }
                }
                else
                {
                    // The current conference was either found or added above, so the lookup finds
                    // it. ClearedCall then goes out for its primary call id, which can be empty if
                    // the conference never received an own-monitor event, and the return skips
                    // ConferencedCall.
                    var orphanedConference = Conferences.Find(conf => conf.ConnectionId == currentConference.ConnectionId);
                    if (orphanedConference != null)
                    {
                        Conferences.Remove(orphanedConference);
                        _client.ClearedCall(new ConnectionID { Items = new object[] { currentConference.PrimaryCall } }, evtData.servicesPermitted.callControlServices);
                        AdapterLogger.LogDebug("OnConferencedEvent", string.Format("Conference with conference id : {0} removed from conference list", orphanedConference.ConnectionId));
                        return;
                    }               
                }

                if (evtData.extensions != null && evtData.extensions.privateData != null && evtData.extensions.privateData.@private != null)
                {
                    // Only the first private element is read, through its InnerXml. Participants
                    // are matched on participantNumber against the device id they were added
                    // under.
                    var details = deserializer.Deserlize(typeof(additionalConferenceInfo).Name, evtData.extensions.privateData.@private.Any[0].InnerXml);
                    if ((details is additionalConferenceInfo) && (((additionalConferenceInfo)details).participants != null))
                    {
                        foreach (var participantInfo in ((additionalConferenceInfo)details).participants)
                        {
                            Participant participant = currentConference.Find(participantInfo.participantNumber);
                            if (participant != null)
                            {
                                var displayName = string.Empty;

                                // Example: the name "Desk" for extension "2001" becomes "Desk
                                // (2001)", while a name of "2001" stays "2001". A null
                                // participantName throws here.
                                if (participantInfo.participantName.Equals(participant.Extn))
                                    displayName = participantInfo.participantName;
                                else
                                    displayName = participantInfo.participantName + " (" + participant.Extn + ")";

                                participant.Name = displayName;

                                // Call states other than HELD and ACTIVE leave IsHeld as it was.
                                if (participantInfo.callState == CallStateInfo.HELD)
                                    participant.IsHeld = true;
                                if (participantInfo.callState == CallStateInfo.ACTIVE)
                                    participant.IsHeld = false;
                            }
                        }
                    }
                }

                try
                {
                    var isOrignatorDropped = false;
                    // If this user's own extension is marked dropped, the client is told the
                    // conference call cleared instead of conferenced. The conference itself stays
                    // in the list.
                    foreach (Participant participant in currentConference.Participants)
                    {
                        // Extn is compared with the configured extension as plain strings, so both
                        // must use the same number format as the device ids in events.
                        if (participant.Extn == _client.Config.extn && participant.IsDropped)
                        {
                            isOrignatorDropped = true;
                            break;
                        }
                    }

                    if (isOrignatorDropped)
                    {
                        _client.ClearedCall(new ConnectionID { Items = new object[] { currentConference.PrimaryCall } }, evtData.servicesPermitted.callControlServices);
                        AdapterLogger.LogDebug("OnConferencedEvent", string.Format("Client notified of {0} for conference with conference id : {1} and primary call id : {2} . This event is specifically induced by adapter in the case where the ClearedCall for the conference call comes before the ConferencedEvent from 1xp Server.", "ClearedCall", currentConference.ConnectionId, currentConference.PrimaryCall));
                        return;
                    }
                    _client.ConferencedCall(currentConference, evtData.servicesPermitted.callControlServices);
                    AdapterLogger.LogDebug("OnConferencedEvent", string.Format("Client notified of {0} for conference with conference id : {1} and primary call id : {2}", "ConferencedCall", currentConference.ConnectionId, currentConference.PrimaryCall));
                    
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnConferencedEvent", "Exception occured while notifying client"
                                          , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    throw;
                }
            }
            catch (Exception ex)
            {
                AdapterLogger.LogError("OnConferencedEvent", "Exception occured while processsing OnConferencedEvent"
                                      , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Sets both flags from the flow direction alone: none marks the participant dropped,
        /// receive marks it muted, and any other direction clears both. A null participant, meaning
        /// the endpoint was not found, is ignored.
        /// </summary>
        private static void UpdateParticipant(ConnectionListItem item, Participant participant)
        {
            if (participant != null)
            {
                participant.IsDropped = (item.resultingConnectionInfo.flowDirection == flowDirectionEnum.none);
                participant.IsMuted = (item.resultingConnectionInfo.flowDirection == flowDirectionEnum.receive);
            }
        }

        /// <summary>
        /// Chooses the conference originator. For meet-me conferences, the user data after its
        /// first five characters is taken as the conference number, and only when it equals the
        /// configured bridge number does this user's own participant become originator. For ad hoc
        /// conferences, the participant whose extension equals the conferencing device becomes
        /// originator.
        /// </summary>
        private void SetConferenceOriginator(Conferencce conference,ConferencedEvent evtData,bool isMeetMeConference)
        {
            if (isMeetMeConference)
            {
                var userDataString = ConvertByteArrayToString((byte[])evtData.userData.Item);
                var conferenceNumber = string.Empty;

                // Example: user data "ABCDE1234" gives "1234". Data of exactly five characters
                // gives "", and shorter data also leaves the number empty, which matches only an
                // empty bridge number.
                if (userDataString.Length >= 5)
                {
                    conferenceNumber = userDataString.Substring(5, userDataString.Length - 5);
                }

                if (_client.Config.BridgeNumber == conferenceNumber)
                {
                    foreach (Participant item in conference.Participants)
                    {
                        // Only this user's own participant can become originator of a meet-me
                        // conference. If it has not joined yet, the originator stays unset until a
                        // later addition calls this method again.
                        if (item.Extn == _client.Config.extn)
                        {
                            conference.Originator = item;
                            break;
                        }
                    }
                }
            }
            else
            {
                foreach (Participant item in conference.Participants)
                {
                    if (evtData.conferencingDevice != null)
                    {
                        string extn = ((DeviceID)evtData.conferencingDevice.Item).Value;
                        if (item.Extn == extn)
                        {
                            conference.Originator = item;
                            break;
                        }
                    }
                    else
                    {
                        // When there is no conferencing device, this error is raised once for each
                        // participant the loop visits, and no originator is set.
                        _client.AdapterErrorOccured(new AdapterError("Conferencing device is null.Adhoc Conference should always contain the conferencing device..."));
                    }
                }
            }
        }

        /// <summary>
        /// When auditoryApparatus names a known conference, updates the participant who muted,
        /// recomputes the conference's IsMuted and sends ConferenceParticipantMuted. Otherwise it
        /// sends CallMuted for the invoking device.
        /// </summary>
        internal void OnCallMutedEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        MicrophoneMuteEvent evtData = (MicrophoneMuteEvent)obj;
                        var deviceId = ((DeviceID)evtData.invokingDevice.Item).Value;

                        Conferencce conference = null;

                        if (!string.IsNullOrEmpty(evtData.auditoryApparatus))
                            conference = Conferences.Find(confId => confId.ConnectionId == evtData.auditoryApparatus);

                        if (conference != null)
                        {
                            Participant p = null;
                            foreach (var participant in conference.Participants)
                            {
                                // Participants are matched here by Id against the invoking device,
                                // while the held and retrieved handlers match on DeviceId.Value.
                                if (participant.Id == deviceId)
                                {
                                    participant.IsMuted = evtData.microphoneMuteOn;
                                    p = participant;
                                    break;
                                }
                            }

                            // Both scans below skip the originator and dropped participants.
                            // allUnMuted stays true only if every remaining participant is muted,
                            // and anyUnMuted stays true only if none of them is muted.
                            bool allUnMuted = true;
                            foreach (var participant in conference.Participants)
                            {
                                if (conference.Originator == null || conference.Originator.Id != participant.Id)
                                {
                                    if (!participant.IsMuted && !participant.IsDropped)
                                    {
                                        allUnMuted = false;
                                        break;
                                    }
                                }
                            }

                            bool anyUnMuted = true;
                            foreach (var participant in conference.Participants)
                            {
                                if (conference.Originator == null || conference.Originator.Id != participant.Id)
                                {
                                    if (participant.IsMuted && !participant.IsDropped)
                                    {
                                        anyUnMuted = false;
                                        break;
                                    }
                                }
                            }

                            // The second assignment wins: with no remaining participants both
                            // flags are true and IsMuted ends up false. Example: two live
                            // non-originator participants, both muted, set IsMuted to true; one
                            // muted and one not leave IsMuted as it was.
                            if (allUnMuted ) 
                                conference.IsMuted = true;
                            if (anyUnMuted) 
                                conference.IsMuted = false;

                            // The client receives the event's own mute flag, not the recomputed
                            // conference state, together with the conference object.
                            _client.ConferenceParticipantMuted(conference, evtData.microphoneMuteOn);

                            if(p!=null)
                                AdapterLogger.LogDebug("OnCallMutedEvent", string.Format("Client notified of {0} ({1}) for conference with conference id : {2} and particpant id : {3}", new object[]{"ConferenceParticipantMuted", evtData.microphoneMuteOn.ToString(),conference.ConnectionId, p.Id}));
                            return;
                        }
                        else
                        {
                            _client.CallMuted(deviceId, evtData.microphoneMuteOn);
                        }

                        AdapterLogger.LogDebug("OnCallMutedEvent", string.Format("Client notified of {0} for call with call id : {1}", "CallMuted", deviceId));
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnCallMutedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Reports a queued connection as a parked call, together with its slot number.
        /// </summary>
        internal void OnCallParkedEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        QueuedEvent evtData = (QueuedEvent)obj;
                        if (evtData.queuedConnection != null && evtData.queuedConnection.Items != null && evtData.queuedConnection.Items.Length > 0)
                        {
                            int slot = 0;

                            // A queue value that is not an integer leaves slot at 0, so "12" gives
                            // 12 while "P12" gives 0.
                            Int32.TryParse(evtData.queue.Item.ToString(),out slot);

                            _client.CallParked(evtData.queuedConnection.Items[0].ToString(), slot);
                            AdapterLogger.LogDebug("OnCallParkedEvent", string.Format("Client notified of {0} with parked call id : {1} and parking slot : {2}", "CallParked", evtData.queuedConnection.Items[0].ToString(), slot.ToString()));
                        }
                        else
                        {
                            _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :QueuedEvent"));
                        }
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnCallParkedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Copies the lock flag onto the conference named by confUniqueId and calls
        /// ConferenceLocked. When no conference with that id is listed, the client is called with
        /// null.
        /// </summary>
        internal void OnConferenceLockedEvent(Object obj)
        {
            Thread ar = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
                {
                    try
                    {
                        ConferenceLockedEvent evtData = (ConferenceLockedEvent)obj;

                        // IsLocked is the only field this handler changes. An empty id raises
                        // IncompleteServerResponse instead.
                        if (!string.IsNullOrEmpty(evtData.confUniqueId))
                        {
                            var conference = Conferences.Find(c=>c.ConnectionId == evtData.confUniqueId);

                            if (conference != null)
                            {
                                conference.IsLocked = evtData.isConfLocked;
                            }
                            _client.ConferenceLocked(conference);
                            
                            AdapterLogger.LogDebug("OnConferenceLockedEvent", string.Format("Client notified of {0} ({1}) with conference id : {2}", "ConferenceLocked", evtData.isConfLocked.ToString(), evtData.confUniqueId));
                        }
                        else
                        {
                            _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :ConferenceLockedEvent"));
                        }
                    }
                    catch (Exception ex)
                    {
                        AdapterLogger.LogError("OnConferenceLockedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                    }
                }));
            ar.SetApartmentState(ApartmentState.STA);
            ar.Start(obj);
        }

        /// <summary>
        /// Marks one participant as the active speaker of a known conference and notifies the
        /// client. An unknown conference produces no notification, and an empty conference id
        /// raises IncompleteServerResponse.
        /// </summary>
        internal void OnConferenceActiveSpeakerEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    ConferenceActiveSpeakerEvent evtData = (ConferenceActiveSpeakerEvent)obj;

                    if (!string.IsNullOrEmpty(evtData.conferenceId))
                    {
                        Conferencce conference = Conferences.Find(c => c.ConnectionId == evtData.conferenceId);
                        if (conference != null)
                        {
                            // An empty speaker id leaves every flag as it was, but the client is
                            // still notified.
                            if (!string.IsNullOrEmpty(evtData.activeSpeakerParticipantId))
                            {
                                // Every flag is cleared before the lookup, so if FindById finds no
                                // one, no participant is flagged and ActiveSpeaker keeps its
                                // previous value.
                                foreach (var participant in conference.Participants)
                                {
                                    participant.IsActiveSpeaker = false;
                                }

                                var speaker = conference.FindById(evtData.activeSpeakerParticipantId);
                                if (speaker != null)
                                {
                                    conference.ActiveSpeaker = speaker;
                                    speaker.IsActiveSpeaker = true;
                                }
                            }
                            _client.ConferenceActiveSpeaker(conference);

                            AdapterLogger.LogDebug("OnConferenceActiveSpeakerEvent", string.Format("Client notified of {0} ({1}) with conference id : {2}", "OnConferenceActiveSpeakerEvent", evtData.activeSpeakerParticipantId, conference.ConnectionId));
                        }
                    }
                    else
                    {
                        _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :OnConferenceActiveSpeakerEvent"));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnConferenceLockedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Passes the server's logout reason to UserLoggedOut.
        /// </summary>
        internal void OnLogoutEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    logoutEvent evtData = (logoutEvent)obj;
                    if (evtData != null)
                    {
                        _client.UserLoggedOut(evtData.logoutReason);
                        AdapterLogger.LogDebug("OnLogoutEvent", string.Format("Client notified of {0} with reason : {1}", "UserLoggedOut", evtData.logoutReason.ToString()));
                    }
                    else
                    {
                        _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :LogoutEvent"));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnLogoutEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Reports that recording started for the first id of the recorded connection.
        /// </summary>
        internal void OnARSRecordCallStartedEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    ARSRecordCallStartedEvent evtData = (ARSRecordCallStartedEvent)obj;
                    if (evtData != null)
                    {
                        var connId = evtData.recordedConnection.Items[0].ToString();
                        _client.CallRecordingStarted(connId);
                        AdapterLogger.LogDebug("OnARSRecordCallStartedEvent", string.Format("Client notified of {0} with call id : {1}", "CallRecordingStarted", connId));
                    }
                    else
                    {
                        _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :ARSrecordCallStartedEvent"));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnARSRecordCallStartedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Reports that recording stopped for the first id of the recorded connection.
        /// </summary>
        internal void OnARSRecordCallStoppedEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    ARSRecordCallStoppedEvent evtData = (ARSRecordCallStoppedEvent)obj;
                    if (evtData != null)
                    {
                        var connId = evtData.recordedConnection.Items[0].ToString();
                        _client.CallRecordingStopped(connId);
                        AdapterLogger.LogDebug("OnARSRecordCallStoppedEvent", string.Format("Client notified of {0} with call id : {1}", "CallRecordingStopped", connId));
                    }
                    else
                    {
                        _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :ARSrecordCallStoppedEvent"));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnARSRecordCallStoppedEvent", "Exception occured while notifying client"
                                        , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Copies the presence states into a list for ContactXMPPPresenceChange. A null
        /// presenceState array throws during enumeration.
        /// </summary>
        internal void OnXMPPPresenceChangeEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                presenceStates evtData = (presenceStates)obj;
                if (evtData != null)
                {
                    List<PresenceState> updatedList = new List<PresenceState>();
                    foreach (PresenceState presenceState in evtData.presenceState)
                    {
                        updatedList.Add(presenceState);
                    }
                    _client.ContactXMPPPresenceChange(updatedList);
                }
                else
                {
                    _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :XMPP Presence Event"));
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Hands the telephony presence event itself to the client.
        /// </summary>
        internal void OnTelephonyPresenceChangeEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                telephonyPresenceEvent evtData = (telephonyPresenceEvent)obj;
                if (evtData != null)
                {
                    _client.ContactTelephonyPresenceChange(evtData);
                }
                else
                {
                    _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :Telephony Presence Event"));
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Tells the client only that the directory changed; none of the event's content is passed
        /// on.
        /// </summary>
        internal void OnDirectoryChangeEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                directoryEvent evtData = (directoryEvent)obj;
                if (evtData != null)
                {
                    _client.DirectoryUpdated();
                }
                else
                {
                    _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :Directory Event"));
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Tells the client the server link is down, from a background STA thread, after first
        /// stopping the adapter's heartbeat timer when the configuration asks for logout on
        /// heartbeat failure. There is no event to pass, so a parameterless ThreadStart is used.
        /// </summary>
        internal void OnServerLinkDown()
        {
            Thread currentthread = new Thread(new ThreadStart(delegate()
            {
                try
                {

                    if (_client != null && _client.Config != null && _client.Config.LogoutOnHeartbeatFailure)
                    {
                        // The timer is stopped before ServerLinkDown is called, so by the time the
                        // client hears of the outage, heartbeats have already stopped.
                        adapter.StopHeartbeatTimer();
                    }
                    // This call sits outside the null checks above, so a null client throws here
                    // and the exception is logged.
                    _client.ServerLinkDown();
                    AdapterLogger.LogDebug("OnServerLinkDown", string.Format("Client notified of {0}", "OnServerLinkDown"));
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnServerLinkDown", "Exception occured while notifying client of OnServerLinkDown "
                                        + "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start();
        }

        /// <summary>
        /// Tells the client the server link is back; the heartbeat timer is not restarted here.
        /// </summary>
        internal void OnServerLinkUp()
        {
            Thread currentthread = new Thread(new ThreadStart(delegate()
            {
                try
                {
                    _client.ServerLinkUp();
                    AdapterLogger.LogDebug("OnServerLinkUp", string.Format("Client notified of {0}", "OnServerLinkUp"));
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("OnServerLinkUp", "Exception occured while notifying client of OnServerLinkUp "
                                        + "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start();
        }

        /// <summary>
        /// Passes an instant message's text and sender to IMReceived. An absent im member throws
        /// inside the thread.
        /// </summary>
        internal void OnIMToReceiveEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                IMToReceiveEvent evtData = (IMToReceiveEvent)obj;
                if (evtData != null)
                {

                    _client.IMReceived(evtData.im.message, evtData.im.from);
                }
                else
                {
                    _client.AdapterErrorOccured(new AdapterError("IncompleteServerResponse :Directory Event"));
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Hands the photo change event itself to PhotoChange.
        /// </summary>
        internal void PhotoChangedEvent(Object obj)
        {
            Thread currentthread = new Thread(new ParameterizedThreadStart(delegate(object eventdata)
            {
                try
                {
                    PhotoChangedEvent evtData = (PhotoChangedEvent)obj;
                    if (evtData != null)
                    {
                        _client.PhotoChange(evtData);
                    }
                    else
                    {
                        _client.AdapterErrorOccured(new AdapterError("PhotoChangedEvent :Photo Changed Event"));
                    }
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("PhotoChangedEvent", "Exception occured while notifying client of PhotoChangedEvent"
                                         , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start(obj);
        }

        /// <summary>
        /// Passes the do-not-disturb flag to the client. The closure captures obj, so a
        /// parameterless ThreadStart is enough.
        /// </summary>
        internal void DoNotDisturbSelfPresence(Object obj)
        {
            Thread currentthread = new Thread(new ThreadStart(delegate()
            {
                try
                {
                    DoNotDisturbEvent evtData = (DoNotDisturbEvent)obj;
                    _client.DoNotDisturbSelfPresence(evtData.doNotDisturbOn);
                    AdapterLogger.LogDebug("DoNotDisturbSelfPresence", string.Format("Client notified of {0}", "DoNotDisturbSelfPresence"));
                }
                catch (Exception ex)
                {
                    AdapterLogger.LogError("DoNotDisturbSelfPresence", "Exception occured while notifying client of DoNotDisturbSelfPresence"
                                         , "EXCEPTION MESSAGE : " + ex.Message, "STACKTRACE : " + ex.StackTrace);
                }
            }));
            currentthread.SetApartmentState(ApartmentState.STA);
            currentthread.Start();
        }
    }
}
