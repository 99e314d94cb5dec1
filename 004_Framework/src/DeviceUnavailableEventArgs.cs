/*
 * Event args for an unavailable device; the caller supplies the Reason.
 */
using System;

namespace Framework
{
	public class DeviceUnavailableEventArgs : LyncNetworkEventArgs
	{
        public DeviceUnavailableEventArgs(String args)
		{
			Reason = args;
		}
	}
}
