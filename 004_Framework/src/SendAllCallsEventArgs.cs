/*
 * Carries a send-all-calls mode string and a WaitToSet flag, both changeable after construction.
 */
namespace Framework
{
    public class SendAllCallsEventArgs
    {
        public SendAllCallsEventArgs(string Mode, bool WaitToSet)
        {
            this.Mode = Mode;
            this.WaitToSet = WaitToSet;
        }

        public string Mode { get; set; }

        public bool WaitToSet { get; set; }
    }
}
