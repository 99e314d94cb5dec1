using System;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using Framework;
using Galdevia.Tests;
using LyncAddin;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Microsoft.Lync.Model.Extensibility;
using Xunit;

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The Lync 2013 native layer (LN*) over the Lync SDK stand-in, joined to LyncAddin's managers as the Lync 2013 bootstrapper joins it.
    /// </summary>
    public class NativeLayerTests : IDisposable
    {
        private readonly LyncClient client;
        private readonly Contact bob;
        private readonly TestHost host;

        public NativeLayerTests()
        {
            TestLocator locator = new TestLocator();
            ServiceLocator.SetLocatorProvider(() => locator);
            client = LyncClient.Start("sip:me@galdevia.test");
            // The user's only number is a work phone, read back as +4930100. With no mobile
            // endpoint, the mobile lookup below comes back empty.
            client.Self.Contact.SetContactInformation(new Dictionary<ContactInformationType, object>
            {
                { ContactInformationType.Availability, ContactAvailability.Free },
                { ContactInformationType.ContactEndpoints, new List<object> { new ContactEndpoint(ContactEndpointType.WorkPhone, "tel:+4930100") } },
            });
            // Bob carries one endpoint of each phone type, each with its own number, so that each
            // of the contact's four tel URIs can be told apart.
            bob = client.ContactManager.AddContact("Team", "sip:bob@galdevia.test", "Bob Builder");
            bob.SetContactInformation(new Dictionary<ContactInformationType, object>
            {
                { ContactInformationType.Title, "Engineer" },
                { ContactInformationType.ContactEndpoints, new List<object>
                    {
                        new ContactEndpoint(ContactEndpointType.Lync, "sip:bob@galdevia.test"),
                        new ContactEndpoint(ContactEndpointType.WorkPhone, "tel:+4930111"),
                        new ContactEndpoint(ContactEndpointType.MobilePhone, "tel:+49170222"),
                        new ContactEndpoint(ContactEndpointType.HomePhone, "tel:+4930333"),
                        new ContactEndpoint(ContactEndpointType.OtherPhone, "tel:+4930444"),
                    }
                },
            });
            host = new TestHost();
        }

        public void Dispose()
        {
            // The host is disposed before the client exits, the reverse of the set-up order.
            host.Dispose();
            LyncClient.Exit();
        }

        [Fact]
        public void ConversationWindow_ItsParticipants_AndAnIncomingIM_ReachTheAddinsConversation()
        {
            Conversation native = client.ConversationManager.AddConversation();
            ConversationWindow window = LyncClient.GetAutomation().GetConversationWindow(native);

            // the conversation that the Lync 2013 conversation manager makes for a window Lync opens (CreateLyncAddinConversation;
            // the manager's choices around it need the language manager and the tab state controller, which Mono cannot load)
            Lync2013Addin.LyncAddinConversation conversation = new Lync2013Addin.LyncAddinConversation(new LNConversationWindow(window), new ContactDictionary(), host);

            // The wrapper must keep the very SDK conversation, and it must expose the window's
            // handle as the conversation's HWND.
            Assert.Same(native, conversation.NativeConversation.NativeObject);
            Assert.Equal(window.Handle.ToInt32(), conversation.ClientConversationWindowHWND);

            native.AddParticipant(bob);
            ILConversationUtils utils = NativeAPI.ConversationUtils;
            // There are two participants: the user, already in the conversation, and Bob. The list
            // joins their URIs, each followed by a semicolon, with the user first.
            Assert.Equal(2, utils.GetParticipantCount(conversation.NativeConversation));
            Assert.Equal("sip:me@galdevia.test;sip:bob@galdevia.test;", utils.GetStringParticipantList(conversation.NativeConversation));

            ((InstantMessageModality)native.Modalities[ModalityTypes.InstantMessage]).Receive("Are you free?");
            // Nothing in the test hands the message over, so the add-in conversation has to pick
            // it up from the modality it wraps.
            Assert.True(conversation.HasIMSession);
            Assert.Equal("Are you free?", conversation.IMText);
            Assert.True(conversation.CheckIMSession());
        }

        [Fact]
        public void AContactsPhoneNumbers_AreReadForTheContactCardMenu()
        {
            ILContact native = NativeAPI.GetNativeClient.GetContactByUri("sip:bob@galdevia.test");
            LyncAddinContact contact = new LyncAddinContact(native, null);

            Assert.Equal("Bob Builder", contact.Name);
            // The tel: scheme is stripped, leaving only the diallable number.
            Assert.Equal("+4930111", contact.WorkTelUri.DiallableNumber);
            Assert.Equal("+49170222", contact.MobileTelUri.DiallableNumber);
            Assert.Equal("+4930333", contact.HomeTelUri.DiallableNumber);
            Assert.Equal("+4930444", contact.OtherTelUri.DiallableNumber);
            // the user's own number
            Assert.Equal("+4930100", NativeAPI.GetNativeClient.GetMyPhoneNumber(PhoneNumberType.GetType("work")).DiallableNumber);
            // No mobile endpoint was set on the user, so the lookup must give Tel.EMPTY.
            Assert.Equal(Tel.EMPTY, NativeAPI.GetNativeClient.GetMyPhoneNumber(PhoneNumberType.GetType("mobile")));
        }

        [Fact]
        public void Presence_IsPublishedToTheSelfContact_WhenACallStartsAndEnds()
        {
            // LyncPresenceManager publishes these when a call starts (PublishPresenceBusyOnThePhone) and ends (ResetPresenceState)
            LyncPresenceManager presenceManager = new LyncPresenceManager(null, null, null);
            // The presence manager is built with three nulls, and only its count of outstanding
            // busy events is read here.
            LNSelf self = new LNSelf(client.Self, presenceManager);

            self.SetPresence(LyncPresenceState.BUSY_IN_A_CALL);
            Assert.Equal(ContactAvailability.Busy, client.Self.Contact.GetContactInformation(ContactInformationType.Availability));
            // Publishing busy is expected to leave two busy events outstanding with the manager.
            // Only the count is checked, not what the events are.
            Assert.Equal(2, presenceManager.OutstandingBusyEvents);

            self.SetPresence(LyncPresenceState.NONE);
            // Publishing NONE withdraws the busy state, so the availability is Free again, as the
            // constructor set it.
            Assert.Equal(ContactAvailability.Free, client.Self.Contact.GetContactInformation(ContactInformationType.Availability));
        }
    }
}
