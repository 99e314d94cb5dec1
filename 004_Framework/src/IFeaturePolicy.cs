/*
 * Read-only set of flags that IPlatformService exposes through its FeaturePolicy property, saying
 * which features a platform supports. Web collaboration and MWI have an extra flag for whether
 * their image is shown.
 */
namespace Framework
{
    public interface IFeaturePolicy
    {
        bool IsWebCollaborationSupported { get; }
        bool ShowWebCollabImage { get; }
        bool IsConferenceSupported { get; }
        bool IsCallTransferSupported { get; }
        bool IsMWISupported { get; }
        bool ShowMWIImage { get; }
        bool IsVideoSupported { get; }
        bool IsCallForwardSupported { get; }
        bool IsCallHistorySupported { get; }
        bool IsExtRequestSupported { get; }
        bool IsComputerModeSupported { get; }
        bool IsPhoneModeSupported { get; }
        bool IsTelecommuterSupported { get; }
    }
}
