/*
 * Connection-restored event args; Reason and ExtReason stay empty strings.
 */
namespace Framework 
{
    public class ScConnectionRestoredEventArgs : LyncNetworkEventArgs
    {
        public ScConnectionRestoredEventArgs():base()
        {
        }
    }
}
