/*
 * Carries a mode string and a wait flag, both set by the constructor and writable afterwards.
 */
namespace Framework
{
    public class EC500EventArgs
    {
        public EC500EventArgs(string Mode, bool WaitToSet)
        {
            this.Mode = Mode;
            this.WaitToSet = WaitToSet;
        }

        public string Mode { get; set; }

        public bool WaitToSet { get; set; }
    }
}
