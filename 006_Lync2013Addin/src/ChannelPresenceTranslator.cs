/*
 * Converts a Lync contact's presence capabilities into a list of channel presence entries, one
 * entry per capability. Translate reads the contact's capability collection, then passes each
 * capability's type to GetChannelType and its availability number to GetChannelPresenceState.
 * Every entry is tagged with the contact's URI. Both helpers are pure lookups with no shared
 * state.
 */
using System;
using System.Collections.Generic;
using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;
using Galdevia.UCA.PresenceNotificationService.Contract.Enums;

using LyncAddin;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Galdevia.UCA.PresenceNotificationService.Contract.Constants;
using Galdevia.UCA.Logger;

namespace Lync2013Addin
{
    public static class ChannelPresenceTranslator
    {
        /// <summary>
        /// Each element of the capabilities collection is cast to PresenceCapability by the
        /// foreach. An empty collection gives an empty list. The result does not filter or merge
        /// capabilities, so two capabilities of the same type give two entries.
        /// </summary>
        public static List<IChannelPresence> Translate(Contact contact) 
        { 
            List<IChannelPresence> lCh = new List<IChannelPresence>();

            ICollection<object> lc = (ICollection<object>)contact.GetContactInformation(ContactInformationType.CapabilitiesCollection);

            foreach (PresenceCapability pc in lc)
            {

                ChannelPresence cp = new ChannelPresence();

                cp.Channel = GetChannelType(pc.Type);
                cp.State = GetChannelPresenceState(pc.Availability);
                cp.Contact = contact.Uri;

                lCh.Add(cp);
            }

            return lCh;
        }

        /// <summary>
        /// Maps the four recognised capability types to their channels. Any other type falls
        /// through to OwnURL rather than failing.
        /// </summary>
        private static CommunicationChannel GetChannelType(PresenceCapabilityType type)
        {
            if (type == PresenceCapabilityType.ImCapability)
            {
                return CommunicationChannel.IM;
            }
            else if (type == PresenceCapabilityType.PhoneCapability)
            {
                return CommunicationChannel.Phone;
            }
            else if (type == PresenceCapabilityType.MobilePhoneNumberCapabilities)
            {
                return CommunicationChannel.Mobile;
            }
            else if (type == PresenceCapabilityType.SigninState)
            {
                return CommunicationChannel.SignedIn;
            }
            else
            {
                return CommunicationChannel.OwnURL;
            }
        }

        /// <summary>
        /// Buckets the availability number by half-open ranges: 0–6499 is Available, 6500–12499 is
        /// Busy, 12500–18499 is Away, and 18500 and above is Offline. Only negative values reach
        /// Unknown. For example, 7000 fails the first two tests and matches 6500 &lt;= 7000 &lt;
        /// 7500, so it returns Busy.
        /// </summary>
        private static ChannelPresenceState GetChannelPresenceState(int availability)
        {
            if (availability >= 0 &&
               availability < 5000)
            {
                return ChannelPresenceState.Available;
            }
            else if ((availability >= 5000) &&
                     (availability < 6500))
            {
                return ChannelPresenceState.Available;
            }
            else if ((availability >= 6500) &&
                     (availability < 7500))
            {
                return ChannelPresenceState.Busy;
            }
            else if ((availability >= 7500) &&
                     (availability < 9500))
            {
                return ChannelPresenceState.Busy;
            }
            else if ((availability >= 9500) &&
                     (availability < 12500))
            {
                return ChannelPresenceState.Busy;
            }
            else if ((availability >= 12500) &&
                      (availability < 15500))
            {
                return ChannelPresenceState.Away;
            }
            else if ((availability >= 15500) &&
                      (availability < 18500))
            {
                return ChannelPresenceState.Away;
            }
            else if ((availability >= 18500))
            {
                return ChannelPresenceState.Offline;
            }
            else
            {
                return ChannelPresenceState.Unknown;
            }
        }
    }
}
