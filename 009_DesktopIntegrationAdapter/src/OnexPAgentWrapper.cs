/*
 * Keeps one shared instance that, when Start is called, builds an unsecured net.tcp WCF channel to
 * the agent SOAP service at a fixed host and port and stores the proxy; Stop does nothing.
 */
using System;
using Galdevia.CMAPI;
using DesktopIntegration.Adapter.Acm;
using DesktopIntegration.AvDist;
using System.ServiceModel;
using Galdevia.UCA.Logger;

namespace DesktopIntegration.Adapter
{
    public class OnexPAgentWrapper
    {
        /// <summary>
        /// Created eagerly; with the private constructor, Instance always returns this same object.
        /// </summary>
        private static readonly OnexPAgentWrapper mInstance = new OnexPAgentWrapper();
        private static readonly string SipServerUrlFormat = "net.tcp://{0}:14108/OnexPAgentService";
        private static readonly string OnexPDefaultServerHost = "10.133.234.76";
        /// <summary>
        /// Stays null until a Start call succeeds; a failed Start leaves any earlier proxy in
        /// place.
        /// </summary>
        private OnexPAgentService.IOnexPAgentServiceSoap m_sipSoapInterface = null;

        private OnexPAgentWrapper() { }

        public static OnexPAgentWrapper Instance
        {
            get
            {
                return mInstance;
            }
        }

        /// <summary>opens a channel to the OnexP agent service</summary>
        public void Start()
        {
            string serverUrl = string.Format(SipServerUrlFormat, OnexPDefaultServerHost);
            ActionBase.Logger().InfoFormat("[OnexPAgentWrapper] Onex PSoap server:{0}", serverUrl);
            try
            {
                // No transport or message security, so the service endpoint must use a matching
                // binding.
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
                EndpointAddress address = new EndpointAddress(serverUrl);
                ChannelFactory<OnexPAgentService.IOnexPAgentServiceSoap> soapFactory = new ChannelFactory<OnexPAgentService.IOnexPAgentServiceSoap>(binding, address);
                // CreateChannel does not connect, so an unreachable host usually shows up on the
                // first call rather than here.
                m_sipSoapInterface = soapFactory.CreateChannel();
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so callers cannot tell that Start failed.
                ActionBase.Logger().ErrorFormat("[OnexPAgentWrapper] OnexPSoap Exception:{0}", ex.ToString());
            }
        }

        /// <summary>Stop the wrapper </summary>
        public void Stop()
        {
        }
    }
} // DesktopIntegration.Adapter
