using System;

namespace Framework
{
    /// <summary>
    /// The event raised when the RCWA type is supplied. Mainly for MDA support.
    /// </summary>
    public class RemoteClientTypeEventArgs : LyncNetworkEventArgs
    {
        private RemoteClient type;

        public RemoteClientTypeEventArgs(RemoteClient type)
        {
            this.Type = type;
        }

        public RemoteClient Type
        {
            get
            {
                return this.type;
            }

            private set
            {
                this.type = value;
            }
        }
    }
}
