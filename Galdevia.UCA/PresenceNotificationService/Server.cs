// The presence notification service: programs on this machine connect to it on 127.0.0.1, subscribe to users by SIP
// address and receive each user's presence as the presence controller (the add-in) raises it.
// Protocol, one line per message: "SUBSCRIBE <address> ...", "UNSUBSCRIBE <address> ..." (answered "OK" or "ERROR <text>");
// the service sends "PRESENCE <user>|<state>|<message>" to the subscribers of that user.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Galdevia.UCA.Logger;
using Galdevia.UCA.PresenceNotificationService.Contract.Events;
using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;
using Microsoft.Practices.ServiceLocation;

namespace Galdevia.UCA.PresenceNotificationService.Server
{
    /// <summary>
    /// What the service knows of the directory: the name of the directory field that holds a user's SIP address.
    /// </summary>
    public class DirectoryData
    {
        public string DirCustomFieldName { get; set; }
    }

    /// <summary>
    /// Runs a line-based TCP server on the loopback interface: an accept thread starts one thread
    /// per connection, each connection keeps the set of addresses it subscribed to, and each
    /// presence event from the controller is written to every connection whose set holds that user.
    /// Events are forwarded only between Start and Stop.
    /// </summary>
    public class NotificationService
    {
        private const string LOGTAG = "NotificationService: ";

        /// <summary>
        /// The port the service listens on (127.0.0.1 only).
        /// </summary>
        public const int DefaultPort = 51170;

        private readonly IPresenceController controller;
        private readonly DirectoryData directoryData;
        private readonly object clientsLock = new object();
        /// <summary>
        /// Each connected client and the addresses it subscribed to, compared case-insensitively;
        /// guarded by clientsLock because the accept, client and event threads all use it.
        /// </summary>
        private readonly Dictionary<TcpClient, HashSet<string>> clients = new Dictionary<TcpClient, HashSet<string>>();
        private TcpListener listener;
        private Thread acceptThread;
        /// <summary>
        /// Volatile so the accept and client threads see Stop's change without a lock.
        /// </summary>
        private volatile bool running;

        public NotificationService(IPresenceController controller, DirectoryData directoryData)
        {
            this.controller = controller;
            this.directoryData = directoryData;
            Port = DefaultPort;
        }

        public int Port { get; set; }

        public DirectoryData DirectoryData
        {
            get { return directoryData; }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            // Reads the bound port back, so a Port of 0 ends up holding the port the operating
            // system chose.
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            controller.UserPresenceUpdated += OnUserPresenceUpdated;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "NotificationService" };
            acceptThread.Start();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Listening on 127.0.0.1:" + Port);
        }

        public void Stop()
        {
            // Cleared first so the loops stop; stopping the listener makes the blocked
            // AcceptTcpClient throw, which ends AcceptLoop.
            running = false;
            controller.UserPresenceUpdated -= OnUserPresenceUpdated;
            if (listener != null)
            {
                listener.Stop();
            }
            lock (clientsLock)
            {
                foreach (TcpClient client in clients.Keys)
                {
                    // Closing a client makes its blocked ReadLine fail, so its ClientLoop logs and
                    // exits.
                    client.Close();
                }
                clients.Clear();
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Stopped");
        }

        private void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                lock (clientsLock)
                {
                    // Registered with an empty set before its thread starts, so HandleRequest
                    // finds the entry.
                    clients[client] = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                }
                new Thread(() => ClientLoop(client)) { IsBackground = true }.Start();
            }
        }

        private void ClientLoop(TcpClient client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                string line;
                // ReadLine returns null when the client closes its end, ending the loop without an
                // error.
                while (running && (line = reader.ReadLine()) != null)
                {
                    // Each request line is answered with one reply line; a failed write lands in
                    // the catch below.
                    Send(client, HandleRequest(client, line));
                }
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Subscriber gone: " + e.Message);
            }
            // Reached on both normal and failed endings, so the client gets no further
            // notifications.
            lock (clientsLock)
            {
                clients.Remove(client);
            }
            client.Close();
        }

        private string HandleRequest(TcpClient client, string line)
        {
            // Example: "subscribe sip:a@x sip:b@x" splits into three parts, the verb matches
            // case-insensitively and both addresses are added; a lone verb is rejected.
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
            {
                return "ERROR bad request";
            }
            List<string> addresses = parts.Skip(1).ToList();
            IPresenceSubscription subscription = controller as IPresenceSubscription;
            try
            {
                switch (parts[0].ToUpperInvariant())
                {
                    // Any exception the subscription throws, such as UcaPresenceServiceException,
                    // is caught below and answered as "ERROR" followed by its message.
                    case "SUBSCRIBE":
                        lock (clientsLock)
                        {
                            clients[client].UnionWith(addresses);
                        }
                        subscription.Subscribe(addresses);
                        return "OK";
                    case "UNSUBSCRIBE":
                        lock (clientsLock)
                        {
                            clients[client].ExceptWith(addresses);
                        }
                        subscription.Unsubscribe(addresses);
                        return "OK";
                    default:
                        return "ERROR bad request";
                }
            }
            catch (Exception e)
            {
                return "ERROR " + e.Message;
            }
        }

        private void OnUserPresenceUpdated(object sender, UserPresenceEventArgs e)
        {
            IUserPresence presence = e.UserPresence;
            if (presence == null || presence.User == null)
            {
                return;
            }
            // Newlines become spaces so the notification stays one protocol line; e.g. user
            // sip:a@x, state Busy, message "in a meeting" gives "PRESENCE sip:a@x|Busy|in a
            // meeting".
            string message = "PRESENCE " + presence.User + "|" + presence.State + "|" + (presence.Message ?? string.Empty).Replace('\n', ' ');
            List<TcpClient> subscribers;
            lock (clientsLock)
            {
                // Subscribers are copied under the lock and written to outside it, so a slow
                // socket does not hold up other clients' requests.
                subscribers = clients.Where(c => c.Value.Contains(presence.User)).Select(c => c.Key).ToList();
            }
            foreach (TcpClient client in subscribers)
            {
                try
                {
                    Send(client, message);
                }
                catch (Exception ex)
                {
                    // A failed write to one subscriber is logged and does not stop the rest being
                    // notified.
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Cannot notify a subscriber: " + ex.Message);
                }
            }
        }

        private static void Send(TcpClient client, string line)
        {
            byte[] data = Encoding.UTF8.GetBytes(line + "\n");
            // Locking the client keeps a reply from its ClientLoop and a notification from the
            // event thread from interleaving their bytes on one stream.
            lock (client)
            {
                client.GetStream().Write(data, 0, data.Length);
            }
        }
    }
}
