/*
 * Shutdown event args carrying the shutdown mode, which is read-only after construction; Reason
 * stays empty unless a subclass sets it.
 */
namespace Framework 
{
	public class ShutDownEventArgs : LyncNetworkEventArgs
	{
		private LyncShutDownMode mode;
		public ShutDownEventArgs(LyncShutDownMode mode)
		{
			Mode = mode;
		}
		
		public LyncShutDownMode Mode
		{
			get
			{
				return this.mode;
			}
			
			private set
			{
				this.mode = value;
			}
		}
	}
}
