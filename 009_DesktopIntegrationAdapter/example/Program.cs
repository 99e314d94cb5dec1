/*
 * Runs one end-to-end check of the library and turns it into a process exit code. Main reads the
 * server URL, session id and events file from App.config. It starts the in-process WebSocket
 * server with every event wrapped for that session, then starts WebSocketService with a
 * ConsoleClient and an ExampleAdapter. It waits until ConsoleClient has counted one callback per
 * event or 15 seconds pass. The only state shared across threads is ConsoleClient's callback
 * counter, which Print increments and WaitForCallbacks polls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CtiServer;

namespace DesktopIntegration.Adapter.Example
{
    /// <summary>
    /// A caller of the library: it implements INotification, starts WebSocketService (which hands each event to its
    /// CSTAEventHandler handler) against the CTI server named in App.config and prints the callbacks. The stand-in CTI
    /// server runs in this process and pushes the events of events.xml.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Returns 0 when the number of callbacks reached the number of events within 15 seconds,
        /// and 1 otherwise.
        /// </summary>
        public static int Main()
        {
            string url = ConfigurationManager.AppSettings["CtiServerUrl"];
            string sessionId = ConfigurationManager.AppSettings["ClientSessionId"];
            // The events file is resolved against the application's base directory rather than the
            // working directory, so the program finds it wherever it is launched from.
            string eventsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["EventsFile"]);
            // Each direct child element of the root becomes one event string without formatting
            // whitespace. For example, a root with three children gives three events, and the wait
            // below then expects three callbacks.
            string[] events = XDocument.Load(eventsFile).Root.Elements().Select(e => e.ToString(SaveOptions.DisableFormatting)).ToArray();

            // Only the port part of the configured URL is used to open the server. The using block
            // disposes the server after the service has stopped.
            using (CtiWebSocketServer server = new CtiWebSocketServer(new Uri(url).Port))
            {
                // The server receives every event already wrapped by Envelope together with the
                // session id, before any client connects.
                server.Start(events.Select(e => CtiWebSocketServer.Envelope(sessionId, e)).ToArray());

                // Only the extension comes from configuration; the user name and application id
                // are fixed values.
                ConsoleClient client = new ConsoleClient(sessionId, new ClientConfig { extn = ConfigurationManager.AppSettings["Extension"], uName = "example", applicationID = "Example" });
                // The adapter starts out reporting a logged-in user on the client's extension,
                // with a fixed monitor id.
                ExampleAdapter adapter = new ExampleAdapter { IsUserLoggedIn = true, Extension = client.Config.extn, MonitorId = "M1" };
                WebSocketService service = new WebSocketService(client, adapter);

                Console.WriteLine("connecting to " + url + " as session " + sessionId);
                service.Start(url, null);
                // Blocks this thread, polling, until the counter reaches the event count or the 15
                // seconds run out.
                bool all = client.WaitForCallbacks(events.Length, TimeSpan.FromSeconds(15));

                // The outcome is decided before shutdown starts, so callbacks raised while the
                // service stops cannot change the exit code.
                adapter.IsUserLoggedIn = false;
                service.Stop();
                Console.WriteLine(all ? "all " + events.Length + " events delivered" : "missing callbacks");
                return all ? 0 : 1;
            }
        }
    }

    /// <summary>The adapter's state, as the caller keeps it.</summary>
    public class ExampleAdapter : IAdapter
    {
        /// <summary>
        /// Plain settable properties that hold the adapter state for the service to read.
        /// </summary>
        public bool IsUserLoggedIn { get; set; }
        public string Extension { get; set; }
        public string MonitorId { get; set; }
        /// <summary>
        /// Does nothing, because this adapter keeps no heartbeat timer of its own.
        /// </summary>
        public void StopHeartbeatTimer() { }
    }

    /// <summary>Prints each callback.</summary>
    public class ConsoleClient : INotification
    {
        /// <summary>
        /// Counts printed callbacks. It is incremented with Interlocked and read with Volatile, so
        /// the waiting thread sees increments made on any other thread.
        /// </summary>
        private int callbacks;

        public ConsoleClient(string sessionId, ClientConfig config)
        {
            SessionId = sessionId;
            Config = config;
        }

        public string SessionId { get; private set; }
        public ClientConfig Config { get; private set; }

        /// <summary>
        /// Polls every 50 ms. With count 0 it returns true at once. With count 3, it keeps sleeping
        /// until a third callback arrives or the deadline passes.
        /// </summary>
        public bool WaitForCallbacks(int count, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (Volatile.Read(ref callbacks) < count && DateTime.UtcNow < end)
                Thread.Sleep(50);
            // This final comparison still counts a callback that arrived just as the deadline
            // expired.
            return callbacks >= count;
        }

        /// <summary>
        /// Every callback goes through here exactly once per call, so the counter equals the number
        /// of callback invocations. The values are joined with single spaces after the callback
        /// name.
        /// </summary>
        private void Print(string callback, params object[] values)
        {
            Console.WriteLine("callback: " + callback + " " + string.Join(" ", values));
            Interlocked.Increment(ref callbacks);
        }

        /// <summary>
        /// A connection is labelled by its first item only.
        /// </summary>
        private static string Call(ConnectionID connection) { return "call " + connection.Items[0]; }

        /// <summary>
        /// Each callback prints its name and a chosen subset of its arguments; the arguments it
        /// does not print are ignored.
        /// </summary>
        public void IncomingCall(string callingDevice, ConnectionID connection, MediaClassComponents media, string userData, CallControlServices services, EventCause cause) { Print("IncomingCall", "from " + callingDevice, Call(connection), "userData '" + userData + "'", "cause " + cause); }
        public void AlertingCall(string calledDevice, string callingDevice, ConnectionID connection, MediaClassComponents media, string userData, CallControlServices services, EventCause cause) { Print("AlertingCall", callingDevice + " -> " + calledDevice, Call(connection), "userData '" + userData + "'", "cause " + cause); }
        public void ConnectedCall(string alertingDevice, string answeringDevice, string callingDevice, ConnectionID connection, MediaClassComponents media, bool isHeld, AdditionalServiceType[] additionalServices, string userName, string userData, CallControlServices services, EventCause cause) { Print("ConnectedCall", callingDevice + " -> " + answeringDevice, Call(connection), "held " + isHeld); }
        public void ConsultedCall(string originalCallId, string consultedCallId, string callingDevice, string alertingDevice, CallControlServices services) { Print("ConsultedCall", "call " + originalCallId + " consults " + consultedCallId, callingDevice + " -> " + alertingDevice); }
        public void CallUnParked(string alertingDevice, string answeringDevice, string callingDevice, ConnectionID connection, MediaClassComponents media, bool isHeld, AdditionalServiceType[] additionalServices, string userName, string userData, CallControlServices services) { Print("CallUnParked", Call(connection), "by " + callingDevice); }
        public void ClearedCall(ConnectionID connection, CallControlServices services) { Print("ClearedCall", Call(connection)); }
        public void HeldCall(ConnectionID connection, MediaClassComponents media, CallControlServices services) { Print("HeldCall", Call(connection)); }
        public void RetrievedCall(ConnectionID connection, MediaClassComponents media, CallControlServices services) { Print("RetrievedCall", Call(connection)); }
        public void FailedCall(string calledDevice, ConnectionID connection, string reason, CallControlServices services) { Print("FailedCall", "to " + calledDevice, Call(connection)); }
        public void OriginatedCall(string callingDevice, string calledDevice, ConnectionID connection, string userData, CallControlServices services) { Print("OriginatedCall", callingDevice + " -> " + calledDevice, Call(connection)); }
        public void CallInformationReceived(string device, string calledPartyName, string callingDevice, string callingPartyName, ConnectionID connection, CallControlServices services, AdditionalServiceType[] additionalServices) { Print("CallInformationReceived", device, callingDevice, Call(connection)); }
        public void CallMuted(string device, bool muted) { Print("CallMuted", device, muted); }
        public void CallParked(string callId, int parkSlot) { Print("CallParked", "call " + callId, "slot " + parkSlot); }
        public void CallRecordingStarted(string callId) { Print("CallRecordingStarted", "call " + callId); }
        public void CallRecordingStopped(string callId) { Print("CallRecordingStopped", "call " + callId); }
        /// <summary>
        /// Lists the extensions of all participants separated by spaces, followed by the
        /// originator's extension.
        /// </summary>
        public void ConferencedCall(Conferencce conference, CallControlServices services) { Print("ConferencedCall", "conference " + conference.ConnectionId, "of " + string.Join(" ", conference.Participants.Select(p => p.Extn)), "by " + conference.Originator.Extn); }
        public void ConferenceParticipantHeld(Conferencce conference, bool held) { Print("ConferenceParticipantHeld", conference.ConnectionId, held); }
        public void ConferenceParticipantMuted(Conferencce conference, bool muted) { Print("ConferenceParticipantMuted", conference.ConnectionId, muted); }
        public void ConferenceLocked(Conferencce conference) { Print("ConferenceLocked", conference.ConnectionId); }
        public void ConferenceActiveSpeaker(Conferencce conference) { Print("ConferenceActiveSpeaker", conference.ConnectionId); }
        public void ForwardingEvent(string device, string forwardTo, bool forwardStatus, ForwardingType forwardingType, ForwardDefault forwardDefault, short ringCount, string ringDuration) { Print("ForwardingEvent", device, forwardTo, forwardStatus, forwardingType); }
        /// <summary>
        /// List-valued callbacks print only the number of entries they received.
        /// </summary>
        public void SnapshotDataReceived(List<SnapshotDeviceResponseInfo> snapshotData) { Print("SnapshotDataReceived", snapshotData.Count); }
        public void DeviceOnHook() { Print("DeviceOnHook"); }
        public void DeviceOffHook() { Print("DeviceOffHook"); }
        public void DoNotDisturbSelfPresence(bool doNotDisturbOn) { Print("DoNotDisturbSelfPresence", doNotDisturbOn); }
        public void SystemOutOfService(EventCause cause) { Print("SystemOutOfService", cause); }
        public void SystemBackInService(EventCause cause) { Print("SystemBackInService", cause); }
        public void NewVoiceMessage(string senderDevice, string messageId) { Print("NewVoiceMessage", senderDevice, messageId); }
        public void VoiceMessageStateChanged(string messageId, voicemailStates newState) { Print("VoiceMessageStateChanged", messageId, newState); }
        public void VoiceMessageSnapshotReceived(List<AVMsnapshotData> snapshotData) { Print("VoiceMessageSnapshotReceived", snapshotData.Count); }
        /// <summary>
        /// Callbacks whose argument is a single event object print only the callback name.
        /// </summary>
        public void ReceivedCallLog(CallLogEvent callLog) { Print("ReceivedCallLog"); }
        public void ContactXMPPPresenceChange(List<PresenceState> presenceStates) { Print("ContactXMPPPresenceChange", presenceStates.Count); }
        public void ContactTelephonyPresenceChange(telephonyPresenceEvent presence) { Print("ContactTelephonyPresenceChange"); }
        public void DirectoryUpdated() { Print("DirectoryUpdated"); }
        public void IMReceived(string message, string from) { Print("IMReceived", from, message); }
        public void PhotoChange(PhotoChangedEvent photoChanged) { Print("PhotoChange"); }
        public void UserLoggedOut(logoutEventReasonCode reason) { Print("UserLoggedOut", reason); }
        public void ServerLinkDown() { Print("ServerLinkDown"); }
        public void ServerLinkUp() { Print("ServerLinkUp"); }
        /// <summary>
        /// Only the error's message text is printed.
        /// </summary>
        public void AdapterErrorOccured(AdapterError error) { Print("AdapterErrorOccured", error.ErrorMessage); }
    }
}
