using System;

namespace Framework
{
    /// <summary>
    /// The states a conversation goes through (the provider's states plus the add-in's own transitional ones)
    /// and the groups of them that the call logic tests.
    /// </summary>
    public static class AddinConversationState
    {
        public const string Idle = "idle";
        public const string Connecting = "connecting";
        public const string MakingCall = "makingcall";
        public const string Alerting = "alerting";
        public const string Answering = "answering";
        public const string Connected = "connected";
        public const string Held = "held";
        public const string Holding = "holding";
        public const string Unholding = "unholding";
        public const string Joining = "joining";
        public const string Unanswered = "unanswered";
        public const string Disconnecting = "disconnecting";
        public const string Disconnected = "disconnected";
        public const string Redirected = "redirected";
        public const string Busy = "busy";
        public const string Failed = "failed";
        public const string Ended = "ended";
        public const string Ignored = "ignored";

        private static bool IsOneOf(string state, params string[] states)
        {
            if (string.IsNullOrEmpty(state))
            {
                return false;
            }
            foreach (string s in states)
            {
                if (string.Equals(state, s, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A call is being set up, rings or is established
        /// </summary>
        public static bool isInACall(string state)
        {
            return IsOneOf(state, Connecting, MakingCall, Alerting, Answering, Connected, Held, Holding, Unholding, Joining);
        }

        /// <summary>
        /// The call is established (talking, on hold, or changing between them)
        /// </summary>
        public static bool isInAnActiveCall(string state)
        {
            return IsOneOf(state, Connected, Held, Holding, Unholding, Joining);
        }

        public static bool isInAHoldingUnholdingState(string state)
        {
            return IsOneOf(state, Holding, Unholding);
        }

        public static bool isInAJoiningState(string state)
        {
            return IsOneOf(state, Joining);
        }
    }
}
