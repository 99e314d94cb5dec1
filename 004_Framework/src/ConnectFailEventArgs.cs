/*
 * Event args for a failed server login: Reason is fixed to a resource-style key, and ErrorType
 * carries the provider enable error, which defaults to None.
 */
namespace Framework
{
	public class ConnectFailEventArgs : LyncNetworkEventArgs
	{
        private ProviderEnableError errorType;
		public ConnectFailEventArgs(ProviderEnableError errorType = ProviderEnableError.None)
		{
            this.Reason = "String_ServerLoginFailure";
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
