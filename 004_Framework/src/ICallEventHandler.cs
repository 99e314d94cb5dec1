/*
 * Receives call events as AbstractEventArgs, the base event-argument type, through one method.
 */
namespace Framework
{
    public interface ICallEventHandler : IManageable
    {
        void HandleCallEvent(AbstractEventArgs e);
    }
}
