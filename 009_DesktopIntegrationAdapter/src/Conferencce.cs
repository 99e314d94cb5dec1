/*
 * Holds the state of one conference: its primary call id, connection id, name, a number taken from
 * the name, the participant list, the originator and the lock, mute and active-speaker flags.
 * Participants are added with a back-reference to this object and looked up by device extension or
 * by id. The permission properties compare the originator's extension with that of the attached
 * adapter, so Adapter must be assigned before they are read once an originator is set.
 */
using System.Collections.Generic;

namespace DesktopIntegration.Adapter
{
    /// <summary>
    /// Class containing definitions of exposed methods for performing conferencing operations
    /// </summary>
    public class Conferencce
    {

        IAdapter adapter;
        
        public bool IsMeetMeConference { get { return isMeetMeConference; } }
        public Participant Originator { get { return originator; } internal set { originator = value; } }
        public string ConnectionId { get; internal set; }
        public IEnumerable<Participant> Participants { get { return participants; } }

        Participant originator;
        List<Participant> participants;
        bool isMeetMeConference;
        string primaryCallId;
        string name;

        
        public Conferencce(string _primaryCallId, string connectionId,bool isMeetMeConf, string conferenceName)
        {
            isMeetMeConference = isMeetMeConf;
            ConnectionId = connectionId;
            primaryCallId = _primaryCallId;
            name = conferenceName;
            // Number stays empty unless the name has at least five characters; the first five are
            // then dropped, so a nine-character name yields its last four and a five-character
            // name yields an empty string.
            Number = string.Empty;

            if(name.Length >= 5)
            {
                Number = name.Substring(5, name.Length - 5);    
            }
            
            participants = new List<Participant>();
        }

        public IAdapter Adapter { get { return adapter; } set { adapter = value; } }

        /// <summary>
        /// Sets the participant's Conference back-reference before listing it; nothing checks for
        /// duplicates, so adding the same participant twice lists it twice.
        /// </summary>
        public void Add(Participant participant)
        {
            participant.Conference = this;
            participants.Add(participant);
        }

        public void Remove(Participant participant)
        {
            participants.Remove(participant);
        }

        /// <summary>
        /// Matches on DeviceId.Value, so the argument must be in the same form as the device id.
        /// </summary>
        public bool Contains(string extn)
        {
            foreach (Participant conferee in participants)
            {
                if (conferee.DeviceId.Value == extn)
                    return true;
            }
            return false;
        }

        public int ParticipantCount
        {
            get { return participants.Count; }
        }

        public bool CanMuteParticipants
        {
            get
            {
                // Short-circuits on a null originator, so the adapter is only read when an
                // originator exists.
                if (originator != null && originator.Extn == adapter.Extension)
                {
                    return true;
                }
                return false;
            }
        }
        public bool CanDropParticipants
        {
            get
            {
                if (originator != null && originator.Extn == adapter.Extension)
                {
                    return true;
                }
                return false;
            }
        }

        public bool CanLockConference
        {
            get
            {
                // Only meet-me conferences can be locked, and then only by their originator.
                if (isMeetMeConference)
                {
                    if (originator != null && originator.Extn == adapter.Extension)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        public string PrimaryCall
        {
            get { return primaryCallId; }
            internal set { primaryCallId = value; }
        }

        /// <summary>
        /// Returns the first participant whose device id matches, or null when none does.
        /// </summary>
        internal Participant Find(string extn)
        {
            foreach (Participant conferee in participants)
            {
                {
                    if (conferee.DeviceId.Value == extn)
                        return conferee;
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan as Find but keyed on the participant Id instead of the device id.
        /// </summary>
        internal Participant FindById(string id)
        {
            foreach (Participant conferee in participants)
            {
                {
                    if (conferee.Id == id)
                        return conferee;
                }
            }
            return null;
        }

        public bool IsLocked{get;internal set;}
        public bool IsMuted { get; internal set; }
        public string Name { get { return name; } }
        public string Number { get; internal set; }
        public Participant ActiveSpeaker { get; internal set; }



    }
}
