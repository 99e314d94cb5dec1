/*
 * Event args for a forced connect failure: a fixed disconnected-state reason key, plus the
 * provider enable error, which is None unless given.
 */
namespace Framework
{
	public class ForcedConnectFailEventArgs : LyncNetworkEventArgs
	{
		private ProviderEnableError errorType;
		public ForcedConnectFailEventArgs(ProviderEnableError errorType = ProviderEnableError.None)
		{
			this.Reason = "String_DisconnectedStateLabel";
			this.errorType = errorType;
		}
		
		public ProviderEnableError ErrorType 
		{
			get 
			{
				return this.errorType;
			}
			
			private set
			{
				this.errorType = value;
			}
		}
	}
}
