// Stand-in for the one-X / Flare engine's client interface (Galdevia.UCA.SparkManager.IEngine): requests go out with
// SendMessage and the Request* helpers; everything the engine sends back arrives through MessageReceived.
using System;

namespace Galdevia.UCA.SparkManager
{
    public class EngineMessageEventArgs : EventArgs
    {
        public EngineMessageEventArgs(BaseMessage message)
        {
            Message = message;
        }

        public BaseMessage Message { get; private set; }
    }

    public interface IEngine
    {
        event EventHandler<EngineMessageEventArgs> MessageReceived;

        void SendMessage(BaseMessage message);

        void RequestEndSession(int connectionId);

        void RequestStartMetricMonitor(MetricSubFrequency.TYPE frequency, string metric);

        void RequestEndMetricMonitor(MetricSubFrequency.TYPE frequency, string metric);
    }
}
