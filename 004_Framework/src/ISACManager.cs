/*
 * Handles SAC by href (set, cancel, status dictionary), along with event handling and an enabled
 * flag.
 */
namespace Framework
{
    public interface ISACManager : IManageable
    {
        void HandleSACEvent(SendAllCallsEventArgs args);
        void CancelSAC(string sacsHref);
        string SetSAC(string sacsHref);
        string SparkSACStatus();
        StringStringDictionary GetSAC(string sacsHref);
        bool SACFeatureIsEnabled();

        bool SACEnabled { get; set; }
    }
}
