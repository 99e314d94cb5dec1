using System;
using System.Linq;
using CommonServiceLocator;
using Framework;
using Galdevia.Tests;
using OneXSparkXMLProvider;
using Xunit;

namespace LyncAddin.Tests
{
    /// <summary>
    /// The option pane's modes through the platform services: the pane is given the active provider type (on enable, before the
    /// platform service creates its providers, and on connect) or a device type; it shows the first device type, of phone,
    /// computer and telecommuter, whose provider type that is, and switches to the provider type the platform service gives.
    /// </summary>
    public class OptionsPaneTests
    {
        /// <summary>
        /// Each test instance has its own locator.
        /// </summary>
        private readonly TestLocator locator = new TestLocator();

        public OptionsPaneTests()
        {
            // The static locator provider is replaced for every test.
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        [Theory]
        [InlineData("cm323,cm323sc", "cm323sc", "phone")]
        [InlineData("cm323,cm323sc,telecommuter", "telecommuter", "telecommuter")]
        [InlineData("ipocm,iporest", "cm323", "computer")]
        [InlineData("ipocm,iporest", "iporest", "phone")]
        [InlineData("rest", "rest", "phone")]
        public void ActiveProviderType_StandsForTheSupportedModeWhoseProviderTypeItIs(string supported, string active, string mode)
        {
            using (TestBootstrapper b = new TestBootstrapper(Constants.SUPPORTED_PROVIDERS, supported, Constants.ACTIVE_PROVIDER, active))
            {
                OneXProcessManager oneXProcessManager = new OneXProcessManager(b);
                IPlatformService platform = new IPlatformService[]
                {
                    new AuraService(b, oneXProcessManager, new AuraFeaturePolicy(b.ConfigurationDataManager, b.PreferredDeviceManager)),
                    new IPOService(b, oneXProcessManager, new IPOFeaturePolicy(b.ConfigurationDataManager, b.PreferredDeviceManager)),
                    new ACEService(b, oneXProcessManager, new ACEFeaturePolicy(b.ConfigurationDataManager, b.PreferredDeviceManager)),
                }.Single(s => s.IsActiveConfig);

                // as UserOptionsPaneManager.Enable hands it to the pane
                ProviderType shown = ProviderType.GetProviderType(b.ConfigurationDataManager.ActiveProviderType.ToString().ToLower());
                // This takes the first of phone, computer and telecommuter whose provider type is
                // the active one; First throws if none matches. For example, "ipocm,iporest" with
                // "cm323" gives "computer".
                Assert.Equal(mode, new[] { "phone", "computer", "telecommuter" }.First(deviceType => platform.GetProviderType(deviceType) == shown));

                // the mode is one the switch menu offers, and it switches back to the active provider type
                platform.Initialize();
                // Checked after Initialize, once the providers exist.
                Assert.True(platform.SupportsDeviceType(mode));
                Assert.Equal(b.ConfigurationDataManager.ActiveProviderType, platform.GetProviderType(mode));
            }
        }
    }
}
