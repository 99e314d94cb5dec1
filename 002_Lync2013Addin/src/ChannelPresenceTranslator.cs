/*
 * Turns a Lync contact's presence capabilities into a list of channel presence entries, one entry
 * per capability, each tagged with the contact's URI. Translate reads the contact's
 * PresenceCapabilities information and walks it. For each capability, one private helper maps the
 * capability type to a communication channel and another sorts the numeric availability into a
 * coarse presence state.
 */
using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;
using LyncAddin;
using Microsoft.Lync.Model;
using System;
using System.Collections.Generic;
using Galdevia.UCA.PresenceNotificationService.Contract.Enums;

namespace Lync2013Addin
{
    public static class ChannelPresenceTranslator
    {
        /// <summary>
        /// Returns an empty list when the collection has no items. The cast at the next line throws
        /// if the information is not an ICollection&lt;object&gt;. The foreach throws if any
        /// element is not a PresenceCapability.
        /// </summary>
        public static List<IChannelPresence> Translate(Contact contact)
        {
            List<IChannelPresence> returnValue = new List<IChannelPresence>();
            var presences = (ICollection<object>)contact.GetContactInformation(ContactInformationType.PresenceCapabilities);
            foreach (PresenceCapability presence in presences)
            {
                ChannelPresence cp = new ChannelPresence();
                cp.Channel = GetChannelType(presence.Type);
                cp.State = GetChannelPresenceState(presence.Availability);
                cp.Contact = contact.Uri;
                returnValue.Add(cp);
            }
            return returnValue;
        }

        /// <summary>
        /// Email, IM, audio and voicemail each get their own channel, with IM reported as
        /// ChatAndCollaboration. Any other capability type falls back to Any.
        /// </summary>
        private static CommunicationChannel GetChannelType(PresenceCapabilityType type)
        {
            if (type == PresenceCapabilityType.Email)
            {
                return CommunicationChannel.Email;
            } 
            else if (type == PresenceCapabilityType.IM)
            {
                return CommunicationChannel.ChatAndCollaboration;
            }
            else if (type == PresenceCapabilityType.Audio)
            {
                return CommunicationChannel.AudioCall;
            }
            else if (type == PresenceCapabilityType.Voicemail)
            {
                return CommunicationChannel.Voicemail;
            }
            return CommunicationChannel.Any;
        }

       /// <summary>
       /// Adjacent bands share a result, so the ranges work out to 0–6499 Available, 6500–12499
       /// DND, 12500–18499 Away and 18500 or more Offline. Traced examples: 6500 gives DND, 12499
       /// gives DND, 12500 gives Away and 20000 gives Offline. Only a negative value reaches
       /// Unknown.
       /// </summary>
       private static ChannelPresenceState GetChannelPresenceState(int availability)
       {
           //see http://msdn.microsoft.com/en-us/library/office/lync.model.contactavailability.aspx
           if (availability >= 0 && availability < 5000)
           {
               return ChannelPresenceState.Available;
           }
           if (availability >= 5000 && availability < 6500)
           {
               return ChannelPresenceState.Available;
           }
           if (availability >= 6500 && availability < 7500)
           {
               return ChannelPresenceState.DND;
           }
           if (availability >= 7500 && availability < 9500)
           {
               return ChannelPresenceState.DND;
           }
           if (availability >= 9500 && availability < 12500)
           {
               return ChannelPresenceState.DND;
           }
           if (availability >= 12500 && availability < 15500)
           {
               return ChannelPresenceState.Away;
           }
           if (availability >= 15500 && availability < 18500)
           {
               return ChannelPresenceState.Away;
           }
           if (availability >= 18500)
           {
               return ChannelPresenceState.Offline;
           }
           return ChannelPresenceState.Unknown;
       }
    }
}
