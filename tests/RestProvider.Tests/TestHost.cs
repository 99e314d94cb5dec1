using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using CommonServiceLocator;
using Framework;
using Galdevia.UCA.Logger;

namespace RestProvider.Tests
{
    /// <summary>Service locator of the tests: the product's logger.</summary>
    internal class TestLocator : ServiceLocatorImplBase
    {
        private static readonly ILogger logger = new Logger();

        protected override object DoGetInstance(Type serviceType, string key)
        {
            // Every ILogger request gets the one static logger; other types resolve to null.
            return serviceType == typeof(ILogger) ? logger : null;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            yield break;
        }
    }

    /// <summary>The call event handler of the host (the add-in's conversation manager): records the events.</summary>
    internal class CallEventRecorder : ICallEventHandler
    {
        private readonly BlockingCollection<CallEventArgs> events = new BlockingCollection<CallEventArgs>();

        public void HandleCallEvent(AbstractEventArgs e)
        {
            // The cast throws InvalidCastException on any non-CallEventArgs event, so only call
            // events may reach this handler.
            events.Add((CallEventArgs)e);
        }

        /// <summary>The next call event, waiting at most timeoutMs (10 s)</summary>
        public CallEventArgs Next(int timeoutMs = 10000)
        {
            CallEventArgs e;
            // Waits until an event arrives or the timeout passes; events come out in arrival
            // order.
            if (!events.TryTake(out e, timeoutMs))
            {
                throw new TimeoutException("no call event");
            }
            return e;
        }

        public bool Enable() { return true; }
        public bool Disable() { return true; }
        public void Initialize() { }
    }
}
