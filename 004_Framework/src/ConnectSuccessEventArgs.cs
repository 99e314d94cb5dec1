namespace Framework
{
	/// <summary>
	/// The event raised when we have successfully
	/// connected to the network and indicates
	/// the requested provider has been enabled.
	/// </summary>
	public class ConnectSuccessEventArgs
        : LyncNetworkEventArgs
	{
		private bool isFromEnable;
		public ConnectSuccessEventArgs(bool isFromEnable = true)
		{
			this.IsFromEnable = isFromEnable;
		}
		
		public bool IsFromEnable
		{
			get
			{
				return this.isFromEnable;
			}
			
			private set
			{
				this.isFromEnable = value;
			}
		}

	}
}
