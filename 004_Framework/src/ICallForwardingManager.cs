/*
 * Contract for call forwarding: it handles forwarding events, sets and cancels forwards by href,
 * and tracks the forwarded number and a timer.
 */
using System;

namespace Framework
{
    public interface ICallForwardingManager : IManageable
    {
        void HandleCallForwardingEvent(CallForwardingEventArgs e);
        void CancelCallForward(string forwardsHref);
        String SetCallForward(string forwardHref, Tel forwardingUri);
        String GetCallForwarding();
        /// <summary>
        /// Overload of the parameterless GetCallForwarding that returns a StringStringDictionary
        /// for one forwards href instead of a string.
        /// </summary>
        StringStringDictionary GetCallForwarding(string forwardsHref);

        Tel ForwardedNumber { get; set; }
        Boolean CallForwardingEnabled { get; set; }
        Boolean CallForwardingAvailable { get; set; }
        Boolean CallForwardingTimerEnabled { get; }
        void CallForwardingStopTimer();
    }

}
