using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// The devices of one kind (playback, microphone, ringer) from one engine report,
    /// and how the number of available devices of that kind changed since the last report.
    /// </summary>
    public class AudioDeviceList
    {
        /// <summary>
        /// Change of the available device count against the previous report of the same kind
        /// </summary>
        public enum DeviceCountChangeType
        {
            NOCHANGE,
            INCREMENT,
            DECREMENT
        }

        private static readonly Dictionary<string, int> lastAvailableCounts = new Dictionary<string, int>();

        private List<AudioDeviceInfo> devices = new List<AudioDeviceInfo>();

        private string kind = string.Empty;

        public AudioDeviceList()
        {
            DeviceCountChange = DeviceCountChangeType.NOCHANGE;
        }

        /// <summary>
        /// A list of the given kind, also when the report holds no device of it
        /// </summary>
        public AudioDeviceList(string kind) : this()
        {
            this.kind = kind;
        }

        public List<AudioDeviceInfo> Devices
        {
            get { return devices; }
        }

        public int DeviceCount
        {
            get { return devices.Count; }
        }

        public int AvailableCount { get; private set; }

        public DeviceCountChangeType DeviceCountChange { get; private set; }

        public bool IsSecondaryRingingDeviceEnabled { get; set; }

        public void SetDevices(List<AudioDeviceInfo> infoList)
        {
            devices = infoList ?? new List<AudioDeviceInfo>();
            AvailableCount = devices.FindAll(d => d.Available).Count;

            if (string.IsNullOrEmpty(kind) && devices.Count > 0 && devices[0].Type != null)
            {
                kind = devices[0].Type;
            }
            lock (lastAvailableCounts)
            {
                int last;
                if (lastAvailableCounts.TryGetValue(kind, out last))
                {
                    DeviceCountChange = AvailableCount > last ? DeviceCountChangeType.INCREMENT
                        : AvailableCount < last ? DeviceCountChangeType.DECREMENT : DeviceCountChangeType.NOCHANGE;
                }
                lastAvailableCounts[kind] = AvailableCount;
            }
        }

        public AudioDeviceInfo GetPreferredDevice()
        {
            return devices.Find(d => d.Preferred);
        }
    }
}
