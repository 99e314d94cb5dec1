/*
 * Carries one user's presence as plain settable properties under the presence notification
 * contract, plus a text form that shows only the user, message, state and channel presences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galdevia.UCA.PresenceNotificationService.Contract;
using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;
using Galdevia.UCA.PresenceNotificationService.Contract.Enums;

namespace LyncAddin
{
    public class UserPresence : IUserPresence
    {
        public string Activity { get; set; }
        public string ActivityId { get; set; }
        public string User { get; set; }
        public string Message { get; set; }
        public UserPresenceState State { get; set; }
        public List<IChannelPresence> ChannelPresences { get; set; }
        public ContactCalendarState CurrentCalendarState { get; set; }
        public  List<ICustomActivityString> CustomActivityStrings { get; set; }
        public  DateTime IdleStartTime { get; set; }
        public  ContactCalendarState NextCalendarState { get; set; }
        public  DateTime NextCalendarStateStartTime { get; set; }
        public  string OutOfficeNote { get; set; }
        public  int TimeZoneBias { get; set; }

        public override string ToString()
        {
            // A null User or Message is written as "null", so User "a" with no message gives
            // "User=a, Message=null, ...".
            StringBuilder str = new StringBuilder();
            str.Append("User=");
            str.Append(User != null ? User : "null");
            str.Append(", Message=").Append(Message != null ? Message : "null");
            str.Append(", State=").Append(State.ToString());
            // Elements are joined by ", " using each one's own text form; a null list prints
            // "null", while an empty list prints nothing after the equals sign.
            str.Append(", ChannelPresences=").Append(ChannelPresences != null ? String.Join(", ", ChannelPresences) : "null");
            return str.ToString();
        }
    } // end UserPresence
}
