/*
 * Event args for a closed connection, with a fixed reason key.
 */
namespace Framework 
{
	public class ConnectionClosedNetworkEventArgs : LyncNetworkEventArgs
	{
        public ConnectionClosedNetworkEventArgs()
		{
			this.Reason = "String_OneXEngineNotAvailable";
		}
	}
}
