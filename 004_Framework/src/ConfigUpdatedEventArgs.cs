/*
 * Event args signalling a configuration update; Reason and ExtReason stay empty.
 */
namespace Framework
{
	public class ConfigUpdatedEventArgs 
        : LyncNetworkEventArgs
	{
		public ConfigUpdatedEventArgs()
		{
		}
	}
}
