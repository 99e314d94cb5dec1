namespace Framework 
{
    /// <summary>
    /// This event is raised when the front end says the COM Gateway is/has been
    /// down.  We immediately put our network into disconnected state for either
    /// CCE or Aura, but not for Lync since we can use Lync without ComServer
    /// up and alive.
    /// </summary>
    public class ComServerDownArgs : LyncNetworkEventArgs
    {
        public ComServerDownArgs()
		{
			this.Reason = "String_ProviderOutofService";
		}

    }


}
