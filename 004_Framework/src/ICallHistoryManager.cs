/*
 * Creates and removes call-history conversation items by integer id, and exposes the default
 * folder and an error string.
 */
using Galdevia.UCA.ExchangeWebServices;

namespace Framework
{
    public interface ICallHistoryManager : IManageable
    {
        void CreateConversationItem(int id, ICallHistoryData ewsData);
        void RemoveConversationItem(int id);
        string DefaultCallHistoryFolder { get; }
        bool IsCreateCallRecords { get; set; }
        string CallHistoryErrorString { get; }
    }
}
