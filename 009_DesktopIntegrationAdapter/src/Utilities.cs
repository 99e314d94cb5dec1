using System.Diagnostics;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DesktopIntegration.Adapter
{
    public static class Utilities
    {
        /// <summary>Process name of the desktop softphone (ACW) that answers calls at the PRIMARY endpoint.</summary>
        private const string ACW_PROCESS_NAME = "GaldeviaCommunicator";

        /// <summary>Validates the CTI server's certificate for wss:// connections.</summary>
        public static bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>Whether the desktop softphone (ACW) runs on this machine.</summary>
        public static bool isACWRunning()
        {
            return Process.GetProcessesByName(ACW_PROCESS_NAME).Length > 0;
        }
    }
}
