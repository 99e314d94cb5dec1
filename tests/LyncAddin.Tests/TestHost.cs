using System;
using Framework;
using Galdevia.Tests;
using LyncAddin;
using Microsoft.Win32;

// the program's statics (ProviderType's registry of provider types) are set up once, by one thread, as at the program's start
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LyncAddin.Tests
{
    /// <summary>
    /// Joins the add-in's managers as LyncAddin.LyncBootstrapper does. The bootstrapper itself cannot be built under Mono:
    /// its PreferredDeviceManager holds WPF windows (Mono has no WPF), so this host gives none, and the managers that need
    /// one (the providers' connection) are not reached here. The configuration is the product's, over the registry
    /// (Mono keeps one), under a product key of the test's own.
    /// </summary>
    internal class TestBootstrapper : HostBootstrapper, IDisposable
    {
        /// <summary>
        /// Each bootstrapper writes under its own key, so two in one test do not share settings.
        /// </summary>
        private readonly string productKey = "SOFTWARE\\Galdevia\\LyncAddinTests-" + Guid.NewGuid().ToString("N");

        public TestBootstrapper(params string[] settings)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(productKey))
            {
                // Settings come as name, value, name, value. An odd count throws on settings[i +
                // 1].
                for (int i = 0; i < settings.Length; i += 2)
                {
                    key.SetValue(settings[i], settings[i + 1]);
                }
            }
            ConfigurationDataManager configurationDataManager = new ConfigurationDataManager(this, new RegistryHelper(productKey, productKey + "-x64"));
            ConfigurationDataManager = configurationDataManager;
            configurationDataManager.Initialize();
            ClientManager = new LyncClientManager(this);
            LyncAddinConversationManager conversationManager = new LyncAddinConversationManager(this);
            ConversationManager = conversationManager;
            CallEventHandler callEventHandler = new CallEventHandler(this);
            CallEventHandler = callEventHandler;
            conversationManager.Initialize();
            callEventHandler.Initialize();
        }

        public void Dispose()
        {
            // With false, no exception is thrown if the key is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(productKey, false);
        }

        public ShutDownRecord ShutDowns { get; } = new ShutDownRecord();

        /// <summary>
        /// Exits and restarts are counted rather than ending the test process.
        /// </summary>
        public override void ShutdownAddinAndExit() { ShutDowns.Exits++; }
        public override void ShutDownAddinAndRestart(bool bRestart) { ShutDowns.Restarts++; }
    }

    internal class ShutDownRecord
    {
        public int Exits;
        public int Restarts;
    }
}
