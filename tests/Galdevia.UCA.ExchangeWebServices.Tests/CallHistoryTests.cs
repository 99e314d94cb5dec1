/*
 * Each test adds a fresh mailbox through ExchangeServer.AddMailbox. It starts an
 * ExchangeWebServices call history service with the localized labels and writes call items through
 * ICallHistoryService. It then binds a separate ExchangeService to the same address to read the
 * folders back, so the checks see only what was actually saved. Item class, read state, sender,
 * recipients, the HTML body, extended properties and the inline brand attachment are all checked.
 * Further tests cover which folder Start picks for each Exchange version, the exceptions raised
 * when Start fails, sending missed calls to the Inbox, and the template's formatting of duration
 * and start time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galdevia.UCA.ExchangeWebServices;
using Galdevia.UCA.Logger;
using Microsoft.Exchange.WebServices.Data;
using Xunit;

namespace Galdevia.UCA.ExchangeWebServices.Tests
{
    /// <summary>
    /// 001's call history against the in-memory mailbox of the EWS stand-in, driven as 007's CallHistoryWriter does.
    /// </summary>
    public class CallHistoryTests
    {
        #region fixtures

        /// <summary>
        /// A plain settable implementation, so fixtures can fill any field of a remote party.
        /// </summary>
        private class RemoteUser : ICallHistoryRemoteUser
        {
            public string FarEndAddress { get; set; }
            public string FarEndExtension { get; set; }
            public string Name { get; set; }
            public string CompanyName { get; set; }
            public string Email { get; set; }
            public string SipURI { get; set; }
            public string DiallableNumber { get; set; }
        }

        /// <summary>
        /// StartTime holds Unix seconds and Duration holds seconds, as the template test below
        /// reads them.
        /// </summary>
        private class CallData : ICallHistoryData
        {
            public string Subject { get; set; }
            public ulong Duration { get; set; }
            public bool Incoming { get; set; }
            public bool IsConference { get; set; }
            public bool Missed { get; set; }
            public IList<ICallHistoryRemoteUser> RemoteUsers { get; set; }
            public ulong StartCount { get; set; }
            public ulong StartTime { get; set; }
            public string Type { get; set; }
        }

        /// <summary>
        /// The tests read these properties back and get them only if the writer saved them under
        /// the same set, name and type; otherwise Property fails its TryGetProperty assertion.
        /// </summary>
        private static readonly ExtendedPropertyDefinition Direction = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings,
            "Direction.{2DA4DF04-920D-4b0b-A1D7-5FC9D21857FE}", MapiPropertyType.IntegerArray);
        private static readonly ExtendedPropertyDefinition Modalities = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings,
            "Modalities.{0885EA21-B7A5-4050-BFDB-AD46DE1D6A87}", MapiPropertyType.IntegerArray);
        private static readonly ExtendedPropertyDefinition SentMsgFlag = new ExtendedPropertyDefinition(0xE07, MapiPropertyType.IntegerArray);
        private static readonly ExtendedPropertyDefinition RemoteParty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings,
            "RemoteParty.{664AD731-19D0-4344-93FD-682FE0440D95}", MapiPropertyType.StringArray);
        private static readonly ExtendedPropertyDefinition HistoryInfo = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings,
            "HistoryInfo.{553F3F08-FC28-41db-859E-63457407F806}", MapiPropertyType.StringArray);

        /// <summary>
        /// The labels are checked later as text in the body, for example "Missed call" and
        /// "&lt;td&gt;Duration&lt;/td&gt;".
        /// </summary>
        private static readonly ICallHistoryLocalizedText Text = new CallHistoryLocalizedText
        {
            NumberLabel = "Number", EmailLabel = "E-mail", ImLabel = "IM", DurationLabel = "Duration", StartTimeLabel = "Start", MissedLabel = "Missed call"
        };

        private static ILogger NewLogger()
        {
            // the real logger; only errors, so these tests leave the shared log file to the logger's own tests
            ILogger logger = new Galdevia.UCA.Logger.Logger();
            logger.SetMaximumPriority(TraceEventType.Critical);
            return logger;
        }

        /// <summary>
        /// A GUID in the address keeps every test's mailbox separate, because the registered
        /// mailboxes outlive each test.
        /// </summary>
        private static string NewAddress()
        {
            return "user" + Guid.NewGuid().ToString("N") + "@contoso.com";
        }

        /// <summary>
        /// A Duration of 65 seconds should appear as 00:01:05. The "&amp;" in the name checks HTML
        /// escaping in the body.
        /// </summary>
        private static CallData AnsweredOutgoingCall()
        {
            return new CallData
            {
                Subject = "Outgoing call to Ann & Bob", Duration = 65, StartTime = 1000000000,
                RemoteUsers = new List<ICallHistoryRemoteUser>
                {
                    new RemoteUser { Name = "Ann & Bob", CompanyName = "Contoso", Email = "ann@contoso.com", SipURI = "sip:ann@contoso.com", DiallableNumber = "+15551234" }
                }
            };
        }

        /// <summary>
        /// The name and email are empty, so the saved item has to fall back to the number for its
        /// sender and recipient.
        /// </summary>
        private static CallData MissedIncomingCall()
        {
            return new CallData
            {
                Subject = "Missed call from +15559876", Incoming = true, Missed = true, StartTime = 1000000100,
                RemoteUsers = new List<ICallHistoryRemoteUser>
                {
                    new RemoteUser { Name = "", CompanyName = "", Email = "", SipURI = "sip:+15559876@contoso.com", DiallableNumber = "+15559876" }
                }
            };
        }

        private static List<EmailMessage> ItemsIn(Folder folder)
        {
            // At most 50 items are read, and each is cast to EmailMessage, so an item of another
            // type would make the cast throw.
            return folder.FindItems(new ItemView(50)).Cast<EmailMessage>().ToList();
        }

        private static ExchangeService Bind(string address)
        {
            var service = new ExchangeService(ExchangeVersion.Exchange2010_SP1);
            // The redirection callback accepts every autodiscover redirect URL.
            service.AutodiscoverUrl(address, url => true);
            return service;
        }

        private static T Property<T>(Item item, ExtendedPropertyDefinition definition)
        {
            T value;
            // A missing property fails the test here instead of giving a default value.
            Assert.True(item.TryGetProperty(definition, out value));
            return value;
        }

        #endregion

        [Fact]
        public void CallHistory_SavesAnsweredAndMissedCallsInTheConversationHistoryFolder()
        {
            string address = NewAddress();
            ExchangeServer.AddMailbox(address, ExchangeVersion.Exchange2013);
            ICallHistoryService service = new ExchangeWebServices(NewLogger());

            // Start returns true once it has found the call history folder, and only then is
            // InService true.
            Assert.True(service.Start(address, Text));
            Assert.True(service.InService);
            Assert.Equal("Conversation History", service.DefaultCallHistoryFolderName);

            service.CreateCallHistoryItem(AnsweredOutgoingCall());
            service.CreateCallHistoryItem(MissedIncomingCall());

            List<EmailMessage> items = ItemsIn(Folder.Bind(Bind(address), WellKnownFolderName.ConversationHistory));
            // The indexing below assumes the items come back in the order they were written:
            // answered first, then missed.
            Assert.Equal(2, items.Count);

            EmailMessage answered = items[0];
            Assert.Equal("IPM.Note.Microsoft.Conversation.Voice", answered.ItemClass);
            // An answered call is saved already read, while the missed call below is left unread.
            Assert.True(answered.IsRead);
            Assert.Equal("Outgoing call to Ann & Bob", answered.Subject);
            Assert.Equal(address, answered.From.Address);
            // The recipients are the remote party's email followed by the mailbox's own address.
            Assert.Equal(new[] { "ann@contoso.com", address }, answered.ToRecipients.Select(a => a.Address));
            Assert.Equal(BodyType.HTML, answered.Body.BodyType);
            Assert.Contains("Ann &amp; Bob", answered.Body.Text);
            Assert.Contains("+15551234", answered.Body.Text);
            Assert.Contains("00:01:05", answered.Body.Text);
            // The answered outgoing call has Direction 2, and the missed incoming call below has
            // 1.
            Assert.Equal(2, Property<int>(answered, Direction));
            Assert.Equal(2, Property<int>(answered, Modalities));
            Assert.Equal("1", Property<string>(answered, SentMsgFlag));
            Assert.Equal("sip:ann@contoso.com", Property<string>(answered, RemoteParty));
            Assert.Equal("sip:ann@contoso.com", Property<string>(answered, HistoryInfo));
            // Single asserts there is exactly one attachment, the inline brand image named by its
            // content id.
            var brand = (FileAttachment)answered.Attachments.Single();
            Assert.True(brand.IsInline);
            Assert.Equal("GaldeviaBrand-01.png", brand.ContentId);
            Assert.NotEmpty(brand.Content);

            EmailMessage missed = items[1];
            Assert.Equal("IPM.Note.Microsoft.Missed.Voice", missed.ItemClass);
            Assert.False(missed.IsRead);
            // With an empty email, the diallable number stands in for the remote party in both
            // From and To.
            Assert.Equal("+15559876", missed.From.Address);
            Assert.Equal(new[] { "+15559876", address }, missed.ToRecipients.Select(a => a.Address));
            Assert.Contains("+15559876", missed.Body.Text);
            Assert.Contains("Missed call", missed.Body.Text);
            Assert.Equal(1, Property<int>(missed, Direction));
            Assert.Equal("sip:+15559876@contoso.com", Property<string>(missed, RemoteParty));
        }

        [Theory]
        // Exchange 2013: the well-known folder, whatever its (localized) name, before a user's folder of the default name
        [InlineData(ExchangeVersion.Exchange2013, "Historique des conversations", "Conversation History|IPF.Note", "Historique des conversations")]
        // before 2013: the default name (any case) first, then the first folder of the conversation class
        [InlineData(ExchangeVersion.Exchange2010_SP1, null, "Unterhaltungsverlauf|IPF.Note.Microsoft.Conversation;conversation history|IPF.Note", "conversation history")]
        [InlineData(ExchangeVersion.Exchange2010_SP1, null, "Notes|IPF.Note;Unterhaltungsverlauf|IPF.Note.Microsoft.Conversation", "Unterhaltungsverlauf")]
        public void Start_ChoosesTheDefaultCallHistoryFolder(ExchangeVersion version, string conversationHistoryName, string userFolders, string expected)
        {
            string address = NewAddress();
            // Without a localized name, the well-known folder keeps the default "Conversation
            // History".
            ExchangeServer.AddMailbox(address, version, conversationHistoryName ?? "Conversation History");
            ExchangeService ews = Bind(address);
            // Each ";"-separated "name|class" pair becomes a folder under the message folder root.
            // In the second case "conversation history" is chosen over the earlier folder of the
            // conversation class, because a name match in any case comes first.
            foreach (string[] f in userFolders.Split(';').Select(f => f.Split('|')))
            {
                new Folder(ews) { DisplayName = f[0], FolderClass = f[1] }.Save(WellKnownFolderName.MsgFolderRoot);
            }
            ICallHistoryService service = new ExchangeWebServices(NewLogger());

            Assert.True(service.Start(address, Text));
            Assert.Equal(expected, service.DefaultCallHistoryFolderName);
        }

        [Fact]
        public void Start_ThrowsWhenNoCallHistoryFolderOrNoMailbox()
        {
            string address = NewAddress();
            // A pre-2013 mailbox with no folder of the default name or of the conversation class
            // gives Start nothing to choose.
            ExchangeServer.AddMailbox(address, ExchangeVersion.Exchange2010_SP1);
            var service = new ExchangeWebServices(NewLogger());

            Assert.Throws<NoDefaultCallHistoryFolderException>(() => service.Start(address, Text));
            Assert.False(service.InService);
            // An address that was never added fails to connect, and the error is wrapped as
            // ExchangeConnectionException with ServiceLocalException inside.
            Assert.IsType<ServiceLocalException>(Assert.Throws<ExchangeConnectionException>(() => service.Start(NewAddress(), Text)).InnerException);
        }

        [Fact]
        public void MissedCallsToInbox_WritesMissedCallsToInboxAndAnsweredCallsToConversationHistory()
        {
            string address = NewAddress();
            ExchangeServer.AddMailbox(address, ExchangeVersion.Exchange2013);
            ICallHistoryService service = new ExchangeWebServices(NewLogger());
            // The third argument turns on sending missed calls to the Inbox, as the test name
            // says.
            Assert.True(service.Start(address, Text, true));

            service.CreateCallHistoryItem(MissedIncomingCall());
            service.CreateCallHistoryItem(AnsweredOutgoingCall());

            ExchangeService ews = Bind(address);
            // Single asserts that each folder holds exactly one item, so neither call was written
            // to both folders.
            Assert.Equal("IPM.Note.Microsoft.Missed.Voice", ItemsIn(Folder.Bind(ews, WellKnownFolderName.Inbox)).Single().ItemClass);
            Assert.Equal("IPM.Note.Microsoft.Conversation.Voice", ItemsIn(Folder.Bind(ews, WellKnownFolderName.ConversationHistory)).Single().ItemClass);
        }

        [Fact]
        public void TemplateOperations_FormatsDurationAsHoursMinutesSecondsAndStartTimeFromUnixSecondsAsLocalTime()
        {
            var templates = new TemplateOperations(NewLogger());
            templates.InitializeTemplates(Text);
            CallData call = AnsweredOutgoingCall();
            // 3725 seconds is 1 hour, 2 minutes and 5 seconds, which should appear as 01:02:05.
            call.Duration = 3725;

            string html = templates.GetHtmlString(call);

            Assert.Contains("<td>Duration</td><td>01:02:05</td>", html);
            // The expected text is built with the machine's own time zone and culture, as the
            // template's must be, so the test holds on any machine.
            Assert.Contains("<td>Start</td><td>" + DateTimeOffset.FromUnixTimeSeconds(1000000000).LocalDateTime + "</td>", html);
            Assert.Contains("<td>Number</td><td>+15551234</td>", html);
            // No KEY or LABEL placeholder may remain once the template is filled.
            Assert.DoesNotContain("KEY", html);
            Assert.DoesNotContain("LABEL", html);
        }
    }
}
