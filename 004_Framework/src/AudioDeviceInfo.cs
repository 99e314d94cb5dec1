/*
 * Holds one audio device as reported, with settable fields, and formats it for logs. For example,
 * a device named Headset of type microphone in state S that is preferred but not available prints
 * as "Headset (microphone, S, preferred, not available)".
 */
namespace Framework
{
    /// <summary>
    /// One audio device as the engine reports it
    /// </summary>
    public class AudioDeviceInfo
    {
        public AudioDeviceInfo(string type, string guid, string name, string state, bool preferred, int volume, bool volumeSpecified, bool available)
        {
            Type = type;
            Guid = guid;
            Name = name;
            State = state;
            Preferred = preferred;
            Volume = volume;
            VolumeSpecified = volumeSpecified;
            Available = available;
        }

        /// <summary>playback, microphone or ringer</summary>
        public string Type { get; set; }

        public string Guid { get; set; }

        public string Name { get; set; }

        public string State { get; set; }

        public bool Preferred { get; set; }

        public int Volume { get; set; }

        /// <summary>
        /// Shows whether Volume holds a reported value. AudioManager copies Volume into its speaker
        /// level only when this is true.
        /// </summary>
        public bool VolumeSpecified { get; set; }

        public bool Available { get; set; }

        public override string ToString()
        {
            return Name + " (" + Type + ", " + State + (Preferred ? ", preferred" : string.Empty) + (Available ? string.Empty : ", not available") + ")";
        }
    }
}
