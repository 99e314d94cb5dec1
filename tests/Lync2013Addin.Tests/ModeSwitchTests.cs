using System;
using CommonServiceLocator;
using Framework;
using Galdevia.Tests;
using LyncAddin;
using Microsoft.Lync.Model;
using OneXSparkXMLProvider;
using RestServer;
using Xunit;

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The option pane's mode switch on IP Office: the pane's connect request reaches PreferredDeviceManager.SwitchPreferredDevice
    /// (SwitchProviderWorker_DoWork), which switches through the active platform service (IPOService.SwitchMode): the desk
    /// phone's REST provider is disabled and the one-X provider of the computer enabled, over the REST server and engine stand-ins.
    /// </summary>
    public class ModeSwitchTests : IDisposable
    {
        private readonly TestLocator locator = new TestLocator();
        private readonly RestTelephonyServer server = new RestTelephonyServer("4000", "secret", 500, 60000);
        private readonly CallHost host;
        private IPlatformService ipo;

        public ModeSwitchTests()
        {
            WpfTypeNames.Register();
            ServiceLocator.SetLocatorProvider(() => locator);
            LyncClient.Start("sip:me@galdevia.test");
            Tel.MyNumber = new TelString("4000");
            AccountManager.Instance.SetUserAccount("4000", false);
            AccountManager.Instance.SetUserPassword("secret", false);
            host = new CallHost();
        }

        public void Dispose()
        {
            ipo.ActiveProvider.Disable();
            host.Dispose();
            server.Dispose();
            LyncClient.Exit();
        }

        [Fact]
        public void OnIPOffice_TheComputerMode_TakesOverFromTheDeskPhone()
        {
            host.Configure(Constants.SUPPORTED_PROVIDERS, "ipocm,iporest", Constants.ACTIVE_PROVIDER, "iporest",
                           Constants.IPOREST_REGISTRY_SUBKEY + "\\" + Constants.IPOREST_REGISTRY_SERVER_IP, "127.0.0.1",
                           Constants.IPOREST_REGISTRY_SUBKEY + "\\" + Constants.IPOREST_REGISTRY_SERVER_PORT, server.Port.ToString(),
                           Constants.IPOREST_REGISTRY_SUBKEY + "\\" + Constants.IPOREST_USER_ACCOUNT, "4000",
                           Constants.IPOREST_REGISTRY_SUBKEY + "\\" + Constants.IPOREST_USER_PASSWORD, "secret");
            ipo = new IPOService(host, new OneXProcessManager(host), new IPOFeaturePolicy(host.ConfigurationDataManager, host.PreferredDeviceManager));
            host.UsePlatform(ipo);
            IProvider deskPhone = ipo.ActiveProvider;

            // LyncUserOptionsPane.SwitchMode("computer") asks for the provider type of the computer
            Assert.True(host.PreferredDeviceManager.SwitchPreferredDevice(ipo.GetProviderType("computer"), null, false));

            Assert.IsType<OneXProvider>(ipo.ActiveProvider);
            Assert.True(ipo.ActiveProvider.ProviderInService);
            Assert.False(deskPhone.ProviderInService);
        }
    }
}
