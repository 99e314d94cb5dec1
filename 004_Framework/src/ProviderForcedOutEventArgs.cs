/*
 * Event args whose caller-supplied text is copied into both Reason and ExtReason.
 */
using System;

namespace Framework
{
	public class ProviderForcedOutEventArgs : LyncNetworkEventArgs
	{
        public ProviderForcedOutEventArgs(String args)
		{
            this.ExtReason = args;
            this.Reason = args;
		}
	}
}
