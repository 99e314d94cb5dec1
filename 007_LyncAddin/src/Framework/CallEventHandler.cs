using System;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// Receives the call events of the active provider and hands each one to the conversation it belongs to:
    /// by session, to the conference that holds the session, to the outgoing conversation of the called number,
    /// or to a new incoming conversation when a call alerts. While disabled, or while the conversation manager suppresses
    /// call events, the events go to the conversation manager's disabled handling.
    /// </summary>
    public class CallEventHandler : ICallEventHandler, IManageable
    {
        private const string LOGTAG = "CallEventHandler: ";

        private IBootstrapper myBootstrapper;
        private IConversationManager myConversationManager;
        private IContactManager myContactManager;
        private bool enabled = false;

        public CallEventHandler(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
        }

        #region IManageable

        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing");
            myConversationManager = myBootstrapper.ConversationManager;
            myContactManager = myBootstrapper.ContactManager;
        }

        public bool Enable()
        {
            enabled = true;
            return enabled;
        }

        public bool Disable()
        {
            enabled = false;
            return true;
        }

        #endregion

        /// <summary>
        /// Hands a provider event to the conversation (or conference) it belongs to.
        /// </summary>
        /// <param name="e">The call or conference event</param>
        public void HandleCallEvent(AbstractEventArgs e)
        {
            if (e == null || myConversationManager == null)
            {
                return;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleCallEvent " + e);

            if (!enabled || myConversationManager.SuppressCallEvents)
            {
                myConversationManager.HandleCallEventDuringDisable(e);
                return;
            }

            IConference conference = myConversationManager.ActiveConference;
            ConferenceEventArgs conferenceEvent = e as ConferenceEventArgs;
            if (conferenceEvent != null)
            {
                if (conference != null)
                {
                    conference.HandleConferenceEvent(conferenceEvent);
                }
                return;
            }

            CallEventArgs callEvent = e as CallEventArgs;
            if (callEvent == null)
            {
                return;
            }

            if (conference != null && conference.IsConferenceConversation(callEvent.SessionID))
            {
                conference.HandleCallEvent(callEvent);
                return;
            }

            IConversation con = myConversationManager.findAssociatedConversationbySessionID(callEvent.SessionID);
            if (con == null && !AddinConversationState.Alerting.Equals(callEvent.State))
            {
                // an outgoing call gets its session with its first event
                con = myConversationManager.FindAssociatedConversationByCalled(callEvent.Called);
            }

            if (con != null)
            {
                con.HandleCallEvent(callEvent);
            }
            else if (AddinConversationState.Alerting.Equals(callEvent.State))
            {
                ContactDictionary contacts = new ContactDictionary();
                IContact caller = myContactManager.GetContact(callEvent.Calling);
                if (caller == null)
                {
                    caller = myContactManager.BuildContactFromTel(callEvent.Calling);
                }
                if (caller != null)
                {
                    contacts.Add(caller.SipUri, caller);
                }
                myConversationManager.CreateIncomingConversation(callEvent, contacts);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "No conversation for " + callEvent);
            }
        }
    }
}
