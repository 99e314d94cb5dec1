/*
 * Holds the connection and login settings for one client session as public fields. Defaults come
 * first from the field initializers and then from the parameterless constructor. The
 * eight-argument constructor chains to the parameterless one before its own body runs, so its
 * assignments overwrite those defaults for the fields it takes.
 */
using System;

namespace DesktopIntegration.Adapter
{
    public class ClientConfig
    {
        public String extn;

        public String uName;

        public String password;

        public String server;

        public String port;

        public string HTTPSPort;

        public String applicationID;

        public string BridgeNumber = string.Empty;

        public string appVersion = string.Empty;

        public string serverVersion = string.Empty;

        public string localPort = string.Empty;

        public bool UseWebSocketsForEventDelivery = true;

        public string switchIPAddress = string.Empty;

        public bool LogoutOnHeartbeatFailure = true;

        public int ObtainContactsFromSwitch = 1;

        public bool UseSecureModeforCommunication = true;

        public bool RobustLoggingEnabled = true;

        /// <summary>
        /// The parameterless constructor runs before this body. extn, HTTPSPort, serverVersion and
        /// localPort are not parameters, so they keep the values it leaves: null, null, empty and
        /// empty, unless a caller sets them afterwards.
        /// </summary>
        public ClientConfig(string name, string pwd, string serverIP, string portNum, string applicationName, string bridgeNumber, string clientVersion, string ipoIP) : this()
        {
            uName = name;
            password = pwd;
            server = serverIP;
            port =  portNum;
            applicationID = applicationName;
            BridgeNumber = bridgeNumber;
            appVersion = clientVersion;
            switchIPAddress = ipoIP;
        }

        public ClientConfig()
        {
            BridgeNumber = string.Empty;
            appVersion = string.Empty;
            serverVersion = string.Empty;
            localPort = string.Empty;
            UseWebSocketsForEventDelivery = true;
            switchIPAddress = string.Empty;
            // Field initializers run before a constructor body, so this assignment overrides the
            // true initializer above. Every instance, from either constructor, starts with
            // LogoutOnHeartbeatFailure false.
            LogoutOnHeartbeatFailure = false;
            ObtainContactsFromSwitch = 1;
        }
    }


}
