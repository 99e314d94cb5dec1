// Stand-in for the one-X / Flare engine (GaldeviaFlareEngine.exe behind Galdevia.UCA.SparkManager.APIInterface):
// an in-process engine. Each request is sent as SparkXML, read back on the engine side, applied to the engine's own
// state (registration, sessions and their video, conferences, features, settings, audio devices and camera) and answered with the responses and events the engine
// sends, in order, on one delivery thread that ends when nothing is left to deliver. The few public members below
// IEngine stand for the far ends of the calls (a call arriving, the far end's identity resolving, a hang-up, where a
// redirected call went).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Galdevia.UCA.SparkManager
{
    public class APIInterface : IEngine
    {
        private enum SessionState { Idle = 0, Alerting = 1, Connecting = 2, Connected = 3, Held = 4 }

        private class Session
        {
            public string remoteAddress;
            public string remoteUserName;
            public SessionState state;
            public string dtmf = string.Empty;
            /// <summary>The media is on another device (e.g. the call was extended to the user's mobile).</summary>
            public bool remote;
            public string conferenceId;
            /// <summary>The video of the session: none (empty), start, mute (paused) or stop.</summary>
            public string video = string.Empty;
        }

        /// <summary>The setting that names the camera in use.</summary>
        private const string PreferredCameraSetting = "VideoPreferredCamera";
        private static readonly Camera[] cameras = { new Camera { id = "{camera-1}", name = "Integrated Camera" } };

        /// <summary>The feature buttons of the user, reported at registration (extend-call, EC500 on a live call, reports when used).</summary>
        private static readonly string[] offeredFeatures = { "call-fwd", "ec500", "send-all-calls" };

        private static readonly Regex dialable = new Regex(@"^(\+?[0-9*#]+|sips?:.+|tel:.+)$");
        private static readonly Regex dtmfDigits = new Regex("^[0-9*#A-D]+$");

        private readonly XMLMessageFactory factory = new XMLMessageFactory();
        private readonly object engineLock = new object();
        private readonly Queue<string> outbound = new Queue<string>();
        private readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();
        private readonly Dictionary<string, string> features = new Dictionary<string, string>();
        private readonly Dictionary<string, string> settings = new Dictionary<string, string> { { PreferredCameraSetting, cameras[0].name } };
        private readonly HashSet<string> metricMonitors = new HashSet<string>();
        private readonly Dictionary<int, string> redirected = new Dictionary<int, string>();
        private readonly List<DeviceStatus> devices = new List<DeviceStatus>
        {
            new DeviceStatus { type = "playback", guid = "{playback-1}", name = "Speakers", state = "active", preferred = true, volume = 75, volumeSpecified = true, available = true },
            new DeviceStatus { type = "microphone", guid = "{microphone-1}", name = "Microphone", state = "active", preferred = true, volume = 75, volumeSpecified = true, available = true },
            new DeviceStatus { type = "ringer", guid = "{playback-1}", name = "Speakers", state = "active", preferred = true, volume = 75, volumeSpecified = true, available = true },
        };
        private bool enableRingerDevice = true;
        private bool enableRingViaSecondDevice;
        private bool delivering;
        private bool registered;
        private bool muted;
        private int messageCount;
        private int nextConnectionId = 1;
        private int nextConferenceId = 1;
        private int nextRequestId = 100000;

        public event EventHandler<EngineMessageEventArgs> MessageReceived;

        /// <summary>The address the engine is registered with (the user's extension), empty before login.</summary>
        public string LocalAddress { get; private set; } = string.Empty;

        /// <summary>Whether the engine can open the audio path; without it an answer is refused.</summary>
        public bool AudioPathAvailable { get; set; } = true;

        #region IEngine

        public void SendMessage(BaseMessage message)
        {
            // the request crosses to the engine as XML, as it does to the engine process
            BaseMessage request = factory.FromXml(factory.ToXml(message));
            lock (engineLock)
            {
                Process(request);
            }
        }

        public void RequestEndSession(int connectionId)
        {
            SendMessage(new EndSessionRequest { requestId = Interlocked.Increment(ref nextRequestId), connectionId = connectionId });
        }

        public void RequestStartMetricMonitor(MetricSubFrequency.TYPE frequency, string metric)
        {
            SendMessage(new StartMetricMonitorRequest { requestId = Interlocked.Increment(ref nextRequestId), frequency = frequency, metric = metric });
        }

        public void RequestEndMetricMonitor(MetricSubFrequency.TYPE frequency, string metric)
        {
            SendMessage(new EndMetricMonitorRequest { requestId = Interlocked.Increment(ref nextRequestId), frequency = frequency, metric = metric });
        }

        #endregion

        #region Far ends

        /// <summary>A call from remoteAddress reaches the registered endpoint; returns its connection id (0 when not registered).</summary>
        public int ReceiveCall(string remoteAddress, string remoteUserName)
        {
            lock (engineLock)
            {
                if (!registered)
                {
                    return 0;
                }
                int id = nextConnectionId++;
                sessions[id] = new Session { remoteAddress = remoteAddress, remoteUserName = remoteUserName, state = SessionState.Alerting };
                Post(new IncomingSessionEvent { connectionId = id, remoteAddress = remoteAddress, remoteUserName = remoteUserName });
                Post(Updated(id));
                return id;
            }
        }

        /// <summary>The far end's address or name of a session becomes known (or changes).</summary>
        public void UpdateRemoteParty(int connectionId, string remoteAddress, string remoteUserName)
        {
            lock (engineLock)
            {
                Session session;
                if (sessions.TryGetValue(connectionId, out session))
                {
                    session.remoteAddress = remoteAddress;
                    session.remoteUserName = remoteUserName;
                    Post(Updated(connectionId));
                }
            }
        }

        /// <summary>The far end hangs up.</summary>
        public void RemoteHangUp(int connectionId)
        {
            lock (engineLock)
            {
                EndSession(connectionId, "remote");
            }
        }

        /// <summary>The voice mail box of the registered user gets a message (count &gt; 0) or is emptied (0).</summary>
        public void SetVoiceMessages(int count)
        {
            lock (engineLock)
            {
                messageCount = count;
                if (registered)
                {
                    Post(new MessageWaitingEvent { messageWaiting = count > 0, messageCount = count });
                }
            }
        }

        /// <summary>The number an alerting session was redirected to (null when it was not).</summary>
        public string RedirectedTo(int connectionId)
        {
            lock (engineLock)
            {
                string destination;
                return redirected.TryGetValue(connectionId, out destination) ? destination : null;
            }
        }

        /// <summary>The digits sent as DTMF on a session so far.</summary>
        public string DigitsSent(int connectionId)
        {
            lock (engineLock)
            {
                Session session;
                return sessions.TryGetValue(connectionId, out session) ? session.dtmf : string.Empty;
            }
        }

        #endregion

        #region Engine

        private void Process(BaseMessage message)
        {
            RequestMessage request = message as RequestMessage;
            int requestId = request == null ? 0 : request.requestId;

            if (message is LoginRequest)
            {
                LoginRequest login = (LoginRequest)message;
                if (string.IsNullOrEmpty(login.userName) || string.IsNullOrEmpty(login.password))
                {
                    Post(new LoginResponse { requestId = requestId, statusCode = 1, reason = "invalid credentials" });
                    return;
                }
                registered = true;
                LocalAddress = login.userName;
                Post(new LoginResponse { requestId = requestId });
                Post(new EndpointRegisteredEvent { address = login.userName });
                Post(new MessageWaitingEvent { messageWaiting = messageCount > 0, messageCount = messageCount });
                foreach (string fnu in offeredFeatures)
                {
                    string state;
                    Post(new ASTFeature { fnu = fnu, state = features.TryGetValue(fnu, out state) ? state : "off", type = "feature" });
                }
                return;
            }
            if (!registered && !(message is GetAudioDevicesRequest) && !(message is SetSettingsRequest) && !(message is GetSettingsRequest))
            {
                Post(Fail(message, requestId, 2, "endpoint not registered"));
                return;
            }

            Session session = null;
            int connectionId = ConnectionIdOf(message);
            if (connectionId != 0)
            {
                sessions.TryGetValue(connectionId, out session);
            }

            if (message is LogoffRequest)
            {
                foreach (int id in sessions.Keys.ToList())
                {
                    EndSession(id, "logoff");
                }
                registered = false;
                LocalAddress = string.Empty;
                Post(new LogoffResponse { requestId = requestId });
                Post(new EndpointUnregisteredEvent());
            }
            else if (message is CreateSessionRequest)
            {
                string remote = ((CreateSessionRequest)message).remoteAddress;
                if (string.IsNullOrEmpty(remote) || !dialable.IsMatch(remote))
                {
                    Post(new FailedEvent { requestId = requestId, statusCode = 3, reason = "invalid called party" });
                    return;
                }
                int id = nextConnectionId++;
                sessions[id] = new Session { remoteAddress = remote, remoteUserName = string.Empty, state = SessionState.Connecting };
                Post(new CreateSessionResponse { requestId = requestId, connectionId = id });
                Post(new SessionCreatedEvent { connectionId = id, requestId = requestId, remoteAddress = remote, remoteUserName = string.Empty });
                Post(Updated(id));
                // the far end answers
                sessions[id].state = SessionState.Connected;
                Post(new EstablishedEvent { connectionId = id });
                if (((CreateSessionRequest)message).video)
                {
                    // the video asked for starts once the call is connected, as a start media action would start it
                    sessions[id].video = "start";
                    Post(new SessionMediaVideoActivityEvent { connectionId = id, action = "start" });
                }
            }
            else if (message is AcceptSessionRequest)
            {
                if (session == null || session.state != SessionState.Alerting)
                {
                    Post(new AcceptSessionResponse { requestId = requestId, connectionId = connectionId, statusCode = 5, reason = "no alerting session" });
                }
                else if (!AudioPathAvailable)
                {
                    Post(new AcceptSessionResponse { requestId = requestId, connectionId = connectionId, statusCode = 4, reason = "audio path not available" });
                }
                else
                {
                    session.state = SessionState.Connected;
                    Post(new AcceptSessionResponse { requestId = requestId, connectionId = connectionId });
                    Post(new EstablishedEvent { connectionId = connectionId });
                }
            }
            else if (message is EndSessionRequest)
            {
                if (session != null)
                {
                    Post(new EndSessionResponse { requestId = requestId, connectionId = connectionId });
                    EndSession(connectionId, "local");
                }
                else
                {
                    Post(new EndSessionResponse { requestId = requestId, connectionId = connectionId, statusCode = 5, reason = "no such session" });
                }
            }
            else if (message is HoldSessionRequest)
            {
                bool ok = session != null && session.state == SessionState.Connected;
                if (ok) session.state = SessionState.Held;
                Post(new HoldSessionResponse { requestId = requestId, connectionId = connectionId, statusCode = ok ? 0 : 5, reason = ok ? null : "session not connected" });
            }
            else if (message is UnholdSessionRequest)
            {
                bool ok = session != null && session.state == SessionState.Held;
                if (ok) session.state = SessionState.Connected;
                Post(new UnholdSessionResponse { requestId = requestId, connectionId = connectionId, statusCode = ok ? 0 : 5, reason = ok ? null : "session not held" });
            }
            else if (message is TransferSessionRequest)
            {
                int target = ((TransferSessionRequest)message).targetConnectionId;
                bool ok = session != null && sessions.ContainsKey(target);
                Post(new TransferSessionResponse { requestId = requestId, connectionId = connectionId, statusCode = ok ? 0 : 5, reason = ok ? null : "no such session" });
                if (ok)
                {
                    EndSession(connectionId, "transferred");
                    EndSession(target, "transferred");
                }
            }
            else if (message is SendDTMFRequest)
            {
                string digits = ((SendDTMFRequest)message).digits;
                bool ok = session != null && session.state == SessionState.Connected && digits != null && dtmfDigits.IsMatch(digits);
                if (ok) session.dtmf += digits;
                Post(new SendDTMFResponse { requestId = requestId, connectionId = connectionId, digits = digits, statusCode = ok ? 0 : 5, reason = ok ? null : "cannot send DTMF" });
            }
            else if (message is SetASTFeatureRequest)
            {
                SetASTFeatureRequest feature = (SetASTFeatureRequest)message;
                // extending a call moves the active session to the user's mobile
                int extended = feature.fnu == "extend-call" && feature.state == "on" ? ActiveSession() : 0;
                bool ok = (feature.state == "on" || feature.state == "off") &&
                          !(feature.fnu == "call-fwd" && feature.state == "on" && string.IsNullOrEmpty(feature.destination)) &&
                          !(feature.fnu == "extend-call" && feature.state == "on" && extended == 0);
                Post(new SetASTFeatureResponse { requestId = requestId, fnu = feature.fnu, statusCode = ok ? 0 : 6, reason = ok ? null : "invalid feature request" });
                if (ok)
                {
                    features[feature.fnu] = feature.state;
                    Post(new ASTFeature { fnu = feature.fnu, state = feature.state, type = "feature", destination = feature.destination });
                }
                if (ok && extended != 0)
                {
                    // the mobile answers: the call goes on there, and the button goes back off
                    sessions[extended].remote = true;
                    Post(Updated(extended));
                    features[feature.fnu] = "off";
                    Post(new ASTFeature { fnu = feature.fnu, state = "off", type = "feature" });
                }
            }
            else if (message is GetAudioDevicesRequest)
            {
                Post(new GetAudioDevicesResponse
                {
                    requestId = requestId,
                    playbackList = DevicesOf("playback"),
                    microphoneList = DevicesOf("microphone"),
                    ringerList = DevicesOf("ringer"),
                    enableRingerDevice = enableRingerDevice,
                    enableRingViaSecondDevice = enableRingViaSecondDevice
                });
            }
            else if (message is SetAudioDevicesRequest)
            {
                SetAudioDevicesRequest set = (SetAudioDevicesRequest)message;
                bool ok = Prefer("playback", set.playbackGuid) & Prefer("microphone", set.microphoneGuid) & Prefer("ringer", set.ringerGuid);
                enableRingerDevice = set.enableRingerDevice;
                enableRingViaSecondDevice = set.enableRingViaSecondDevice;
                Post(new SetAudioDevicesResponse { requestId = requestId, statusCode = ok ? 0 : 7, reason = ok ? null : "unknown device" });
            }
            else if (message is SetVolumeRequest)
            {
                SetVolumeRequest set = (SetVolumeRequest)message;
                DeviceStatus device = FindDevice(set.deviceType, set.guid);
                bool ok = device != null && set.volume >= 0 && set.volume <= 100;
                if (ok) device.volume = set.volume;
                Post(new SetVolumeResponse { requestId = requestId, statusCode = ok ? 0 : 7, reason = ok ? null : "invalid device or volume" });
            }
            else if (message is GetVolumeRequest)
            {
                GetVolumeRequest get = (GetVolumeRequest)message;
                DeviceStatus device = FindDevice(get.deviceType, get.guid);
                Post(new GetVolumeResponse { requestId = requestId, deviceType = get.deviceType, volume = device == null ? 0 : device.volume, statusCode = device == null ? 7 : 0 });
            }
            else if (message is MuteAdaptorRequest || message is UnmuteAdaptorRequest)
            {
                muted = message is MuteAdaptorRequest;
                Post(muted ? (BaseMessage)new MuteAdaptorResponse { requestId = requestId } : new UnmuteAdaptorResponse { requestId = requestId });
                Post(new MuteStateEvent { muted = muted });
            }
            else if (message is GetCallSessionInformationRequest)
            {
                // a session whose media is not on this endpoint (e.g. extended to a cell phone) has no local state
                Post(new CallSessionInformationResponse { requestId = requestId, connectionId = connectionId, connectionState = session == null ? -1 : (int)session.state });
            }
            else if (message is StartMetricMonitorRequest || message is EndMetricMonitorRequest)
            {
                string metric = message is StartMetricMonitorRequest ? ((StartMetricMonitorRequest)message).metric : ((EndMetricMonitorRequest)message).metric;
                if (message is StartMetricMonitorRequest) metricMonitors.Add(metric); else metricMonitors.Remove(metric);
                Post(new MetricMonitorResponse { requestId = requestId, metric = metric });
            }
            else if (message is ChangeSearchDirectoryRequest)
            {
                SearchDirectory dir = ((ChangeSearchDirectoryRequest)message).searchDir;
                bool ok = dir != null && !string.IsNullOrEmpty(dir.server);
                if (ok) settings["SearchDirectory"] = dir.server + ":" + dir.port + "/" + dir.searchBase;
                Post(new ChangeSearchDirectoryResponse { requestId = requestId, statusCode = ok ? 0 : 8 });
            }
            else if (message is SetSettingsRequest)
            {
                foreach (Setting setting in ((SetSettingsRequest)message).settings ?? new Setting[0])
                {
                    settings[setting.name] = setting.value;
                }
                Post(new SetSettingsResponse { requestId = requestId });
            }
            else if (message is GetSettingsRequest)
            {
                string[] names = ((GetSettingsRequest)message).names;
                Post(new GetSettingsResponse
                {
                    requestId = requestId,
                    settings = settings.Where(s => names == null || names.Length == 0 || names.Contains(s.Key))
                                       .Select(s => new Setting { name = s.Key, value = s.Value }).ToArray()
                });
            }
            else if (message is RedirectSessionRequest)
            {
                string destination = ((RedirectSessionRequest)message).remoteAddress;
                bool ok = session != null && session.state == SessionState.Alerting && !string.IsNullOrEmpty(destination) && dialable.IsMatch(destination);
                Post(new RedirectSessionResponse { requestId = requestId, connectionId = connectionId, remoteAddress = destination, statusCode = ok ? 0 : 5, reason = ok ? null : "cannot redirect" });
                if (ok)
                {
                    // the call leaves this user and alerts at the destination
                    redirected[connectionId] = destination;
                    EndSession(connectionId, "redirected");
                }
            }
            else if (message is SessionMediaActionRequest)
            {
                SessionMediaActionRequest media = (SessionMediaActionRequest)message;
                string action = media.action == "forcestart" ? "start" : media.action;
                // what each action needs the session's video to be
                bool ok = session != null && session.state == SessionState.Connected && !session.remote && media.mediaType == MediaType.TYPE.VIDEO &&
                          ((action == "start" && session.video != "start") || (action == "stop" && (session.video == "start" || session.video == "mute")) ||
                           (action == "mute" && session.video == "start") || (action == "unmute" && session.video == "mute"));
                if (ok) session.video = action == "unmute" ? "start" : action;
                Post(new SessionMediaActionResponse { requestId = requestId, connectionId = connectionId, mediaType = media.mediaType, action = media.action, statusCode = ok ? 0 : 10, reason = ok ? null : "video " + media.action + " not possible" });
            }
            else if (message is GetVideoCameraInfoRequest)
            {
                string selected;
                settings.TryGetValue(PreferredCameraSetting, out selected);
                Post(new GetVideoCameraInfoResponse { requestId = requestId, cameras = cameras, selectedCamera = cameras.Any(c => c.name == selected) ? selected : cameras[0].name });
            }
            else if (message is SetVideoWindowRequest)
            {
                SetVideoWindowRequest windows = (SetVideoWindowRequest)message;
                // (the video is rendered into the two windows; without both there is nowhere to render it)
                bool ok = !string.IsNullOrEmpty(windows.localWindow) && !string.IsNullOrEmpty(windows.remoteWindow);
                Post(new SetVideoWindowResponse { requestId = requestId, statusCode = ok ? 0 : 10, reason = ok ? null : "no video window" });
            }
            else if (message is JoinSessionRequest)
            {
                bool ok = session != null && session.remote;
                Post(new JoinSessionResponse { requestId = requestId, connectionId = connectionId, statusCode = ok ? 0 : 5, reason = ok ? null : "not a remote session" });
                if (ok)
                {
                    session.remote = false;
                    Post(Updated(connectionId));
                }
            }
            else if (message is CreateConferenceRequest)
            {
                int leader = ActiveSession();
                string conferenceId = leader == 0 ? null : "conference-" + nextConferenceId++;
                Post(new CreateConferenceResponse { requestId = requestId, conferenceId = conferenceId, connectionId = leader, statusCode = leader == 0 ? 9 : 0, reason = leader == 0 ? "no single active session" : null });
                if (leader != 0)
                {
                    sessions[leader].conferenceId = conferenceId;
                    Post(Updated(leader));
                }
            }
            else if (message is JoinConferenceRequest)
            {
                string conferenceId = ((JoinConferenceRequest)message).conferenceId;
                bool ok = session != null && session.conferenceId == null && !session.remote &&
                          (session.state == SessionState.Connected || session.state == SessionState.Held) && ConferenceMembers(conferenceId).Any();
                Post(new JoinConferenceResponse { requestId = requestId, connectionId = connectionId, conferenceId = conferenceId, statusCode = ok ? 0 : 9, reason = ok ? null : "cannot join the conference" });
                if (ok)
                {
                    session.conferenceId = conferenceId;
                    Post(Updated(connectionId));
                    if (session.state == SessionState.Held)
                    {
                        // its party is brought into the conference's audio
                        session.state = SessionState.Connected;
                        Post(new EstablishedEvent { connectionId = connectionId });
                    }
                }
            }
            else if (message is RemoveFromConferenceRequest)
            {
                string conferenceId = ((RemoveFromConferenceRequest)message).conferenceId;
                bool ok = session != null && conferenceId != null && session.conferenceId == conferenceId;
                Post(new RemoveFromConferenceResponse { requestId = requestId, connectionId = connectionId, conferenceId = conferenceId, statusCode = ok ? 0 : 9, reason = ok ? null : "not in the conference" });
                if (ok)
                {
                    EndSession(connectionId, "removed from conference");
                }
            }
            else if (message is EndConferenceRequest)
            {
                string conferenceId = ((EndConferenceRequest)message).conferenceId;
                List<int> members = ConferenceMembers(conferenceId);
                Post(new EndConferenceResponse { requestId = requestId, conferenceId = conferenceId, statusCode = members.Count > 0 ? 0 : 9, reason = members.Count > 0 ? null : "no such conference" });
                foreach (int id in members)
                {
                    EndSession(id, "conference ended");
                }
            }
            else if (message is HoldConferenceRequest || message is UnholdConferenceRequest)
            {
                bool hold = message is HoldConferenceRequest;
                string conferenceId = hold ? ((HoldConferenceRequest)message).conferenceId : ((UnholdConferenceRequest)message).conferenceId;
                List<int> members = ConferenceMembers(conferenceId);
                foreach (int id in members)
                {
                    sessions[id].state = hold ? SessionState.Held : SessionState.Connected;
                }
                int statusCode = members.Count > 0 ? 0 : 9;
                string reason = members.Count > 0 ? null : "no such conference";
                Post(hold ? (BaseMessage)new HoldConferenceResponse { requestId = requestId, conferenceId = conferenceId, statusCode = statusCode, reason = reason }
                          : new UnholdConferenceResponse { requestId = requestId, conferenceId = conferenceId, statusCode = statusCode, reason = reason });
            }
        }

        /// <summary>A session ends; one with video (started or paused) first reports that its video signaling went idle.</summary>
        private void EndSession(int connectionId, string reason)
        {
            Session session;
            if (sessions.TryGetValue(connectionId, out session))
            {
                sessions.Remove(connectionId);
                if (session.video == "start" || session.video == "mute")
                {
                    Post(new VideoSignalingIdleEvent { connectionId = connectionId });
                }
                Post(new SessionEndedEvent { connectionId = connectionId, reason = reason });
            }
        }

        /// <summary>The one connected session of this endpoint outside a conference (0 when there is none, or more than one).</summary>
        private int ActiveSession()
        {
            List<int> active = sessions.Where(s => s.Value.state == SessionState.Connected && !s.Value.remote && s.Value.conferenceId == null).Select(s => s.Key).ToList();
            return active.Count == 1 ? active[0] : 0;
        }

        private List<int> ConferenceMembers(string conferenceId)
        {
            return sessions.Where(s => conferenceId != null && s.Value.conferenceId == conferenceId).Select(s => s.Key).ToList();
        }

        private static int ConnectionIdOf(BaseMessage message)
        {
            var field = message.GetType().GetField("connectionId");
            return field == null ? 0 : (int)field.GetValue(message);
        }

        private static BaseMessage Fail(BaseMessage message, int requestId, int statusCode, string reason)
        {
            if (message is CreateSessionRequest)
            {
                return new FailedEvent { requestId = requestId, statusCode = statusCode, reason = reason };
            }
            Type responseType = typeof(BaseMessage).Assembly.GetType(message.GetType().FullName.Replace("Request", "Response"));
            ResponseMessage response = responseType == null ? new SetSettingsResponse() : (ResponseMessage)Activator.CreateInstance(responseType);
            response.requestId = requestId;
            response.statusCode = statusCode;
            response.reason = reason;
            return response;
        }

        private SessionUpdatedEvent Updated(int id)
        {
            Session session = sessions[id];
            return new SessionUpdatedEvent { connectionId = id, remoteAddress = session.remoteAddress, remoteUserName = session.remoteUserName, remoteSession = session.remote, conferenceId = session.conferenceId };
        }

        private DeviceStatus[] DevicesOf(string type)
        {
            return devices.Where(d => d.type == type).Select(d => new DeviceStatus
            {
                type = d.type, guid = d.guid, name = d.name, state = d.state, preferred = d.preferred,
                volume = d.volume, volumeSpecified = d.volumeSpecified, available = d.available
            }).ToArray();
        }

        private DeviceStatus FindDevice(AudioDeviceType.TYPE type, string guid)
        {
            return devices.FirstOrDefault(d => d.type == AudioDeviceType.GetNameFromType(type) && (string.IsNullOrEmpty(guid) || d.guid == guid));
        }

        private bool Prefer(string type, string guid)
        {
            if (string.IsNullOrEmpty(guid))
            {
                return true;
            }
            if (!devices.Any(d => d.type == type && d.guid == guid))
            {
                return false;
            }
            foreach (DeviceStatus device in devices.Where(d => d.type == type))
            {
                device.preferred = device.guid == guid;
            }
            return true;
        }

        /// <summary>Queues an answer for delivery; answers reach MessageReceived in the order they were posted.</summary>
        private void Post(BaseMessage answer)
        {
            lock (outbound)
            {
                outbound.Enqueue(factory.ToXml(answer));
                if (delivering)
                {
                    return;
                }
                delivering = true;
            }
            ThreadPool.QueueUserWorkItem(_ => Deliver());
        }

        private void Deliver()
        {
            while (true)
            {
                string xml;
                lock (outbound)
                {
                    if (outbound.Count == 0)
                    {
                        delivering = false;
                        return;
                    }
                    xml = outbound.Dequeue();
                }
                EventHandler<EngineMessageEventArgs> handler = MessageReceived;
                if (handler != null)
                {
                    try
                    {
                        handler(this, new EngineMessageEventArgs(factory.FromXml(xml)));
                    }
                    catch (Exception e)
                    {
                        // a failing listener must not stop the delivery; it is reported as the engine would log it
                        Console.Error.WriteLine("SparkManager stand-in: listener failed: " + e);
                    }
                }
            }
        }

        #endregion
    }
}
