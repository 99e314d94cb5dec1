/*
 * Maps a Lync contact's current availability to the presence notification service's state enum by
 * reading Availability from the contact and switching over the known values. Most values map to
 * the state of the same name, except Free to Available, FreeIdle to AvailableIdle and
 * TemporarilyAway to BeRightBack. Invalid, and any value the switch does not list, yield Unknown.
 */
using Microsoft.Lync.Model;
using Galdevia.UCA.PresenceNotificationService.Contract.Enums;

namespace Lync2013Addin
{
    public static class UserPresenceStateTranslator
    {
        /// <summary>
        /// The contact must be non-null, and the cast below assumes that the Availability entry
        /// holds a ContactAvailability value.
        /// </summary>
        public static UserPresenceState Translate(Contact contact)
        {
            // get the current presence state of the contact;
            ContactAvailability lnAvailability = (ContactAvailability)contact.GetContactInformation(ContactInformationType.Availability);

            // translate the presenceState of lync to relevant PN state;
            UserPresenceState presenceState = UserPresenceState.Unknown;
            // A value with no case here skips the switch and leaves the Unknown default in place.
            switch (lnAvailability)
            {
                case ContactAvailability.Invalid:
                    presenceState = UserPresenceState.Unknown;
                    break;
                case ContactAvailability.None:
                    presenceState = UserPresenceState.None;
                    break;
                case ContactAvailability.Free:
                    presenceState = UserPresenceState.Available;
                    break;
                case ContactAvailability.FreeIdle:
                    presenceState = UserPresenceState.AvailableIdle;
                    break;
                case ContactAvailability.Busy:
                    presenceState = UserPresenceState.Busy;
                    break;
                case ContactAvailability.BusyIdle:
                    presenceState = UserPresenceState.BusyIdle;
                    break;
                case ContactAvailability.DoNotDisturb:
                    presenceState = UserPresenceState.DoNotDisturb;
                    break;
                case ContactAvailability.TemporarilyAway:
                    presenceState = UserPresenceState.BeRightBack;
                    break;
                case ContactAvailability.Away:
                    presenceState = UserPresenceState.Away;
                    break;
                case ContactAvailability.Offline:
                    presenceState = UserPresenceState.Offline;
                    break;
            }
            return presenceState;
        }
    }
}
