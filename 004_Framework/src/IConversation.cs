/*
 * Contract for one conversation: it holds the call state, session IDs, line, participants, IM
 * session flag and video model, and exposes its call control bar. It receives call, provider and
 * switching-mode events. It also moves, resizes, restores and closes the client's conversation
 * window through an Int32 handle and geometry. It tracks EC500, call-extension, remote-session and
 * readded-participant state.
 */
using System;
using System.Collections.Generic;

namespace Framework
{
    public interface IConversation
    {
        String State { get; set; }

        String SessionID { get; set; }

        String DisconnectedSessionID { get; set; }

        Line Line { get; set; }

        ConversationStateReasonText SpecialReason { get; set; }

        /// <summary>
        /// Get-only, unlike CalledPhoneType below, which is settable.
        /// </summary>
        Tel Called { get; }

        String CalledPhoneType { get; set; }

        ICallControlBar CallControlBar { get; }

        VideoControlModel VideoControlViewModel { get; set; }

        ContactDictionary Participants { get; set; }

        bool HasIMSession { get; set; }
        void SetIMSession();

        void HandleCallExtendedSuccessfully();
        void HandleCallExtendedFailure();
        void HandleCallExtendedCancelled();
        void ClearIMSession();

        bool HasConnectionURI( string key );

        void HandleWindowCloseEvent();
        void HandleEndCallRequestedWhileHeld();
        void HandleCallEvent(CallEventArgs e);
        /// <summary>
        /// Takes a ContactDictionary, the type of Participants, so it is an overload beside
        /// object.Equals rather than an override of it.
        /// </summary>
        bool Equals(ContactDictionary contacts);

        void HandleProviderOutofService();
        void HandleProviderRestore();

        void HandleSwitchingMode();

        void HandleVideoStateChange( bool videoEnabled );

        bool KeepConversationWindowOpen();

        bool IsClientConversationWindowStillExist();

        bool IsClientConversationWindowInMinMaxState();

        void RestoreClientConversationWindowState();

        Int32 ClientConversationWindowHWND { get; }
        Int32 ClientConversationWindowTop { get; set; }
        Int32 ClientConversationWindowLeft { get; set; }
        Int32 ClientConversationWindowHeight { get; set; }
        Int32 ClientConversationWindowWidth { get; set; }
        bool ClientConversationWindowIsNull { get; }
        /// <summary>
        /// Position and size can be set one value at a time through the properties, or in a single
        /// call with MoveAndResizeClientConversationWindow.
        /// </summary>
        void MoveClientConversationWindow( Int32 left, Int32 top );
        void ResizeClientConversationWindow( Int32 width, Int32 height );
        void MoveAndResizeClientConversationWindow( Int32 left, Int32 top, Int32 width, Int32 height );
        void CreateConversationWindow();
        void CloseClientConversationWindow();
        void SetClientConversationWindowToNull();

        void UnsubscribeForInstantMessageEvents();

        bool IsRemoteSession { get; set; }

        bool RespondToMOCWindowDestroiedInProcess { get; set; }

        void AddConferenceParticipant(IContact participant);

        void MoveToThisWindow(IConversation conversation);

        /// <summary>
        /// Participants can be removed by AddinURI or by IContact; conference participants have
        /// their own removal method taking an AddinURI.
        /// </summary>
        void RemoveParticipant(AddinURI uri);
        void RemoveConferenceParticipant(AddinURI uri);
        void RemoveParticipant(IContact participant);

        void AddParticipant(IContact participant);

        void UpdateContactForCallButton(IContact contact);

        bool VideoCallFromPersona { get; set; }

        /// <summary>
        /// The direction type is nested in AddinConversation.
        /// </summary>
        AddinConversation.CallingDirection CallDirection { get; set; }

        bool IsThisCallEC500 { get; set; }

        bool IsCallExtendedInProgress { get; set; }

        bool FinishCheckingForEC500 { get; set; }

        bool XClickClosing { get; set; }

        /// <summary>
        /// A settable string-to-string map, with helpers that reset the list and that add or test a
        /// placeholder string.
        /// </summary>
        Dictionary<String, String> ReaddedParticipants { get; set; }
        void ResetReaddedParticipantList();
        void AddParticipantToReaddedList(string tempContactPlaceholder);
        bool HasParticipantAlreadyBeenReadded(string tempContactPlaceholder);

        bool CheckIMSession();

        bool IsCallOnLocalLine();

        bool NeedToMakeVideoCall { get; set; }

        String TabId { get; set; }
        String PaneId { get; set; }

        CS1KLineType LineType { get; set; }
    }//end interface IConversation
}//end namespace Framework
