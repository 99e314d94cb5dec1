/*
 * Adds a single Suspend operation to an IManageable service.
 */
namespace Framework
{
    public interface IUcaPresenceNotificationService : IManageable
    {
        void Suspend();
    }
}
