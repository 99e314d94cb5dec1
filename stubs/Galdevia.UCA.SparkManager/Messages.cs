// Stand-in for the one-X / Flare engine's SparkXML message classes (Galdevia.UCA.SparkManager): the requests the
// add-in sends, and the responses and events the engine answers with, as XML-serialisable lower-camel fields.
using System.Xml.Serialization;

namespace Galdevia.UCA.SparkManager
{
    /// <summary>Base of every SparkXML message; the XML root element is the class name.</summary>
    public abstract class BaseMessage
    {
        public override string ToString()
        {
            return GetType().Name;
        }
    }

    public abstract class RequestMessage : BaseMessage
    {
        public int requestId;
    }

    public abstract class ResponseMessage : BaseMessage
    {
        public int requestId;
        public int statusCode;
        public string reason;
    }

    public enum etSignalProtocol { SIP, SigMgr }

    public class MediaType { public enum TYPE { AUDIO, VIDEO } }

    public class MetricSubFrequency { public enum TYPE { SUBSCRIPTION, ONCE } }

    public class USBDeviceChange { public enum TYPE { NONE, FROMCONNECTEDTODISCONNECTED, FROMDISCONNECTEDTOCONNECTED } }

    /// <summary>The engine's audio device roles and their names ("playback", "microphone", "ringer").</summary>
    public class AudioDeviceType
    {
        public enum TYPE { PLAYBACK, MICROPHONE, RINGER }

        private static readonly string[] names = { "playback", "microphone", "ringer" };

        public static string GetNameFromType(TYPE type)
        {
            return names[(int)type];
        }

        public static TYPE GetTypeFromName(string name)
        {
            int index = System.Array.IndexOf(names, name == null ? null : name.ToLowerInvariant());
            if (index < 0)
            {
                throw new System.ArgumentException("Unknown audio device type: " + name);
            }
            return (TYPE)index;
        }
    }

    public class Setting
    {
        public string name;
        public string value;
    }

    public class DeviceStatus
    {
        public string type;
        public string guid;
        public string name;
        public string state;
        public bool preferred;
        public int volume;
        public bool volumeSpecified;
        public bool available;
    }

    public class Camera
    {
        public string id;
        public string name;
    }

    public class SearchDirectory
    {
        public string server;
        public int port;
        public string searchBase;
    }

    #region Requests
    public class LoginRequest : RequestMessage { public string userName; public string password; public string serverList; public int loginMode; public string telecommuterNumber; }
    public class LogoffRequest : RequestMessage { }
    public class CreateSessionRequest : RequestMessage { public string remoteAddress; public bool video; }
    public class AcceptSessionRequest : RequestMessage { public int connectionId; }
    public class EndSessionRequest : RequestMessage { public int connectionId; }
    public class HoldSessionRequest : RequestMessage { public int connectionId; }
    public class UnholdSessionRequest : RequestMessage { public int connectionId; }
    public class TransferSessionRequest : RequestMessage { public int connectionId; public int targetConnectionId; }
    public class SendDTMFRequest : RequestMessage { public int connectionId; public string digits; }
    public class SetASTFeatureRequest : RequestMessage { public string fnu; public string state; public string destination; }
    public class GetAudioDevicesRequest : RequestMessage { }
    public class SetAudioDevicesRequest : RequestMessage { public string playbackGuid; public string microphoneGuid; public string ringerGuid; public bool enableRingerDevice; public bool enableRingViaSecondDevice; }
    public class SetVolumeRequest : RequestMessage { public AudioDeviceType.TYPE deviceType; public string guid; public int volume; }
    public class GetVolumeRequest : RequestMessage { public AudioDeviceType.TYPE deviceType; public string guid; }
    public class MuteAdaptorRequest : RequestMessage { public MediaType.TYPE mediaType; }
    public class UnmuteAdaptorRequest : RequestMessage { public MediaType.TYPE mediaType; }
    public class GetCallSessionInformationRequest : RequestMessage { public int connectionId; }
    public class StartMetricMonitorRequest : RequestMessage { public MetricSubFrequency.TYPE frequency; public string metric; }
    public class EndMetricMonitorRequest : RequestMessage { public MetricSubFrequency.TYPE frequency; public string metric; }
    public class ChangeSearchDirectoryRequest : RequestMessage { public SearchDirectory searchDir; }
    public class SetSettingsRequest : RequestMessage { public Setting[] settings; }
    /// <summary>names: the settings asked for, all of them when empty.</summary>
    public class GetSettingsRequest : RequestMessage { public string[] names; }
    public class RedirectSessionRequest : RequestMessage { public int connectionId; public string remoteAddress; }
    /// <summary>Brings a session whose media is on another device (remoteSession) to this endpoint.</summary>
    public class JoinSessionRequest : RequestMessage { public int connectionId; }
    /// <summary>A conference around the endpoint's active session.</summary>
    public class CreateConferenceRequest : RequestMessage { }
    public class JoinConferenceRequest : RequestMessage { public int connectionId; public string conferenceId; }
    public class RemoveFromConferenceRequest : RequestMessage { public int connectionId; public string conferenceId; }
    public class EndConferenceRequest : RequestMessage { public string conferenceId; }
    public class HoldConferenceRequest : RequestMessage { public string conferenceId; }
    public class UnholdConferenceRequest : RequestMessage { public string conferenceId; }
    /// <summary>action: start, forcestart, stop, mute (pause), unmute (resume).</summary>
    public class SessionMediaActionRequest : RequestMessage { public int connectionId; public MediaType.TYPE mediaType; public string action; }
    public class GetVideoCameraInfoRequest : RequestMessage { }
    /// <summary>The windows (handles) the local and the remote video are rendered in.</summary>
    public class SetVideoWindowRequest : RequestMessage { public string localWindow; public string remoteWindow; }
    #endregion

    #region Responses
    public class LoginResponse : ResponseMessage { }
    public class LogoffResponse : ResponseMessage { }
    public class CreateSessionResponse : ResponseMessage { public int connectionId; }
    public class AcceptSessionResponse : ResponseMessage { public int connectionId; }
    public class EndSessionResponse : ResponseMessage { public int connectionId; }
    public class HoldSessionResponse : ResponseMessage { public int connectionId; }
    public class UnholdSessionResponse : ResponseMessage { public int connectionId; }
    public class TransferSessionResponse : ResponseMessage { public int connectionId; }
    public class SendDTMFResponse : ResponseMessage { public int connectionId; public string digits; }
    public class SetASTFeatureResponse : ResponseMessage { public string fnu; }
    public class GetAudioDevicesResponse : ResponseMessage
    {
        public DeviceStatus[] playbackList;
        public DeviceStatus[] microphoneList;
        public DeviceStatus[] ringerList;
        public bool enableRingerDevice;
        public bool enableRingViaSecondDevice;
    }
    public class SetAudioDevicesResponse : ResponseMessage { }
    public class SetVolumeResponse : ResponseMessage { }
    public class GetVolumeResponse : ResponseMessage { public AudioDeviceType.TYPE deviceType; public int volume; }
    public class MuteAdaptorResponse : ResponseMessage { }
    public class UnmuteAdaptorResponse : ResponseMessage { }
    /// <summary>connectionState is the engine's state of the session, -1 when the engine holds no media for it.</summary>
    public class CallSessionInformationResponse : ResponseMessage { public int connectionId; public int connectionState; }
    public class MetricMonitorResponse : ResponseMessage { public string metric; }
    public class ChangeSearchDirectoryResponse : ResponseMessage { }
    public class SetSettingsResponse : ResponseMessage { }
    public class GetSettingsResponse : ResponseMessage { public Setting[] settings; }
    public class RedirectSessionResponse : ResponseMessage { public int connectionId; public string remoteAddress; }
    public class JoinSessionResponse : ResponseMessage { public int connectionId; }
    public class CreateConferenceResponse : ResponseMessage { public string conferenceId; public int connectionId; }
    public class JoinConferenceResponse : ResponseMessage { public int connectionId; public string conferenceId; }
    public class RemoveFromConferenceResponse : ResponseMessage { public int connectionId; public string conferenceId; }
    public class EndConferenceResponse : ResponseMessage { public string conferenceId; }
    public class HoldConferenceResponse : ResponseMessage { public string conferenceId; }
    public class UnholdConferenceResponse : ResponseMessage { public string conferenceId; }
    public class SessionMediaActionResponse : ResponseMessage { public int connectionId; public MediaType.TYPE mediaType; public string action; }
    /// <summary>selectedCamera: the name of the camera in use.</summary>
    public class GetVideoCameraInfoResponse : ResponseMessage { public Camera[] cameras; public string selectedCamera; }
    public class SetVideoWindowResponse : ResponseMessage { }
    #endregion

    #region Events
    public class EndpointRegisteredEvent : BaseMessage { public string address; }
    public class EndpointUnregisteredEvent : BaseMessage { public int reasonCode; }
    public class SessionCreatedEvent : BaseMessage { public int connectionId; public int requestId; public string remoteAddress; public string remoteUserName; }
    public class IncomingSessionEvent : BaseMessage { public int connectionId; public string remoteAddress; public string remoteUserName; }
    public class SessionUpdatedEvent : BaseMessage { public int connectionId; public string remoteAddress; public string remoteUserName; public bool remoteSession; public string conferenceId; }
    public class EstablishedEvent : BaseMessage { public int connectionId; }
    public class SessionEndedEvent : BaseMessage { public int connectionId; public string reason; }
    public class FailedEvent : BaseMessage { public int connectionId; public int requestId; public int statusCode; public string reason; }
    /// <summary>State of a feature button (fnu: call-fwd, ec500, send-all-calls, extend-call).</summary>
    public class ASTFeature : BaseMessage { public string fnu; public string state; public string type; public string destination; }
    public class MuteStateEvent : BaseMessage { public bool muted; }
    public class MessageWaitingEvent : BaseMessage { public bool messageWaiting; public int messageCount; }
    /// <summary>The engine changed the video of a session itself (action: start, stop, mute, unmute).</summary>
    public class SessionMediaVideoActivityEvent : BaseMessage { public int connectionId; public string action; }
    /// <summary>The video signaling of a session went idle: its video ended.</summary>
    public class VideoSignalingIdleEvent : BaseMessage { public int connectionId; }
    public class AudioDeviceSelectionEvent : BaseMessage { public bool activePlaybackChanged; public string selectedPlaybackDevice; public bool activeMicrophoneChanged; public string selectedMicrophoneDevice; }
    #endregion
}
