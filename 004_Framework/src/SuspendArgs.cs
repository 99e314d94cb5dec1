/*
 * Suspend event args with no data; Reason and ExtReason stay empty strings.
 */
namespace Framework 
{
    public class SuspendArgs : LyncNetworkEventArgs
    {
        public SuspendArgs()
            : base()
        {
            
        }
    }
}
