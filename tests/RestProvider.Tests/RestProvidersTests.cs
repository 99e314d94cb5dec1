/*
 * Runs the two REST providers against a local RestTelephonyServer and checks their calls,
 * forwards, enable errors and dial plan. Each test calls CreateProvider, which starts the server
 * on first use, writes both providers' settings under a registry key unique to this instance,
 * builds the provider through its factory and points its call events at the recorder. The tests
 * then read events in arrival order with recorder.Next, which throws TimeoutException when none
 * comes. Dispose disables every provider created, stops the server and removes the registry key.
 */
using System;
using System.Collections.Generic;
using Framework;
using Microsoft.Win32;
using RestServer;
using Xunit;

namespace RestProvider.Tests
{
    /// <summary>
    /// RestProvider (as ACEService creates it) and IPORestProvider (as IPOService creates it) against the stand-in
    /// REST telephony server on 127.0.0.1, their settings read by the ConfigurationDataManager from the registry.
    /// </summary>
    public partial class RestProvidersTests : IDisposable
    {
        /// <summary>
        /// The account the IP Office server is started with and that is written as the iporest
        /// user; CreateProvider's password parameter lets a test write a different one.
        /// </summary>
        private const string USER = "201";
        private const string PASSWORD = "secret";

        /// <summary>
        /// Created by the first CreateProvider of a test and kept for later calls in the same test,
        /// so both providers of one test share a server.
        /// </summary>
        private RestTelephonyServer server;
        private readonly CallEventRecorder recorder = new CallEventRecorder();
        private readonly List<IProvider> providers = new List<IProvider>();

        // A product key of its own, so that no other settings under the add-in's key are touched
        private readonly string productKey = "SOFTWARE\\Galdevia\\RestProviderTests-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Installs the locator once for the class, before any test runs; TestLocator answers only
        /// ILogger and returns null for any other service.
        /// </summary>
        static RestProvidersTests()
        {
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => new TestLocator());
        }

        /// <summary>
        /// Providers are disabled before the server is disposed, so their polling stops first; the
        /// false argument keeps DeleteSubKeyTree from throwing when the key is already gone.
        /// </summary>
        public void Dispose()
        {
            providers.ForEach(p => p.Disable());
            server.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(productKey, false);
        }

        /// <summary>
        /// The provider of the given type as the platform service makes it: factory on the bootstrapper, Initialize, CreateProvider
        /// </summary>
        private IProvider CreateProvider(string type, int port = 0, string password = PASSWORD)
        {
            // the IP Office server wants the user's credentials, the CS1K one none
            server = server ?? ((type == "rest") ? new RestTelephonyServer(null, null, 500, 60000) : new RestTelephonyServer(USER, PASSWORD, 500, 60000));
            // Port 0 means the running server's port; a test passes another one to reach a port no
            // server listens on.
            port = (port == 0) ? server.Port : port;
            // The settings of both providers are written whatever the type, so each factory finds
            // its own subkey filled in.
            WriteSettings(Constants.REST_REGISTRY_SUBKEY, Constants.REST_REGISTRY_SERVER_IP, "127.0.0.1", Constants.REST_REGISTRY_SERVER_PORT, port.ToString(),
                          Constants.REST_REGISTRY_ENABLED, "true");
            WriteSettings(Constants.IPOREST_REGISTRY_SUBKEY, Constants.IPOREST_REGISTRY_SERVER_IP, "127.0.0.1", Constants.IPOREST_REGISTRY_SERVER_PORT, port.ToString(),
                          Constants.IPOREST_USER_ACCOUNT, USER, Constants.IPOREST_USER_PASSWORD, password);

            // The factory reads these settings through the bootstrapper's ConfigurationDataManager
            // during Initialize, so the registry must be written before this line.
            TestBootstrapper bootstrapper = new TestBootstrapper(productKey);
            IProviderFactory factory = (type == "rest") ? (IProviderFactory)new RestProviderFactory(bootstrapper) : new IPORestProvider.IPORestProviderFactory(bootstrapper);
            factory.Initialize();
            IProvider provider = factory.CreateProvider();
            Assert.Equal(factory.GetProviderType(), provider.GetProviderType());
            // Set before Enable is called, so that no call event is raised with no handler to
            // record it.
            provider.SetCallEventHandler(recorder);
            providers.Add(provider);
            return provider;
        }

        private void WriteSettings(string subKey, params string[] nameValues)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(productKey + "\\" + subKey))
            {
                // Values come in pairs: ("a", "1", "b", "2") writes a = "1" and b = "2".
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    key.SetValue(nameValues[i], nameValues[i + 1]);
                }
            }
        }

        [Theory]
        [InlineData("rest")]
        [InlineData("iporest")]
        public void MakeCall_IsFollowedToConnected_AndEnded(string type)
        {
            IProvider provider = CreateProvider(type);
            Assert.True(provider.Enable());
            Assert.Contains("hold", provider.GetSupportedFunctions());

            provider.MakeCall(new TelString("+15551230001"), new TelString("+15559870002"));
            CallEventArgs e = recorder.Next();
            Assert.Equal("connecting", e.State);
            Assert.StartsWith("http://127.0.0.1:" + server.Port + "/calls/", e.SessionID);

            Assert.Equal("connected", recorder.Next().State);
            // The provider's supported functions are keyed by session id; a connected call must
            // offer "disconnect".
            Assert.Contains("disconnect", provider.ExtractSupportedFunctionsFromResponse()[e.SessionID]);

            provider.EndCall(e.SessionID);
            CallEventArgs ended = recorder.Next();
            Assert.Equal("disconnected", ended.State);
            Assert.Equal(e.SessionID, ended.SessionID);
        }

        [Theory]
        [InlineData("rest")]
        [InlineData("iporest")]
        public void CallForwarding_IsSet_Read_AndCancelled(string type)
        {
            IProvider provider = CreateProvider(type);
            Assert.True(provider.Enable());
            // A new server has no forward, so the status dictionary starts empty.
            Assert.Empty(provider.GetCallForwardingStatus(provider.GetForwardsHref(null)));

            string href = provider.SetCallForwarding(null, new TelString("+15554443333"));
            Assert.NotEmpty(href);

            StringStringDictionary status = provider.GetCallForwardingStatus(provider.GetForwardsHref(null));
            Assert.Equal(href, status["forwardhref"]);
            Assert.Contains("5554443333", status["endpointuri"]);
            Assert.Contains("5554443333", provider.GetCallForwarding());

            // as the automation manager does: no href, the current forward is cancelled
            provider.CancelCallForwarding(null);
            Assert.Empty(provider.GetCallForwardingStatus(provider.GetForwardsHref(null)));
            Assert.Equal(string.Empty, provider.GetCallForwarding());
        }

        [Fact]
        public void IncomingCall_IsPresented_Answered_AndTakesDtmf()
        {
            IProvider provider = CreateProvider("rest");
            Assert.True(provider.Enable());

            string session = server.Ring("tel:+15550001111");
            CallEventArgs e = recorder.Next();
            Assert.Equal("alerting", e.State);
            Assert.Equal(session, e.SessionID);
            Assert.False(e.IsOutgoing);

            provider.AnswerCall(session);
            Assert.Equal("connected", recorder.Next().State);
            provider.SendDialpadRequest(session, "12#");
            // The server keeps the digits it last received, so this checks what actually reached
            // it.
            Assert.Equal("12#", server.Dtmf);
        }

        [Fact]
        public void ServerRefusals_AreHandled()
        {
            IProvider provider = CreateProvider("rest");
            Assert.True(provider.Enable());

            // 400 Bad Request for a number the server can't dial: the call ends with its reason
            provider.MakeCall(new TelString("+15551230001"), new TelString("abc"));
            CallEventArgs e = recorder.Next();
            Assert.Equal("disconnected", e.State);
            // The refused call produces one disconnected event, whose reason is the localized
            // invalid-called-party text.
            Assert.Equal(ConversationStateReasonText.GetReasonText("String_InvalidCalledParty"), e.Reason);

            // 400 for a forward to no number: nothing is set
            Assert.Equal(string.Empty, provider.SetCallForwarding(null, new TelString("abc")));
            Assert.Empty(provider.GetCallForwardingStatus(provider.GetForwardsHref(null)));
        }

        [Fact]
        public void Enable_ReportsWrongPassword_AndUnreachableServer()
        {
            IProvider ipo = CreateProvider("iporest", password: "wrong");
            Assert.False(ipo.Enable());
            Assert.Equal(ProviderEnableError.InvalidLoginCredentials, ipo.GetProviderEnableError());

            // The port is read before Dispose; server still refers to the disposed server, so the
            // next CreateProvider reuses it and writes this closed port.
            int closedPort = server.Port;
            server.Dispose();
            IProvider rest = CreateProvider("rest", closedPort);
            Assert.False(rest.Enable());
            Assert.Equal(ProviderEnableError.ServerUnreachable, rest.GetProviderEnableError());
        }

        [Fact]
        public void IPODialPlan_MakesTheProvidersDiallingRules()
        {
            // Written before CreateProvider; CreateSubKey then opens the same subkey, so these
            // values stay beside the server settings it adds.
            WriteSettings(Constants.IPOREST_REGISTRY_SUBKEY, Constants.IPOREST_REGISTRY_DP_OUTSIDE_CODE, "9", Constants.IPOREST_REGISTRY_DP_COUNTRY_CODE, "1",
                          Constants.IPOREST_REGISTRY_DP_EXTENSION_LENGTH_LIST, "3,4");
            DiallingRules rules = CreateProvider("iporest").GetDiallingRules();

            Assert.Equal("9", rules.OutsideLinePrefix);
            Assert.Equal("1", rules.CountryCode);
            Assert.Equal(new List<int> { 3, 4 }, rules.ExtensionLengthList);
        }
    }
}
