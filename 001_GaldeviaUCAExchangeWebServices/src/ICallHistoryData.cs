using System.Collections.Generic;
namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// for storing Call History data
    /// </summary>
    public interface ICallHistoryData
    {
        /// <summary>
        /// Subject of Call History item
        /// </summary>
        string Subject { get; set; }

        /// <summary>
        /// Duration in sec
        /// </summary>
        ulong Duration { get; set; }

        /// <summary>
        /// set to true for incoming calls, false for outgoing
        /// </summary>
        bool Incoming { get; set; }

        /// <summary>
        /// True for Conferences
        /// </summary>
        bool IsConference { get; set; }

        /// <summary>
        ///  True if call was missed
        /// </summary>
        bool Missed { get; set; }

        /// <summary>
        /// List of RemoteUser interfaces
        /// </summary>
        IList<ICallHistoryRemoteUser> RemoteUsers { get; set; }

        /// <summary>
        /// Start time of call in java time unit (time since 1.Jan 1970)
        /// </summary>
        ulong StartCount { get; set; }

        /// <summary>
        /// Start time of call in java time unit (time since 1.Jan 1970)
        /// </summary>
        ulong StartTime { get; set; }

        /// <summary>
        /// Type of call History item
        /// Normal, Standard or Critical
        /// </summary>
        string Type { get; set; }
    }
}
