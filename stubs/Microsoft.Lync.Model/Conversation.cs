// Stand-in for the Lync 2013 client SDK (Microsoft.Lync.Model.Conversation): conversations, participants and the
// instant-message modality, held in memory by the stand-in client (see LyncClient.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Lync.Model.Conversation
{
    public enum ModalityTypes
    {
        InstantMessage = 1,
        AudioVideo = 2
    }

    public enum ModalityAction
    {
        SendInstantMessage = 1
    }

    public enum ModalityProperty
    {
        FocusAttentionState = 1
    }

    public enum InstantMessageContentType
    {
        PlainText = 0,
        Html = 1
    }

    public class ConversationManagerEventArgs : EventArgs
    {
        internal ConversationManagerEventArgs(Conversation conversation)
        {
            Conversation = conversation;
        }

        public Conversation Conversation { get; private set; }
    }

    public class ParticipantCollectionChangedEventArgs : EventArgs
    {
        internal ParticipantCollectionChangedEventArgs(Participant participant)
        {
            Participant = participant;
        }

        public Participant Participant { get; private set; }
    }

    public class MessageSentEventArgs : EventArgs
    {
        internal MessageSentEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    /// <summary>The client's conversations.</summary>
    public class ConversationManager
    {
        private readonly LyncClient client;
        private readonly List<Conversation> conversations = new List<Conversation>();

        internal ConversationManager(LyncClient client)
        {
            this.client = client;
        }

        public IList<Conversation> Conversations
        {
            get { lock (conversations) { return new ReadOnlyCollection<Conversation>(new List<Conversation>(conversations)); } }
        }

        public event EventHandler<ConversationManagerEventArgs> ConversationAdded;
        public event EventHandler<ConversationManagerEventArgs> ConversationRemoved;

        /// <summary>A new conversation with the signed-in user as its first participant.</summary>
        public Conversation AddConversation()
        {
            client.CheckSignedIn();
            Conversation conversation = new Conversation(this, client.Self.Contact);
            lock (conversations)
            {
                conversations.Add(conversation);
            }
            EventHandler<ConversationManagerEventArgs> handler = ConversationAdded;
            if (handler != null)
            {
                handler(this, new ConversationManagerEventArgs(conversation));
            }
            return conversation;
        }

        internal void Remove(Conversation conversation)
        {
            bool removed;
            lock (conversations)
            {
                removed = conversations.Remove(conversation);
            }
            EventHandler<ConversationManagerEventArgs> handler = ConversationRemoved;
            if (removed && handler != null)
            {
                handler(this, new ConversationManagerEventArgs(conversation));
            }
        }
    }

    /// <summary>A conversation: its participants and modalities.</summary>
    public class Conversation
    {
        private readonly ConversationManager manager;
        private readonly List<Participant> participants = new List<Participant>();

        internal Conversation(ConversationManager manager, Contact self)
        {
            this.manager = manager;
            // Only the instant-message modality is present, while the real client's conversations
            // also carry AudioVideo, so looking up ModalityTypes.AudioVideo here throws
            // KeyNotFoundException.
            Modalities = new Dictionary<ModalityTypes, Modality> { { ModalityTypes.InstantMessage, new InstantMessageModality(this) } };
            participants.Add(new Participant(this, self, true));
        }

        public IList<Participant> Participants
        {
            get { lock (participants) { return new ReadOnlyCollection<Participant>(new List<Participant>(participants)); } }
        }

        public IDictionary<ModalityTypes, Modality> Modalities { get; private set; }

        internal bool Ended { get; private set; }

        public event EventHandler<ParticipantCollectionChangedEventArgs> ParticipantAdded;
        public event EventHandler<ParticipantCollectionChangedEventArgs> ParticipantRemoved;

        public Participant AddParticipant(Contact contact)
        {
            if (Ended)
            {
                throw new OperationException("The conversation has ended.");
            }
            Participant participant = new Participant(this, contact, false);
            lock (participants)
            {
                participants.Add(participant);
            }
            EventHandler<ParticipantCollectionChangedEventArgs> handler = ParticipantAdded;
            if (handler != null)
            {
                handler(this, new ParticipantCollectionChangedEventArgs(participant));
            }
            return participant;
        }

        public bool RemoveParticipant(Participant participant)
        {
            bool removed;
            lock (participants)
            {
                removed = participants.Remove(participant);
            }
            EventHandler<ParticipantCollectionChangedEventArgs> handler = ParticipantRemoved;
            if (removed && handler != null)
            {
                handler(this, new ParticipantCollectionChangedEventArgs(participant));
            }
            return removed;
        }

        public void End()
        {
            if (Ended)
            {
                return;
            }
            Ended = true;
            manager.Remove(this);
        }
    }

    public class Participant
    {
        internal Participant(Conversation conversation, Contact contact, bool isSelf)
        {
            Conversation = conversation;
            Contact = contact;
            IsSelf = isSelf;
        }

        public Conversation Conversation { get; private set; }
        public Contact Contact { get; private set; }
        public bool IsSelf { get; private set; }

        public override string ToString()
        {
            return Contact.Uri;
        }
    }

    public abstract class Modality
    {
        protected Modality(Conversation conversation)
        {
            Conversation = conversation;
            Properties = new Dictionary<ModalityProperty, object>();
        }

        public Conversation Conversation { get; private set; }
        public IDictionary<ModalityProperty, object> Properties { get; private set; }
    }

    /// <summary>The conversation's instant messages: what is sent or received is raised as InstantMessageReceived.</summary>
    public class InstantMessageModality : Modality
    {
        internal InstantMessageModality(Conversation conversation) : base(conversation) { }

        public event EventHandler<MessageSentEventArgs> InstantMessageReceived;

        public bool CanInvoke(ModalityAction action)
        {
            return action == ModalityAction.SendInstantMessage && !Conversation.Ended && Conversation.Participants.Count > 1;
        }

        /// <summary>
        /// The callback runs on this thread before the method returns, and a failure is kept in the
        /// result and thrown by EndSendMessage rather than here.
        /// </summary>
        public IAsyncResult BeginSendMessage(IDictionary<InstantMessageContentType, string> messages, AsyncCallback callback, object state)
        {
            if (!CanInvoke(ModalityAction.SendInstantMessage))
            {
                return CompletedAsyncResult.Complete(callback, state, null, new OperationException("No one to send the message to."));
            }
            // Each dictionary entry is raised as a message of its own, so a message given both as
            // plain text and as HTML arrives twice here, while the SDK takes the entries as
            // formats of one message and sends it once.
            foreach (string text in messages.Values)
            {
                Receive(text);
            }
            return CompletedAsyncResult.Complete(callback, state, null);
        }

        public void EndSendMessage(IAsyncResult ar)
        {
            CompletedAsyncResult.End(ar);
        }

        /// <summary>Host side: a message arrives in the conversation.</summary>
        public void Receive(string text)
        {
            Properties[ModalityProperty.FocusAttentionState] = text;
            EventHandler<MessageSentEventArgs> handler = InstantMessageReceived;
            if (handler != null)
            {
                handler(this, new MessageSentEventArgs(text));
            }
        }
    }
}
