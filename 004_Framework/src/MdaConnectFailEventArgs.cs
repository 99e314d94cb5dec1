/*
 * Connect-failure event args whose Reason is fixed to the maximum-device resource key.
 */
namespace Framework
{
    public class MdaConnectFailEventArgs : LyncNetworkEventArgs
    {
        public MdaConnectFailEventArgs(ProviderEnableError errorType = ProviderEnableError.None)
        {
            this.Reason = "String_MDAMaximumDevice";
        }
    }
}
