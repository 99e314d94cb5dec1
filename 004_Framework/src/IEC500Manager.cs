/*
 * Manageable EC500 component: it handles EC500 events, sets, reads or cancels settings addressed
 * by an href string, and reports whether the feature is enabled.
 */
namespace Framework
{
    public interface IEC500Manager : IManageable
    {
        void HandleEC500Event(EC500EventArgs args);
        void CancelEC500(string ec500sHref);
        string SetEC500(string ec500sHref);
        string SparkEC500Status();
        StringStringDictionary GetEC500(string ec500sHref);
        void ThisIsAnEC500Call(string connectionId);
        bool EC500FeatureIsEnabled();
        bool EC500Enabled { get; set; }

    }
}
