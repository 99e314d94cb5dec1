/*
 * Holds one conference party: Extn and Id are fixed by the constructor, while the name, the
 * connection and device ids, the owning Conferencce and the held, muted, dropped and
 * active-speaker flags can be set afterwards.
 */
namespace DesktopIntegration.Adapter
{
    /// <summary>A party of a conference.</summary>
    public class Participant
    {
        public Participant(string extn, string id)
        {
            Extn = extn;
            Id = id;
        }

        public string Extn { get; private set; }
        public string Id { get; private set; }
        public string Name { get; set; }
        public string connectionID { get; set; }
        public DeviceID DeviceId { get; set; }
        public Conferencce Conference { get; set; }
        public bool IsHeld { get; set; }
        public bool IsMuted { get; set; }
        public bool IsDropped { get; set; }
        public bool IsActiveSpeaker { get; set; }
    }
}
