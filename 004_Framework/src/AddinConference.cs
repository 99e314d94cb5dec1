/*
 * Tracks a conference on the active provider: a leader conversation plus the conversations joined
 * to it. Requests to create, join, end, hold and unhold go to whichever provider the
 * bootstrapper's preferred device manager holds active when the call is made. Call events are
 * routed to the matching member conversation by session id. The object marks itself ended through
 * CleanUp when the leader's call disconnects or fails, or when a conference event reports Ended or
 * Disconnected. Each join passes whatever ConferenceId holds at that moment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;

namespace Framework
{
    /// <summary>
    /// A conference the engine reports on a session: the leader conversation and the conversations joined to it.
    /// Call events of its sessions go to their conversations; the conference ends with its leader.
    /// </summary>
    public class AddinConference : IConference
    {
        private const string LOGTAG = "AddinConference: ";

        private IBootstrapper myBootstrapper;
        private IConversation leader;
        private List<IConversation> conferencees = new List<IConversation>();

        public AddinConference(IBootstrapper bootstrapper, IConversation leaderConversation, IConversation conferencee)
        {
            myBootstrapper = bootstrapper;
            leader = leaderConversation;
            if (conferencee != null)
            {
                conferencees.Add(conferencee);
            }
        }

        public String ConferenceId { get; set; }

        public bool ConferenceEnded { get; set; }

        public String ConferenceLeaderConversationId
        {
            get { return leader == null ? null : leader.SessionID; }
        }

        /// <summary>
        /// Read on each use, so every request goes to the provider active at that moment, not the
        /// one active at construction.
        /// </summary>
        private IProvider ActiveProvider
        {
            get { return myBootstrapper.PreferredDeviceManager.ActiveProvider; }
        }

        /// <summary>
        /// Creates the conference, then joins every conferencee already in the list (the
        /// constructor's one, if given, and any added earlier) using the current ConferenceId.
        /// </summary>
        public void StartConference()
        {
            ActiveProvider.CreateConference();
            foreach (IConversation conferencee in conferencees)
            {
                ActiveProvider.JoinToConference(conferencee.SessionID, ConferenceId);
            }
        }

        /// <summary>
        /// The conversation is kept in the list so its call events are routed here, and the
        /// provider is asked to join it right away.
        /// </summary>
        public void AddToConference(IConversation conferencee)
        {
            conferencees.Add(conferencee);
            ActiveProvider.JoinToConference(conferencee.SessionID, ConferenceId);
        }

        public void EndConference()
        {
            ActiveProvider.EndConference(ConferenceId, ConferenceLeaderConversationId);
            ConferenceEnded = true;
        }

        public void HoldConference()
        {
            ActiveProvider.HoldConference(ConferenceId);
        }

        public void UnholdConference()
        {
            ActiveProvider.UnholdConference(ConferenceId);
        }

        /// <summary>
        /// Only the member list is cleared; the leader reference stays, so the leader's session id
        /// still matches in IsConferenceConversation.
        /// </summary>
        public void CleanUp()
        {
            conferencees.Clear();
            ConferenceEnded = true;
        }

        /// <summary>
        /// Example: with leader session "A" and a conferencee "B", both "A" and "B" give true,
        /// while null or "" give false.
        /// </summary>
        public bool IsConferenceConversation(String sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return false;
            }
            return sessionId == ConferenceLeaderConversationId || conferencees.Exists(c => c.SessionID == sessionId);
        }

        public bool IsLeaderConversation(IConversation con)
        {
            return con != null && con == leader;
        }

        public void HandleCallEvent(CallEventArgs e)
        {
            // The leader is matched first by session id, otherwise the first conferencee with the
            // event's session id; an unknown session gives null and the event is not forwarded.
            IConversation con = e.SessionID == ConferenceLeaderConversationId ? leader : conferencees.Find(c => c.SessionID == e.SessionID);
            if (con != null)
            {
                con.HandleCallEvent(e);
            }
            // The conference ends with its leader: a Disconnected or Failed event on the leader
            // clears the members and marks it ended, after the leader has handled the event.
            if (con == leader && (AddinConversationState.Disconnected.Equals(e.State) || AddinConversationState.Failed.Equals(e.State)))
            {
                CleanUp();
            }
        }

        public void HandleConferenceEvent(ConferenceEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Conference " + e.ConferenceID + " session " + e.SessionID + " " + e.State);
            // Other conference states are only logged.
            if (AddinConversationState.Ended.Equals(e.State) || AddinConversationState.Disconnected.Equals(e.State))
            {
                CleanUp();
            }
        }
    }
}
