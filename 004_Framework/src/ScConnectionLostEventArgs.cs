/*
 * Connection-lost event args with Reason set to its matching resource key.
 */
namespace Framework 
{
    public class ScConnectionLostEventArgs : LyncNetworkEventArgs
    {
        public ScConnectionLostEventArgs()
            : base()
        {
            this.Reason = "String_ScConnectionLost";
        }
    }
}
