/*
 * Tracks the add-in's conversations in a lock-guarded list and turns the user's call requests into
 * requests to whichever provider the preferred device manager has active at that moment. Every
 * query filters the list under its lock into a copy, so callers iterate snapshots while call
 * events keep changing the list. Initialize copies the collaborators from myBootstrapper, which
 * this class never assigns, so a subclass sets it first. Enable and Disable switch new
 * conversations on and off, and Disable empties the list. A call made while another is talking is
 * parked under the talking call's session, that call is held, and UpdateActiveConversations dials
 * the parked call when the Held event arrives, then republishes presence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// Keeps the add-in's conversations and carries out the call requests on them through the active provider: make,
    /// answer, hold, retrieve, end, transfer, conference, redirect, ignore, extend. It answers which conversations are in
    /// a call, alerting or active, finds a conversation by session, number, contacts or window, and keeps the user's
    /// presence busy while a call is active. The client-specific manager (LyncAddinConversationManager) creates the
    /// conversations and joins them to the client's windows.
    /// </summary>
    public abstract class AddinConversationManager : IConversationManager
    {
        /// <summary>
        /// Prefix of every log line written by this class, so its entries can be told apart in the
        /// shared logger.
        /// </summary>
        private const string LOGTAG = "AddinConversationManager: ";

        /// <summary>
        /// The list of conversations; lock its SyncRoot to go through it.
        /// </summary>
        public class ConversationList : List<IConversation>
        {
            /// <summary>
            /// Every access to the list in this class locks this object; List&lt;T&gt; only exposes
            /// it through the explicit ICollection interface, hence the cast.
            /// </summary>
            public object SyncRoot
            {
                get { return ((ICollection)this).SyncRoot; }
            }
        }

        /// <summary>
        /// Source of the collaborators copied in Initialize, and read directly at call time for the
        /// feature policy, settings manager and EC500 manager.
        /// </summary>
        protected IBootstrapper myBootstrapper;
        protected IPresenceEventHandler myPresenceEventHandler;
        protected IContactManager myContactManager;
        protected IClientManager myCommunicator;
        protected IConfigurationDataManager myConfigurationDataManager;
        protected IPopupManager myPopupManager;
        protected ILanguageManager myLanguageManager;
        /// <summary>
        /// Its ActiveProvider is read afresh on every request through the Provider property, so a
        /// device switch takes effect without a new Initialize.
        /// </summary>
        protected PreferredDeviceManager myPreferredDeviceManager;

        /// <summary>
        /// Holds each conversation at most once, because AddConversation checks before adding;
        /// Disable empties it.
        /// </summary>
        protected ConversationList conversations = new ConversationList();

        /// <summary>
        /// Conversations whose native window has been asked for and not created yet (conversation -> time asked).
        /// </summary>
        protected Hashtable conversationsWaitingForNativeWindowCreation = new Hashtable();

        /// <summary>
        /// Conversations to call once the session on hold (key) has been held.
        /// </summary>
        private Dictionary<string, IConversation> conversationsWaitingForMakeCallOnHeld = new Dictionary<string, IConversation>();

        /// <summary>
        /// Locked on the list itself rather than on the conversation list's SyncRoot; the
        /// DroppedIMsessions property hands out this same instance.
        /// </summary>
        private List<IConversation> droppedIMsessions = new List<IConversation>();

        /// <summary>
        /// The conferencee JoinConference parks while a new conference is being created; the
        /// ActiveConference setter hands it to the next conference assigned and clears it.
        /// </summary>
        private IConference activeConference;
        private IConversation conversationWaitingForConference;

        /// <summary>
        /// Set by Disable and cleared by Enable; exposed as SuppressCallEvents.
        /// </summary>
        protected bool rejectNewConversations = false;
        private bool enabled = false;
        /// <summary>
        /// Starts true; DisableForNetworkOutage and HandleServiceProviderOutofService clear it,
        /// Enable and HandleServiceProviderRestore set it, and CanInitiateNewCall and
        /// CanAcceptNewCall refuse while it is false.
        /// </summary>
        private bool providerInService = true;

        #region Properties

        /// <summary>
        /// The conversation of the call the user talks in (or else the active call being held or changed).
        /// </summary>
        public IConversation ActiveConversation
        {
            get
            {
                // Snapshot of the conversations in an active call: a Connected one wins regardless
                // of list order; with none Connected the first active one is returned, and with
                // none active the result is null.
                IList<IConversation> active = GetConversationsInAnActiveCallState();
                return active.FirstOrDefault(c => AddinConversationState.Connected.Equals(c.State)) ?? active.FirstOrDefault();
            }
        }

        /// <summary>
        /// The conference of the calls; a conversation waiting to join it joins once the provider reports it.
        /// </summary>
        public IConference ActiveConference
        {
            get { return activeConference; }
            set
            {
                // The waiting conferencee is taken and cleared before it is added, so it goes to
                // one conference only; assigning null also discards it without adding it anywhere.
                activeConference = value;
                IConversation waiting = conversationWaitingForConference;
                conversationWaitingForConference = null;
                if (value != null && waiting != null)
                {
                    value.AddToConference(waiting);
                }
            }
        }

        public ITransfer ActiveTransfer { get; set; }

        public string DelayedSessionId { get; set; }

        public bool DelayedSessionOutgoing { get; set; }

        public string TCDeviceSessionId { get; set; }

        public bool ProviderInService
        {
            get { return providerInService; }
        }

        public bool SuppressCallEvents
        {
            get { return rejectNewConversations; }
        }

        public bool IsEnabled
        {
            get { return enabled; }
        }

        public List<IConversation> DroppedIMsessions
        {
            get { return droppedIMsessions; }
        }

        #endregion

        #region IManageable

        /// <summary>
        /// Copies each collaborator once; later requests use these copies, so a collaborator
        /// replaced in the bootstrapper afterwards is only seen after Initialize runs again.
        /// </summary>
        public virtual void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initialize");
            myPresenceEventHandler = myBootstrapper.PresenceEventHandler;
            myContactManager = myBootstrapper.ContactManager;
            myCommunicator = myBootstrapper.ClientManager;
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
            myPopupManager = myBootstrapper.PopupManager;
            myLanguageManager = myBootstrapper.LanguageManager;
            myPreferredDeviceManager = myBootstrapper.PreferredDeviceManager;
        }

        /// <summary>
        /// Clears the rejection flag and puts the provider back in service; the conversation list
        /// is not touched, so after a Disable it starts empty.
        /// </summary>
        public virtual bool Enable()
        {
            rejectNewConversations = false;
            providerInService = true;
            enabled = true;
            return true;
        }

        /// <summary>
        /// Empties the conversation list and the window-waiting table, each under its own lock; the
        /// hold-waiting map, the dropped-IM list, the conference and the transfer are kept as they
        /// are.
        /// </summary>
        public virtual bool Disable()
        {
            rejectNewConversations = true;
            enabled = false;
            lock (conversations.SyncRoot)
            {
                conversations.Clear();
            }
            lock (conversationsWaitingForNativeWindowCreation.SyncRoot)
            {
                conversationsWaitingForNativeWindowCreation.Clear();
            }
            return true;
        }

        /// <summary>
        /// The network is down: the provider is out of service until it is back.
        /// </summary>
        public virtual bool DisableForNetworkOutage()
        {
            // Only the in-service flag changes: conversations stay listed and IsEnabled stays
            // true, while new calls are refused until Enable or HandleServiceProviderRestore sets
            // the flag back.
            providerInService = false;
            return true;
        }

        #endregion

        #region The list

        /// <summary>
        /// The Contains check and the Add happen under one lock, so two threads adding the same
        /// conversation still leave a single entry; matching uses the conversation's Equals.
        /// </summary>
        public virtual void AddConversation(IConversation con)
        {
            lock (conversations.SyncRoot)
            {
                if (!conversations.Contains(con))
                {
                    conversations.Add(con);
                }
            }
        }

        /// <summary>
        /// Removes the conversation from the list, the window-waiting table and the dropped-IM
        /// list, taking each lock in turn and never holding two at once.
        /// </summary>
        public virtual void RemoveConversation(IConversation con)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "RemoveConversation " + con);
            lock (conversations.SyncRoot)
            {
                conversations.Remove(con);
            }
            UnmarkConversationWaitingForWindowCreation(con);
            lock (droppedIMsessions)
            {
                droppedIMsessions.Remove(con);
            }
        }

        /// <summary>
        /// Every query in this class goes through here: the predicate runs while the list lock is
        /// held, and ToList materialises the result before the lock is released, so callers receive
        /// a copy they can iterate while conversations are added or removed. Null entries are
        /// skipped before the predicate sees them.
        /// </summary>
        private List<IConversation> Select(Func<IConversation, bool> predicate)
        {
            lock (conversations.SyncRoot)
            {
                return conversations.Where(c => c != null && predicate(c)).ToList();
            }
        }

        public IList<IConversation> GetConversationsInACall()
        {
            return Select(c => AddinConversationState.isInACall(c.State));
        }

        public IList<IConversation> GetConversationsInAnActiveCallState()
        {
            return Select(c => AddinConversationState.isInAnActiveCall(c.State));
        }

        public IList<IConversation> GetConversationsInAlertingState()
        {
            return Select(c => AddinConversationState.Alerting.Equals(c.State));
        }

        /// <summary>
        /// The conversations a call can be transferred to or conferenced with.
        /// </summary>
        public IList<IConversation> GetConversationsForServices()
        {
            // Only active calls that already have a session id count, because transfer and
            // conference act on session ids.
            return Select(c => AddinConversationState.isInAnActiveCall(c.State) && !string.IsNullOrEmpty(c.SessionID));
        }

        public bool IsAnyConversationInaCall()
        {
            return GetConversationsInACall().Count > 0;
        }

        public bool IsAnyConversationInActiveCallState()
        {
            return GetConversationsInAnActiveCallState().Count > 0;
        }

        public bool IsAnyConversationInRemoteCallState()
        {
            return Select(c => c.IsRemoteSession && AddinConversationState.isInACall(c.State)).Count > 0;
        }

        /// <summary>
        /// The given conversation is excluded by reference; participants are keyed by SIP URI, so
        /// the contact is matched on its SipUri, and a null contact gives false.
        /// </summary>
        public bool IsInAnotherCallWithThisContact(IConversation con, IContact contact)
        {
            return contact != null && Select(c => c != con && AddinConversationState.isInACall(c.State)
                && c.Participants != null && c.Participants.ContainsKey(contact.SipUri)).Count > 0;
        }

        #endregion

        #region Finding a conversation

        public IConversation findAssociatedConversationbySessionID(string sessionID)
        {
            // Null or empty ids return null at once, so an empty id never matches a conversation
            // that has no session yet.
            if (string.IsNullOrEmpty(sessionID))
            {
                return null;
            }
            return Select(c => sessionID.Equals(c.SessionID)).FirstOrDefault();
        }

        /// <summary>
        /// Same lookup as by session id but against DisconnectedSessionID; empty ids give null.
        /// </summary>
        public IConversation FindAssociatedConversationbyDisconnectedSessionID(string sessionID)
        {
            if (string.IsNullOrEmpty(sessionID))
            {
                return null;
            }
            return Select(c => sessionID.Equals(c.DisconnectedSessionID)).FirstOrDefault();
        }

        /// <summary>
        /// ExtendCall sets this flag and CancelExtendCall clears it; if several conversations carry
        /// it, the first in list order wins.
        /// </summary>
        public IConversation FindAssociatedConversationforExtendCall()
        {
            return Select(c => c.IsCallExtendedInProgress).FirstOrDefault();
        }

        public IConversation FindAssociatedConversationByWindowHandle(IntPtr hwd)
        {
            // Conversations without a client window are skipped before their handle is read; the
            // handle is compared as an int through ToInt32.
            return Select(c => !c.ClientConversationWindowIsNull && c.ClientConversationWindowHWND == hwd.ToInt32()).FirstOrDefault();
        }

        public ICallControlBar FindAssociatedConversationWindowbyWindowHandle(IntPtr hwd)
        {
            // Null when no conversation owns the window, otherwise that conversation's bar, which
            // may itself be null.
            IConversation con = FindAssociatedConversationByWindowHandle(hwd);
            return con == null ? null : con.CallControlBar;
        }

        /// <summary>
        /// The conversation whose far end has this number.
        /// </summary>
        public IConversation FindConversationByCalled(Tel called)
        {
            // An empty number returns null; conversations without a Called number are skipped
            // before IntelligentEquals is called, and the first match in list order is returned.
            if (Tel.IsNullOrEmpty(called))
            {
                return null;
            }
            return Select(c => !Tel.IsNullOrEmpty(c.Called) && c.Called.IntelligentEquals(called)).FirstOrDefault();
        }

        /// <summary>
        /// The outgoing conversation, still without session, that calls this number (a participant's number, or the
        /// only call being set up).
        /// </summary>
        public IConversation FindAssociatedConversationByCalled(Tel called)
        {
            // Candidates are conversations with no session yet, in MakingCall or Connecting.
            List<IConversation> settingUp = Select(c => string.IsNullOrEmpty(c.SessionID)
                && (AddinConversationState.MakingCall.Equals(c.State) || AddinConversationState.Connecting.Equals(c.State)));
            if (!Tel.IsNullOrEmpty(called))
            {
                // A candidate wins when any non-null participant has a work, mobile, home, other
                // or SIP URI equal to the number.
                IConversation byNumber = settingUp.FirstOrDefault(c => c.Participants != null && c.Participants.Values.Any(p => p != null
                    && (called.IntelligentEquals(p.WorkTelUri) || called.IntelligentEquals(p.MobileTelUri)
                        || called.IntelligentEquals(p.HomeTelUri) || called.IntelligentEquals(p.OtherTelUri) || called.IntelligentEquals(p.SipUri))));
                if (byNumber != null)
                {
                    return byNumber;
                }
            }
            // With no match by number a lone candidate is still taken as the call just set up: one
            // conversation in MakingCall whose numbers differ is returned, while two candidates
            // with no match give null.
            return settingUp.Count == 1 ? settingUp[0] : null;
        }

        public IConversation findAssociatedConversation(ContactDictionary contacts)
        {
            // Null or empty contacts return null instead of being passed to the conversations'
            // Equals.
            if (contacts == null || contacts.Count == 0)
            {
                return null;
            }
            return Select(c => c.Equals(contacts)).FirstOrDefault();
        }

        /// <summary>
        /// The conversation with these contacts, the one in a call first.
        /// </summary>
        public IConversation findConversationForOneX(ContactDictionary contacts)
        {
            // Prefers a matching conversation that is in a call over the first match; null
            // contacts match nothing, giving null.
            List<IConversation> found = Select(c => contacts != null && c.Equals(contacts));
            return found.FirstOrDefault(c => AddinConversationState.isInACall(c.State)) ?? found.FirstOrDefault();
        }

        public IConversation FindAnExistingNonActiveConversationWithContacts(ContactDictionary contacts)
        {
            // Conversations in a call are never returned, so a new call from a contact card does
            // not land on a conversation whose call is still running.
            return Select(c => contacts != null && c.Equals(contacts) && !AddinConversationState.isInACall(c.State)).FirstOrDefault();
        }

        /// <summary>
        /// True when the numbers of a conversation in a call match this one (in the same direction).
        /// </summary>
        public bool CompareConversationsWithNormalizedNumbers(Tel numberToCompare, bool isIncoming)
        {
            if (Tel.IsNullOrEmpty(numberToCompare))
            {
                return false;
            }
            // true maps to Incoming and false to Outgoing: an incoming call from a number, checked
            // with isIncoming false, is not found even though the number matches.
            AddinConversation.CallingDirection direction = isIncoming ? AddinConversation.CallingDirection.Incoming : AddinConversation.CallingDirection.Outgoing;
            return Select(c => AddinConversationState.isInACall(c.State) && c.CallDirection == direction
                && !Tel.IsNullOrEmpty(c.Called) && c.Called.IntelligentEquals(numberToCompare)).Count > 0;
        }

        public bool IsConferenceConversation(string sessionID)
        {
            // False when there is no conference or no id; otherwise the conference decides whether
            // the session belongs to it.
            return ActiveConference != null && !string.IsNullOrEmpty(sessionID) && ActiveConference.IsConferenceConversation(sessionID);
        }

        #endregion

        #region Waiting for windows

        public void MarkConversationWaitingForWindowCreation(IConversation con)
        {
            lock (conversationsWaitingForNativeWindowCreation.SyncRoot)
            {
                // The indexer overwrites an earlier mark, so the time of the latest request is
                // kept.
                conversationsWaitingForNativeWindowCreation[con] = DateTime.Now;
            }
        }

        public void UnmarkConversationWaitingForWindowCreation(IConversation con)
        {
            lock (conversationsWaitingForNativeWindowCreation.SyncRoot)
            {
                conversationsWaitingForNativeWindowCreation.Remove(con);
            }
        }

        public bool IsConversationWaitingForWindowCreation(IConversation con)
        {
            lock (conversationsWaitingForNativeWindowCreation.SyncRoot)
            {
                return conversationsWaitingForNativeWindowCreation.ContainsKey(con);
            }
        }

        public void UnMarkConversationWaitingForMakeCallOnHeldEvent(string sessionID)
        {
            lock (conversationsWaitingForMakeCallOnHeld)
            {
                // Dictionary.Remove throws on a null key, hence the check; an id that is not
                // present is a no-op.
                if (sessionID != null)
                {
                    conversationsWaitingForMakeCallOnHeld.Remove(sessionID);
                }
            }
        }

        #endregion

        #region Creating conversations

        /// <summary>
        /// Callers here use the returned conversation at once, so an implementation has to return
        /// one.
        /// </summary>
        public abstract IConversation createConversation(ContactDictionary contacts, string state, string destinationPhoneType, string contextData = "");

        public abstract void CreateIncomingConversation(CallEventArgs e, ContactDictionary contacts);

        /// <summary>
        /// A call of the old conversation goes on with another number: a conversation for that number takes the session.
        /// </summary>
        public IConversation TransferSessionIDToNewConversation(IConversation oldConversation, Tel newNumber, string newState, CallEventArgs eventToProcess)
        {
            // The contact is looked up by number, else built from it, and keyed by its SIP URI as
            // participants are everywhere else.
            IContact contact = myContactManager.GetContact(newNumber) ?? myContactManager.BuildContactFromTel(newNumber);
            ContactDictionary contacts = new ContactDictionary();
            contacts.Add(contact.SipUri, contact);

            IConversation newConversation = createConversation(contacts, newState, contact.GetDeviceTypeByNumber(newNumber), string.Empty);
            // The session moves: the new conversation takes the id and direction, and the old one
            // loses the id and goes Idle, so session lookups from here on find only the new
            // conversation.
            newConversation.SessionID = oldConversation.SessionID;
            newConversation.CallDirection = oldConversation.CallDirection;
            oldConversation.SessionID = null;
            oldConversation.State = AddinConversationState.Idle;
            // The event is handed over only after the move, so the new conversation processes it
            // already owning the session.
            if (eventToProcess != null)
            {
                newConversation.HandleCallEvent(eventToProcess);
            }
            return newConversation;
        }

        /// <summary>
        /// Opens (or reuses) the conversation of these contacts for instant messages.
        /// </summary>
        public void StartIMConversation(ContactDictionary contacts, string contextData)
        {
            // Reuses any conversation with these contacts whatever its state, else creates an Idle
            // one without a phone type; a window is requested only when it has none.
            IConversation con = findAssociatedConversation(contacts) ?? createConversation(contacts, AddinConversationState.Idle, string.Empty, contextData);
            if (con.ClientConversationWindowIsNull)
            {
                con.CreateConversationWindow();
            }
        }

        public void AddtoDroppedIMsessionsList(AddinURI uri)
        {
            // The first conversation whose participants include the URI is recorded, and the
            // Contains check keeps it in the dropped list once.
            IConversation con = Select(c => c.Participants != null && c.Participants.ContainsKey(uri)).FirstOrDefault();
            if (con != null)
            {
                lock (droppedIMsessions)
                {
                    if (!droppedIMsessions.Contains(con))
                    {
                        droppedIMsessions.Add(con);
                    }
                }
            }
        }

        public void SetIMSessionOnAllSessions()
        {
            // Iterating the Select copy means the list lock is not held while each conversation is
            // called back.
            foreach (IConversation con in Select(c => true))
            {
                con.SetIMSession();
            }
        }

        #endregion

        #region Call requests

        private IProvider Provider
        {
            // Read anew on every use; null when there is no device manager or no active provider,
            // which each request method checks before calling it.
            get { return myPreferredDeviceManager == null ? null : myPreferredDeviceManager.ActiveProvider; }
        }

        public bool CanInitiateNewCall()
        {
            // A new call is refused while the provider is out of service or absent, or while any
            // conversation is in MakingCall, Connecting, Answering or Joining, so only one call is
            // set up at a time.
            return providerInService && Provider != null
                && Select(c => AddinConversationState.MakingCall.Equals(c.State) || AddinConversationState.Connecting.Equals(c.State)
                    || AddinConversationState.Answering.Equals(c.State) || AddinConversationState.Joining.Equals(c.State)).Count == 0;
        }

        public bool CanInitiateThisCall(IConversation con)
        {
            // Additionally refuses a null conversation or one that is already in a call.
            return con != null && CanInitiateNewCall() && !AddinConversationState.isInACall(con.State);
        }

        public bool CanAcceptNewCall()
        {
            // Accepting needs only an in-service provider; calls being set up do not block it.
            return providerInService && Provider != null;
        }

        /// <summary>
        /// The number to call in the conversation: the participant's number of the called phone type, or its first one.
        /// </summary>
        private Tel NumberToCall(IConversation con)
        {
            // The first participant that is not the user; with none, the conversation's Called
            // number is used as it stands.
            IContact participant = con.Participants == null ? null : con.Participants.Values.FirstOrDefault(p => p != null && !p.IsSelf);
            if (participant == null)
            {
                return con.Called;
            }
            // The number of the recorded phone type is tried first; when the type is unset or has
            // no number, the type from the participant's hierarchy is used and written back to
            // CalledPhoneType. For example, with CalledPhoneType mobile, no mobile number, and a
            // hierarchy giving work, the work number is dialled and CalledPhoneType becomes work.
            Tel number = string.IsNullOrEmpty(con.CalledPhoneType) ? null : participant.GetPhoneNumberByType(PhoneNumberType.GetType(con.CalledPhoneType));
            if (AddinURI.IsNullOrEmpty(number))
            {
                string type = participant.GetDeviceTypeByHierarchy();
                number = participant.GetPhoneNumberByType(PhoneNumberType.GetType(type));
                con.CalledPhoneType = type;
            }
            // Last resort: a participant whose SIP URI is itself a tel URI is dialled on it.
            if (AddinURI.IsNullOrEmpty(number) && participant.SipUri != null && participant.SipUri.IsTel)
            {
                number = (Tel)participant.SipUri;
            }
            return number;
        }

        public void MakeCall(IConversation con)
        {
            PlaceCall(con, false);
        }

        public void MakeVideoCall(IConversation con)
        {
            PlaceCall(con, true);
        }

        private void PlaceCall(IConversation con, bool bVideo)
        {
            // When refused, nothing on the conversation changes and only a log line is written.
            if (!CanInitiateThisCall(con))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Cannot make a call now in " + con);
                return;
            }
            Tel number = NumberToCall(con);
            // Without a number the conversation also stays untouched, because state is only set
            // after this check.
            if (AddinURI.IsNullOrEmpty(number))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "No number to call in " + con);
                return;
            }

            // the call being talked in is held first; the new call is made once it is held
            IConversation talking = Select(c => AddinConversationState.Connected.Equals(c.State)).FirstOrDefault();
            // State, direction and video flag are set before a possible deferral, so
            // CanInitiateNewCall refuses other calls while this one waits for the hold, and the
            // Held handler can read the video flag back.
            con.State = AddinConversationState.MakingCall;
            con.CallDirection = AddinConversation.CallingDirection.Outgoing;
            con.VideoCallFromPersona = bVideo;
            // A connected call without a session cannot be held through the provider, so in that
            // case the new call is dialled at once; only one waiter per held session is kept, so a
            // second request replaces the first.
            if (talking != null && !string.IsNullOrEmpty(talking.SessionID))
            {
                lock (conversationsWaitingForMakeCallOnHeld)
                {
                    conversationsWaitingForMakeCallOnHeld[talking.SessionID] = con;
                }
                HoldCall(talking);
                return;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "MakeCall " + number + (bVideo ? " (video)" : string.Empty));
            // Stored only when the request actually goes to the provider; a deferred call records
            // its number when it is redialled.
            myConfigurationDataManager.LastNumberDialed = number;
            // The caller side is always Tel.MyNumber; only the destination and the video flag
            // vary.
            Provider.MakeCall(Tel.MyNumber, number, bVideo);
        }

        /// <summary>
        /// Reuses a conversation with these contacts that is not in a call, or creates one; the
        /// chosen phone type overrides the stored one, so NumberToCall looks it up first.
        /// </summary>
        public void MakeCallFromContactCard(ContactDictionary contacts, string phoneType, bool bVideo, string contextData = "")
        {
            IConversation con = FindAnExistingNonActiveConversationWithContacts(contacts)
                ?? createConversation(contacts, AddinConversationState.Idle, phoneType, contextData);
            con.CalledPhoneType = phoneType;
            if (con.ClientConversationWindowIsNull)
            {
                // A voice call is placed right after the window is requested, while a video call
                // without a window returns here and is left to NeedToMakeVideoCall.
                if (bVideo)
                {
                    // the video call starts once the client's window is there
                    con.NeedToMakeVideoCall = true;
                    con.CreateConversationWindow();
                    return;
                }
                con.CreateConversationWindow();
            }
            if (bVideo)
            {
                MakeVideoCall(con);
            }
            else
            {
                MakeCall(con);
            }
        }

        /// <summary>
        /// A call asked from outside (URL, dial box): to the contact of the number, now or once the user dials.
        /// </summary>
        public void MakeCallWithContext(string callData, bool bVideo, bool dialNow, string context = "")
        {
            // Unparsable call data does nothing. A tel URI without a known contact gets a contact
            // built from the number, while any other URI without a contact stops here.
            AddinURI uri = AddinURI.Create(callData);
            if (AddinURI.IsNullOrEmpty(uri))
            {
                return;
            }
            IContact contact = myContactManager.GetContact(uri) ?? (uri.IsTel ? myContactManager.BuildContactFromTel((Tel)uri) : null);
            if (contact == null)
            {
                return;
            }
            ContactDictionary contacts = new ContactDictionary();
            contacts.Add(contact.SipUri, contact);
            // A tel URI takes the phone type its number belongs to and falls back to the hierarchy
            // when that type is unknown; any other URI uses the hierarchy directly.
            string phoneType = uri.IsTel ? contact.GetDeviceTypeByNumber(uri) : contact.GetDeviceTypeByHierarchy();
            if (AddinContact.UnknownDeviceType.Equals(phoneType))
            {
                phoneType = contact.GetDeviceTypeByHierarchy();
            }
            // With dialNow false only the conversation window is opened, and the call waits for
            // the user to dial from it.
            if (dialNow)
            {
                MakeCallFromContactCard(contacts, phoneType, bVideo, context);
            }
            else
            {
                IConversation con = FindAnExistingNonActiveConversationWithContacts(contacts) ?? createConversation(contacts, AddinConversationState.Idle, phoneType, context);
                if (con.ClientConversationWindowIsNull)
                {
                    con.CreateConversationWindow();
                }
            }
        }

        public void AnswerCall(IConversation con)
        {
            if (con != null && Provider != null)
            {
                // an incoming call answered from its toast opens its conversation window, beside which its bar shows
                if (con.ClientConversationWindowIsNull)
                {
                    con.CreateConversationWindow();
                }
                // Unlike hold and retrieve, no state is set here; the conversation's state changes
                // only through the provider's call events.
                Provider.AnswerCall(con.SessionID);
            }
        }

        public void HoldCall(IConversation con)
        {
            if (con != null && Provider != null)
            {
                // Holding is set before the request, so the conversation shows the transition at
                // once; the provider's Held event completes it and may release a call parked in
                // PlaceCall.
                con.State = AddinConversationState.Holding;
                Provider.HoldCall(con.SessionID);
            }
        }

        public void RetrieveCall(IConversation con)
        {
            if (con != null && Provider != null)
            {
                // Unholding is set before the request in the same way.
                con.State = AddinConversationState.Unholding;
                Provider.RetrieveCall(con.SessionID);
            }
        }

        public void EndCall(IConversation con)
        {
            if (con == null || Provider == null)
            {
                return;
            }
            // Without a session the request never reached the provider, so the conversation is
            // just set Idle locally.
            if (string.IsNullOrEmpty(con.SessionID))
            {
                // nothing reached the provider yet
                con.State = AddinConversationState.Idle;
                return;
            }
            if (AddinConversationState.Held.Equals(con.State))
            {
                con.HandleEndCallRequestedWhileHeld();
            }
            // A call parked on this session's hold is dropped before ending, so it is not dialled
            // when this session goes away.
            UnMarkConversationWaitingForMakeCallOnHeldEvent(con.SessionID);
            Provider.EndCall(con.SessionID);
        }

        public void TransferCall(IConversation con, IConversation toCon)
        {
            if (con != null && toCon != null && Provider != null)
            {
                // Both calls are named to the provider by their session ids; without a provider
                // nothing happens.
                Provider.TransferCall(con.SessionID, toCon.SessionID);
            }
        }

        public void RedirectCall(IConversation con, Tel redirectedTel)
        {
            if (con != null && Provider != null)
            {
                // The call is sent to the given number by session id; redirectedTel is passed
                // through unchanged.
                Provider.RedirectCall(con.SessionID, redirectedTel);
            }
        }

        public void IgnoreCall(IConversation con, int denialCode)
        {
            if (con != null && Provider != null)
            {
                // the call leaves alerting: its bar and toast follow
                con.HandleCallEvent(new CallEventArgs(null, null, null, null, con.SessionID, AddinConversationState.Ignored));
                // The denial code goes to the provider as given, after the local Ignored event has
                // already been handled.
                Provider.IgnoreCall(con.SessionID, denialCode);
            }
        }

        public bool JoinRemoteCall(IConversation con)
        {
            // The return value says whether the join request was sent, not whether the join
            // succeeded.
            if (con == null || Provider == null || string.IsNullOrEmpty(con.SessionID))
            {
                return false;
            }
            Provider.JoinCall(con.SessionID);
            return true;
        }

        public void JoinConference(IConversation conferencee)
        {
            // The active conversation leads; with no active call, leaderCon is null and nothing
            // happens.
            JoinConference(ActiveConversation, conferencee);
        }

        public void JoinConference(IConversation leaderCon, IConversation conferencee)
        {
            if (leaderCon == null || conferencee == null)
            {
                return;
            }
            // A new conference is requested when none exists or the last one has ended; only one
            // conferencee can wait, so a second request before the conference arrives replaces the
            // first.
            if (ActiveConference == null || ActiveConference.ConferenceEnded)
            {
                // the provider reports the new conference on the leader's session; the conferencee joins it then
                conversationWaitingForConference = conferencee;
                Provider.CreateConference();
            }
            else
            {
                ActiveConference.AddToConference(conferencee);
            }
        }

        public ConferenceButtonType DisplayConferenceButton(IConversation con)
        {
            // No conference button unless the feature policy supports conferencing.
            if (myBootstrapper.FeaturePolicy == null || !myBootstrapper.FeaturePolicy.IsConferenceSupported)
            {
                return ConferenceButtonType.None;
            }
            // Counts the other conversations that can take part: zero gives None, one gives
            // SingleAction, more gives MultiChoice; for example, the given call plus two other
            // active calls with sessions gives MultiChoice.
            int others = GetConversationsForServices().Count(c => c != con);
            return others == 0 ? ConferenceButtonType.None : (others == 1 ? ConferenceButtonType.SingleAction : ConferenceButtonType.MultiChoice);
        }

        public bool DisplayTransferButton(IConversation con)
        {
            // Shown only when transfer is supported and at least one other active call with a
            // session exists.
            return myBootstrapper.FeaturePolicy != null && myBootstrapper.FeaturePolicy.IsCallTransferSupported
                && GetConversationsForServices().Any(c => c != con);
        }

        public void ExtendCall(IConversation conv)
        {
            if (conv != null && Provider != null)
            {
                // The provider request carries no session, so this flag is what lets
                // FindAssociatedConversationforExtendCall tie the provider's answer back to the
                // conversation; it is set before the request.
                conv.IsCallExtendedInProgress = true;
                Provider.ExtendCall();
            }
        }

        public bool ExtendCallFeatureIsEnabled()
        {
            return myBootstrapper.EC500Manager != null && myBootstrapper.EC500Manager.EC500FeatureIsEnabled();
        }

        public void CancelExtendCall(IConversation conv)
        {
            if (conv != null && Provider != null)
            {
                // The flag is cleared before the cancel request; like the extend request, the
                // cancel names no session.
                conv.IsCallExtendedInProgress = false;
                Provider.CancelExtendCall();
            }
        }

        /// <summary>
        /// The call goes on at the user's mobile (EC500): it is no longer the desk's call.
        /// </summary>
        public void takeControlOfEC500Call(IConversation con)
        {
            // Marks the call as EC500 and ends its EC500 check; a null conversation is ignored and
            // nothing is sent to the provider.
            if (con != null)
            {
                con.IsThisCallEC500 = true;
                con.FinishCheckingForEC500 = true;
            }
        }

        #endregion

        #region State changes

        /// <summary>
        /// After each call event of a conversation: the presence follows the active calls, a call waiting for the
        /// previous one to be held is made, a transfer learns of the disconnected call.
        /// </summary>
        public void UpdateActiveConversations(IConversation con, CallEventArgs e)
        {
            if (con == null || e == null)
            {
                return;
            }
            // On a Held event, the call parked under that session is removed from the map under
            // the lock and then dialled outside it.
            if (AddinConversationState.Held.Equals(e.State) && !string.IsNullOrEmpty(e.SessionID))
            {
                IConversation waiting = null;
                lock (conversationsWaitingForMakeCallOnHeld)
                {
                    if (conversationsWaitingForMakeCallOnHeld.TryGetValue(e.SessionID, out waiting))
                    {
                        conversationsWaitingForMakeCallOnHeld.Remove(e.SessionID);
                    }
                }
                if (waiting != null)
                {
                    // Reset to Idle first because the parked conversation is still in MakingCall,
                    // which makes CanInitiateNewCall refuse; without the reset the deferred call
                    // would only be logged and never dialled.
                    waiting.State = AddinConversationState.Idle;
                    PlaceCall(waiting, waiting.VideoCallFromPersona);
                }
            }

            // Once the conversation is out of a call, any call parked on its old session is
            // dropped and a running transfer is told of the disconnect.
            if (!AddinConversationState.isInACall(con.State))
            {
                UnMarkConversationWaitingForMakeCallOnHeldEvent(con.DisconnectedSessionID);
                if (ActiveTransfer != null)
                {
                    ActiveTransfer.callDisconnected(con);
                }
            }

            // Presence is set busy while any call is active and reset only when no conversation is
            // in a call at all; with calls present but none active it is left unchanged.
            if (myPresenceEventHandler != null)
            {
                if (IsAnyConversationInActiveCallState())
                {
                    myPresenceEventHandler.PublishPresenceBusyOnThePhone();
                }
                else if (!IsAnyConversationInaCall())
                {
                    myPresenceEventHandler.ResetPresenceState();
                }
            }
        }

        /// <summary>
        /// While the add-in is disabled, the conversations it still holds follow their calls.
        /// </summary>
        public void HandleCallEventDuringDisable(AbstractEventArgs e)
        {
            // Only call events whose session matches a listed conversation are passed on; other
            // events, non-call events included, are logged and dropped. Because Disable empties
            // the list, only conversations added after that can still match.
            CallEventArgs callEvent = e as CallEventArgs;
            IConversation con = callEvent == null ? null : findAssociatedConversationbySessionID(callEvent.SessionID);
            if (con != null)
            {
                con.HandleCallEvent(callEvent);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Event while disabled dropped: " + e);
            }
        }

        public void HandleServiceProviderOutofService()
        {
            // The flag is cleared first, then each conversation is told through the Select copy,
            // so the list lock is not held while they react.
            providerInService = false;
            foreach (IConversation con in Select(c => true))
            {
                con.HandleProviderOutofService();
            }
        }

        public void HandleServiceProviderRestore()
        {
            // Same order as going out of service: the flag first, then every listed conversation,
            // whether in a call or not.
            providerInService = true;
            foreach (IConversation con in Select(c => true))
            {
                con.HandleProviderRestore();
            }
        }

        public void HandleVideoStateChange(bool videoEnabled)
        {
            // Every listed conversation is told, whether in a call or not.
            foreach (IConversation con in Select(c => true))
            {
                con.HandleVideoStateChange(videoEnabled);
            }
        }

        public void DisableAnyActiveVideoCalls()
        {
            // Only conversations in a call are switched off; idle ones keep their video state.
            foreach (IConversation con in GetConversationsInACall())
            {
                con.HandleVideoStateChange(false);
            }
        }

        public void ShowVideoWarningMsg(string msg)
        {
            // Shown with a null owner rather than tied to any conversation window.
            myPopupManager.ShowWarningMsg(null, msg);
        }

        public void UpdateSettingsPanel()
        {
            // The options are refreshed only when a settings manager exists.
            if (myBootstrapper.SettingsManager != null)
            {
                myBootstrapper.SettingsManager.LoadAvailableSettingOptions(false);
            }
        }

        /// <summary>
        /// The network went down during calls: their bars show the provider out of service.
        /// </summary>
        public void HandleConversationsInACallOnNetworkDown()
        {
            // Unlike HandleServiceProviderOutofService, this leaves providerInService as it is and
            // reaches only conversations in a call.
            foreach (IConversation con in GetConversationsInACall())
            {
                con.HandleProviderOutofService();
            }
        }

        public void HideCCBars()
        {
            // Closes the bar of every conversation that has one; RestoreCCBars brings back only
            // those whose client window still exists.
            foreach (IConversation con in Select(c => c.CallControlBar != null))
            {
                con.CallControlBar.CloseCallControlBarWindow();
            }
        }

        /// <summary>
        /// Shows the bars of the conversations again (after a network outage).
        /// </summary>
        protected void RestoreCCBars()
        {
            foreach (IConversation con in Select(c => c.CallControlBar != null && !c.ClientConversationWindowIsNull))
            {
                con.CallControlBar.ShowCallControlBarWindow();
            }
        }

        public virtual void RestoreConversations()
        {
            // The base restore only shows the bars again; subclasses may add to it.
            RestoreCCBars();
        }

        public abstract void HandleActiveCallsOnRestart();

        /// <summary>
        /// The add-in is being disabled: the calls of the computer (the engine's softphone) end with it; a desk phone's
        /// calls go on without it.
        /// </summary>
        public void HandleActiveCallsOnDisable()
        {
            // Only a computer device's calls are ended; with no provider or any other device type,
            // nothing is ended.
            if (Provider == null || !UDC.AGENT_DEVICE_TYPE_COMPUTER.Equals(Provider.DeviceType))
            {
                return;
            }
            // EndCall runs per call on the copy, so a call without a session just goes Idle
            // locally.
            foreach (IConversation con in GetConversationsInACall())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Ending call on disable " + con);
                EndCall(con);
            }
        }

        /// <summary>
        /// At shutdown the user's presence no longer shows a call.
        /// </summary>
        public void SetCallStatusAtShutdown()
        {
            // Presence is reset whether or not calls are still listed.
            if (myPresenceEventHandler != null)
            {
                myPresenceEventHandler.ResetPresenceState();
            }
        }

        #endregion
    }
}
