// Stand-in for the Lync 2013 client SDK (Microsoft.Lync.Model): the Lync client is the host program and can't run here.
// The client lives in this process, in memory: a signed-in self, contacts in groups, conversations with participants and
// an instant-message modality, and conversation windows, raising the events that the add-in subscribes to.
// Only the members that the add-in calls, plus the host's own actions (Start, SetState) that a run or a test uses in
// place of the real client.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Lync.Model
{
    public enum ClientState
    {
        Invalid = -1,
        Uninitialized = 0,
        SignedOut = 1,
        SigningIn = 2,
        SignedIn = 3,
        SigningOut = 4,
        ShuttingDown = 5
    }

    public class ClientStateChangedEventArgs : EventArgs
    {
        internal ClientStateChangedEventArgs(ClientState oldState, ClientState newState)
        {
            OldState = oldState;
            NewState = newState;
        }

        public ClientState OldState { get; private set; }
        public ClientState NewState { get; private set; }

        /// <summary>The client's reason code for the change (0: none).</summary>
        public int StatusCode { get; internal set; }
    }

    /// <summary>The running Lync client.</summary>
    public class LyncClient
    {
        private static LyncClient running;

        private LyncClient(string selfUri)
        {
            Uri = selfUri;
            ContactManager = new ContactManager(this);
            Self = new Self(ContactManager.GetContactByUri(selfUri));
            ConversationManager = new Conversation.ConversationManager(this);
            Automation = new Extensibility.Automation(this);
            State = ClientState.SignedIn;
        }

        /// <summary>Host side: starts the client, signed in as the given SIP URI, and returns it.</summary>
        public static LyncClient Start(string selfUri)
        {
            running = new LyncClient(selfUri);
            return running;
        }

        /// <summary>Host side: the client process ends; GetClient fails from now on.</summary>
        public static void Exit()
        {
            running = null;
        }

        public static LyncClient GetClient()
        {
            return GetClient(false);
        }

        public static LyncClient GetClient(bool sideBySide)
        {
            LyncClient client = running;
            if (client == null)
            {
                throw new ClientNotFoundException("The Lync client is not running.");
            }
            return client;
        }

        public static Extensibility.Automation GetAutomation()
        {
            return GetClient().Automation;
        }

        internal Extensibility.Automation Automation { get; private set; }

        public string Uri { get; private set; }
        public ClientState State { get; private set; }
        public Self Self { get; private set; }
        public ContactManager ContactManager { get; private set; }
        public Conversation.ConversationManager ConversationManager { get; private set; }

        public event EventHandler<ClientStateChangedEventArgs> StateChanged;

        /// <summary>Host side: the client moves to another state (signing out, shutting down, ...).</summary>
        public void SetState(ClientState newState)
        {
            ClientState oldState = State;
            State = newState;
            EventHandler<ClientStateChangedEventArgs> handler = StateChanged;
            if (handler != null && oldState != newState)
            {
                handler(this, new ClientStateChangedEventArgs(oldState, newState));
            }
        }

        internal void CheckSignedIn()
        {
            if (State != ClientState.SignedIn)
            {
                throw new NotSignedInException("The Lync client is not signed in.");
            }
        }
    }

    /// <summary>An asynchronous operation of the client; the in-memory client completes each one at once.</summary>
    internal class CompletedAsyncResult : IAsyncResult
    {
        private readonly ManualResetEvent wait = new ManualResetEvent(true);

        internal CompletedAsyncResult(object state, object result, Exception error)
        {
            AsyncState = state;
            Result = result;
            Error = error;
        }

        internal static IAsyncResult Complete(AsyncCallback callback, object state, object result, Exception error = null)
        {
            CompletedAsyncResult ar = new CompletedAsyncResult(state, result, error);
            if (callback != null)
            {
                callback(ar);
            }
            return ar;
        }

        internal static object End(IAsyncResult ar)
        {
            CompletedAsyncResult result = ar as CompletedAsyncResult;
            if (result == null)
            {
                throw new ArgumentException("Not an operation of this client.", "ar");
            }
            if (result.Error != null)
            {
                throw result.Error;
            }
            return result.Result;
        }

        internal object Result { get; private set; }
        internal Exception Error { get; private set; }
        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return wait; } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }

    #region Exceptions

    public class LyncClientException : Exception
    {
        public LyncClientException(string message) : base(message) { }
        public uint InternalCode { get; set; }
    }

    public class ClientNotFoundException : LyncClientException
    {
        public ClientNotFoundException(string message) : base(message) { }
    }

    public class NotStartedByUserException : LyncClientException
    {
        public NotStartedByUserException(string message) : base(message) { }
    }

    public class NotSignedInException : LyncClientException
    {
        public NotSignedInException(string message) : base(message) { }
    }

    public class ItemNotFoundException : LyncClientException
    {
        public ItemNotFoundException(string message) : base(message) { }
    }

    public class OperationException : LyncClientException
    {
        public OperationException(string message) : base(message) { }
    }

    #endregion
}
