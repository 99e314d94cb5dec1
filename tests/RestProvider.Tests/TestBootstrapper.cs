using Framework;
using Galdevia.Tests;

namespace RestProvider.Tests
{
    /// <summary>
    /// The host's bootstrapper (the add-in's LyncBootstrapper): gives the providers' factories the product's
    /// ConfigurationDataManager over the registry (under a product key of the test's own); the managers the providers don't use in these tests are absent.
    /// </summary>
    internal class TestBootstrapper : HostBootstrapper
    {
        public TestBootstrapper(string productKey)
        {
            // The registry helper reads under the test's product key, with productKey + "-x64" as
            // its second key, so the add-in's own key is never read.
            ConfigurationDataManager configurationDataManager = new ConfigurationDataManager(this, new RegistryHelper(productKey, productKey + "-x64"));
            ConfigurationDataManager = configurationDataManager;
            // Initialize runs only once the manager is assigned to the bootstrapper.
            configurationDataManager.Initialize();
        }
    }
}
