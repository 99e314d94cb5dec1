using System;
using Framework;
using Galdevia.Tests;
using Microsoft.Win32;
using Xunit;

// the Lync client stand-in, NativeAPI and the service locator are one per process
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The host of the add-in's managers for the tests, joined as the Lync 2013 bootstrapper joins them (ConstructAll,
    /// InitNativeAPI). The bootstrapper itself cannot be loaded under Mono: it holds the contact manager, whose contact card
    /// is a WPF window (Mono has no WPF), so this host holds none, nor a language manager; the native layer gets no bootstrapper, as far as its
    /// code reached here goes without one. The configuration is the product's, over the registry (Mono keeps one), under
    /// a product key of the test's own.
    /// </summary>
    internal class TestHost : HostBootstrapper, IDisposable
    {
        /// <summary>
        /// A new GUID per host means no test shares or inherits configuration from another. The
        /// "-x64" key lies beside it under the same name.
        /// </summary>
        private readonly string productKey = "SOFTWARE\\Galdevia\\Lync2013AddinTests-" + Guid.NewGuid().ToString("N");
        private readonly TaskManager taskManager = new TaskManager();
        private readonly Lync2013Addin.LyncAddinConversationManager conversationManager;

        public TestHost()
        {
            // The host's properties are filled before InitNativeAPI hands this host to
            // LNNativeClient.
            TaskManager = taskManager;
            ConfigurationDataManager configurationDataManager = new ConfigurationDataManager(this, new RegistryHelper(productKey, productKey + "-x64"));
            ConfigurationDataManager = configurationDataManager;
            // Configuration is initialized before the task manager starts.
            configurationDataManager.Initialize();
            taskManager.Initialize();
            taskManager.Enable();
            ClientManager = new LyncAddin.LyncClientManager(this);
            conversationManager = new Lync2013Addin.LyncAddinConversationManager(this);
            ConversationManager = conversationManager;

            InitNativeAPI(this);
        }

        /// <summary>
        /// Lync2013Addin.LyncBootstrapper.InitNativeAPI: the native layer over the Lync client (stand-in)
        /// </summary>
        public static void InitNativeAPI(IBootstrapper bootstrapper)
        {
            LyncAddin.NativeAPI.ContactAvailability = new LNContactAvailabilty();
            LyncAddin.NativeAPI.ContactInformationType = new LNContactInformationType();
            LyncAddin.NativeAPI.ContactEndpointType = new LNContactEndpointType();
            LyncAddin.NativeAPI.CheckException = new LNException();
            LyncAddin.NativeAPI.ContactUtils = new LNContactUtils(null);
            LyncAddin.NativeAPI.ConversationUtils = new LNConversationUtils(null);
            LyncAddin.NativeAPI.GetNativeClient = new LNNativeClient(bootstrapper);
            // (NativeAPI.Utils, LNUtils, gives WPF presence controls: Mono cannot load it)
        }

        public void Dispose()
        {
            // The task manager is stopped before its configuration key is deleted. With false,
            // DeleteSubKeyTree does not throw when the key is absent.
            taskManager.Terminate();
            Registry.CurrentUser.DeleteSubKeyTree(productKey, false);
        }

        public Lync2013Addin.LyncAddinConversationManager LyncConversationManager { get { return conversationManager; } }
    }
}
