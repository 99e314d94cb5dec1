using System.Collections.Generic;

namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// The record of one call, as the provider builds it when the call ends and hands it to the call history manager
    /// </summary>
    public class CallHistoryData : ICallHistoryData
    {
        public string Subject
        {
            get;
            set;
        }

        public ulong Duration
        {
            get;
            set;
        }

        public bool Incoming
        {
            get;
            set;
        }

        public bool IsConference
        {
            get;
            set;
        }

        public bool Missed
        {
            get;
            set;
        }

        public IList<ICallHistoryRemoteUser> RemoteUsers
        {
            get;
            set;
        }

        public ulong StartCount
        {
            get;
            set;
        }

        public ulong StartTime
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }

        public override string ToString()
        {
            return (Missed ? "missed " : string.Empty) + (Incoming ? "incoming" : "outgoing") + " call at " + StartTime + " for " + Duration + " s";
        }
    }
}
