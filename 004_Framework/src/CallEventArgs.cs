namespace Framework
{
    /// <summary>
    /// A call event from the provider: the parties, the session and its new state ("alerting", "connected", "held", ...).
    /// </summary>
    public class CallEventArgs : AbstractEventArgs
    {
        public CallEventArgs(Tel calling, string callingName, Tel called, string calledName, string sessionID, string state)
        {
            Calling = calling;
            CallingName = callingName;
            Called = called;
            CalledName = calledName;
            SessionID = sessionID;
            State = state;
        }

        public CallEventArgs(Tel calling, string callingName, Tel called, string calledName, string sessionID, string state, ConversationStateReasonText reason)
            : this(calling, callingName, called, calledName, sessionID, state)
        {
            Reason = reason;
        }

        public Tel Calling { get; set; }

        public string CallingName { get; set; }

        public Tel Called { get; set; }

        public string CalledName { get; set; }

        public ConversationStateReasonText Reason { get; set; }

        /// <summary>
        /// The far end has a session of its own (the call is on a remote client)
        /// </summary>
        public bool IsRemoteSessionEstablished { get; set; }

        /// <summary>
        /// The call was made by this user
        /// </summary>
        public bool IsOutgoing { get; set; }

        /// <summary>
        /// The call's links as the provider knows them now: each function the call offers in its state ("answer", "hold",
        /// "retrieve", "disconnect", "generate_dtmf", "Mute", ...) with the URI that carries it out, and the call's own URI
        /// under Constants.CONNECTION_URI. Null when the event says nothing of them.
        /// </summary>
        public StringStringDictionary ConnectionURIs { get; set; }

        public override string ToString()
        {
            return "CallEventArgs: session " + SessionID + " state " + State + " calling " + Calling + " (" + CallingName + ") called " + Called + " (" + CalledName + ")"
                + (Reason == null ? string.Empty : " reason " + Reason);
        }
    }
}
