/*
 * Connects the Lync client's ConversationManager and Conversation objects to the add-in's
 * LyncAddinConversationManager and its ILConversation and ILParticipant interfaces.
 * SubscribeToConversationEvents attaches the manager handlers. An added conversation is queued
 * onto the WPF dispatcher, passed on wrapped in an LNConversation, and then has its participant
 * events hooked; a removed one is passed on and unhooked. The other members cast NativeObject back
 * to the Lync type, so they need wrappers built on Lync Model objects. The bootstrapper given to
 * the constructor is the shared state the handlers use to reach the conversation and contact
 * managers.
 */
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Lync.Model.Conversation;
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Extensibility;
using Galdevia.UCA.Logger;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Framework;
using LyncAddin;

namespace Lync2013Addin
{
    public class LNConversationUtils: ILConversationUtils
    {
        private const string LOGTAG = "LNConversationUtils: ";
        /// <summary>
        /// SendMessageCallback compares this value with LyncClientException.InternalCode, and
        /// exceptions carrying it are not logged.
        /// </summary>
        private const uint CLIENT_UNAVAILABLE = 0x80EF01E0u;

        #region ILConversationHelpers Members
        private LyncBootstrapper myBootstrapper; 

        public LNConversationUtils(LyncBootstrapper bootstrapper)
	    {
            myBootstrapper = bootstrapper;
	    }

        /// <summary>
        /// Returns a new helper on every call, bound to the stored bootstrapper and the given
        /// conversation.
        /// </summary>
        public ILConversationHelper CreateConversationHelper(LyncAddin.LyncAddinConversation conversation)
        {
            return new LNConversationHelper(myBootstrapper,conversation);
        }
        #endregion

        #region ILConversationUtils Members
        
        #region New COde written for Lync UI
        
        /// <summary>
        /// Appends each participant's contact URI followed by a semicolon, so participants a and b
        /// give "a;b;" with a trailing separator. An empty list returns a fixed message rather than
        /// an empty string.
        /// </summary>
        public String GetStringParticipantList(ILConversation conversation)
        {
            IList<Participant> conPartList = ((Conversation)conversation.NativeObject).Participants;
            StringBuilder sb = new StringBuilder();
            if (conPartList.Count == 0)
            {
                return "The contact list is empty.";
            }
            foreach (Participant conPart in conPartList)
            {
                sb.Append(conPart.Contact.Uri + ";");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only a ConversationManager is accepted, and null is ignored. Calling this twice attaches
        /// each handler twice, because += does not remove duplicates.
        /// </summary>
        public void SubscribeToConversationEvents(object cm)
        {
            if (cm != null)
            {
                ConversationManager conMng = (ConversationManager)cm;
                conMng.ConversationAdded += new EventHandler<ConversationManagerEventArgs>(ConversationAdded);
                conMng.ConversationRemoved += new EventHandler<ConversationManagerEventArgs>(ConversationRemoved);
            }
        }
        /// <summary>
        /// Removing a freshly created delegate works because delegate equality compares target and
        /// method, not the delegate instance.
        /// </summary>
        public void UnSubscribeToConversationEvents(object cm)
        {
            if (cm != null)
            {
                ConversationManager conMng = (ConversationManager)cm;
                conMng.ConversationAdded -= new EventHandler<ConversationManagerEventArgs>(ConversationAdded);
                conMng.ConversationRemoved -= new EventHandler<ConversationManagerEventArgs>(ConversationRemoved);
            }
        }

        /// <summary>
        /// Fired when Conversation Added by Lync
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConversationAdded(object sender, ConversationManagerEventArgs e)
        {            
            // BeginInvoke queues OnConversationAdded on the application dispatcher at Send
            // priority and returns without waiting, so the add-in manager is updated on the UI
            // thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                OnConversationAdded(e)), System.Windows.Threading.DispatcherPriority.Send
            );               
        }
        /// <summary>
        /// Method that Processe ConversationAdded Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConversationAdded(ConversationManagerEventArgs e)
        {
            // When either the bootstrapper or its conversation manager is missing, the event is
            // dropped and no participant handlers are attached.
            if (myBootstrapper == null)
            {
                return;
            }
           
            LyncAddinConversationManager conMnr = (LyncAddinConversationManager)myBootstrapper.ConversationManager;
            if (conMnr == null)
            {
                return;
            }

            ((LyncAddinConversationManager)myBootstrapper.ConversationManager).ConversationAdded(new LNConversation(e.Conversation));

            
            // Participant handlers are attached only after the manager has been told about the
            // conversation. ConversationRemoved detaches these same handlers.
            e.Conversation.ParticipantAdded += new EventHandler<ParticipantCollectionChangedEventArgs>(ParticipantAdded);
            e.Conversation.ParticipantRemoved += new EventHandler<ParticipantCollectionChangedEventArgs>(ParticipantRemoved);
        }
        /// <summary>
        /// Unlike the added path, this runs directly on the thread that raised the event rather
        /// than through the dispatcher.
        /// </summary>
        private void ConversationRemoved(object sender, ConversationManagerEventArgs e)
        {
            ((LyncAddinConversationManager)myBootstrapper.ConversationManager).ConversationRemoved(new LNConversation(e.Conversation));

            e.Conversation.ParticipantAdded -= new EventHandler<ParticipantCollectionChangedEventArgs>(ParticipantAdded);
            e.Conversation.ParticipantRemoved -= new EventHandler<ParticipantCollectionChangedEventArgs>(ParticipantRemoved);
        }


        #region Participant Add/Remove Events
        void ParticipantAdded(object sender, ParticipantCollectionChangedEventArgs e)
        {
            // Logs the participant at Verbose level, then forwards it to the manager wrapped in a
            // new LNParticipant.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ParticipantAdded : -----------" + e.Participant.ToString());
            ((LyncAddinConversationManager)myBootstrapper.ConversationManager).ParticipantAdded(new LNParticipant(e.Participant));
        }

        void ParticipantRemoved(object sender, ParticipantCollectionChangedEventArgs e)
        {
            ((LyncAddinConversationManager)myBootstrapper.ConversationManager).ParticipantRemoved(new LNParticipant(e.Participant));
        }
        #endregion
                
        /// <summary>
        /// Counts every entry in Participants, including the local user's entry that
        /// GetParticipants skips through IsSelf.
        /// </summary>
        public int GetParticipantCount(ILConversation con)
        {
            Conversation convrst = (Conversation)con.NativeObject;
            return convrst.Participants.Count;
        }

        /// <summary>
        /// Builds a dictionary keyed by SipUri that holds the add-in contact for each non-self
        /// participant. Participants whose URI is null or empty, or for which no contact is
        /// resolved, are left out.
        /// </summary>
        public ContactDictionary GetParticipants(ILConversation con)
        {
                Conversation nativeCon = (Conversation)con.NativeObject;
                IList<Participant> participants = nativeCon.Participants;
                ContactDictionary dl = new ContactDictionary();
                IContact cont = null;
                AddinURI addinURI;
                foreach (Participant participant in participants)
                {
                    cont = null;
                    if (participant.IsSelf == false) //If participant is self, SIP, FederatedPartySIP is null and hence don't change available fields in cont
                    {
                        addinURI = AddinURI.Create(participant.Contact.Uri);
                        if (!AddinURI.IsNullOrEmpty(addinURI))
                        {
                            cont = myBootstrapper.ContactManager.GetContact(addinURI);
                            // When the participant joined by a tel URI but the looked-up contact
                            // has a SIP address, the contact is rebuilt from the tel number
                            // instead.
                            if (addinURI.IsTel && cont.SipUri.IsSip)
                            {
                                cont = myBootstrapper.ContactManager.BuildContactFromTel((Tel)addinURI);
                            }
                        }
                        if (cont != null)
                        {                            
                            dl.Add(cont.SipUri, cont);
                        }                       
                    }
                }
                return dl;
        }
        /// <summary>
        /// This method check whether a provided conversation is in the conversation manager
        /// </summary>
        /// <param name="cm"></param>
        /// <param name="con"></param>
        /// <returns></returns>
        public bool IsConversationInConversationManager(object cm, ILConversation con)
        {
            ConversationManager nativeMng = (ConversationManager)cm;
            Conversation nativeCon = (Conversation)con.NativeObject;           
            // Membership is decided by the native manager's Conversations list, which needs a
            // ConversationManager and an ILConversation wrapping a Lync Conversation.
            return nativeMng.Conversations.Contains(nativeCon);
        }

        /// <summary>
        /// Compares the contact's SipUri with the URI of each participant in that participant's
        /// conversation using IntelligentEquals. It returns true at the first match and false when
        /// none match.
        /// </summary>
        public bool IsContactInParticipantConversation(Framework.IContact contact, ILParticipant participant)
        {
            Participant nativePp = (Participant)participant.NativeObject;
            foreach (Participant pp in nativePp.Conversation.Participants)
            {
                if (contact.SipUri.IntelligentEquals(pp.Contact.Uri))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Lookup Contact: found " + contact.Name + " in Lync conversation");
                    return true;
                }
            }
            return false;
        }

        public ILConversationWindow GetConversationWindow(ILConversation con)
        {
            Conversation conversation = (Conversation)con.NativeObject;
            // Looks up the window through the Lync automation object and wraps it in a new
            // LNConversationWindow.
            ConversationWindow conWind = LyncClient.GetAutomation().GetConversationWindow(conversation);
            return new LNConversationWindow(conWind);
        }

        #region Get Conversations
        /// <summary>
        /// Builds a new list on every read, wrapping each native conversation in a fresh
        /// LNConversation. It returns an empty list when GetClient yields null.
        /// </summary>
        public System.Collections.Generic.IList<ILConversation> GetNativeConversations
        {
            get
            {
                System.Collections.Generic.IList<ILConversation> convList = new List<ILConversation>();
                Microsoft.Lync.Model.LyncClient nativeClient = Microsoft.Lync.Model.LyncClient.GetClient(false);
                if (nativeClient != null)
                {
                    foreach (Conversation conv in nativeClient.ConversationManager.Conversations)
                    {
                        convList.Add(new LNConversation(conv));
                    }
                }                
                return convList;
            }
        }

        /// <summary>
        /// This method is used to add participant
        /// </summary>
        /// <param name="conver"></param>
        /// <param name="con"></param>
        public void AddParticipant(ILConversation conver, ILContact con)
        {
            Conversation nativeConver = (Conversation)conver.NativeObject;
            // Both arguments must wrap Lync objects: a Conversation and a
            // Microsoft.Lync.Model.Contact respectively.
            nativeConver.AddParticipant((Microsoft.Lync.Model.Contact)con.NativeObject);
        }

        public ILConversation GetConversation(ILConversationWindow conWin)
        {
            ConversationWindow nativeWind = (ConversationWindow)conWin.NativeObject;
            return new LNConversation(nativeWind.Conversation);
        }
        #endregion


        public string GetContactURI(ILParticipant part)
        {
            Participant nativePart = (Participant)part.NativeObject;
            return nativePart.Contact.Uri;
        }

        public ILConversation GetConversation(ILParticipant part)
        {
            Participant nativePart = (Participant)part.NativeObject;
            return new LNConversation(nativePart.Conversation);
        }

        #endregion


        #region SendIMMessage

        public void SendIMMessage(ILConversation con, string message)
        {
            Conversation nativeCon = (Conversation)con.NativeObject;
            // Sends the text as the PlainText entry of the IM modality's content dictionary.
            InstantMessageModality mdl = (InstantMessageModality)nativeCon.Modalities[ModalityTypes.InstantMessage];
            IDictionary<InstantMessageContentType, String> msgContents = new Dictionary<InstantMessageContentType, string>();
            msgContents.Add(InstantMessageContentType.PlainText, message);
            // When the modality cannot send, the message is dropped silently and no callback runs.
            if (mdl.CanInvoke(ModalityAction.SendInstantMessage))
            {
                // The modality is passed as the async state so that the callback can call
                // EndSendMessage on the same object.
                mdl.BeginSendMessage(msgContents, SendMessageCallback, mdl);
            }
        }

        /// <summary>
        /// Only LyncClientException is caught here. For any other internal code, it is logged at
        /// Verbose level together with the exception.
        /// </summary>
        void SendMessageCallback(IAsyncResult ar)
        {
            InstantMessageModality mdl = (InstantMessageModality)ar.AsyncState;
            try
            {
                mdl.EndSendMessage(ar);
            }
            catch (LyncClientException e)
            {
                if (e.InternalCode != CLIENT_UNAVAILABLE) //Client destroyed but app did not exit
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Lync Client Exception on EndSendMessage ");
                }
            }
        }

        #endregion
        #endregion
    }
}
