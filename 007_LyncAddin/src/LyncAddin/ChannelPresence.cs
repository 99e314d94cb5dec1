/*
 * Holds one presence report, made of a channel, a contact, a message and a state. It renders the
 * report as a single pipe-separated line.
 */
namespace LyncAddin
{
    using Galdevia.UCA.PresenceNotificationService.Contract.Enums;
    using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;
    using System.Text;
    
    public class ChannelPresence : IChannelPresence 
    {
        public CommunicationChannel Channel { get; set; }

        public string Contact { get; set; }

        public string Message { get; set; }

        public ChannelPresenceState State { get; set; }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Channel=").Append(Channel.ToString());
            // Null strings print as the word null. For example, with Contact null and Message
            // "Away", the line reads Channel=… | Contact=null | Message=Away | State=….
            sb.Append(" | Contact=").Append(Contact != null ? Contact : "null");
            sb.Append(" | Message=").Append(Message != null ? Message : "null");
            sb.Append(" | State=").Append(State.ToString());

            return sb.ToString();
        }
    }
}
