/*
 * Provider time-out event args with a fixed out-of-service reason key.
 */
namespace Framework 
{
	public class ProviderTimedOutEventArgs : LyncNetworkEventArgs
	{
        public ProviderTimedOutEventArgs()
		{
			this.Reason = "String_ProviderOutofService";
		}
	}
}
