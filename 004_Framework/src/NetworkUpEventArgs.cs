/*
 * Network-up event args whose reason key signals reconnecting to the provider.
 */
namespace Framework 
{
	public class NetworkUpEventArgs : LyncNetworkEventArgs
	{
        public NetworkUpEventArgs()
		{
			this.Reason = "String_ReconnectingToServiceProvider";
		}
	}
}
