/*
 * Manageable handler with a settable outage flag and bool-returning handlers for network down and
 * reconnect.
 */
namespace Framework
{
    public interface INetworkEventHandler :IManageable
    {
        bool IsNetworkOutage { get; set; }

        bool HandleNetworkDownEvent();
        bool HandleNetworkReconnectEvent();
    }
}
