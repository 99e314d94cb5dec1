/*
 * Abstract base for network event args: Reason and ExtReason start as empty strings rather than
 * null, and ToString returns the concrete type's name.
 */
using System;

namespace Framework
{
    public abstract class LyncNetworkEventArgs
    {

        private string reason = String.Empty;

        private string ext = String.Empty;

        public string Reason { get { return reason; } set { reason = value; } }

        public string ExtReason { get { return ext; } set { ext = value; } }

        protected LyncNetworkEventArgs()
        {
        }

        public override string ToString()
        {
            return this.GetType().Name;
        }
    }
}
