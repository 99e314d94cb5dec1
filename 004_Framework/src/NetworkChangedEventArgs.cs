namespace Framework 
{
	/// <summary>
	/// This event implies the network interface
	/// has changed in some way.
	/// </summary>
	public class NetworkChangedEventArgs : LyncNetworkEventArgs
	{
		public NetworkChangedEventArgs()
			: base()
		{
		}
	}
}
