/*
 * Drives calls on a REST telephony server over HTTP with XML bodies. Enable builds the server
 * address from the configuration, reads the root service document for the supported functions and
 * starts a polling timer. Each tick, PollCalls adds newly alerting calls from the server's call
 * list, then queries every followed call. UpdateCall turns each state change into a call event for
 * the handler. Call actions are POSTs to the connection href plus the action name, and each answer
 * replaces the links that call allows. The timer thread and callers share myCalls, so every access
 * to it takes its lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace RestProvider
{
    /// <summary>
    /// Provider over a REST telephony server: requests go over HTTP(S) with XML bodies to the server that the
    /// RestProvider settings name; the calls it knows of are followed by querying their connection href.
    /// </summary>
    public class RestProvider : IProvider
    {
        /// <summary>
        /// Prefix for every log line this class writes.
        /// </summary>
        private const string LOGTAG = "RestProvider: ";

        // Interval between two state queries of the followed calls, and the timeout of one request
        private const int POLL_INTERVAL = 1000;
        /// <summary>
        /// In milliseconds, set as HttpWebRequest.Timeout. A request that runs longer throws a
        /// WebException, which each caller's catch block turns into its failure result.
        /// </summary>
        private const int REQUEST_TIMEOUT = 10000;

        #region Private Members

        /// <summary>
        /// Set only by the constructor and readable by derived providers.
        /// </summary>
        protected ILanguageManager myLanguageManager;
        protected IConfigurationDataManager myConfigurationDataManager;
        protected IConversationManager myConversationManager;
        protected PreferredDeviceManager myPreferredDeviceManager;
        protected IPopupManager myPopupManager;
        protected IUserOptionsPaneManager myUserOptionsPaneManager;

        /// <summary>
        /// Assigned through the Set...EventHandler methods after construction. RaiseCallEvent drops
        /// events while this is still null.
        /// </summary>
        private ICallEventHandler myCallEventHandler;
        private ICallForwardingManager myCallForwardingManager;
        private IMessageWaitingManager myMessageWaitingManager;
        private IEC500Manager myEC500Manager;
        private ISACManager mySACManager;
        private IAudioManager myAudioManager;
        private IVideoManager myVideoManager;
        private SettingsManager mySettingsManager;

        /// <summary>
        /// Parses every response body into states, links and forwarding values.
        /// </summary>
        private RestAdapter myRestAdapter = new RestAdapter();
        /// <summary>
        /// Set by each Enable before its first request. SendRequest resolves every href against it,
        /// and an absolute href replaces it.
        /// </summary>
        private Uri myServerUri;
        /// <summary>
        /// The link names from the server's root document. The list stays empty until an Enable
        /// succeeds.
        /// </summary>
        private IList<string> mySupportedFunctions = new List<string>();

        // The calls followed, by session id (the connection href)
        private Dictionary<string, CallInfo> myCalls = new Dictionary<string, CallInfo>();
        /// <summary>
        /// Created by Enable and disposed by Disable.
        /// </summary>
        private Timer myPollTimer;
        /// <summary>
        /// Set to 0 or 1 only by Interlocked.Exchange in PollCalls, so two timer callbacks never
        /// poll at the same time.
        /// </summary>
        private int myPolling;

        private bool providerInService;
        /// <summary>
        /// Starts true and becomes false only when an Enable succeeds.
        /// </summary>
        private bool providerDisabled = true;
        private bool isDifferentExtension;
        /// <summary>
        /// Reset at the start of each Enable and set on each of its failure paths.
        /// </summary>
        private ProviderEnableError myEnableError = ProviderEnableError.None;

        /// <summary>
        /// State holds the add-in conversation state that
        /// RestState.MapRestStateToAddinConversationState returns, not the raw REST state. It is
        /// null until the first UpdateCall, so the first mapped state always raises an event.
        /// </summary>
        private class CallInfo
        {
            public Tel Calling;
            public Tel Called;
            public string State;
            public bool Outgoing;
            /// <summary>
            /// Each response replaces this list rather than merging into it.
            /// </summary>
            public IList<string> Functions = new List<string>();
        }

        #endregion

        #region Constructor

        public RestProvider(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, IConversationManager conversationManager,
                            PreferredDeviceManager preferredDeviceManager, IPopupManager popupManager, IUserOptionsPaneManager userOptionsPaneManager)
        {
            myLanguageManager = languageManager;
            myConfigurationDataManager = configurationDataManager;
            myConversationManager = conversationManager;
            myPreferredDeviceManager = preferredDeviceManager;
            myPopupManager = popupManager;
            myUserOptionsPaneManager = userOptionsPaneManager;
        }

        #endregion

        #region Server Access

        /// <summary>
        /// The address of the REST server from the RestProvider settings (https when enabled)
        /// </summary>
        protected virtual Uri GetServerUri()
        {
            // Only "true", in any case, selects https; any other value, null included, gives http.
            // The trailing "/" makes a relative href such as "calls" resolve to host:port/calls.
            if ("true".Equals(myConfigurationDataManager.GetRestProviderHttpsEnable(), StringComparison.OrdinalIgnoreCase))
            {
                return new Uri("https://" + myConfigurationDataManager.GetRestProviderIPAddress() + ":" + myConfigurationDataManager.GetRestProviderHttpsPort() + "/");
            }
            return new Uri("http://" + myConfigurationDataManager.GetRestProviderIPAddress() + ":" + myConfigurationDataManager.GetRestProviderPort() + "/");
        }

        /// <summary>
        /// False when the settings switch the REST server off
        /// </summary>
        protected virtual bool IsServerEnabled()
        {
            // Only an explicit "false", in any case, turns the server off; null, empty or other
            // values keep it on.
            return !"false".Equals(myConfigurationDataManager.GetRestProviderEnable(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds the credentials the server needs to a request (none for the CS1K REST server)
        /// </summary>
        protected virtual void SetCredentials(HttpWebRequest request)
        {
        }

        /// <summary>
        /// Sends one request to the server. Answers with an error status are returned like the others;
        /// a server that can't be reached throws a WebException.
        /// </summary>
        protected HttpWebResponse SendRequest(string method, string href, string body)
        {
            // An empty href, as Enable passes, gives the server root.
            Uri uri = new Uri(myServerUri, href);
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + method + " " + uri + (body == null ? "" : "\r\n" + body));

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Timeout = REQUEST_TIMEOUT;
            request.Accept = "application/xml";
            // Only "true" turns caching off for the request.
            if ("true".Equals(myConfigurationDataManager.GetRestForceNoCache(), StringComparison.OrdinalIgnoreCase))
            {
                request.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            }
            SetCredentials(request);

            if (body != null)
            {
                // ContentLength must count bytes, not characters. For example, "é" is one
                // character but two UTF-8 bytes.
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/xml";
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            else if (method == "POST")
            {
                // Action POSTs such as answer or disconnect carry no body but still send an
                // explicit zero length.
                request.ContentLength = 0;
            }

            // A server answer with an error status comes back as a normal response so callers can
            // check StatusCode and dispose it. Timeouts and unreachable servers have no response,
            // so their exception reaches the caller.
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + method + " " + uri + " answered " + ex.Message);
                return (HttpWebResponse)ex.Response;
            }
        }

        /// <summary>
        /// The number the server dials for a Tel
        /// </summary>
        protected virtual string DialString(Tel tel)
        {
            // Virtual, so a derived provider can change the number sent for every endpoint.
            return tel.DiallableNumber;
        }

        private string EndpointXml(string element, Tel tel)
        {
            // For element "destination" and number 1234 this gives
            // <destination><endpoint-uri>tel:1234</endpoint-uri></destination>, and a null Tel
            // gives just "tel:". Callers parse the string back to nest it in a larger body.
            return new XElement(element, new XElement("endpoint-uri", "tel:" + (tel == null ? string.Empty : DialString(tel)))).ToString();
        }

        #endregion

        #region IManageable

        public void Initialize()
        {
            // Logs only; all setup happens in Enable.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing");
        }

        /// <summary>
        /// Reads the server's service document: its links are the functions it supports.
        /// </summary>
        public bool Enable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Enabling");
            myEnableError = ProviderEnableError.None;

            // A switched-off server fails with ModeNotAvailable without sending any request.
            if (!IsServerEnabled())
            {
                myEnableError = ProviderEnableError.ModeNotAvailable;
                return false;
            }

            // GetServerUri runs inside the try, so a malformed address from the settings is also
            // reported as ServerUnreachable. OutOfMemoryException alone is rethrown.
            try
            {
                // Re-read at each Enable, so changed settings take effect on the next Enable.
                myServerUri = GetServerUri();
                using (HttpWebResponse response = SendRequest("GET", string.Empty, null))
                {
                    // The body is read before the status check, so it is also consumed on failure.
                    string content = myRestAdapter.ConvertHTTPWebResponseToString(response);
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // 401 maps to InvalidLoginCredentials. Any other status than 200,
                        // including other 2xx codes, maps to LoginError.
                        myEnableError = (response.StatusCode == HttpStatusCode.Unauthorized) ? ProviderEnableError.InvalidLoginCredentials : ProviderEnableError.LoginError;
                        return false;
                    }
                    mySupportedFunctions = myRestAdapter.GetMySupportedFunctionsFromRsp(response, content);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Server unreachable: " + ex.Message);
                myEnableError = ProviderEnableError.ServerUnreachable;
                return false;
            }

            providerInService = true;
            providerDisabled = false;
            // Disposing the old timer first keeps a repeated Enable from leaving two timers
            // polling.
            myPollTimer?.Dispose();
            myPollTimer = new Timer(PollCalls, null, POLL_INTERVAL, POLL_INTERVAL);
            return true;
        }

        public bool Disable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Disabling");
            // Followed calls are kept, so a later Enable resumes polling them.
            if (myPollTimer != null)
            {
                myPollTimer.Dispose();
                myPollTimer = null;
            }
            providerInService = false;
            providerDisabled = true;
            return true;
        }

        #endregion

        #region Calls

        public void MakeCall(Tel calling, Tel called, bool bVideo = false)
        {
            // The body has the form
            // <call><originator>…</originator><destination>…</destination></call>.
            string body = new XElement("call", XElement.Parse(EndpointXml("originator", calling)), XElement.Parse(EndpointXml("destination", called))).ToString();
            CallInfo info = new CallInfo { Calling = calling, Called = called, Outgoing = true };
            // Starts empty so that an exception leaves no "sessionid" key.
            StringStringDictionary result = new StringStringDictionary();
            try
            {
                using (HttpWebResponse response = SendRequest("POST", "calls", body))
                {
                    string content = myRestAdapter.ConvertHTTPWebResponseToString(response);
                    result = myRestAdapter.HandleMakeCallResponse(response, content);
                    info.Functions = myRestAdapter.GetMySupportedFunctionsFromRsp(response, content);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Make call failed: " + ex.Message);
            }

            // An exception, an error status and an answer without a session id all end here and
            // are reported as a disconnected call with an empty session id and the
            // invalid-called-party reason.
            if (!result.ContainsKey("sessionid"))
            {
                RaiseCallEvent(info, string.Empty, RestState.Disconnected, ConversationStateReasonText.GetReasonText("String_InvalidCalledParty"));
                return;
            }

            // the call is followed once its first event is out
            UpdateCall(result["sessionid"], info, result["state"], info.Functions);
            // UpdateCall has already raised the first event. A call whose first state maps to
            // Disconnected is never added, and UpdateCall's Remove on the missing key does
            // nothing.
            lock (myCalls)
            {
                if (info.State != RestState.Disconnected)
                {
                    myCalls[result["sessionid"]] = info;
                }
            }
        }

        public void EndCall(string sessionid)
        {
            // The session id is the connection href, so the request goes to that href with
            // "/disconnect" appended; the other call actions work the same way.
            SendCallAction(sessionid, "disconnect", null);
        }

        public void AnswerCall(string sessionid)
        {
            SendCallAction(sessionid, "answer", null);
        }

        public void HoldCall(string sessionid)
        {
            SendCallAction(sessionid, "hold", null);
        }

        public void RetrieveCall(string sessionid)
        {
            SendCallAction(sessionid, "retrieve", null);
        }

        public void SendDialpadRequest(string sessionsid, string dialpadKeys)
        {
            // For keys "12#" the body is <dtmf><digits>12#</digits></dtmf>.
            SendCallAction(sessionsid, "generate_dtmf", new XElement("dtmf", new XElement("digits", dialpadKeys)).ToString());
        }

        /// <summary>
        /// Redirects an alerting call to redirectedTel through the call's redirect link (callers hand the session id)
        /// </summary>
        public void RedirectCall(string redirectUri, Tel redirectedTel)
        {
            // The parameter is used as the session id, so "/redirect" is appended to it.
            SendCallAction(redirectUri, "redirect", EndpointXml("destination", redirectedTel));
        }

        /// <summary>
        /// Transfers a call to the party of another of the user's calls, through the first call's transfer link
        /// </summary>
        public void TransferCall(string fromSessionid, string toSessionid)
        {
            // The body names the other call by its href: <transfer><connection
            // href="…"/></transfer>.
            SendCallAction(fromSessionid, "transfer", new XElement("transfer", new XElement("connection", new XAttribute("href", toSessionid))).ToString());
        }

        /// <summary>
        /// Declines an incoming call in the add-in: the session is no longer presented
        /// </summary>
        public void IgnoreCall(string sessionid, int denialCode)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Ignore call " + sessionid + " code " + denialCode);
            // PollCalls skips this session so it is not picked up again while it still alerts on
            // the server. Only one session is remembered, and nothing is sent to the server.
            myConfigurationDataManager.LastDeclinedSessionOnRestProvider = sessionid;
            lock (myCalls)
            {
                myCalls.Remove(sessionid);
            }
        }

        /// <summary>
        /// Posts a call action to the connection's link for it; the server answers with the links now allowed
        /// </summary>
        private void SendCallAction(string sessionid, string action, string body)
        {
            // TrimEnd makes "calls/7/" and "calls/7" both give "calls/7/answer".
            IList<string> functions = SendRequestTo(sessionid.TrimEnd('/') + "/" + action, body);
            CallInfo info;
            lock (myCalls)
            {
                // A failed request returns null and keeps the old links. An answer for a call that
                // is not followed is dropped.
                if (functions != null && myCalls.TryGetValue(sessionid, out info))
                {
                    info.Functions = functions;
                }
            }
        }

        private IList<string> SendRequestTo(string href, string body)
        {
            try
            {
                using (HttpWebResponse response = SendRequest("POST", href, body))
                {
                    string content = myRestAdapter.ConvertHTTPWebResponseToString(response);
                    // Only 200 and 202 count as success; any other status is logged with its body
                    // and gives null.
                    if (response.StatusCode == HttpStatusCode.Accepted || response.StatusCode == HttpStatusCode.OK)
                    {
                        return myRestAdapter.GetMySupportedFunctionsFromRsp(response, content);
                    }
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Request " + href + " refused: " + (int)response.StatusCode + " " + content);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Request " + href + " failed: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Timer callback: finds new incoming calls in the server's list of calls, then queries each followed call
        /// </summary>
        private void PollCalls(object state)
        {
            // Exchange returns the old value, and 1 means another poll still runs, so this tick
            // returns without querying.
            if (Interlocked.Exchange(ref myPolling, 1) == 1)
            {
                return;
            }
            try
            {
                using (HttpWebResponse response = SendRequest("GET", "calls", null))
                {
                    string content = myRestAdapter.ConvertHTTPWebResponseToString(response);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        foreach (XElement connection in XElement.Parse(content).Elements("connection"))
                        {
                            string sessionid = connection.Attribute("href").Value;
                            bool known;
                            lock (myCalls)
                            {
                                known = myCalls.ContainsKey(sessionid);
                            }
                            // A call is added only when it is not followed, is not the last
                            // declined session, and its state equals RestState.Alerting. Outgoing
                            // calls made elsewhere and calls already past alerting are not picked
                            // up.
                            if (!known && !sessionid.Equals(myConfigurationDataManager.LastDeclinedSessionOnRestProvider) &&
                                RestState.Alerting.Equals((string)connection.Element("state")))
                            {
                                // No event is raised here. The query loop below meets this call in
                                // the same pass with a null State, so its first state raises the
                                // first event. Outgoing stays false.
                                CallInfo info = new CallInfo { Calling = new TelString((string)connection.Element("remote-uri")), Called = Tel.MyNumber };
                                lock (myCalls)
                                {
                                    myCalls[sessionid] = info;
                                }
                            }
                        }
                    }
                }

                List<KeyValuePair<string, CallInfo>> calls;
                lock (myCalls)
                {
                    // The copy lets the HTTP requests run outside the lock and lets UpdateCall
                    // remove entries during the loop.
                    calls = new List<KeyValuePair<string, CallInfo>>(myCalls);
                }
                foreach (KeyValuePair<string, CallInfo> call in calls)
                {
                    using (HttpWebResponse response = SendRequest("GET", call.Key, null))
                    {
                        string content = myRestAdapter.ConvertHTTPWebResponseToString(response);
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // The state is read from the connection's "state" element, and its
                            // links are replaced along with it.
                            UpdateCall(call.Key, call.Value, (string)XElement.Parse(content).Element("state"), myRestAdapter.GetMySupportedFunctionsFromRsp(response, content));
                        }
                        else if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            // A 404 means the server no longer has the call: it is reported
                            // disconnected with no links. Other statuses leave the call unchanged
                            // until the next tick.
                            UpdateCall(call.Key, call.Value, RestState.Disconnected, new List<string>());
                        }
                    }
                }
                // Set only after the list and every call query have finished.
                providerInService = true;
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Call state query failed: " + ex.Message);
                // A WebException, such as an unreachable server or a timeout, marks the provider
                // out of service; other exceptions leave it in service. Either way the rest of the
                // pass is skipped until the next tick.
                providerInService = !(ex is WebException);
            }
            finally
            {
                // Cleared in finally so that a failed poll does not block every later tick.
                Interlocked.Exchange(ref myPolling, 0);
            }
        }

        /// <summary>
        /// Records the call's state and links; a new state goes to the call event handler
        /// </summary>
        private void UpdateCall(string sessionid, CallInfo info, string restState, IList<string> functions)
        {
            string state = RestState.MapRestStateToAddinConversationState(restState);
            // Links are updated even when the state has not changed.
            info.Functions = functions;
            // A repeated state raises nothing. For example, polls seeing Alerting, Alerting,
            // Connected raise two events: Alerting, then Connected.
            if (state.Equals(info.State))
            {
                return;
            }
            info.State = state;
            // The call is removed before its Disconnected event is raised.
            if (state == RestState.Disconnected)
            {
                lock (myCalls)
                {
                    myCalls.Remove(sessionid);
                }
            }
            RaiseCallEvent(info, sessionid, state, null);
        }

        private void RaiseCallEvent(CallInfo info, string sessionid, string state, ConversationStateReasonText reason)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Call " + sessionid + " " + state);
            if (myCallEventHandler == null)
            {
                return;
            }
            // Both names are the diallable numbers, not display names.
            string callingName = info.Calling == null ? null : info.Calling.DiallableNumber;
            string calledName = info.Called == null ? null : info.Called.DiallableNumber;
            // Only MakeCall's failure path passes a reason.
            CallEventArgs args = (reason == null) ? new CallEventArgs(info.Calling, callingName, info.Called, calledName, sessionid, state)
                                                  : new CallEventArgs(info.Calling, callingName, info.Called, calledName, sessionid, state, reason);
            args.IsOutgoing = info.Outgoing;
            args.ConnectionURIs = ConnectionURIs(sessionid, info.Functions);
            myCallEventHandler.HandleCallEvent(args);
        }

        /// <summary>
        /// The call's links for its event: the connection's own URI, and the URI of each action its state allows
        /// </summary>
        private static StringStringDictionary ConnectionURIs(string sessionid, IList<string> functions)
        {
            // For session "calls/7/" with functions answer and disconnect, this gives
            // CONNECTION_URI = "calls/7/", answer = "calls/7/answer" and disconnect =
            // "calls/7/disconnect". An empty session id, as from a failed MakeCall, gives an empty
            // dictionary.
            StringStringDictionary uris = new StringStringDictionary();
            if (!string.IsNullOrEmpty(sessionid))
            {
                uris[Constants.CONNECTION_URI] = sessionid;
                foreach (string function in functions ?? new List<string>())
                {
                    uris[function] = sessionid.TrimEnd('/') + "/" + function;
                }
            }
            return uris;
        }

        public void ClearCallInfo()
        {
            lock (myCalls)
            {
                myCalls.Clear();
            }
        }

        public IList<string> GetSupportedFunctions()
        {
            // Returns the list that the last successful Enable stored.
            return mySupportedFunctions;
        }

        /// <summary>
        /// The functions each followed call allows now, by session id
        /// </summary>
        public IDictionary<string, IList<string>> ExtractSupportedFunctionsFromResponse()
        {
            // Copies the keys under the lock but shares each call's list. This class replaces
            // those lists rather than changing them.
            Dictionary<string, IList<string>> functions = new Dictionary<string, IList<string>>();
            lock (myCalls)
            {
                foreach (KeyValuePair<string, CallInfo> call in myCalls)
                {
                    functions.Add(call.Key, call.Value.Functions);
                }
            }
            return functions;
        }

        #endregion

        #region Call Forwarding

        /// <summary>
        /// The forwards collection of a line (of the user when no line is given)
        /// </summary>
        public string GetForwardsHref(string line)
        {
            // The line is escaped into the path: line "4000" gives <server>/lines/4000/forwards.
            // The result is absolute.
            return new Uri(myServerUri, string.IsNullOrEmpty(line) ? "forwards" : "lines/" + Uri.EscapeDataString(line) + "/forwards").ToString();
        }

        /// <summary>
        /// Forwards the calls to forwardedUri; returns the href of the new forward, empty when refused
        /// </summary>
        public string SetCallForwarding(string forwardHref, Tel forwardedUri)
        {
            try
            {
                // No href means the user's own forwards collection. The body is
                // <forward><endpoint><endpoint-uri>tel:…</endpoint-uri></endpoint></forward>.
                using (HttpWebResponse response = SendRequest("POST", string.IsNullOrEmpty(forwardHref) ? GetForwardsHref(null) : forwardHref,
                                                              new XElement("forward", XElement.Parse(EndpointXml("endpoint", forwardedUri))).ToString()))
                {
                    return myRestAdapter.HandleCallForwardingResponse(response);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Set call forwarding failed: " + ex.Message);
                // An exception gives the same empty result as a refused request.
                return string.Empty;
            }
        }

        /// <summary>
        /// Cancels a forward (the user's current one when no href is given)
        /// </summary>
        public void CancelCallForwarding(string forwardHref)
        {
            try
            {
                // Without an href, the current forward is looked up first. If there is none,
                // nothing is deleted.
                if (string.IsNullOrEmpty(forwardHref))
                {
                    StringStringDictionary status = GetCallForwardingStatus(GetForwardsHref(null));
                    if (!status.ContainsKey("forwardhref"))
                    {
                        return;
                    }
                    forwardHref = status["forwardhref"];
                }
                using (HttpWebResponse response = SendRequest("DELETE", forwardHref, null))
                {
                    // The status is only logged, and the caller gets no result.
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Cancel call forwarding: " + (int)response.StatusCode);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Cancel call forwarding failed: " + ex.Message);
            }
        }

        /// <summary>
        /// The current forward of a forwards collection: "endpointuri" and "forwardhref", empty when none
        /// </summary>
        public StringStringDictionary GetCallForwardingStatus(string forwardsHref)
        {
            try
            {
                using (HttpWebResponse response = SendRequest("GET", string.IsNullOrEmpty(forwardsHref) ? GetForwardsHref(null) : forwardsHref, null))
                {
                    return myRestAdapter.HandleCallForwardingStatusResponse(response);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Get call forwarding status failed: " + ex.Message);
                // An empty dictionary on failure reads to callers as "not forwarded".
                return new StringStringDictionary();
            }
        }

        /// <summary>
        /// The number the user's calls are forwarded to, empty when not forwarded
        /// </summary>
        public string GetCallForwarding()
        {
            StringStringDictionary status = GetCallForwardingStatus(GetForwardsHref(null));
            // Uses the user's own forwards collection, with no line.
            return status.ContainsKey("endpointuri") ? status["endpointuri"] : string.Empty;
        }

        /// <summary>
        /// The Spark-specific forwarding members do nothing for this provider.
        /// </summary>
        public void SetSparkCallForwarding(Tel forwardedUri)
        {
        }

        public string GetSparkCallForwardingStatus()
        {
            return string.Empty;
        }

        public void StopCallForwardingWaitTimer(bool wait)
        {
        }

        #endregion

        #region EC500 and SAC

        public StringStringDictionary GetEC500Status(string EC500sHref)
        {
            return GetStatus(EC500sHref, true);
        }

        public StringStringDictionary GetSACStatus(string SACsHref)
        {
            return GetStatus(SACsHref, false);
        }

        /// <summary>
        /// The flag only chooses the adapter parser; the request is the same for EC500 and SAC.
        /// </summary>
        private StringStringDictionary GetStatus(string href, bool ec500)
        {
            try
            {
                using (HttpWebResponse response = SendRequest("GET", href, null))
                {
                    return ec500 ? myRestAdapter.HandleEC500StatusResponse(response) : myRestAdapter.HandleSACStatusResponse(response);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Get status failed: " + ex.Message);
                return new StringStringDictionary();
            }
        }

        /// <summary>
        /// EC500 and SAC can only be read here. Setting, cancelling and href lookups do nothing or
        /// return empty.
        /// </summary>
        public string SetEC500(string ec500Href) { return string.Empty; }
        public string SetSAC(string sacHref) { return string.Empty; }
        public void SetSparkEC500() { }
        public void SetSparkSAC() { }
        public void CancelEC500(string EC500Href) { }
        public void CancelSAC(string SACHref) { }
        public string GetEC500sHref(string line) { return string.Empty; }
        public string GetSACsHref(string line) { return string.Empty; }
        public string SparkEC500State() { return string.Empty; }
        public string SparkSACState() { return string.Empty; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only this handler is used, by RaiseCallEvent.
        /// </summary>
        public void SetCallEventHandler(ICallEventHandler handler) { myCallEventHandler = handler; }
        public void SetCallForwardingEventHandler(ICallForwardingManager handler) { myCallForwardingManager = handler; }
        public void SetMessageWaitingEventHandler(IMessageWaitingManager handler) { myMessageWaitingManager = handler; }
        public void SetEC500EventHandler(IEC500Manager handler) { myEC500Manager = handler; }
        public void SetSACEventHandler(ISACManager handler) { mySACManager = handler; }
        public void SetAudioEventHandler(IAudioManager handler) { myAudioManager = handler; }
        public void SetVideoEventHandler(IVideoManager handler) { myVideoManager = handler; }
        public void SetSettingsEventHandler(SettingsManager handler) { mySettingsManager = handler; }

        #endregion

        #region Provider State

        public bool IsRestartRequired { get; set; }
        public bool IsEC500FeatureEnabled { get; set; }
        public bool IsSACFeatureEnabled { get; set; }
        public bool IsSparkExtendCallButtonEnabled { get; set; }
        public bool IsGetSettingsRequestVideoInProgress { get { return false; } }
        public bool IsRemoteClientVDI { get { return false; } }
        public bool IsEnableErrorDisplayed { get { return false; } }
        /// <summary>
        /// Reflects the last Enable, Disable or poll outcome.
        /// </summary>
        public bool ProviderInService { get { return providerInService; } }
        public bool IsProviderDisabled { get { return providerDisabled; } }
        public string DeviceType { get { return "phone"; } }

        /// <summary>
        /// Virtual, so a derived provider can report its own type.
        /// </summary>
        public virtual ProviderType GetProviderType()
        {
            return ProviderType.GetProviderType("rest");
        }

        public ProviderEnableError GetProviderEnableError()
        {
            return myEnableError;
        }

        public bool IsDifferentExtension()
        {
            return isDifferentExtension;
        }

        public void SetIsDifferentExtension(bool isDiffExt)
        {
            isDifferentExtension = isDiffExt;
        }

        public void UpdateProviderLogLevel() { }
        public void CancelLogin() { }

        /// <summary>
        /// Logging off and a forced logout both just stop polling. Followed calls are kept.
        /// </summary>
        public void LoggOff()
        {
            Disable();
        }

        public void ProviderForcedOut()
        {
            Disable();
        }

        public void handleRecoverFromSuspendMode() { }

        #endregion

        #region Not Offered By The REST Server

        public bool SwitchLoginModeOnSpark(bool isDeviceOutofService, ProviderType providerType, Tel telecommuterNumber) { return false; }
        public void SetConferenceHeldStates(string confId, string state) { }
        public void ExtendCall() { }
        public void CancelExtendCall() { }
        public void CreateConference() { }
        public void GetCallSessionInformationList(string sessionid) { }
        public void EndConference(string conferenceId, string sessionid) { }
        public void JoinToConference(string sessionid, string conferenceId) { }
        public void RemoveFromConference(string sessionid, string conferenceId) { }
        public void HoldConference(string conferenceId) { }
        public void UnholdConference(string conferenceId) { }
        public void JoinCall(string sessionid) { }
        public bool GetAudioDevices() { return false; }
        public void SetAudioDevices(Dictionary<AudioInterface.Type, AudioDeviceInfo> audioDevices, bool ringerEnabled, bool ringerSecondarySpecified) { }
        public void SetAudioDeviceVolume(string deviceType, string deviceName, int volume, string deviceGUID) { }
        public void GetAudioDeviceVolume(string deviceType, string deviceName, string deviceGUID) { }
        public void MuteMicrophone() { }
        public void UnmuteMicrophone() { }
        public void MuteRemoteClient() { }
        public void UnMuteRemoteClient() { }
        public void MuteUnmuteSpeaker(string deviceType, string deviceName, int volume, string deviceGUID) { }
        public virtual bool SetAccountSettings(StringStringDictionary dictionary) { return false; }
        public bool SetLoginSettings(StringIntDictionary dictionary) { return false; }
        public bool SetLoginSettingsForTeleCommuterMode(StringIntDictionary loginModeDictionary, StringStringDictionary teleCommuterNumberDictionary) { return false; }
        public bool SetAdvancedSettings(AdvancedSetting AdvancedSettings) { return false; }
        /// <summary>
        /// Dialling and codec rules come from the configuration rather than the server.
        /// </summary>
        public virtual DiallingRules GetDiallingRules() { return myConfigurationDataManager.DiallingRules; }
        public CodecRules GetCodecRules() { return myConfigurationDataManager.CodecRules; }
        public SecurityRules GetSecurityRules() { return null; }
        public bool SetDialPlanSettings(DialPlanSettings dialPlanSettings) { return false; }
        public bool SetTeleCommuterPhoneNumber(TeleCommuterSetting teleCommuterSetting) { return false; }
        public void SendVideoWindowControlRequest(string localPanel, string RemotePanel) { }
        public void StartVideo(string connectionId) { }
        public void StopVideo(string connectionId) { }
        public void ResumeVideo(string connectionId) { }
        public void PauseVideo(string connectionId) { }
        public bool GetVideoCameraInfo() { return false; }
        public void GetSelectSettingsRequest(string[] settings) { }
        public void GetSettingsRequest() { }
        public bool GetSettingsRequestVideo(IList<string> settings) { return false; }
        public bool SetSettingsRequestVideo(StringStringDictionary dictionary) { return false; }
        public bool SetCertificateSetting(string thumbprint) { return false; }

        #endregion
    }
}
