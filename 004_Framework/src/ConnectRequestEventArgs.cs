using System;
using System.Linq;

namespace Framework
{
	/// <summary>
	/// The event raised when a client
	/// is requesting that we connect
	/// to an existing network.
	/// </summary>
	public class ConnectRequestEventArgs : LyncNetworkEventArgs
	{
        /// <summary>
        /// Construct a typical and/or default request to enable the IProvider specified,
        /// or the last IProvider if none are specified.
        /// </summary>
        public ConnectRequestEventArgs(ProviderType providerType = null, Tel telecommuterNumber = null, bool allowSameProvider = false)
        {
            this.Reason = "String_SwitchModeInProgress";
            this.ProviderType = providerType;
            this.TelecommuterNumber = telecommuterNumber;
            this.AllowSameProvider = allowSameProvider;
        }

		/// <summary>
		/// Construct an event stating that we want to recover the network
        /// from some failed state and reconnect to the most recent IProvider.
		/// </summary>
		/// <param name="reason">The string in the parent class specifying why we
		/// are recovering the network.  The idiom is to use a resource string.</param>
		public ConnectRequestEventArgs(String reason)
		{
			this.Reason = reason;
		}

        public ProviderType ProviderType
        {
            get; 
            private set;
        }

        public Tel TelecommuterNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// If this is true, we will permit the request to succeed even if the active
        /// provider is the same as the desired provider.  Only set this if the client
        /// really wants the client to be reset.  For example, at one time, when we detected
        /// a Skype exception we used to call EnableLync() repeatedly until it succeeded, which
        /// was preceded by disposing of the connection to Skype entirely.  This would be used
        /// to tell this object that you want to dispose of the connection and reconnect even
        /// if the IProvider is the same as the current active provider.
        /// </summary>
        public bool AllowSameProvider
        {
            get; 
            private set;
        }
	}
}
