using System.Linq;

namespace Framework 
{
	/// <summary>
	/// The event raised when we are in the process
	/// of initiating network shutdown.  This is raised
	/// both for network up and down states.  Our behavior
	/// on getting this event is to do the following:
	/// 
	/// 1).  Set "needs restart" to true - indicating we need
	/// to be initialized from scratch and not start addin-new guis
	/// just from training.
	/// 2).  Put us in "shutting down" state - the InitialState will
	/// then disable all providers, forcefully drop any references to
	/// them to discard them for garbage collection, and put us into
	/// the disconnected state, where we wait on never - indicating our shut down
	/// sequence has completed.
	/// 
	/// If someone kills our window - we know we won't enable ourselves again, so
	/// we initiate an abrupt shutdown.  In the past, we would not shut down our
	/// providers at all when we received this event and just tell the gui to
	/// shut itself down, but there is more to initiating cleanup from the MOC
	/// than just closing a window.
	/// </summary>
	public class ShuttingDownEventArgs : ShutDownEventArgs
	{
		
		public ShuttingDownEventArgs(LyncShutDownMode mode) : base(mode)
		{
            this.Reason = "String_AddinShuttingDown";
		}
		
	}
}
