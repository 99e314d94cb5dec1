/*
 * Contract for one conference: it handles conference and call events, starts, ends, holds and
 * resumes the conference, adds conversations to it, and identifies conference and leader
 * conversations by session id or by reference.
 */
using System;

namespace Framework
{
    public interface IConference
    {
        void HandleConferenceEvent(ConferenceEventArgs e);
        void HandleCallEvent(CallEventArgs e);
        void StartConference();
        void EndConference();
        void HoldConference();
        void UnholdConference();
        void CleanUp();
        void AddToConference(IConversation conferencee);
        bool IsConferenceConversation(String sessionId);
        bool IsLeaderConversation(IConversation con);
        String ConferenceLeaderConversationId { get; }
        bool ConferenceEnded { get; set; }
        String ConferenceId { get; set; }
    }
}
