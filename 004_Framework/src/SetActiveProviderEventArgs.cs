namespace Framework
{
	/// <summary>
	/// The event raised when we are in the NoProvider state and
	/// need to get the user to hit the Enable button.  The initial
	/// state falls into this condition so that these messages aren't
	/// sent until we bootstrap the application.
	/// </summary>
	public class SetActiveProviderEventArgs : LyncNetworkEventArgs
	{
		public SetActiveProviderEventArgs()
		{
			this.Reason = "Please Select Mode to Connect";
		}
	}
}
