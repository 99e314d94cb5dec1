/*
 * Receives connect and disconnect notices by session id and called number, and handles URL
 * arguments and tel URI requests.
 */
namespace Framework
{
    public interface IExtRequestManager : IManageable
    {
        void NotifyConnect(string sessionId, Tel called);
        void NotifyDisconnect(string sessionId, Tel called);
        void HandleURL(string[] url);
        void HandleTelURIRequest(string callData);
    }
}
