/*
 * Publishes a busy-on-the-phone presence, resets presence state, keeps a settable reset-required
 * flag and returns self availability as a string.
 */
namespace Framework
{
    public interface IPresenceEventHandler
    {
        void PublishPresenceBusyOnThePhone();

        void ResetPresenceState();

        bool ResetPresenceRequired { get; set; }

        string GetSelfAvailability();

        void SetPresenceProperty();
    }
}
