using System;
using System.Collections.Generic;
using System.Diagnostics;
using Framework;
using Galdevia.UCA.ExchangeWebServices;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace OneXSparkXMLProvider
{
    /// <summary>
    /// The call history of the one-X calls. It stands before the add-in's call event handler: each call event of the provider
    /// passes through it on its way there, and it follows each call (when it started, whether it came in, when it was answered,
    /// the far end). When the call ends or fails it builds the call's record and hands it to the call history manager, which
    /// completes the far end from the contacts, gives the record its subject and writes it into Exchange.
    /// </summary>
    internal class CallHistoryTracker : ICallEventHandler
    {
        private const string LOGTAG = "CallHistoryTracker: ";
        private const string RecordType = "Normal";
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// What is known of a call that is under way
        /// </summary>
        private class TrackedCall
        {
            public DateTime Start;
            public DateTime Answered = DateTime.MinValue;
            public bool Incoming;
            public Tel FarEnd;
            public string FarEndName;
        }

        #region Private fields
        private readonly ICallEventHandler callEventHandler;
        private readonly ICallHistoryManager callHistoryManager;
        private readonly Dictionary<string, TrackedCall> calls = new Dictionary<string, TrackedCall>();
        #endregion

        #region Constructor
        /// <summary>
        /// Follows the calls whose events go to callEventHandler, and hands their records to callHistoryManager
        /// </summary>
        public CallHistoryTracker(ICallEventHandler callEventHandler, ICallHistoryManager callHistoryManager)
        {
            this.callEventHandler = callEventHandler;
            this.callHistoryManager = callHistoryManager;
        }
        #endregion

        #region ICallEventHandler
        public void Initialize()
        {
            callEventHandler.Initialize();
        }

        public bool Enable()
        {
            return callEventHandler.Enable();
        }

        public bool Disable()
        {
            return callEventHandler.Disable();
        }

        /// <summary>
        /// Hands the event on, then follows the call it belongs to
        /// </summary>
        public void HandleCallEvent(AbstractEventArgs e)
        {
            callEventHandler.HandleCallEvent(e);

            CallEventArgs callEvent = e as CallEventArgs;
            if (callEvent != null && !string.IsNullOrEmpty(callEvent.SessionID))
            {
                Follow(callEvent);
            }
        }
        #endregion

        #region Following the calls
        private void Follow(CallEventArgs e)
        {
            CallHistoryData record = null;
            lock (calls)
            {
                TrackedCall call;
                bool known = calls.TryGetValue(e.SessionID, out call);
                if (AddinConversationState.isInACall(e.State))
                {
                    if (!known)
                    {
                        call = new TrackedCall { Start = DateTime.UtcNow };
                        calls[e.SessionID] = call;
                    }
                    if (AddinConversationState.Alerting.Equals(e.State))
                    {
                        call.Incoming = true;
                    }
                    if (AddinConversationState.isInAnActiveCall(e.State) && call.Answered == DateTime.MinValue)
                    {
                        call.Answered = DateTime.UtcNow;
                    }
                    UpdateFarEnd(call, e);
                }
                else if (known)
                {
                    // the states in which AddinConversation ends the call
                    calls.Remove(e.SessionID);
                    record = BuildRecord(call, DateTime.UtcNow);
                }
            }

            if (record != null)
            {
                int id;
                if (!int.TryParse(e.SessionID, out id))
                {
                    id = e.SessionID.GetHashCode();
                }
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Call " + e.SessionID + " ended: " + record);
                callHistoryManager.CreateConversationItem(id, record);
            }
        }

        /// <summary>
        /// The far end is the calling party of an incoming call and the called party of an outgoing one
        /// (some events name it on the other side, with the user's own number or none where it should be)
        /// </summary>
        private static void UpdateFarEnd(TrackedCall call, CallEventArgs e)
        {
            Tel far = call.Incoming ? e.Calling : e.Called;
            string name = call.Incoming ? e.CallingName : e.CalledName;
            if (Tel.IsNullOrEmpty(far) || far.Equals(Tel.MyNumber))
            {
                far = call.Incoming ? e.Called : e.Calling;
                name = call.Incoming ? e.CalledName : e.CallingName;
            }
            if (Tel.IsNullOrEmpty(far) || far.Equals(Tel.MyNumber))
            {
                return;
            }
            if (call.FarEnd == null || !Tel.UNKNOWNNUMBERTEL.Equals(far))
            {
                call.FarEnd = far;
            }
            if (!string.IsNullOrEmpty(name) && name != far.DiallableNumber)
            {
                call.FarEndName = name;
            }
        }

        /// <summary>
        /// The record of the call: an incoming call that was never answered is a missed one
        /// </summary>
        private static CallHistoryData BuildRecord(TrackedCall call, DateTime end)
        {
            bool answered = call.Answered != DateTime.MinValue;
            string number = call.FarEnd == null ? string.Empty : call.FarEnd.DiallableNumber ?? string.Empty;
            CallHistoryRemoteUser farEnd = new CallHistoryRemoteUser
            {
                FarEndAddress = number,
                FarEndExtension = call.FarEnd == null ? string.Empty : call.FarEnd.Ext ?? string.Empty,
                Name = call.FarEndName ?? string.Empty,
                CompanyName = string.Empty,
                Email = string.Empty,
                SipURI = string.Empty,
                DiallableNumber = number
            };

            return new CallHistoryData
            {
                Incoming = call.Incoming,
                Missed = call.Incoming && !answered,
                IsConference = false,
                StartTime = (ulong)(call.Start - UnixEpoch).TotalSeconds,
                StartCount = (ulong)(call.Start - UnixEpoch).TotalMilliseconds,
                Duration = answered ? (ulong)(end - call.Answered).TotalSeconds : 0,
                Type = RecordType,
                RemoteUsers = new List<ICallHistoryRemoteUser> { farEnd }
            };
        }
        #endregion
    }
}
