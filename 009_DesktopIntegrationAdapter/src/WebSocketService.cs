/*
 * Receives server events over a WebSocket and passes them to the adapter's event handler. Start
 * connects, then starts a queue thread, a heartbeat timer and a receive thread. The receive thread
 * hands each message to GetCallEvents, which queues it under the queue's SyncRoot and signals
 * eventArrived. The queue thread drains the queue, parses each message as XML, keeps only messages
 * whose clientSessionId matches the client session, and deserializes each child element into an
 * event for CSTAEventHandler. When the link drops, the receive thread raises link-down, retries
 * Reconnect every interval while the user is logged in and raises link-up on success; Stop tears
 * down the threads, timer and socket.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Collections.ObjectModel;
using System.Xml;
using System.Threading;


namespace DesktopIntegration.Adapter
{
    public class WebSocketService : ICSTAService
    {
        #region Private Fields
        /// <summary>
        /// In milliseconds: the heartbeat period and the wait between reconnect attempts.
        /// </summary>
        private const int HEARTBEAT_INTERVAL = 10000;

        private Deserilizer deserializer;
        private INotification _client;
        private ILogger adapterLogger;
        private IAdapter _adapter;
        /// <summary>
        /// Auto-reset, so each Set releases a single WaitOne in the queue thread, which then drains
        /// every queued string, not just one.
        /// </summary>
        private AutoResetEvent eventArrived = new AutoResetEvent(false);
        /// <summary>
        /// Shared by the receive thread, which enqueues, and the queue thread, which dequeues; both
        /// lock on its ICollection.SyncRoot.
        /// </summary>
        private Queue<String> eventQueue = new Queue<String>();
        private Thread eventQueueThread;
        private WebSocket webSocket;
        private bool isConnected;
        private volatile bool stopProcessingEventQueue;
        private Timer webSocketHeartbeatTimer;
        /// <summary>
        /// Every deserialized event is added here before it is raised; the Events property can
        /// replace the collection.
        /// </summary>
        private ObservableCollection<object> _events;
        private CSTAEventHandler eventHandler;

        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// A logger is obtained only when client, Config and applicationID are all non-null; if
        /// LoggingService.GetLogger throws, the shared DummmyLogger.Instance is used instead.
        /// </summary>
        public WebSocketService(INotification client, IAdapter adapter)
        {
            _adapter = adapter;
            deserializer = new Deserilizer();
            _client = client;
            _events = new ObservableCollection<object>();
            eventHandler = new CSTAEventHandler(client, adapter);
            if (client != null && client.Config != null && client.Config.applicationID != null)
            {
                try
                {
                    adapterLogger = LoggingService.GetLogger(typeof(WebSocketService), client.Config.applicationID);
                }
                catch (Exception exp)
                {
                    DummmyLogger.Instance.ClassType = typeof(WebSocketService);
                    adapterLogger = DummmyLogger.Instance;
                }
            }
        }
        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Method to fire the events received from Agent server
        /// </summary>
        private void ProcessEvents(object text)
        {
            // A message is forwarded only if the document's second child node, the root element
            // when the text starts with an XML declaration, has a non-empty clientSessionId
            // attribute equal to _client.SessionId. Exceptions are logged and not rethrown, so one
            // bad message does not stop the queue thread.
            bool forwardEvent = false;

            try
            {
                XmlDocument _document = new XmlDocument();
                _document.LoadXml((String)text);
                if (_document.ChildNodes[1] != null && _document.ChildNodes[1].Attributes != null && _document.ChildNodes[1].Attributes.Count > 0)
                {
                    foreach (XmlAttribute attr in _document.ChildNodes[1].Attributes)
                    {
                        if (attr.Name == "clientSessionId")
                        {
                            String sessionId = attr.Value;
                            if (!String.IsNullOrEmpty(sessionId) && _client.SessionId == sessionId)
                            {
                                forwardEvent = true;
                                break;
                            }
                        }
                    }
                }
                // Called even when nothing matched, so that mismatched messages are logged as a
                // warning there.
                ProcessForwardEvent(forwardEvent, _document);
            }
            catch (XmlException exp)
            {
                AdapterLogger.LogWarning("ProcessEvents", "XmlException occured while processing event." + ((String)text).Replace("\0", String.Empty) + " EXCEPTION : " + exp.Message);
            }
            catch (Exception exp)
            {
                AdapterLogger.LogWarning("ProcessEvents", "Exception occured while processing event. EXCEPTION : " + exp.ToString());
            }
        }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Reads the whole stream as UTF-8 with a 360 KB buffer, queues the text and wakes the
        /// queue thread. It is public, so callers other than the receive thread can also push
        /// messages.
        /// </summary>
        public void GetCallEvents(Stream request)
        {
            try
            {
                using (var sr = new StreamReader(request, Encoding.UTF8, false, 368640))//360 kb of buffer size  ---- 1024 * 360
                {
                    String data = sr.ReadToEnd();
                    sr.Close();
                    // Takes the same SyncRoot that the queue thread locks with Monitor.Enter, so
                    // Enqueue and Dequeue never run at the same time.
                    lock (((System.Collections.ICollection)eventQueue).SyncRoot)
                    {
                        eventQueue.Enqueue(data);
                    }
                    eventArrived.Set();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Stored by Start and only exposed through CallbackUrl.
        /// </summary>
        private String _callbackUrl = String.Empty;
        /// <summary>
        /// The client's SessionId is sent as an extra upgrade header. Only after Connect succeeds
        /// are the queue thread, the heartbeat timer and the receive thread started, in that order.
        /// </summary>
        public bool Start(String serverUrl, String callbackUrl)
        {
            try
            {
                _callbackUrl = callbackUrl;
                webSocket = new WebSocket(new Uri(serverUrl));
                webSocket.SetHeaders(new Dictionary<string, string>
                    {
                        { "Sec-WebSocket-Key: ", _client.SessionId }
                    });

                try
                {
                    isConnected = webSocket.Connect();
                }
                catch (Exception)
                {
                    throw;
                }
                if (isConnected)
                {
                    StartProcessingEventQueue();
                    
                    // Sends "heartbeat" only while connected and logged in. A
                    // WebSocketServiceException stops the timer, while other send errors are only
                    // logged and later ticks keep trying. Once the user is logged out, the timer
                    // is stopped with Timeout.Infinite.
                    TimerCallback tmCallback = o =>
                    {
                        if (isConnected && _adapter.IsUserLoggedIn)
                        {
                            try
                            {
                                if (webSocket != null)
                                {
                                    webSocket.Send("heartbeat");
                                }
                            }
                            catch (WebSocketServiceException webSocketException)
                            {
                                webSocketHeartbeatTimer.Change(Timeout.Infinite, Timeout.Infinite);
                                AdapterLogger.LogError("Start", "WebSocketException occured while sending data to server on websocket", "EXCEPTION:" + webSocketException.ToString());
                            }
                            catch (WebException webException)
                            {
                                AdapterLogger.LogError("Start", "WebException occured while sending data to server on websocket", "EXCEPTION:" + webException.ToString());
                            }
                            catch (Exception exp)
                            {
                                AdapterLogger.LogError("Start", "Exception occured while sending data to server on websocket", "EXCEPTION:" + exp.ToString());
                            }
                        }
                        if (! _adapter.IsUserLoggedIn)
                        {
                            try
                            {
                                webSocketHeartbeatTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            }
                            catch (Exception exp)
                            {
                                AdapterLogger.LogError("Start", "Exception occured while closing the webSocketHeartbeatTimer", "EXCEPTION:" + exp.ToString());
                            }
                        }
                    };

                    // A due time of 0 fires the first heartbeat at once on a thread-pool thread,
                    // then every HEARTBEAT_INTERVAL.
                    webSocketHeartbeatTimer = new Timer(tmCallback, null, 0, HEARTBEAT_INTERVAL);

                    // Loops while isConnected is true. Each Receive result, including the empty
                    // string returned for fragments or control frames, is wrapped in a stream and
                    // queued; an empty string later fails XML parsing and is logged by
                    // ProcessEvents.
                    ThreadStart ts = new ThreadStart(() =>
                    {
                        while (isConnected)
                        {
                            try
                            {
                                String recvClientData = webSocket.Receive();
                                using (var stream = new MemoryStream(Encoding.Default.GetBytes(recvClientData)))
                                {
                                    GetCallEvents(stream);
                                }
                            }
                            catch (WebSocketServiceException exp)
                            {
                                // Link-down is raised only on the first failure. The thread then
                                // sleeps 10 seconds and calls Reconnect until it succeeds or the
                                // user logs out. If the user logs out first, isConnected stays
                                // false and the loop ends, so the thread exits.
                                if (isConnected)
                                    eventHandler.OnServerLinkDown();
                                isConnected = false;

                                bool reConnected = false;
                                while (!reConnected && _adapter.IsUserLoggedIn)
                                {
                                    Thread.Sleep(HEARTBEAT_INTERVAL);
                                    reConnected = Reconnect(exp);
                                    isConnected = reConnected;
                                }
                                if (reConnected)
                                    eventHandler.OnServerLinkUp();
                            }
                            catch (Exception exp)
                            {
                                // Any other exception ends the receive loop, with no reconnect and
                                // no link-down event.
                                isConnected = false;
                                AdapterLogger.LogError("Start", "Exception occured while receive data on websocket EXCEPTION:" + exp.ToString());
                            }
                        }
                    });
                    // A new Thread is a foreground thread by default, so it keeps the process
                    // alive until its loop ends.
                    new Thread(ts).Start();
                }
            }
            catch (Exception exp)
            {
                // A malformed serverUrl surfaces as IncorrectURL; any other startup failure is
                // logged and rethrown unchanged.
                if (exp is System.UriFormatException)
                {
                    throw new WebSocketServiceException("Incorrect service URL received from server", exp, WebSocketServiceExceptionType.IncorrectURL);
                }
                else
                {
                    AdapterLogger.LogError("Start", "Exception occured while starting websocket service. EXCEPTION:" + exp.ToString());
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Deserializes each child of the root element by its local name. For example,
        /// "csta:CallEvent" has its colon at index 4 and becomes "CallEvent", while a name with no
        /// colon keeps firstIndex at -1 and is used whole. Null results are skipped, and the names
        /// are logged once as a list with a trailing comma.
        /// </summary>
        private void ProcessForwardEvent(bool forwardEvent, XmlDocument doc)
        {
            String eventNameString = String.Empty;
            String eventsFired = String.Empty;
            if (forwardEvent && doc != null)
            {
                foreach (XmlNode node in doc.ChildNodes[1].ChildNodes)
                {
                    int firstIndex = -1;

                    if (node.Name.Contains(':'))
                        firstIndex = node.Name.IndexOf(':');
                    eventNameString = node.Name.Substring(firstIndex + 1, node.Name.Length - (firstIndex + 1));
                    eventsFired = eventsFired + eventNameString + ",";

                    Object agentEvent = deserializer.Deserlize(eventNameString, node.OuterXml);
                    if (agentEvent != null)
                    {
                        _events.Add(agentEvent);
                        eventHandler.OnEvent(agentEvent);
                    }
                }
                AdapterLogger.LogInfo("ProcessForwardEvent", "Events received : " + eventsFired);
            }
            else
                AdapterLogger.LogWarning("ProcessForwardEvent", "Events received for incorrect client session Id : " + _client.SessionId);
        }

        /// <summary>
        /// The cast assumes ex is a WebSocketServiceException, which holds for the only caller's
        /// catch. Connect is retried on the same WebSocket, reusing its URL and headers, for
        /// EndOfStreamException or NetworkFailure types, or for SpecificIOException10054 when
        /// LogoutOnHeartbeatFailure is false. Any other type returns false, so the caller keeps
        /// sleeping and retrying.
        /// </summary>
        private bool Reconnect(Exception ex)
        {
            bool isReconnect = false;

            if (webSocket != null)
            {
                if (((WebSocketServiceException)ex).Type == WebSocketServiceExceptionType.EndOfStreamException ||
                    ((WebSocketServiceException)ex).Type == WebSocketServiceExceptionType.NetworkFailure)
                {
                    AdapterLogger.LogError("Start", "WebSocketServiceException occured while receive data on websocket EXCEPTION:" + ex.ToString() + "ExceptionType:" + ((WebSocketServiceException)ex).Type.ToString());
                    AdapterLogger.LogInfo("Start", "Websocket reconnecting to server...");
                    try
                    {
                        isReconnect = webSocket.Connect();
                    }
                    catch (Exception expRecon)
                    {
                        AdapterLogger.LogError("Start", "Exception occured while trying to reconnect websocket EXCEPTION:" + expRecon.ToString());
                    }
                    if (!isReconnect)
                        AdapterLogger.LogInfo("Start", "Reconnect to server failed.");
                    else
                        AdapterLogger.LogInfo("Start", "Websocket reconnected to server.");
                }
                if (_client != null && _client.Config != null &&
                    _client.Config.LogoutOnHeartbeatFailure == false &&
                    ((WebSocketServiceException)ex).Type == WebSocketServiceExceptionType.SpecificIOException10054)
                {
                    AdapterLogger.LogError("Start", "IOException occured while receive data on websocket EXCEPTION:" + ex.ToString());
                    AdapterLogger.LogInfo("Start", "Websocket reconnecting to server...");
                    try
                    {
                        isReconnect = webSocket.Connect();
                    }
                    catch (WebSocketServiceException expRecon)
                    {
                        AdapterLogger.LogError("Start", "Exception occured while trying to reconnect for SpecificIOException10054", "EXCEPTION:" + expRecon.ToString());
                    }
                    if (!isReconnect)
                        AdapterLogger.LogInfo("Start", "Reconnect to server failed.");
                    else
                        AdapterLogger.LogInfo("Start", "Websocket reconnected to server.");
                }
            }
            return isReconnect;
        }

        /// <summary>
        /// Clears isConnected first, so the receive loop and the heartbeat stop sending. It then
        /// stops the queue thread and closes the socket, disposes the timer and forces a garbage
        /// collection; failures are logged and rethrown.
        /// </summary>
        public bool Stop()
        {
            try
            {
                isConnected = false;
                StopProcessingEventQueue();                               

                if (webSocketHeartbeatTimer != null)
                {
                    webSocketHeartbeatTimer.Dispose();
                    webSocketHeartbeatTimer = null;
                }

                GC.Collect();
            }
            catch (Exception exp)
            {
                AdapterLogger.LogError("Stop", "Failed to stop websocket service EXCEPTION:" + exp.ToString());
                throw;
            }
            return true;
        }
        #endregion Private Methods

        #region Properties

        public ObservableCollection<Object> Events
        {
            get { return _events; }
            set { _events = value; }
        }

        public String CallbackUrl
        {
            get { return _callbackUrl; }
        }

        /// <summary>
        /// Mirrors isConnected, which the receive thread sets to false on link loss and back to
        /// true after a reconnect.
        /// </summary>
        public bool IsStarted
        {
            get { return isConnected; }
        }
        #endregion Properties


        #region EventQueue methods

        /// <summary>
        /// Each call starts a new thread; the flag is cleared before the thread starts.
        /// </summary>
        private void StartProcessingEventQueue()
        {
            this.stopProcessingEventQueue = false;
            this.eventQueueThread = new Thread(new ThreadStart(ProcessEventQueueThread));
            this.eventQueueThread.Start();
        }

        /// <summary>
        /// Set wakes a thread blocked in WaitOne. Interrupt raises ThreadInterruptedException if
        /// the thread is waiting or sleeping; the catch in ProcessEventQueueThread logs it and the
        /// thread ends. The socket is closed here, not in Stop itself.
        /// </summary>
        private void StopProcessingEventQueue()
        {
            if (this.eventArrived != null)
            {
                this.eventArrived.Set();
            }
            this.stopProcessingEventQueue = true;

            if (this.eventQueueThread != null)
            {
                this.eventQueueThread.Interrupt();
            }
            if (webSocket != null)
            {
                webSocket.Close();
                webSocket = null;
            }
        }

        /// <summary>
        /// Runs while the user is logged in: it waits for a signal, then drains the queue. Each
        /// message is handled while holding the queue lock after a 100 ms sleep, so GetCallEvents
        /// can block for that long, and ten queued messages take at least one second.
        /// </summary>
        private void ProcessEventQueueThread()
        {
            try
            {
                while (_adapter.IsUserLoggedIn)
                {
                    // Wait until new event has been arrived
                    this.eventArrived.WaitOne();

                    // Process events until queue is empty
                    while (this.eventQueue.Count > 0)
                    {
                        bool lockTaken = false;
                        Object obj = null;

                        try
                        {
                            Monitor.Enter(obj = ((System.Collections.ICollection)this.eventQueue).SyncRoot, ref lockTaken);
                            Thread.Sleep(100);
                            this.ProcessEvents(this.eventQueue.Dequeue());
                        }
                        finally
                        {
                            if (lockTaken)
                                Monitor.Exit(obj);
                        }
                    }
                    Thread.Sleep(0);
                }
            }
            catch (Exception exp)
            {
                AdapterLogger.LogError("ProcessEventQueueThread", "Exception occured in ProcessEventQueueThread", "EXCEPTION MESSAGE : " + exp.Message, "STACKTRACE : " + exp.StackTrace);
            }
        }

        #endregion EventQueue methods

        #region ILogger Members

        /// <summary>
        /// ClassType is set on every access; the fallback logger is the shared
        /// DummmyLogger.Instance, whose ClassType another class may have changed in the meantime.
        /// </summary>
        public ILogger AdapterLogger
        {
            get
            {
                adapterLogger.ClassType = typeof(WebSocketService);
                return adapterLogger;
            }
        }
        #endregion
    }
}
