/*
 * Registration event args whose Reason is the add-in-initializing resource key.
 */
namespace Framework
{
	public class RegisterEventArgs : LyncNetworkEventArgs
	{
		public RegisterEventArgs()
		{
			this.Reason = "String_AddinInitializing";
		}
	}
}
