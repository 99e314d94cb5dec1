/*
 * Manageable holder of a message-waiting flag, with an event for changes to it.
 */
using System;

namespace Framework
{
    public interface IMessageWaitingManager : IManageable
    {
        bool MessageWaiting { get; set; }

        event EventHandler<EventArgs> MessageWaitingChanged;
    }
}
