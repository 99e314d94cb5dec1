/*
 * Restart event args whose Reason is the add-in-recovering resource key.
 */
namespace Framework
{
	public class RestartingEventArgs : LyncNetworkEventArgs
	{
		public RestartingEventArgs()
		{
			this.Reason = "String_AddinRecovering";
		}
	}
}
