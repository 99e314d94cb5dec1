/*
 * Drives the adapter's CTI event path end to end against CtiWebSocketServer. ECMA-323 (CSTA) event
 * XML is built by string concatenation, the server pushes it in session envelopes, and a recording
 * proxy notes which INotification callbacks WebSocketService fires and with what arguments. Run
 * starts the server with its envelopes before the service connects, waits for the expected number
 * of callbacks, lets the test inspect the running service, then logs the adapter out and stops.
 * Further tests cover WebSocket framing alone, the report when the server goes away, and whether
 * every XmlRoot type in the Deserilizer's assembly can build an XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using CtiServer;
using DesktopIntegration.Adapter;
using Xunit;

namespace DesktopIntegration.Adapter.Tests
{
    /// <summary>WebSocket, WebSocketService and CSTAEventHandler against the stand-in CTI server.</summary>
    public class CtiEventTests
    {
        /// <summary>
        /// Every event builder below puts its root in this namespace; Cleared also binds it to the
        /// csta prefix, so its root is named by prefix while its children use the default.
        /// </summary>
        private const string Ns = "http://www.ecma-international.org/standards/ecma-323/csta/ed4";

        #region Event XML

        /// <summary>
        /// Gives ASCII bytes as uppercase hex with no separators: "Hi" becomes "48-69" from
        /// BitConverter and "4869" after the Replace; the first test expects the callback to
        /// receive "Hi" again.
        /// </summary>
        private static string Hex(string text) { return BitConverter.ToString(Encoding.ASCII.GetBytes(text)).Replace("-", ""); }
        /// <summary>
        /// For example, Conn("connection", "42", "202") gives
        /// &lt;connection&gt;&lt;callID&gt;42&lt;/callID&gt;&lt;deviceID&gt;202&lt;/deviceID&gt;&lt;/connection&gt;.
        /// </summary>
        private static string Conn(string name, string call, string device) { return "<" + name + "><callID>" + call + "</callID><deviceID>" + device + "</deviceID></" + name + ">"; }
        private static string Dev(string name, string device) { return "<" + name + "><deviceIdentifier>" + device + "</deviceIdentifier></" + name + ">"; }
        /// <summary>
        /// Nests the id as the subDomainCallLinkageID; the held and retrieved events carry it, and
        /// the conference test passes the conference id C7 here.
        /// </summary>
        private static string Linkage(string id) { return "<callLinkageData><globalCallData><globalCallLinkageID><subDomainCallLinkageID>" + id + "</subDomainCallLinkageID></globalCallLinkageID></globalCallData></callLinkageData>"; }
        private const string Services = "<servicesPermitted><callControlServices /></servicesPermitted>";

        /// <summary>
        /// The called device both owns the connection and alerts. The state goes into
        /// localConnectionInfo, and extensions are pasted in raw, so a caller can pass "" or
        /// private data. The user data is always the hex of "Hi".
        /// </summary>
        private static string Delivered(string call, string calling, string called, string state, string extensions)
        {
            return "<DeliveredEvent xmlns='" + Ns + "'>" + Conn("connection", call, called) + Dev("alertingDevice", called) + Dev("callingDevice", calling)
                + Dev("calledDevice", called) + "<localConnectionInfo>" + state + "</localConnectionInfo><userData><string>" + Hex("Hi") + "</string></userData>"
                + "<cause>newCall</cause>" + Services + extensions + "</DeliveredEvent>";
        }

        /// <summary>
        /// Any element name other than HeldEvent gets the retrieved form, so RetrievedEvent gives
        /// retrievedConnection and retrievingDevice, and the device is also the holding or
        /// retrieving party.
        /// </summary>
        private static string Held(string element, string call, string device, string linkage)
        {
            string prefix = element == "HeldEvent" ? "held" : "retrieved", by = element == "HeldEvent" ? "holdingDevice" : "retrievingDevice";
            return "<" + element + " xmlns='" + Ns + "'>" + Conn(prefix + "Connection", call, device) + Dev(by, device) + Services + Linkage(linkage) + "</" + element + ">";
        }

        /// <summary>
        /// Device 202 is always the one released, with normal clearing, whatever the call.
        /// </summary>
        private static string Cleared(string call)
        {
            return "<csta:ConnectionClearedEvent xmlns:csta='" + Ns + "' xmlns='" + Ns + "'>" + Conn("droppedConnection", call, "202") + Dev("releasingDevice", "202")
                + "<cause>normalClearing</cause>" + Services + "</csta:ConnectionClearedEvent>";
        }

        /// <summary>
        /// Each party gets call id "5" plus its index, so parties 201, 202 and 203 get 50, 51 and
        /// 52. The conference id travels hex-encoded in correlatorData, and the conferencing device
        /// is always 201.
        /// </summary>
        private static string Conferenced(string conferenceId, string primaryCall, params string[] parties)
        {
            string items = string.Concat(parties.Select((p, i) => "<connectionListItem>" + Conn("newConnection", "5" + i, p) + Dev("endpoint", p) + "</connectionListItem>"));
            return "<ConferencedEvent xmlns='" + Ns + "'><monitorCrossRefID>M1</monitorCrossRefID>" + Conn("primaryOldCall", primaryCall, "201")
                + Dev("conferencingDevice", "201") + "<conferenceConnections>" + items + "</conferenceConnections>"
                + "<correlatorData><string>" + Hex(conferenceId) + "</string></correlatorData><userData><string>" + Hex("conf") + "</string></userData>"
                + Services + "</ConferencedEvent>";
        }

        #endregion

        #region Caller

        /// <summary>The caller's INotification: records every callback.</summary>
        private class Recorder : RealProxy
        {
            /// <summary>
            /// Method name and arguments of each recorded callback, in arrival order; Calls hands
            /// out a copy taken under the same lock.
            /// </summary>
            private readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
            /// <summary>
            /// Returned for the Config getter; extension 201 matches Adapter.Extension and the
            /// user's device in the events.
            /// </summary>
            private readonly ClientConfig config = new ClientConfig { extn = "201", uName = "tester", applicationID = "Tests" };

            public Recorder() : base(typeof(INotification)) { }

            public INotification Client { get { return (INotification)GetTransparentProxy(); } }

            public List<KeyValuePair<string, object[]>> Calls { get { lock (calls) return calls.ToList(); } }

            /// <summary>
            /// Answers the SessionId getter with "S1" and the Config getter with the config. Every
            /// other call is recorded and returns null, so the getters never count as callbacks.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object result = call.MethodName == "get_SessionId" ? "S1" : call.MethodName == "get_Config" ? (object)config : null;
                if (result == null)
                    lock (calls) calls.Add(new KeyValuePair<string, object[]>(call.MethodName, call.Args));
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            /// <summary>
            /// Gives the arguments of the one call to the named callback; Single throws, and the
            /// test fails, when that callback came zero times or more than once.
            /// </summary>
            public object[] Single(string callback)
            {
                return Calls.Single(c => c.Key == callback).Value;
            }
        }

        /// <summary>
        /// A fixed adapter with extension 201 and monitor M1, the monitorCrossRefID used in
        /// Conferenced; IsUserLoggedIn is the only state the tests change.
        /// </summary>
        private class Adapter : IAdapter
        {
            public bool IsUserLoggedIn { get; set; }
            public string Extension { get { return "201"; } }
            public string MonitorId { get { return "M1"; } }
            public void StopHeartbeatTimer() { }
        }

        /// <summary>
        /// Polls every 50 ms for at most 200 rounds, about 10 s. On timeout it returns without
        /// failing, so the assertions that follow report what did arrive.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
        }

        /// <summary>Runs the caller's part: the server pushes the envelopes, the service hands each event to its handler.</summary>
        private static Recorder Run(CtiWebSocketServer server, int callbacks, Action<WebSocketService, Adapter> afterCallbacks, params string[] envelopes)
        {
            Recorder recorder = new Recorder();
            Adapter adapter = new Adapter { IsUserLoggedIn = true };
            WebSocketService service = new WebSocketService(recorder.Client, adapter);
            // The server gets its envelopes before service.Start connects to its Url.
            server.Start(envelopes);
            Assert.True(service.Start(server.Url, null));
            WaitUntil(() => recorder.Calls.Count >= callbacks);
            // After the expected count is reached, the extra 300 ms lets any surplus callback
            // arrive, so exact-count checks such as the 5 below can catch it.
            Thread.Sleep(300);
            afterCallbacks(service, adapter);
            adapter.IsUserLoggedIn = false;
            service.Stop();
            return recorder;
        }

        #endregion

        [Fact]
        public void EventsOfTheSessionReachTheirCallbacksAndStopEndsTheChannel()
        {
            // Private data that marks the called party as SECONDARY and names both parties; the
            // test expects this delivered event to reach IncomingCall, while the first one, with
            // empty extensions, reaches AlertingCall.
            string secondary = "<extensions><privateData><private><callInfo><additionalCallInfo><callingPartyInfo><callerName>Bob</callerName></callingPartyInfo>"
                + "<calledPartyInfo><callerName>Ann</callerName></calledPartyInfo><endpointType>SECONDARY</endpointType></additionalCallInfo></callInfo></private></privateData></extensions>";
            using (CtiWebSocketServer server = new CtiWebSocketServer())
            {
                // Five envelopes yield five callbacks. The HeldEvent for call 99 is sent under
                // session OTHER and must give none, and the last envelope carries two events,
                // Retrieved and Cleared.
                Recorder recorder = Run(server, 5, (service, adapter) => Assert.True(service.IsStarted),
                    CtiWebSocketServer.Envelope("S1", Delivered("42", "201", "202", "connected", "<extensions/>")),
                    CtiWebSocketServer.Envelope("OTHER", Held("HeldEvent", "99", "201", "99")),
                    CtiWebSocketServer.Envelope("S1", Delivered("43", "203", "201", "alerting", secondary)),
                    CtiWebSocketServer.Envelope("S1", Held("HeldEvent", "42", "201", "42")),
                    CtiWebSocketServer.Envelope("S1", Held("RetrievedEvent", "42", "201", "42"), Cleared("42")));

                object[] alerting = recorder.Single("AlertingCall");
                Assert.Equal(new object[] { "202", "201", "42", "Hi" }, new[] { alerting[0], alerting[1], ((ConnectionID)alerting[2]).Items[0], alerting[4] });
                object[] incoming = recorder.Single("IncomingCall");
                Assert.Equal(new object[] { "203", "43" }, new[] { incoming[0], ((ConnectionID)incoming[1]).Items[0] });
                Assert.Equal("42", ((ConnectionID)recorder.Single("HeldCall")[0]).Items[0]);
                Assert.Equal("42", ((ConnectionID)recorder.Single("RetrievedCall")[0]).Items[0]);
                Assert.Equal("42", ((ConnectionID)recorder.Single("ClearedCall")[0]).Items[0]);
                // An exact count of five shows that the envelope of session OTHER fired no
                // callback.
                Assert.Equal(5, recorder.Calls.Count);

                Assert.Equal("S1", server.SessionKey);
                Assert.Contains("heartbeat", server.Received);
                Assert.True(server.Finished.WaitOne(5000), "the client closed the connection on Stop");
            }
        }

        [Fact]
        public void ConferenceCollectsItsParticipantsAndKeepsTheirEventsToItself()
        {
            using (CtiWebSocketServer server = new CtiWebSocketServer())
            {
                // Waits for four callbacks: ConferencedCall, ConferenceParticipantHeld, HeldCall
                // and ClearedCall. Of the two cleared calls only 45 reaches ClearedCall; the
                // primary call 43 does not.
                Recorder recorder = Run(server, 4, (service, adapter) => { },
                    CtiWebSocketServer.Envelope("S1", Conferenced("C7", "43", "201", "202", "203")),
                    CtiWebSocketServer.Envelope("S1", Held("HeldEvent", "52", "203", "C7")),
                    CtiWebSocketServer.Envelope("S1", Cleared("43"), Cleared("45")));

                Conferencce conference = (Conferencce)recorder.Single("ConferencedCall")[0];
                Assert.Equal(new[] { "201", "202", "203" }, conference.Participants.Select(p => p.Extn));
                Assert.Equal("201", conference.Originator.Extn);
                Assert.Equal("43", conference.PrimaryCall);
                // The held party's callback gets the same conference object and true, and
                // participant 203 is marked held on it; the linkage C7 in the held event names the
                // conference.
                Assert.Equal(new object[] { conference, true }, recorder.Single("ConferenceParticipantHeld"));
                Assert.True(conference.Participants.Single(p => p.Extn == "203").IsHeld);
                Assert.Equal("52", ((ConnectionID)recorder.Single("HeldCall")[0]).Items[0]);
                Assert.Equal("45", ((ConnectionID)recorder.Single("ClearedCall")[0]).Items[0]);
            }
        }

        [Fact]
        public void APlainConnectedCallAndForwardingSwitchedOffWithoutATargetReachTheirCallbacks()
        {
            string established = "<EstablishedEvent xmlns='" + Ns + "'>" + Conn("establishedConnection", "44", "202") + Dev("answeringDevice", "202")
                + Dev("callingDevice", "201") + Dev("calledDevice", "202") + "<localConnectionInfo>connected</localConnectionInfo><userData><string>" + Hex("Hi")
                + "</string></userData><cause>newCall</cause>" + Services + "<extensions /></EstablishedEvent>";
            string forwarding = "<ForwardingEvent xmlns='" + Ns + "'>" + Dev("device", "201") + "<forwardingType>forwardImmediate</forwardingType>"
                + "<forwardStatus>false</forwardStatus><forwardDefault>forwardDN</forwardDefault><ringCount>4</ringCount></ForwardingEvent>";
            using (CtiWebSocketServer server = new CtiWebSocketServer())
            {
                // One envelope carries both events and gives two callbacks, ConnectedCall and
                // ForwardingEvent.
                Recorder recorder = Run(server, 2, (service, adapter) => { }, CtiWebSocketServer.Envelope("S1", established, forwarding));

                // The connection id arrives as the fourth argument of ConnectedCall.
                Assert.Equal("44", ((ConnectionID)recorder.Single("ConnectedCall")[3]).Items[0]);
                Assert.DoesNotContain(recorder.Calls, c => c.Key == "ConsultedCall");
                // Forwarding switched off with no target gives device 201, a null destination and
                // false.
                Assert.Equal(new object[] { "201", null, false }, recorder.Single("ForwardingEvent").Take(3));
            }
        }

        [Fact]
        public void ServerGoingAwayIsReportedAsServerLinkDown()
        {
            using (CtiWebSocketServer server = new CtiWebSocketServer(0, 1500))
            {
                // No envelopes are pushed. The one callback awaited is ServerLinkDown, and by then
                // the service no longer reports itself started.
                Recorder recorder = Run(server, 1, (service, adapter) => Assert.False(service.IsStarted));
                Assert.Equal(new[] { "ServerLinkDown" }, recorder.Calls.Select(c => c.Key));
            }
        }

        /// <summary>
        /// Payload lengths of 100, 1000 and 70000 fall in the three WebSocket length encodings: up
        /// to 125 in the base header, up to 65535 in a 16-bit field, and beyond that in a 64-bit
        /// field. The last row splits 1000 characters with FragmentSize 300.
        /// </summary>
        [Theory]
        [InlineData(100, 0)]
        [InlineData(1000, 0)]
        [InlineData(70000, 0)]
        [InlineData(1000, 300)]
        public void WebSocketReadsEachFrameLengthTheServerSends(int length, int fragmentSize)
        {
            string message = new string('x', length);
            using (CtiWebSocketServer server = new CtiWebSocketServer { FragmentSize = fragmentSize })
            {
                server.Start(message);
                WebSocket socket = new WebSocket(new Uri(server.Url));
                Assert.True(socket.Connect());
                socket.Send("heartbeat");
                string received = null;
                // Reads up to ten times until a non-empty message arrives.
                for (int i = 0; i < 10 && string.IsNullOrEmpty(received); i++)
                    received = socket.Receive();
                socket.Close();
                Assert.Equal(message, received);
                Assert.True(server.Finished.WaitOne(5000));
                Assert.Equal(new[] { "heartbeat" }, server.Received);
            }
        }

        [Fact]
        public void DeserilizerHasAClassForEveryElementTheLibraryDeclares()
        {
            Deserilizer deserilizer = new Deserilizer();
            // Deserlize takes the element name and the XML; a known name gives its event type and
            // an unknown one gives null.
            Assert.IsType<DeliveredEvent>(deserilizer.Deserlize("DeliveredEvent", Delivered("1", "201", "202", "connected", "")));
            Assert.Null(deserilizer.Deserlize("NoSuchEvent", "<NoSuchEvent/>"));
            List<string> broken = new List<string>();
            // Every XmlRoot type in the Deserilizer's assembly must build an XmlSerializer, whose
            // constructor throws InvalidOperationException when a type cannot be mapped. Failing
            // names are collected, so one run lists them all.
            foreach (Type type in typeof(Deserilizer).Assembly.GetTypes().Where(t => t.IsDefined(typeof(XmlRootAttribute), false)))
            {
                try { new XmlSerializer(type); }
                catch (InvalidOperationException) { broken.Add(type.Name); }
            }
            Assert.Empty(broken);
        }
    }
}
