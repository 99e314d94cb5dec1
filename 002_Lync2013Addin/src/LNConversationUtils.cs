/*
 * Adapts the Lync client model to the add-in's native interfaces. Lync Conversation, Participant
 * and ConversationWindow objects are wrapped in new LN* wrappers, and wrapper NativeObject values
 * are cast back to Lync types. Once SubscribeToConversationEvents is called, added conversations
 * are posted to the WPF dispatcher, forwarded to the bootstrapper's conversation manager, and
 * given participant handlers. Removal forwards the conversation and detaches those handlers. The
 * bootstrapper reference is the shared state behind every forwarding path. Instant messages are
 * sent asynchronously, and send failures are logged in a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Lync.Model.Conversation;
using Microsoft.Lync.Model.Extensibility;
using System.Windows;
using LyncAddin;
using Framework;
using Microsoft.Lync.Model;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;

namespace Lync2013Addin
{
    public class LNConversationUtils : LyncAddin.LyncNativeInterfaces.ILConversationUtils
    {
        private const string LOGTAG = "LNConversationUtils: ";
        /// <summary>
        /// Compared with LyncClientException.InternalCode in SendMessageCallback; exceptions
        /// carrying this code are swallowed without logging.
        /// </summary>
        private const uint CLIENT_UNAVAILABLE = 0x80EF01E0;
        /// <summary>
        /// Source of ConversationManager and ContactManager. OnConversationAdded returns early when
        /// it is null; the other handlers dereference it directly.
        /// </summary>
        private LyncBootstrapper myBootstrapper;

        public LNConversationUtils(LyncBootstrapper bootstrapper) {
            this.myBootstrapper = bootstrapper;
        }

        /// <summary>
        /// Each call returns a new helper bound to the same bootstrapper.
        /// </summary>
        public LyncAddin.LyncNativeInterfaces.ILConversationHelper CreateConversationHelper(LyncAddin.LyncAddinConversation conversation) {
            return new LNConversationHelper(this.myBootstrapper, conversation);
        }

        /// <summary>
        /// Gets all Sip address(uri strings) in the conversation participant list, delimetered by ";".
        /// </summary>
        public string GetStringParticipantList(LyncAddin.LyncNativeInterfaces.ILConversation conversation)
        {
            // NativeObject must be a Lync Conversation; the 'as' cast gives null otherwise, and
            // reading Participants then throws.
            IList<Participant> participants = (conversation.NativeObject as Conversation).Participants;
            StringBuilder builder = new StringBuilder();
            // An empty list yields a message text, not an empty string. Otherwise every URI is
            // followed by ";", so URIs A and B give "A;B;" with a trailing delimiter.
            if (participants.Count == 0)
                return "The contact list is empty.";
            else
            {
                foreach (Participant p in participants)
                {
                    builder.Append(p.Contact.Uri + ";");
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// A null cm is ignored, and a non-ConversationManager throws on the cast. Calling this
        /// twice attaches each handler twice.
        /// </summary>
        public void SubscribeToConversationEvents(Object cm)
        {
            if (cm != null)
            {
                ConversationManager conversationManager = (ConversationManager)cm;
                conversationManager.ConversationAdded += new EventHandler<ConversationManagerEventArgs>(ConversationAdded);
                conversationManager.ConversationRemoved += new EventHandler<ConversationManagerEventArgs>(ConversationRemoved);
            }
        }

        /// <summary>
        /// Removal works with freshly built delegates because delegates to the same instance method
        /// on the same object compare equal.
        /// </summary>
        public void UnSubscribeToConversationEvents(Object cm)
        {
            if (cm != null)
            {
                ConversationManager conversationManager = (ConversationManager)cm;
                conversationManager.ConversationAdded -= new EventHandler<ConversationManagerEventArgs>(ConversationAdded);
                conversationManager.ConversationRemoved -= new EventHandler<ConversationManagerEventArgs>(ConversationRemoved);
            }
        }

        /// <summary>
        /// Send is the highest dispatcher priority. BeginInvoke returns at once, so the Lync thread
        /// does not wait for OnConversationAdded.
        /// </summary>
        private void ConversationAdded(object sender, ConversationManagerEventArgs e)
        {
            // this handler is called on a lync background thread
            // need to post it to the main thread
            Application.Current.Dispatcher.BeginInvoke(new Action(() => OnConversationAdded(e)), System.Windows.Threading.DispatcherPriority.Send);
        }

        private void OnConversationAdded(ConversationManagerEventArgs e)
        {
            // we may be here after our bootstrapper is torn down.
            // bootstrapper will be null in that case.
            // therefore, check for null
            if (this.myBootstrapper == null)
            {
                return;
            }

            // The cast throws if the manager is some other implementation; the null check below
            // only catches a missing manager.
            LyncAddinConversationManager convMgr = (LyncAddinConversationManager)(this.myBootstrapper.ConversationManager);

            if (convMgr == null)
            {
                return;
            }
            
            // Participant handlers are attached only after the manager is told of the
            // conversation. Participant events are therefore raised only for conversations that
            // came through this path.
            this.myBootstrapper.ConversationManager.ConversationAdded(new LNConversation(e.Conversation));
            

            e.Conversation.ParticipantAdded += ParticipantAdded;
            e.Conversation.ParticipantRemoved += ParticipantRemoved;
        }

        /// <summary>
        /// Unlike ConversationAdded, this is not posted to the dispatcher: it runs on the thread
        /// that raises the event.
        /// </summary>
        private void ConversationRemoved(object sender, ConversationManagerEventArgs e)
        {
            this.myBootstrapper.ConversationManager.ConversationRemoved(new LNConversation(e.Conversation));

            e.Conversation.ParticipantAdded -= ParticipantAdded;
            e.Conversation.ParticipantRemoved -= ParticipantRemoved;
        }

        /// <summary>
        /// Logs the participant and, when it has a contact, its URI, then forwards a new wrapper to
        /// the conversation manager.
        /// </summary>
        private void ParticipantAdded(object sender, ParticipantCollectionChangedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "ParticipantAdded : -----------" + e.Participant.ToString());
            if (e.Participant.Contact != null)
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "ParticipantAdded Contact: " + e.Participant.Contact.Uri);

            this.myBootstrapper.ConversationManager.ParticipantAdded(new LNParticipant(e.Participant));
        }

        /// <summary>
        /// Forwards a new wrapper for the departing participant; no dispatching or null checks are
        /// done here.
        /// </summary>
        private void ParticipantRemoved(object sender, ParticipantCollectionChangedEventArgs e)
        {
            this.myBootstrapper.ConversationManager.ParticipantRemoved(new LNParticipant(e.Participant));
        }

        /// <summary>
        /// The cast is unchecked by 'as': a non-Conversation NativeObject ends in a null
        /// dereference.
        /// </summary>
        public int GetParticipantCount(LyncAddin.LyncNativeInterfaces.ILConversation con)
        {
            Conversation conversation = con.NativeObject as Conversation;
            return conversation.Participants.Count;
        }

        /// <summary>
        /// Builds a dictionary keyed by each resolved contact's SipUri. It skips the local user,
        /// participants whose URI gives a null or empty AddinURI, and participants the
        /// ContactManager cannot resolve.
        /// </summary>
        public ContactDictionary GetParticipants(LyncAddin.LyncNativeInterfaces.ILConversation con)
        {
            ContactDictionary lyncParticipants = new ContactDictionary();
            
            Conversation conversation = (Conversation)con.NativeObject;

            var participants = conversation.Participants;

            foreach (Participant p in participants)
            {
                IContact lyncExtensionContact = null;

                if (!p.IsSelf)
                {
                    AddinURI addinUri = AddinURI.Create(p.Contact.Uri);

                    if (!AddinURI.IsNullOrEmpty(addinUri))
                    {
                        lyncExtensionContact = myBootstrapper.ContactManager.GetContact(addinUri);

                        // A participant that joined by tel URI but resolved to a contact with a
                        // sip URI is replaced by a contact built from the tel URI. For example,
                        // tel participant T resolving to sip contact S stores the contact built
                        // from T, not S.
                        if (addinUri.IsTel && lyncExtensionContact != null && lyncExtensionContact.SipUri.IsSip)
                        {
                            lyncExtensionContact = myBootstrapper.ContactManager.BuildContactFromTel((Tel)addinUri);
                        }

                        if (lyncExtensionContact != null)
                        {
                            lyncParticipants.Add(lyncExtensionContact.SipUri, lyncExtensionContact);
                        }
                    }
                }
            }
            return lyncParticipants;
        }

        /// <summary>
        /// Both arguments are cast directly. Membership uses the Conversation collection's Contains
        /// on the unwrapped object.
        /// </summary>
        public bool IsConversationInConversationManager(Object cm, LyncAddin.LyncNativeInterfaces.ILConversation con)
        {
            ConversationManager conManager = (ConversationManager)cm;
            Conversation conversation = (Conversation)con.NativeObject;

            return conManager.Conversations.Contains(conversation);
        }

        /// <summary>
        /// Scans every participant of the given participant's conversation, the local user
        /// included, using IntelligentEquals. The first match is logged and returns true; no match
        /// returns false.
        /// </summary>
        public bool IsContactInParticipantConversation(IContact contact, LyncAddin.LyncNativeInterfaces.ILParticipant participant)
        {
            Participant p = (Participant)participant.NativeObject;
            foreach (Participant part in p.Conversation.Participants)
            {
                if (contact.SipUri.IntelligentEquals(part.Contact.Uri))
                {
                    string logTag = "LNConversationUtils: ";
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, logTag + "Lookup Contact: found " + contact.Name + " in Lync conversation");
                    return true;
                }
            }
            return false;
        }

        public LyncAddin.LyncNativeInterfaces.ILConversationWindow GetConversationWindow(LyncAddin.LyncNativeInterfaces.ILConversation con)
        {
            Conversation lyncConversation = (Conversation)con.NativeObject;
            // The automation object is fetched on each call, and the resulting window is wrapped
            // anew.
            ConversationWindow lyncConversationWindow = LyncClient.GetAutomation().GetConversationWindow(lyncConversation);
            return new LNConversationWindow(lyncConversationWindow);
        }

        /// <summary>
        /// A fresh list is built on every read, wrapping each client conversation in a new
        /// LNConversation.
        /// </summary>
        public IList<LyncAddin.LyncNativeInterfaces.ILConversation> GetNativeConversations
        {
            get
            {
                IList<LyncAddin.LyncNativeInterfaces.ILConversation> conversations = new List<LyncAddin.LyncNativeInterfaces.ILConversation>();

                LyncClient client = LyncClient.GetClient(false);

                // When no client is returned, the getter yields an empty list instead of throwing.
                if (null != client)
                {
                    foreach (Conversation con in client.ConversationManager.Conversations)
                    {
                        conversations.Add(new LNConversation(con));
                    }
                }

                return conversations;
            }
        }

        /// <summary>
        /// Both NativeObjects are cast without checks; the add request goes straight to the Lync
        /// conversation.
        /// </summary>
        public void AddParticipant(LyncAddin.LyncNativeInterfaces.ILConversation conver, LyncAddin.LyncNativeInterfaces.ILContact con)
        {
            Conversation conversation = (Conversation)conver.NativeObject;
            conversation.AddParticipant((Contact)con.NativeObject);
        }

        /// <summary>
        /// Null arguments make this a no-op. Only the first participant whose contact URI matches
        /// uri.Uri ignoring case is removed, so "sip:A@x" matches "SIP:a@x".
        /// </summary>
        public void RemoveParticipant(LyncAddin.LyncNativeInterfaces.ILConversation conver, AddinURI uri)
        {
            if (conver == null || uri == null)
                return;

            Conversation con = (Conversation)conver.NativeObject;
            Participant participant = null;

            foreach (Participant p in con.Participants)
            {
                if (uri.Uri.Equals(p.Contact.Uri, StringComparison.InvariantCultureIgnoreCase))
                {
                    participant = p;
                    break;
                }
            }

            if (participant != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "RemoveParticpant: " + uri);
                con.RemoveParticipant(participant);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "RemoveParticpant: contact not found");
            }
        }

        /// <summary>
        /// Wraps the window's conversation in a new LNConversation each call.
        /// </summary>
        public LyncAddin.LyncNativeInterfaces.ILConversation GetConversation(LyncAddin.LyncNativeInterfaces.ILConversationWindow conWin)
        {
            ConversationWindow win = (ConversationWindow)conWin.NativeObject;
            return new LNConversation(win.Conversation);
        }

        public string GetContactURI(LyncAddin.LyncNativeInterfaces.ILParticipant part)
        {
            Participant p = (Participant)part.NativeObject;
            return p.Contact.Uri;
        }

        /// <summary>
        /// Returns a new wrapper for the conversation the participant belongs to.
        /// </summary>
        public LyncAddin.LyncNativeInterfaces.ILConversation GetConversation(LyncAddin.LyncNativeInterfaces.ILParticipant part)
        {
            Participant p = (Participant)part.NativeObject;
            return new LNConversation(p.Conversation);
        }

        /// <summary>
        /// Sends one plain-text part. If the modality cannot currently send, the message is dropped
        /// with no log or error. Completion is handled in SendMessageCallback, with the modality
        /// passed as async state.
        /// </summary>
        public void SendIMMessage(LyncAddin.LyncNativeInterfaces.ILConversation con, string message)
        {
            Conversation conversation = (Conversation)con.NativeObject;
            InstantMessageModality modality = (InstantMessageModality)conversation.Modalities[ModalityTypes.InstantMessage];

            // Package an instance message.
            IDictionary<InstantMessageContentType, string> messages = new Dictionary<InstantMessageContentType, string>();
            messages.Add(InstantMessageContentType.PlainText, message);

            // Send the message.
            if (modality.CanInvoke(ModalityAction.SendInstantMessage))
            {
                    modality.BeginSendMessage(messages, new AsyncCallback(SendMessageCallback), modality);
            }
        }

        /// <summary>
        /// Same flow as SendIMMessage, but the single part is tagged as HTML.
        /// </summary>
        public void SendIMMessageHTML(LyncAddin.LyncNativeInterfaces.ILConversation con, string message)
        {
            Conversation conversation = (Conversation)con.NativeObject;
            InstantMessageModality modality = (InstantMessageModality)conversation.Modalities[ModalityTypes.InstantMessage];

            // Package an instance message.
            IDictionary<InstantMessageContentType, string> messages = new Dictionary<InstantMessageContentType, string>();
            messages.Add(InstantMessageContentType.Html, message);

            // Send the message.
            if (modality.CanInvoke(ModalityAction.SendInstantMessage))
            {
                    modality.BeginSendMessage(messages, new AsyncCallback(SendMessageCallback), modality);
            }
        }

        /// <summary>
        /// Recovers the modality from AsyncState to finish the send, and EndSendMessage rethrows
        /// any error from the send. A LyncClientException is logged unless its code is
        /// CLIENT_UNAVAILABLE; other exception types are not caught here.
        /// </summary>
        private void SendMessageCallback(IAsyncResult ar)
        {
            InstantMessageModality modality = (InstantMessageModality)ar.AsyncState;
            try
            {
                modality.EndSendMessage(ar);
            }
            catch (LyncClientException ex)
            {
                if (ex.InternalCode != CLIENT_UNAVAILABLE)
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "Lync Client Exception on EndSendMessage ");
            }
        }
    }
}
