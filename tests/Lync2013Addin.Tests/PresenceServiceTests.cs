using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using CommonServiceLocator;
using Galdevia.Tests;
using Galdevia.UCA.PresenceNotificationService.Contract.Enums;
using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;
using Galdevia.UCA.PresenceNotificationService.Server;
using Microsoft.Lync.Model;
using Xunit;
using ContactCalendarState = Microsoft.Lync.Model.ContactCalendarState;

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The presence notification service (programs on this machine subscribe to Lync users' presence, the user's own during a call
    /// included) and the presence translators.
    /// </summary>
    public class PresenceServiceTests : IDisposable
    {
        private readonly LyncClient client;
        private readonly TestHost host;

        public PresenceServiceTests()
        {
            TestLocator locator = new TestLocator();
            ServiceLocator.SetLocatorProvider(() => locator);
            client = LyncClient.Start("sip:me@galdevia.test");
            host = new TestHost();
        }

        public void Dispose()
        {
            host.Dispose();
            LyncClient.Exit();
        }

        [Fact]
        public void Subscriber_ReceivesAUsersPresence_AndItsChanges()
        {
            // Bob is given an availability, a note, a calendar state, a custom activity and two
            // channel capabilities. The first raised presence is checked against these, field by
            // field, once the socket part is over.
            Contact bob = client.ContactManager.AddContact("Team", "sip:bob@galdevia.test", "Bob Builder");
            bob.SetContactInformation(new Dictionary<ContactInformationType, object>
            {
                { ContactInformationType.Availability, ContactAvailability.Busy },
                { ContactInformationType.PersonalNote, "In a meeting" },
                { ContactInformationType.CurrentCalendarState, ContactCalendarState.Busy },
                { ContactInformationType.CustomActivity, new List<object> { new LocaleString(1033, "Presenting") } },
                { ContactInformationType.PresenceCapabilities, new List<object>
                    { new PresenceCapability(PresenceCapabilityType.Audio, 6500), new PresenceCapability(PresenceCapabilityType.IM, 3500) } },
            });
            // the user is in a call: LyncPresenceManager publishes it through the self (PublishPresenceBusyOnThePhone)
            new LNSelf(client.Self, new LyncAddin.LyncPresenceManager(null, null, null)).SetPresence(LyncAddin.LyncPresenceState.BUSY_IN_A_CALL);
            UcaPresenceNotificationService service = new UcaPresenceNotificationService(host);
            List<IUserPresence> published = new List<IUserPresence>();
            // The handler is attached before Initialize and Enable so that the first presence is
            // not missed. It takes the lock because presences may be raised on another thread.
            service.UserPresenceUpdated += (sender, e) => { lock (published) { published.Add(e.UserPresence); } };
            service.Initialize();
            Assert.True(service.Enable());
            try
            {
                // Enable is expected to have opened a listener on the loopback address at
                // NotificationService.DefaultPort.
                using (TcpClient subscriber = new TcpClient("127.0.0.1", NotificationService.DefaultPort))
                {
                    // The five-second read timeout makes a missing line fail the test instead of
                    // hanging it.
                    subscriber.ReceiveTimeout = 5000;
                    StreamReader reader = new StreamReader(subscriber.GetStream(), Encoding.UTF8);
                    // UTF8Encoding(false) writes no byte-order mark, so the first command starts
                    // exactly with SUBSCRIBE. AutoFlush sends each line at once.
                    StreamWriter writer = new StreamWriter(subscriber.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };

                    writer.WriteLine("SUBSCRIBE sip:bob@galdevia.test");
                    // the answer and the user's first presence (sent from the task manager's thread) come in either order
                    Assert.Equal(new[] { "OK", "PRESENCE sip:bob@galdevia.test|Busy|In a meeting" }, new[] { reader.ReadLine(), reader.ReadLine() }.OrderBy(l => l));

                    // Changing only the availability yields a new PRESENCE line that keeps the
                    // note: Busy becomes Away.
                    bob.SetContactInformation(new Dictionary<ContactInformationType, object> { { ContactInformationType.Availability, ContactAvailability.Away } });
                    Assert.Equal("PRESENCE sip:bob@galdevia.test|Away|In a meeting", reader.ReadLine());

                    // A URI without the sip: scheme is refused with an ERROR line, and no presence
                    // follows.
                    writer.WriteLine("SUBSCRIBE bob@galdevia.test");
                    Assert.StartsWith("ERROR", reader.ReadLine());

                    writer.WriteLine("SUBSCRIBE sip:me@galdevia.test");
                    // The user's own presence reads Busy, from the call published above, and has
                    // an empty note field.
                    Assert.Equal(new[] { "OK", "PRESENCE sip:me@galdevia.test|Busy|" }, new[] { reader.ReadLine(), reader.ReadLine() }.OrderBy(l => l));

                    // a user whom Lync knows nothing of (no presence capabilities) has a presence too
                    writer.WriteLine("SUBSCRIBE sip:nobody@galdevia.test");
                    // The two lines are sorted because OK and the presence can come in either
                    // order. After sorting, OK comes before PRESENCE.
                    string[] unknown = new[] { reader.ReadLine(), reader.ReadLine() }.OrderBy(l => l).ToArray();
                    Assert.Equal("OK", unknown[0]);
                    Assert.StartsWith("PRESENCE sip:nobody@galdevia.test|", unknown[1]);
                }
            }
            finally
            {
                // Disable runs in finally so that the service is stopped even when an assertion
                // above fails.
                service.Disable();
            }

            IUserPresence first;
            lock (published)
            {
                // The first raised presence is Bob's, from the first subscription. It carries the
                // fields that the wire line leaves out.
                first = published.First();
            }
            Assert.Equal(Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.Busy, first.CurrentCalendarState);
            ICustomActivityString activity = Assert.Single(first.CustomActivityStrings);
            Assert.Equal(1033, activity.LocaleId);
            Assert.Equal("Presenting", activity.Value);
            // Bob's audio capability of 6500 is expected to translate to DND, and IM at 3500 to
            // Available. The pairs are sorted so that the order of the channels does not matter.
            Assert.Equal(new[] { "AudioCall:DND", "ChatAndCollaboration:Available" },
                first.ChannelPresences.Select(c => c.Channel + ":" + c.State).OrderBy(s => s));
        }

        [Theory]
        [InlineData(ContactAvailability.Free, UserPresenceState.Available)]
        [InlineData(ContactAvailability.BusyIdle, UserPresenceState.BusyIdle)]
        [InlineData(ContactAvailability.TemporarilyAway, UserPresenceState.BeRightBack)]
        [InlineData(ContactAvailability.Offline, UserPresenceState.Offline)]
        public void UserPresenceState_IsLyncsAvailability(ContactAvailability availability, UserPresenceState expected)
        {
            // A contact is fetched by a URI nobody added, and its information can still be set.
            Contact carol = client.ContactManager.GetContactByUri("sip:carol@galdevia.test");
            carol.SetContactInformation(new Dictionary<ContactInformationType, object> { { ContactInformationType.Availability, availability } });

            // Only the availability is set. Each Lync value must map to its own state, so BusyIdle
            // and TemporarilyAway are checked apart from Free and Offline.
            Assert.Equal(expected, UserPresenceStateTranslator.Translate(carol));
        }

        [Theory]
        [InlineData(5000, ChannelPresenceState.Available)]
        [InlineData(9500, ChannelPresenceState.DND)]
        [InlineData(15500, ChannelPresenceState.Away)]
        [InlineData(18500, ChannelPresenceState.Offline)]
        [InlineData(-1, ChannelPresenceState.Unknown)]
        public void ChannelPresence_IsTheBandOfTheChannelsAvailability(int availability, ChannelPresenceState expected)
        {
            Contact carol = client.ContactManager.GetContactByUri("sip:carol@galdevia.test");
            carol.SetContactInformation(new Dictionary<ContactInformationType, object>
            {
                { ContactInformationType.PresenceCapabilities, new List<object> { new PresenceCapability(PresenceCapabilityType.Voicemail, availability) } },
            });

            // One capability in gives exactly one channel presence, carrying the channel, the band
            // its number falls in and the contact's URI. For example, 9500 lands in DND, 15500 in
            // Away, and -1 in no band, which gives Unknown.
            IChannelPresence channel = Assert.Single(ChannelPresenceTranslator.Translate(carol));
            Assert.Equal(CommunicationChannel.Voicemail, channel.Channel);
            Assert.Equal(expected, channel.State);
            Assert.Equal("sip:carol@galdevia.test", channel.Contact);
        }

        [Fact]
        public void CalendarState_WithoutData_IsNone()
        {
            // A known calendar state maps to the state of the same name. A value outside Lync's
            // enum, here -1, maps to None.
            Assert.Equal(Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.OutOfOffice, CalendarStateTranslator.Translate(ContactCalendarState.OutOfOffice));
            Assert.Equal(Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.None, CalendarStateTranslator.Translate((ContactCalendarState)(-1)));
        }
    }
}
