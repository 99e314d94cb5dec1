/*
 * Declares the contract for the component that owns the set of phone and IM conversations and
 * drives calls on them. It inherits Enable, Disable and Initialize from IManageable. Shared state
 * is exposed as the active conversation, conference and transfer, plus a delayed session id with a
 * direction flag. Call events come in through methods that take CallEventArgs, and call actions
 * take the IConversation they act on. Most other members are queries that filter or search the
 * conversations, or handlers for provider, network and video state changes.
 */
using System;
using System.Collections.Generic;

namespace Framework
{
    public interface IConversationManager : IManageable
    {
        #region Properties
        /// <summary>
        /// Read-only here, while the active conference and transfer below can be set by callers.
        /// </summary>
        IConversation ActiveConversation { get; }
        IConference ActiveConference { get; set; }
        ITransfer ActiveTransfer { get; set; }
        /// <summary>
        /// Settable pair that stores a session id on the manager together with a bool that the name
        /// ties to outgoing direction.
        /// </summary>
        string DelayedSessionId { get; set; }
        bool DelayedSessionOutgoing { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Takes the conversation together with the call event that affects it; the same event type
        /// is passed to TransferSessionIDToNewConversation and CreateIncomingConversation.
        /// </summary>
        void UpdateActiveConversations(IConversation con, CallEventArgs e);
        bool CanInitiateNewCall();
        bool CanInitiateThisCall(IConversation con);
        bool CanAcceptNewCall();
        IList<IConversation> GetConversationsInACall();
        IList<IConversation> GetConversationsInAnActiveCallState();
        IList<IConversation> GetConversationsInAlertingState();
        IList<IConversation> GetConversationsForServices();
        bool CompareConversationsWithNormalizedNumbers(Tel numberToCompare, bool isIncoming);
        IConversation FindConversationByCalled(Tel called);
        /// <summary>
        /// Each lookup by session id, window handle, called number or contacts returns a single
        /// IConversation. The window-handle variant on the next lines returns the ICallControlBar
        /// instead.
        /// </summary>
        IConversation findAssociatedConversationbySessionID(string sessionID);
        IConversation FindAssociatedConversationbyDisconnectedSessionID(string sessionID);
        IConversation FindAssociatedConversationforExtendCall();
        ICallControlBar FindAssociatedConversationWindowbyWindowHandle(IntPtr hwd);
        IConversation FindAssociatedConversationByWindowHandle(IntPtr hwd);
        IConversation FindAssociatedConversationByCalled(Tel called);
        IConversation findAssociatedConversation(ContactDictionary contacts);
        IConversation findConversationForOneX(ContactDictionary contacts);
        bool IsAnyConversationInaCall();
        bool IsAnyConversationInActiveCallState();
        bool IsAnyConversationInRemoteCallState();
        bool IsInAnotherCallWithThisContact(IConversation con, IContact contact);
        bool DisplayTransferButton(IConversation con);
        ConferenceButtonType DisplayConferenceButton(IConversation con);
        void RemoveConversation(IConversation con);
        void HandleServiceProviderOutofService();
        void HandleServiceProviderRestore();
        void HandleVideoStateChange(bool videoEnabled);
        void MakeCall(IConversation con);
        void MakeVideoCall(IConversation con);
        /// <summary>
        /// contextData and context default to an empty string, so callers may leave them out.
        /// </summary>
        void MakeCallFromContactCard(ContactDictionary contacts, string phoneType, bool bVideo, string contextData = "");
        void MakeCallWithContext(string callData, bool bVideo, bool dialNow, string context = "");
        void AnswerCall(IConversation con);
        void HoldCall(IConversation con);
        void RetrieveCall(IConversation con);
        void EndCall(IConversation con);
        void TransferCall(IConversation con, IConversation toCon);
        void ExtendCall(IConversation conv);
        bool ExtendCallFeatureIsEnabled();
        void CancelExtendCall(IConversation conv);
        void takeControlOfEC500Call(IConversation con);
        void JoinConference(IConversation conferencee);
        /// <summary>
        /// Second overload names the leader conversation explicitly, while the one above passes
        /// only the conferencee.
        /// </summary>
        void JoinConference(IConversation leaderCon, IConversation conferencee);
        bool JoinRemoteCall(IConversation con);
        void RedirectCall(IConversation con, Tel redirectedTel);
        void IgnoreCall(IConversation con, int denialCode);
        IConversation createConversation(ContactDictionary contacts, string state, string destinationPhoneType, string contextData="");
        IConversation TransferSessionIDToNewConversation(IConversation oldConversation, Tel newNumber, string newState, CallEventArgs eventToProcess);
        void CreateIncomingConversation(CallEventArgs e, ContactDictionary contacts);
        /// <summary>
        /// IsConversationWaitingForWindowCreation reads the per-conversation marker that these Mark
        /// and Unmark methods set and clear.
        /// </summary>
        void MarkConversationWaitingForWindowCreation(IConversation con);
        void UnmarkConversationWaitingForWindowCreation(IConversation con);
        bool IsConversationWaitingForWindowCreation(IConversation con);
        bool IsConferenceConversation(string sessionID);
        //for suppressing UCP events when telecommuter is disabled
        bool ProviderInService { get; }
        bool SuppressCallEvents { get; }
        /// <summary>
        /// The parameter is the base AbstractEventArgs rather than CallEventArgs, so any derived
        /// event type can be passed in.
        /// </summary>
        void HandleCallEventDuringDisable(AbstractEventArgs e);
        void UpdateSettingsPanel();
        IConversation FindAnExistingNonActiveConversationWithContacts(ContactDictionary contacts);
        void HandleActiveCallsOnRestart();
        void DisableAnyActiveVideoCalls();
        void ShowVideoWarningMsg(string msg);
        void SetIMSessionOnAllSessions();
        void StartIMConversation(ContactDictionary contacts, string contextData);
        bool DisableForNetworkOutage();
        void AddtoDroppedIMsessionsList(AddinURI uri);
        /// <summary>
        /// The list is exposed as a mutable List, while the add method above takes an AddinURI
        /// rather than a conversation.
        /// </summary>
        List<IConversation> DroppedIMsessions { get; }
        void UnMarkConversationWaitingForMakeCallOnHeldEvent(string sessionID);
        #endregion
        /// <summary>
        /// Read-only state flag, separate from the Enable and Disable methods inherited from
        /// IManageable.
        /// </summary>
        bool IsEnabled { get; }
        void RestoreConversations();
        void HandleConversationsInACallOnNetworkDown();
        void HideCCBars();
        
        string TCDeviceSessionId { get; set; }
    }
}
