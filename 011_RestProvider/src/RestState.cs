/*
 * Holds the conversation state strings reported by the REST service and normalises them to the set
 * the add-in uses. The constants serve as both the accepted inputs and the returned outputs, so
 * most states pass through unchanged.
 */
namespace RestProvider
{
    // Constants for REST text - maps to the conversation state IDL.
    //
    // Valid conversation states in REST and the associated IDL state:

    // idle       - Idle
    // connecting - Connecting
    // makingcall - Making Call
    // connected  - Connected
    // held	      - Held
    // unanswered - Unanswered
    // alerting   - Alerting
    // answering  - Answering
    // disconnecting 	- Disconnecting
    // disconnected		- Disconnected

    internal class RestState
    {
        public const string Idle = "idle";
        public const string Connecting = "connecting";
        public const string MakingCall = "makingcall";
        public const string Connected = "connected";
        /// <summary>
        /// Held_AIE30 and Held_AIE23 are two different spellings of the held state, and both are
        /// accepted as input.
        /// </summary>
        public const string Held_AIE30 = "held";
        public const string Held_AIE23 = "on_hold";
        public const string Unanswered = "unanswered";
        public const string Alerting = "alerting";
        public const string Answering = "answering";
        public const string Disconnecting = "disconnecting";
        public const string Disconnected = "disconnected";
        public const string Redirected = "redirected";
        public const string Busy = "busy";
 
        public RestState()
        {
        }

        /// <summary>
        /// Maps a REST state string to the add-in conversation state by exact, case-sensitive
        /// comparison. Any value not listed, including null, an empty string or "Held", matches no
        /// case and comes back as "idle" from the initial value.
        /// </summary>
        public static string MapRestStateToAddinConversationState(string state)
        {
            string myConvState = RestState.Idle;

            switch (state)
            {
                case RestState.Idle:
                    myConvState = RestState.Idle;
                    break;
                case RestState.Connecting:
                    myConvState = RestState.Connecting;
                    break;
                case RestState.MakingCall:
                    myConvState = RestState.MakingCall;
                    break;
                case RestState.Connected:
                    myConvState = RestState.Connected;
                    break;
                case RestState.Held_AIE30:
                    myConvState = RestState.Held_AIE30;
                    break;
                // Folds "on_hold" into "held", so callers see a single held state whichever
                // spelling the service sends.
                case RestState.Held_AIE23:
                    myConvState = RestState.Held_AIE30;
                    break;
                case RestState.Unanswered:
                    myConvState = RestState.Unanswered;
                    break;
                case RestState.Alerting:
                    myConvState = RestState.Alerting;
                    break;
                case RestState.Answering:
                    myConvState = RestState.Answering;
                    break;
                case RestState.Disconnecting:
                    myConvState = RestState.Disconnecting;
                    break;
                case RestState.Disconnected:
                    myConvState = RestState.Disconnected;
                    break;
                case RestState.Redirected:
                    myConvState = RestState.Redirected;
                    break;
                // A busy response is reported as "disconnected" rather than as its own state, so
                // this method never returns "busy".
                case RestState.Busy:
                    myConvState = RestState.Disconnected;
                    break;
            }
            return myConvState;
        }
    }
}
