/*
 * Not-signed-in event args with a fixed provider-out-of-service reason key.
 */
namespace Framework
{
    public class LyncNotSignedInEventArgs : LyncNetworkEventArgs
    {
        public LyncNotSignedInEventArgs()
		{
			this.Reason = "String_ProviderOutofService";
		}
    }
}
