/*
 * Base of a client add-in's conversation: it holds the participants, the call's state, session and
 * far-end number, the EC500 extension flags and the client window handle, and turns the provider's
 * call events into state changes. HandleCallEvent applies each event under a lock through virtual
 * per-state handlers. Outside the lock it forwards the add-in's own transitional states to the
 * conversation manager, gives the bar's state handler the old state and the event, and lets the
 * conversation manager update its active list. A subclass wires the managers through
 * InitializeCommunicatorConversation and overrides the window members, which default to no window
 * (handle 0).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// One conversation of the add-in: its participants, its call (state, session, called number, direction, EC500),
    /// its IM session and the client's conversation window.
    /// HandleCallEvent moves the call through its states from the provider's call events; each state has a virtual handler
    /// the client add-ins extend, and the call control bar is kept up to date through the CCBarSystemStateChangeHandler.
    /// The client's native window is reached through the virtual ClientConversationWindow members the client add-in overrides.
    /// </summary>
    public abstract class AddinConversation : IConversation
    {
        private const string LOGTAG = "AddinConversation: ";

        /// <summary>
        /// Who placed the call
        /// </summary>
        public enum CallingDirection
        {
            /// <summary>
            /// No direction known yet; UpdateCalled or handleConnectingState may settle it later.
            /// </summary>
            None,
            Incoming,
            Outgoing
        }

        #region Fields
        protected ContactDictionary participants = new ContactDictionary();
        protected IBootstrapper myBootstrapper;
        protected IConversationManager myAddinConversationManager;
        protected IContactManager myAddinContactManager;
        protected IClientManager myCommunicator;
        protected PreferredDeviceManager myPreferredDeviceManager;
        protected CCBarSystemStateChangeHandler ccbarSystemStateChangeHandler;
        protected ICallControlBar callControlBar;
        /// <summary>
        /// Phone type of the destination given at creation, kept as empty rather than null.
        /// </summary>
        protected string destinationType = string.Empty;

        /// <summary>
        /// Serializes the state changes made by HandleCallEvent, so two events for the call are
        /// applied one after the other.
        /// </summary>
        private readonly object stateLock = new object();
        /// <summary>
        /// Far-end number maintained by UpdateCalled.
        /// </summary>
        private Tel called;
        /// <summary>
        /// Function links from the last call event that carried any; HasConnectionURI reads them
        /// and EndOfCall empties them.
        /// </summary>
        private StringStringDictionary connectionURIs = new StringStringDictionary();
        /// <summary>
        /// Placeholders of re-added participants; key and value are the same string, so it works as
        /// a set.
        /// </summary>
        private Dictionary<string, string> readdedParticipants = new Dictionary<string, string>();
        #endregion

        #region Construction
        /// <summary>
        /// Joins the conversation to the add-in's managers, in its first state, for calls to the phone type destinationType
        /// </summary>
        protected void InitializeCommunicatorConversation(IBootstrapper bootstrapper, string state, string destinationType = null)
        {
            // With a null bootstrapper the managers stay null; the methods that use them check for
            // null and skip.
            myBootstrapper = bootstrapper;
            if (bootstrapper != null)
            {
                myAddinConversationManager = bootstrapper.ConversationManager;
                myAddinContactManager = bootstrapper.ContactManager;
                myCommunicator = bootstrapper.ClientManager;
                myPreferredDeviceManager = bootstrapper.PreferredDeviceManager;
            }
            State = state;
            // CalledPhoneType is only set when a type is given, so it otherwise keeps its earlier
            // value.
            this.destinationType = destinationType ?? string.Empty;
            if (!string.IsNullOrEmpty(destinationType))
            {
                CalledPhoneType = destinationType;
            }
            // Starting in MakingCall means the user placed the call; any other first state leaves
            // the direction open.
            CallDirection = AddinConversationState.MakingCall.Equals(state) ? CallingDirection.Outgoing : CallingDirection.None;
        }

        /// <summary>
        /// Set by the client add-in; while it is null, the bar update in HandleCallEvent and the
        /// provider and window notifications below are skipped.
        /// </summary>
        public CCBarSystemStateChangeHandler CcbarSystemStateChangeHandler
        {
            get { return ccbarSystemStateChangeHandler; }
            set { ccbarSystemStateChangeHandler = value; }
        }
        #endregion

        #region Call state
        public string State { get; set; }

        public string SessionID { get; set; }

        public string DisconnectedSessionID { get; set; }

        public Line Line { get; set; }

        public ConversationStateReasonText SpecialReason { get; set; }

        /// <summary>
        /// The far end's number
        /// </summary>
        public Tel Called
        {
            get { return called; }
        }

        public string CalledPhoneType { get; set; }

        public ICallControlBar CallControlBar
        {
            get { return callControlBar; }
            set { callControlBar = value; }
        }

        public abstract VideoControlModel VideoControlViewModel { get; set; }

        public bool IsRemoteSession { get; set; }

        public bool RespondToMOCWindowDestroiedInProcess { get; set; }

        public bool VideoCallFromPersona { get; set; }

        public CallingDirection CallDirection { get; set; }

        public bool IsThisCallEC500 { get; set; }

        public bool IsCallExtendedInProgress { get; set; }

        public bool FinishCheckingForEC500 { get; set; }

        public bool XClickClosing { get; set; }

        public bool NeedToMakeVideoCall { get; set; }

        public string TabId { get; set; }

        public string PaneId { get; set; }

        public CS1KLineType LineType { get; set; }

        /// <summary>
        /// The call is on one of the user's own lines (not on a bridged line)
        /// </summary>
        public bool IsCallOnLocalLine()
        {
            // Every line type other than Bridged counts as local.
            return LineType != CS1KLineType.Bridged;
        }

        /// <summary>
        /// Moves the call to the state of the provider's event
        /// </summary>
        public void HandleCallEvent(CallEventArgs e)
        {
            // A null event is ignored entirely: no state change, no bar or manager update.
            if (e == null)
            {
                return;
            }
            // The state before this event, later handed to the bar's handler so it can tell which
            // transition happened.
            string oldState;
            lock (stateLock)
            {
                oldState = State;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleCallEvent " + oldState + " -> " + e);

                // A reason is only replaced by a new one; events without a reason keep the last.
                if (e.Reason != null)
                {
                    SpecialReason = e.Reason;
                }
                // Runs before the switch so the handlers, for example handleConnectedState,
                // already see this event's far end.
                UpdateCalled(e);
                // Links are replaced as a whole and only by an event that carries them, so events
                // without links keep the earlier ones.
                if (e.ConnectionURIs != null)
                {
                    connectionURIs = e.ConnectionURIs;
                }

                switch (e.State)
                {
                    // Only the live states (connected, held, alerting, connecting) take the
                    // event's session id, and only a non-empty one, so an event without an id
                    // keeps the current one.
                    case AddinConversationState.Connected:
                        if (!string.IsNullOrEmpty(e.SessionID)) SessionID = e.SessionID;
                        handleConnectedState(e);
                        break;
                    case AddinConversationState.Held:
                        if (!string.IsNullOrEmpty(e.SessionID)) SessionID = e.SessionID;
                        handleHeldState(e);
                        break;
                    case AddinConversationState.Alerting:
                        if (!string.IsNullOrEmpty(e.SessionID)) SessionID = e.SessionID;
                        handleAlertingState(e);
                        break;
                    case AddinConversationState.Connecting:
                    case AddinConversationState.MakingCall:
                    case AddinConversationState.Answering:
                        if (!string.IsNullOrEmpty(e.SessionID)) SessionID = e.SessionID;
                        handleConnectingState(e);
                        break;
                    // Failed and the ending states reset the call through EndOfCall; Failed stays
                    // Failed, the ending states become Idle.
                    case AddinConversationState.Failed:
                        handleFailedState(e);
                        break;
                    case AddinConversationState.Idle:
                    case AddinConversationState.Disconnected:
                    case AddinConversationState.Disconnecting:
                    case AddinConversationState.Ended:
                    case AddinConversationState.Unanswered:
                    case AddinConversationState.Busy:
                    case AddinConversationState.Redirected:
                        handleDisconnectedState(e);
                        break;
                    // Any other state is stored exactly as given, for example Holding, and
                    // SendRequestOfState below then asks for it.
                    default:
                        // holding, unholding, joining, ignored: the request is on its way
                        State = e.State;
                        break;
                }
            }
            // Runs outside the lock, as do the bar and manager updates, and uses the event's state
            // rather than the stored one; a Holding event, for example, makes the manager hold the
            // call.
            SendRequestOfState(e.State);

            if (ccbarSystemStateChangeHandler != null)
            {
                ccbarSystemStateChangeHandler.HandleCallStateChange(oldState, e);
            }
            if (myAddinConversationManager != null)
            {
                myAddinConversationManager.UpdateActiveConversations(this, e);
            }
        }

        /// <summary>
        /// The add-in's own transitional states (the bar's hold, retrieve and join clicks) ask the provider, through the
        /// conversation manager, for the call's next state; the provider's event then brings it
        /// </summary>
        private void SendRequestOfState(string state)
        {
            // Without a conversation manager the transitional states are stored but nothing is
            // sent.
            if (myAddinConversationManager == null)
            {
                return;
            }
            // Only Holding, Unholding and Joining send a request; every other state sends nothing.
            switch (state)
            {
                case AddinConversationState.Holding:
                    myAddinConversationManager.HoldCall(this);
                    break;
                case AddinConversationState.Unholding:
                    myAddinConversationManager.RetrieveCall(this);
                    break;
                case AddinConversationState.Joining:
                    myAddinConversationManager.JoinRemoteCall(this);
                    break;
            }
        }

        /// <summary>
        /// The far end is the called party, or the calling one when the user is called
        /// </summary>
        private void UpdateCalled(CallEventArgs e)
        {
            // Incoming when the direction is already Incoming, when the direction is still unknown
            // and the event is Alerting, or when the event's called number is the user's own.
            // Example: with no direction and an Alerting event, the direction becomes Incoming and
            // the far end is taken from e.Calling.
            bool incoming = CallDirection == CallingDirection.Incoming
                || (CallDirection == CallingDirection.None && AddinConversationState.Alerting.Equals(e.State))
                || (!Tel.IsNullOrEmpty(Tel.MyNumber) && Tel.MyNumber.Equals(e.Called));
            if (incoming && CallDirection == CallingDirection.None)
            {
                CallDirection = CallingDirection.Incoming;
            }
            // A real number replaces the kept one; an empty or unknown number is taken only when
            // nothing is kept yet, so a later event without a number keeps the known far end.
            Tel far = incoming ? e.Calling : e.Called;
            if (!Tel.IsNullOrEmpty(far) && !Tel.UNKNOWNNUMBERTEL.Equals(far))
            {
                called = far;
            }
            else if (called == null && far != null)
            {
                called = far;
            }
        }

        public virtual void handleConnectedState(CallEventArgs e)
        {
            State = AddinConversationState.Connected;
            // The remote-session flag is refreshed on connected and alerting events and cleared in
            // EndOfCall.
            IsRemoteSession = e.IsRemoteSessionEstablished;
            // Once connected, a known contact owning the far-end number who is not yet a
            // participant is made the participant.
            UpdateDialedPartyFromCalled();
        }

        public virtual void handleHeldState(CallEventArgs e)
        {
            State = AddinConversationState.Held;
        }

        public virtual void handleAlertingState(CallEventArgs e)
        {
            State = AddinConversationState.Alerting;
            IsRemoteSession = e.IsRemoteSessionEstablished;
        }

        public virtual void handleConnectingState(CallEventArgs e)
        {
            // Keeps the exact state (Connecting, MakingCall or Answering) and sets the direction
            // to Outgoing when the event says so, whatever it was before.
            State = e.State;
            if (e.IsOutgoing)
            {
                CallDirection = CallingDirection.Outgoing;
            }
        }

        public virtual void handleFailedState(CallEventArgs e)
        {
            State = AddinConversationState.Failed;
            EndOfCall();
        }

        public virtual void handleDisconnectedState(CallEventArgs e)
        {
            // Every ending state, including Busy, Unanswered and Redirected, leaves the
            // conversation Idle but not removed; HandleWindowCloseEvent removes it once it has
            // neither a call nor an IM session.
            State = AddinConversationState.Idle;
            EndOfCall();
        }

        private void EndOfCall()
        {
            // The ended session's id moves to DisconnectedSessionID; an ending event with no live
            // session leaves the earlier value in place.
            if (!string.IsNullOrEmpty(SessionID))
            {
                DisconnectedSessionID = SessionID;
            }
            // Resets every per-call flag and link and frees the line, so the next call on this
            // conversation starts from the defaults.
            SessionID = null;
            connectionURIs = new StringStringDictionary();
            IsRemoteSession = false;
            IsThisCallEC500 = false;
            IsCallExtendedInProgress = false;
            FinishCheckingForEC500 = false;
            NeedToMakeVideoCall = false;
            if (Line != null)
            {
                Line.InUse = false;
                Line.CallId = null;
            }
        }

        /// <summary>
        /// When the called number belongs to a contact who is not the participant yet, that contact becomes the participant
        /// </summary>
        private void UpdateDialedPartyFromCalled()
        {
            // Nothing to do without a number, a contact manager or a participant list.
            if (Tel.IsNullOrEmpty(called) || myAddinContactManager == null || participants == null)
            {
                return;
            }
            // If any participant already owns the number (by SIP address or any of the four phone
            // numbers, compared with IntelligentEquals), the participants are left as they are.
            foreach (IContact participant in participants.Values)
            {
                if (called.IntelligentEquals(participant.SipUri) || called.IntelligentEquals(participant.WorkTelUri)
                    || called.IntelligentEquals(participant.MobileTelUri) || called.IntelligentEquals(participant.HomeTelUri)
                    || called.IntelligentEquals(participant.OtherTelUri))
                {
                    return;
                }
            }
            // Otherwise the contact manager looks the number up; a contact already present by SIP
            // address is not added again.
            IContact dialedParty = myAddinContactManager.GetContact(called);
            if (dialedParty != null && !participants.ContainsKey(dialedParty.SipUri))
            {
                UpdateDialedParty(dialedParty, called);
            }
        }

        /// <summary>
        /// Makes the dialed party the participant of the conversation (in the client's window too)
        /// </summary>
        protected virtual void UpdateDialedParty(IContact dialedParty, Tel calledNumber)
        {
        }

        /// <summary>
        /// The EC500 check ended with the call extended, so the call counts as EC500.
        /// </summary>
        public void HandleCallExtendedSuccessfully()
        {
            IsCallExtendedInProgress = false;
            IsThisCallEC500 = true;
            FinishCheckingForEC500 = true;
        }

        public void HandleCallExtendedFailure()
        {
            IsCallExtendedInProgress = false;
            IsThisCallEC500 = false;
            FinishCheckingForEC500 = true;
        }

        /// <summary>
        /// Unlike failure, a cancel leaves IsThisCallEC500 at its earlier value.
        /// </summary>
        public void HandleCallExtendedCancelled()
        {
            IsCallExtendedInProgress = false;
            FinishCheckingForEC500 = true;
        }

        /// <summary>
        /// The user ends the call while it is held (the conversation manager asks the provider to end it right after):
        /// the call is ended on this side, as by the bar's end button
        /// </summary>
        public void HandleEndCallRequestedWhileHeld()
        {
            // Only the bar's flag is set here; without a bar nothing is recorded.
            if (callControlBar != null)
            {
                callControlBar.CallTerminatedOnOurSide = true;
            }
        }

        /// <summary>
        /// This provider notification and the ones below are only passed on to the bar's state
        /// handler and are dropped when there is none.
        /// </summary>
        public void HandleProviderOutofService()
        {
            if (ccbarSystemStateChangeHandler != null)
            {
                ccbarSystemStateChangeHandler.HandleProviderOutofService();
            }
        }

        public void HandleProviderRestore()
        {
            if (ccbarSystemStateChangeHandler != null)
            {
                ccbarSystemStateChangeHandler.HandleProviderRestore();
            }
        }

        public void HandleSwitchingMode()
        {
            if (ccbarSystemStateChangeHandler != null)
            {
                ccbarSystemStateChangeHandler.HandleSwitchingMode();
            }
        }

        public void HandleVideoStateChange(bool videoEnabled)
        {
            if (ccbarSystemStateChangeHandler != null)
            {
                ccbarSystemStateChangeHandler.HandleVideoStateChange(videoEnabled);
            }
        }

        /// <summary>
        /// The conversation leaves the add-in
        /// </summary>
        protected void Remove()
        {
            if (myAddinConversationManager != null)
            {
                myAddinConversationManager.RemoveConversation(this);
            }
        }
        #endregion

        #region Participants
        public ContactDictionary Participants
        {
            get { return participants; }
            set { participants = value; }
        }

        /// <summary>
        /// The call offers the function (a link for it came with the provider's last call event that carried the call's
        /// links, see CallEventArgs.ConnectionURIs); callers combine it with SupportedFunctionsManager
        /// </summary>
        public bool HasConnectionURI(string key)
        {
            // A null key gives false instead of reaching the dictionary lookup.
            return key != null && connectionURIs.ContainsKey(key);
        }

        /// <summary>
        /// The conversation has exactly these participants
        /// </summary>
        public bool Equals(ContactDictionary contacts)
        {
            // Same count and every given key present, in any order. Example: {A,B} matches {B,A},
            // but not {A} or {A,B,C}.
            if (contacts == null || participants == null || contacts.Count != participants.Count)
            {
                return false;
            }
            return contacts.Keys.All(k => participants.ContainsKey(k));
        }

        public virtual void AddParticipant(IContact participant)
        {
            // Keyed by SIP address; a second contact with the same address is ignored, not
            // replaced.
            if (participant != null && !participants.ContainsKey(participant.SipUri))
            {
                participants.Add(participant.SipUri, participant);
            }
        }

        /// <summary>
        /// Conference participants go into the same list; this member and
        /// RemoveConferenceParticipant can be overridden separately.
        /// </summary>
        public virtual void AddConferenceParticipant(IContact participant)
        {
            AddParticipant(participant);
        }

        public virtual void RemoveParticipant(AddinURI uri)
        {
            if (uri != null)
            {
                participants.Remove(uri);
            }
        }

        public void RemoveParticipant(IContact participant)
        {
            if (participant != null)
            {
                RemoveParticipant(participant.SipUri);
            }
        }

        public virtual void RemoveConferenceParticipant(AddinURI uri)
        {
            RemoveParticipant(uri);
        }

        /// <summary>
        /// The contact's details changed: the participant is replaced with the new contact
        /// </summary>
        public void UpdateContactForCallButton(IContact contact)
        {
            // Only a contact already present is replaced; an unknown contact is not added.
            if (contact != null && participants.ContainsKey(contact.SipUri))
            {
                participants[contact.SipUri] = contact;
            }
        }

        /// <summary>
        /// The two conversations swap their participant lists rather than merging them.
        /// </summary>
        public virtual void MoveToThisWindow(IConversation conversation)
        {
            if (conversation != null)
            {
                ContactDictionary mine = participants;
                participants = conversation.Participants;
                conversation.Participants = mine;
            }
        }

        public Dictionary<string, string> ReaddedParticipants
        {
            get { return readdedParticipants; }
            // A null assignment becomes an empty dictionary, so the other members never see null.
            set { readdedParticipants = value ?? new Dictionary<string, string>(); }
        }

        public void ResetReaddedParticipantList()
        {
            readdedParticipants.Clear();
        }

        public void AddParticipantToReaddedList(string tempContactPlaceholder)
        {
            // Uses the indexer, so adding the same placeholder twice does not throw.
            readdedParticipants[tempContactPlaceholder] = tempContactPlaceholder;
        }

        public bool HasParticipantAlreadyBeenReadded(string tempContactPlaceholder)
        {
            return tempContactPlaceholder != null && readdedParticipants.ContainsKey(tempContactPlaceholder);
        }
        #endregion

        #region IM session
        public bool HasIMSession { get; set; }

        public virtual void SetIMSession()
        {
            HasIMSession = true;
        }

        public virtual void ClearIMSession()
        {
            HasIMSession = false;
        }

        public virtual bool CheckIMSession()
        {
            return HasIMSession;
        }

        public virtual void UnsubscribeForInstantMessageEvents()
        {
        }
        #endregion

        #region Client conversation window
        /// <summary>
        /// 0 means no window; the subclass returns the client's native handle, and the helpers
        /// below that call native window functions check ClientConversationWindowIsNull first.
        /// </summary>
        public virtual int ClientConversationWindowHWND
        {
            get { return 0; }
        }

        public virtual int ClientConversationWindowTop { get; set; }

        public virtual int ClientConversationWindowLeft { get; set; }

        public virtual int ClientConversationWindowHeight { get; set; }

        public virtual int ClientConversationWindowWidth { get; set; }

        public virtual bool ClientConversationWindowIsNull
        {
            get { return ClientConversationWindowHWND == 0; }
        }

        /// <summary>
        /// The base only stores position and size; a subclass overrides these to move the real
        /// window.
        /// </summary>
        public virtual void MoveClientConversationWindow(int left, int top)
        {
            ClientConversationWindowLeft = left;
            ClientConversationWindowTop = top;
        }

        public virtual void ResizeClientConversationWindow(int width, int height)
        {
            ClientConversationWindowWidth = width;
            ClientConversationWindowHeight = height;
        }

        public virtual void MoveAndResizeClientConversationWindow(int left, int top, int width, int height)
        {
            // Goes through the two virtual members, so a subclass override of either also applies
            // here.
            MoveClientConversationWindow(left, top);
            ResizeClientConversationWindow(width, height);
        }

        /// <summary>
        /// Asks the client for a conversation window with the participants
        /// </summary>
        public virtual void CreateConversationWindow()
        {
            if (myCommunicator != null)
            {
                // The first participant's SIP address names the window, or the called number while
                // there are no participants.
                AddinURI uri = participants.Count > 0 ? participants.Keys.First() : called;
                myCommunicator.CreateConversationWindow(uri, this);
            }
        }

        public virtual void CloseClientConversationWindow()
        {
        }

        public virtual void SetClientConversationWindowToNull()
        {
        }

        public bool IsClientConversationWindowStillExist()
        {
            // A stored handle can outlive its window, so IsWindow confirms the window still
            // exists.
            return !ClientConversationWindowIsNull && NativeMethods.NativeIsWindow(new IntPtr(ClientConversationWindowHWND));
        }

        public bool IsClientConversationWindowInMinMaxState()
        {
            IntPtr hwnd = new IntPtr(ClientConversationWindowHWND);
            // Minimized (iconic) and maximized (zoomed) both count;
            // RestoreClientConversationWindowState brings either back to normal size.
            return !ClientConversationWindowIsNull && (NativeMethods.NativeIsIconic(hwnd) || NativeMethods.NativeIsZoomed(hwnd));
        }

        public void RestoreClientConversationWindowState()
        {
            if (!ClientConversationWindowIsNull)
            {
                NativeMethods.NativeShowWindow(new IntPtr(ClientConversationWindowHWND), NativeMethods.SW_RESTORE);
            }
        }

        /// <summary>
        /// The window that had the focus before the add-in moved it
        /// </summary>
        protected IntPtr LastActiveWindowHandle { get; set; }

        protected IntPtr ActiveWindowHandle()
        {
            return NativeMethods.NativeGetForegroundWindow();
        }

        protected virtual void BringIMConversationWindowToFront()
        {
            if (!ClientConversationWindowIsNull)
            {
                // The current foreground window is saved before the conversation window takes the
                // focus, so RestoreFocus can hand the focus back.
                LastActiveWindowHandle = ActiveWindowHandle();
                IntPtr hwnd = new IntPtr(ClientConversationWindowHWND);
                NativeMethods.NativeShowWindow(hwnd, NativeMethods.SW_RESTORE);
                NativeMethods.NativeSetForegroundWindow(hwnd);
            }
        }

        protected virtual void MinimizeConversationForFullScreen()
        {
            if (!ClientConversationWindowIsNull)
            {
                // The foreground window is saved here too, so RestoreFocus works after minimizing.
                LastActiveWindowHandle = ActiveWindowHandle();
                NativeMethods.NativeShowWindow(new IntPtr(ClientConversationWindowHWND), NativeMethods.SW_MINIMIZE);
            }
        }

        protected virtual void MinimizeConversationForRemoteCall()
        {
            MinimizeConversationForFullScreen();
        }

        protected virtual void RestoreFocus()
        {
            // Nothing is saved until one of the methods above has run, so there is nothing to
            // restore.
            if (LastActiveWindowHandle != IntPtr.Zero)
            {
                NativeMethods.NativeSetForegroundWindow(LastActiveWindowHandle);
            }
        }

        /// <summary>
        /// A native window was joined to the conversation: the bar follows it
        /// </summary>
        protected void UpdateCCBarOnWindowAdded(bool force = false)
        {
            if (ccbarSystemStateChangeHandler != null)
            {
                ccbarSystemStateChangeHandler.HandleWindowAdded(force);
            }
        }

        public void HandleWindowCloseEvent()
        {
            if (callControlBar != null)
            {
                callControlBar.HandleWindowCloseEvent();
            }
            // After the bar has handled the close, the conversation leaves the add-in only when it
            // has neither a call nor an IM session.
            if (!AddinConversationState.isInACall(State) && !HasIMSession)
            {
                Remove();
            }
        }

        public bool KeepConversationWindowOpen()
        {
            // The bar decides when there is one; without a bar, the window stays open only for an
            // IM session.
            return callControlBar != null ? callControlBar.KeepConversationWindowOpen() : HasIMSession;
        }
        #endregion

        public override string ToString()
        {
            return "Conversation " + SessionID + " " + State + " " + participants;
        }
    }
}
