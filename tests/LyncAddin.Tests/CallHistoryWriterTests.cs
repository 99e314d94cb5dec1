/*
 * Checks two things. First, the call history writer posts queued call records into a test mailbox,
 * skipping one removed before its turn and holding back one younger than the writer's queue time.
 * Second, every icon path that the image store sources name by pack URI has a PNG file in the icon
 * project. Each writer test starts the Exchange Web Services call history service on a newly added
 * mailbox and queues records made by Call. It then polls the ConversationHistory folder through
 * the EWS managed API until the expected subjects appear or WriteWait runs out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CommonServiceLocator;
using Galdevia.Tests;
using Galdevia.UCA.ExchangeWebServices;
using Microsoft.Exchange.WebServices.Data;
using Xunit;

namespace LyncAddin.Tests
{
    /// <summary>
    /// Call history: CallHistoryWriter, as CallHistoryManager makes it over 001's ExchangeWebServices, writes each finished
    /// call it was given into the mailbox of the EWS stand-in once the call's record is old enough.
    /// </summary>
    public class CallHistoryWriterTests
    {
        // the writer looks at its queue every 5 s
        private static readonly TimeSpan WriteWait = TimeSpan.FromSeconds(15);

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
        /// These labels go to the service's Start, before any record is written.
        /// </summary>
        private static readonly ICallHistoryLocalizedText Text = new CallHistoryLocalizedText
        {
            NumberLabel = "Number", EmailLabel = "E-mail", ImLabel = "IM", DurationLabel = "Duration", StartTimeLabel = "Start", MissedLabel = "Missed call"
        };

        public CallHistoryWriterTests()
        {
            TestLocator locator = new TestLocator();
            // ServiceLocator's provider is static, so each test sets its own locator before any
            // service is built.
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        private static CallData Call(string subject, string number)
        {
            // Every call gets the same 30 duration and start time, and one remote user whose name,
            // diallable number and SIP address all come from the given number.
            return new CallData
            {
                Subject = subject, Duration = 30, StartTime = 1000000000,
                RemoteUsers = new List<ICallHistoryRemoteUser> { new RemoteUser { Name = number, SipURI = "sip:" + number + "@contoso.com", DiallableNumber = number, Email = "", CompanyName = "" } }
            };
        }

        /// <summary>
        /// A mailbox of the stand-in server and 001's service started on it, as CallHistoryManager.Enable does
        /// </summary>
        private static ICallHistoryService StartService(out string address)
        {
            // A new GUID-based address keeps each test's mailbox empty, so the subject lists hold
            // only that test's records.
            address = "user" + Guid.NewGuid().ToString("N") + "@contoso.com";
            ExchangeServer.AddMailbox(address, ExchangeVersion.Exchange2013);
            ICallHistoryService service = new ExchangeWebServices(new Galdevia.UCA.Logger.Logger());
            Assert.True(service.Start(address, Text));
            return service;
        }

        private static List<string> SubjectsIn(string address)
        {
            ExchangeService ews = new ExchangeService(ExchangeVersion.Exchange2010_SP1);
            // The redirect callback accepts any URL, so autodiscovery follows wherever the test
            // server points.
            ews.AutodiscoverUrl(address, url => true);
            // Only the first 50 items are read, and the list keeps the order the server returns
            // them in.
            return Folder.Bind(ews, WellKnownFolderName.ConversationHistory).FindItems(new ItemView(50)).Select(i => i.Subject).ToList();
        }

        /// <summary>
        /// Polls every 200 ms until at least count subjects show up or WriteWait (three of the
        /// writer's 5 s rounds) runs out. It returns the last list it saw rather than failing,
        /// which leaves the check to the caller.
        /// </summary>
        private static List<string> WaitForSubjects(string address, int count)
        {
            DateTime end = DateTime.Now + WriteWait;
            List<string> subjects = SubjectsIn(address);
            while (subjects.Count < count && DateTime.Now < end)
            {
                Thread.Sleep(200);
                subjects = SubjectsIn(address);
            }
            return subjects;
        }

        [Fact]
        public void QueuedCalls_AreWrittenToTheMailbox_ButNotACallRemovedBeforeItsTurn()
        {
            string address;
            // A queue time of 0 makes every queued record old enough when the writer first looks.
            CallHistoryWriter writer = new CallHistoryWriter(StartService(out address), 0);

            writer.QueueWorkItem(1, Call("Outgoing call to Ann", "+15551234"));
            writer.QueueWorkItem(2, Call("Incoming call from Bob", "+15559876"));
            writer.QueueWorkItem(3, Call("Outgoing call to Carl", "+15550000"));
            // Id 2 is removed right after it is queued, before the writer's next look, so Bob's
            // call should never be written.
            writer.RemoveWorkItem(2);

            WaitForSubjects(address, 2);
            // The extra half second gives any third record time to appear, so the exact comparison
            // also shows Bob's call was not written.
            Thread.Sleep(500);
            Assert.Equal(new[] { "Outgoing call to Ann", "Outgoing call to Carl" }, SubjectsIn(address));
            writer.CleanUp();
        }

        [Fact]
        public void ACallYoungerThanTheQueueTime_WaitsInTheQueue()
        {
            string address;
            // With a queue time of 3600 the record is still too young when the writer looks at its
            // queue.
            CallHistoryWriter writer = new CallHistoryWriter(StartService(out address), 3600);

            writer.QueueWorkItem(1, Call("Outgoing call to Ann", "+15551234"));

            // Six seconds covers at least one of the writer's 5 s rounds, so an empty folder shows
            // the record was held back rather than not yet reached.
            Thread.Sleep(TimeSpan.FromSeconds(6));
            Assert.Empty(SubjectsIn(address));
            writer.CleanUp();
        }
    }

    /// <summary>
    /// The icons: each icon that an image store loads by pack URI ships, as a placeholder, in the icon assembly that the
    /// configuration names (the add-in program, Lync2013Addin), so that no screen fails for want of one.
    /// </summary>
    public class IconTests
    {
        [Fact]
        public void EveryIconAnImageStoreNames_ShipsInTheIconAssembly()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Galdevia.sln")))
            {
                // Climbs by trimming the trailing separator and taking the parent path until the
                // directory holds the solution file.
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            string iconProject = Path.Combine(root, "002_Lync2013Addin");
            // The set holds PNG paths relative to the icon project, with forward slashes and
            // compared case-insensitively. For example, a file at Images\call.png under the
            // project becomes Images/call.png.
            var shipped = new HashSet<string>(Directory.GetFiles(iconProject, "*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".png", StringComparison.OrdinalIgnoreCase)).Select(f => f.Substring(iconProject.Length + 1).Replace('\\', '/')), StringComparer.OrdinalIgnoreCase);

            string[] stores = { "007_LyncAddin/src/LyncAddin/LyncImageStore.cs", "007_LyncAddin/src/LyncAddin/LyncAltImageStore.cs", "002_Lync2013Addin/src/LyncImageStore.cs" };
            // Takes the path that follows IconAssembly + ";component/ in each of the three store
            // sources. Duplicates are kept.
            List<string> named = stores.SelectMany(s => Regex.Matches(File.ReadAllText(Path.Combine(root, s)), "IconAssembly \\+ \";component/([^\"]+)\"")
                .Cast<Match>().Select(m => m.Groups[1].Value)).ToList();

            // The floor on the count keeps the test from passing when the pattern matches nothing,
            // which would leave the missing list empty.
            Assert.True(named.Count > 300);
            List<string> missing = named.Where(n => !shipped.Contains(n)).ToList();
            Assert.Empty(missing);
        }
    }
}
