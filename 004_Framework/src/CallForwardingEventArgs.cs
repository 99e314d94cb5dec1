/*
 * Carries a call forwarding mode string and a WaitToSet flag, both settable after construction.
 */
namespace Framework
{
    public class CallForwardingEventArgs
    {
        public CallForwardingEventArgs(string Mode, bool WaitToSet)
        {
            this.Mode = Mode;
            this.WaitToSet = WaitToSet;
        }

        public string Mode { get; set; }

        public bool WaitToSet { get; set; }
    }
}
