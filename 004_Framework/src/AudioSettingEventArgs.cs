namespace Framework
{
    /// <summary>
    /// An audio event from the provider: the device lists, a request's result, or a device volume.
    /// </summary>
    public class AudioSettingEventArgs
    {
        /// <summary>
        /// The device lists (GetAudioDevicesResponse)
        /// </summary>
        public AudioSettingEventArgs(string eventType, AudioDeviceList playback, AudioDeviceList recording, AudioDeviceList alerting, bool ringerEnabled)
        {
            EventType = eventType;
            Playback = playback;
            Recording = recording;
            Alerting = alerting;
            RingerEnabled = ringerEnabled;
        }

        /// <summary>
        /// The result of a request (SetAudioDevicesResponse, MuteSpeakerResponse, UnMuteSpeakerResponse, SetVolumeResponse)
        /// </summary>
        public AudioSettingEventArgs(string eventType, int statusCode, string reason)
        {
            EventType = eventType;
            StatusCode = statusCode;
            Reason = reason;
        }

        /// <summary>
        /// The volume of a device (GetVolumeResponse)
        /// </summary>
        public AudioSettingEventArgs(string eventType, string deviceType, int volume)
        {
            EventType = eventType;
            DeviceType = deviceType;
            Volume = volume;
        }

        public string EventType { get; private set; }

        public AudioDeviceList Playback { get; private set; }

        public AudioDeviceList Recording { get; private set; }

        public AudioDeviceList Alerting { get; private set; }

        public bool RingerEnabled { get; private set; }

        public int StatusCode { get; private set; }

        public string Reason { get; private set; }

        public string DeviceType { get; private set; }

        public int Volume { get; private set; }
    }
}
