/*
 * Manageable component that enables, disables and updates phone settings.
 */
namespace Framework
{
    public interface IPhoneManager : IManageable
    {
        void EnablePhoneSettings();
        void DisablePhoneSettings();
        void UpdatePhoneSettings();
    }
}
