/*
 * Event args carrying a caller-supplied configuration failure reason and extended reason.
 */
using System;

namespace Framework
{
	public class BadConfigEventArgs : LyncNetworkEventArgs
	{
		public BadConfigEventArgs(String reason, String ext)
		{
			Reason = reason;
            ExtReason = ext;
		}
	}
}
