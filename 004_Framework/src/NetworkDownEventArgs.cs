/*
 * Network-down event args with a fixed provider-out-of-service reason key.
 */
namespace Framework 
{
	public class NetworkDownEventArgs : LyncNetworkEventArgs
	{
        public NetworkDownEventArgs()
		{
			this.Reason = "String_ProviderOutofService";
		}
	}
}
