/*
 * Event args for a forcibly closed connection, with a reconnecting reason key.
 */
namespace Framework 
{
	public class ConnectionForciblyClosedNetworkEventArgs : LyncNetworkEventArgs
	{
        public ConnectionForciblyClosedNetworkEventArgs()
		{
			this.Reason = "String_ReconnectingToServiceProvider";
		}
	}
}
