/*
 * Drives the one-X provider through an answered incoming call, an outgoing call and a missed call
 * on the test engine. It checks both the call records handed to the call history manager and the
 * items they produce in the Exchange ConversationHistory folder. The constructor sets the locator,
 * the own extension and the account, and starts the EWS call history service on a new mailbox. It
 * then builds the Spark platform over a bootstrapper whose call history manager is the local
 * Mailbox and whose call event handler is a recorder. Each step waits on the recorder for a call's
 * state before taking the next action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommonServiceLocator;
using Framework;
using Galdevia.UCA.ExchangeWebServices;
using Galdevia.UCA.SparkManager;
using Microsoft.Exchange.WebServices.Data;
using Xunit;
using EmailMessage = Microsoft.Exchange.WebServices.Data.EmailMessage;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// The call history of the one-X calls: when a call ends, the provider's record of it (direction, answered or missed, start,
    /// duration, far end) goes to the call history manager and into the mailbox (the engine and Exchange are their stand-ins).
    /// </summary>
    public class CallHistoryTests : IDisposable
    {
        private const string MyExtension = "4000";

        /// <summary>
        /// The call history manager's part that runs here: each record goes into the mailbox through 001's ExchangeWebServices,
        /// as CallHistoryWriter hands it on. (CallHistoryManager, in 007, names the far end from the contacts and gives the
        /// subject through the language manager, which holds a WPF window that Mono cannot load.)
        /// </summary>
        private class Mailbox : ICallHistoryManager
        {
            private readonly ICallHistoryService service;
            public readonly List<ICallHistoryData> Records = new List<ICallHistoryData>();
            public Mailbox(ICallHistoryService service) { this.service = service; }
            /// <summary>
            /// The lock guards the list because the test copies it while the provider may still be
            /// adding to it. Each record is then written to the mailbox at once, with no queue
            /// time.
            /// </summary>
            public void CreateConversationItem(int id, ICallHistoryData ewsData) { lock (Records) Records.Add(ewsData); service.CreateCallHistoryItem(ewsData); }
            /// <summary>
            /// Removal does nothing, so every record handed over stays.
            /// </summary>
            public void RemoveConversationItem(int id) { }
            public string DefaultCallHistoryFolder { get { return service.DefaultCallHistoryFolderName; } }
            public bool IsCreateCallRecords { get; set; }
            public string CallHistoryErrorString { get { return string.Empty; } }
            public bool Enable() { return true; }
            public bool Disable() { return true; }
            public void Initialize() { }
        }

        private class HistoryBootstrapper : TestBootstrapper
        {
            /// <summary>
            /// The manager is set on top of what TestBootstrapper builds, before the platform reads
            /// it.
            /// </summary>
            public HistoryBootstrapper(ICallHistoryManager callHistory) { CallHistoryManager = callHistory; }
        }

        private readonly TestLocator locator = new TestLocator();
        private readonly CallEventRecorder calls = new CallEventRecorder();
        /// <summary>
        /// The GUID keeps each test's mailbox separate, so the folder holds only this test's three
        /// items.
        /// </summary>
        private readonly string address = "me" + Guid.NewGuid().ToString("N") + "@galdevia.test";
        private readonly Mailbox mailbox;
        private readonly IProvider provider;

        public CallHistoryTests()
        {
            ServiceLocator.SetLocatorProvider(() => locator);
            // Tel.MyNumber and AccountManager.Instance are process-wide, so they are set afresh
            // for each test before the provider is enabled.
            Tel.MyNumber = new TelString(MyExtension);
            AccountManager.Instance.SetUserAccount(MyExtension, false);
            AccountManager.Instance.SetUserPassword("secret", false);
            ExchangeServer.AddMailbox(address, ExchangeVersion.Exchange2013);
            ICallHistoryService service = new ExchangeWebServices(new Galdevia.UCA.Logger.Logger());
            // Only the missed label is given; the body check looks for it on the missed item.
            Assert.True(service.Start(address, new CallHistoryLocalizedText { MissedLabel = "Missed call" }));
            mailbox = new Mailbox(service);

            HistoryBootstrapper bootstrapper = new HistoryBootstrapper(mailbox) { CallEventHandler = calls };
            SparkPlatform platform = new SparkPlatform(bootstrapper, new OneXProcessManager(bootstrapper));
            platform.Initialize();
            // ActiveProvider is read after Initialize, which creates it.
            provider = platform.ActiveProvider;
            // the dial plan the provider logs in with: the test extensions have four digits
            provider.GetDiallingRules().ExtensionLengths = "4";
            provider.SetCallEventHandler(calls);
        }

        public void Dispose()
        {
            // Disables the provider after each test, matching the Enable that the test calls.
            provider.Disable();
        }

        private APIInterface Engine { get { return locator.Engine; } }

        private static string Dialled(string number)
        {
            // Expected far-end addresses go through the same TelString conversion, so they match
            // however TelString formats the number.
            return new TelString(number).DiallableNumber;
        }

        private void Wait(string id, string state)
        {
            // A null result from WaitFor fails the step.
            Assert.NotNull(calls.WaitFor(id, state));
        }

        [Fact]
        public void AnsweredIncoming_Outgoing_AndMissedCalls_LandInTheMailbox()
        {
            Assert.True(provider.Enable());
            // Seconds since the Unix epoch, the unit StartTime is compared in below; each record
            // must start within 60 s of this value.
            ulong now = (ulong)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

            int answered = Engine.ReceiveCall("4711", "Bob");
            Wait(answered.ToString(), "alerting");
            provider.AnswerCall(answered.ToString());
            Wait(answered.ToString(), "connected");
            // Staying connected for over a second makes the answered call's duration at least 1.
            Thread.Sleep(1100);
            Engine.RemoteHangUp(answered);
            Wait(answered.ToString(), "disconnected");

            provider.MakeCall(Tel.MyNumber, new TelString("5551234"));
            // The outgoing call's session ID is unknown until its first event, so the recorder is
            // asked for any call that reaches connecting.
            string outgoing = calls.WaitFor(null, "connecting").SessionID;
            Wait(outgoing, "connected");
            provider.EndCall(outgoing);
            Wait(outgoing, "disconnected");

            int missed = Engine.ReceiveCall("5550000", "Carl");
            Wait(missed.ToString(), "alerting");
            // Hanging up from the far end while the call is still alerting makes it a missed
            // incoming call with zero duration.
            Engine.RemoteHangUp(missed);
            Wait(missed.ToString(), "disconnected");

            // each record follows the call's last event
            List<ICallHistoryData> records = null;
            // Polls up to 100 times at 50 ms, about five seconds in all, copying the list under
            // the lock until three records exist.
            for (int i = 0; i < 100 && (records == null || records.Count < 3); i++)
            {
                Thread.Sleep(50);
                lock (mailbox.Records) records = mailbox.Records.ToList();
            }
            Assert.Equal(new[] { Dialled("4711"), Dialled("5551234"), Dialled("5550000") }, records.Select(r => r.RemoteUsers.Single().FarEndAddress));
            // The outgoing call has no far-end name, so its remote user's name is empty.
            Assert.Equal(new[] { "Bob", "", "Carl" }, records.Select(r => r.RemoteUsers.Single().Name));
            Assert.Equal(new[] { true, false, true }, records.Select(r => r.Incoming));
            Assert.Equal(new[] { false, false, true }, records.Select(r => r.Missed));
            Assert.True(records[0].Duration >= 1);
            Assert.Equal(0UL, records[2].Duration);
            Assert.All(records, r => Assert.InRange(r.StartTime, now, now + 60));

            ExchangeService ews = new ExchangeService(ExchangeVersion.Exchange2010_SP1);
            ews.AutodiscoverUrl(address, url => true);
            // Casts every item to EmailMessage to read its class and body; the items are expected
            // in the order of the calls.
            List<EmailMessage> items = Folder.Bind(ews, WellKnownFolderName.ConversationHistory).FindItems(new ItemView(50)).Cast<EmailMessage>().ToList();
            // The answered and outgoing calls get the voice conversation class, and the missed
            // call gets the missed voice class.
            Assert.Equal(new[] { "IPM.Note.Microsoft.Conversation.Voice", "IPM.Note.Microsoft.Conversation.Voice", "IPM.Note.Microsoft.Missed.Voice" }, items.Select(i => i.ItemClass));
            Assert.Contains(Dialled("4711"), items[0].Body.Text);
            Assert.Contains("Missed call", items[2].Body.Text);
        }
    }
}
