using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Win32;
using Xunit;

// the Lync client stand-in, NativeAPI and the service locator are one per process
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The add-in's service locator: its logger.
    /// </summary>
    internal class TestLocator : ServiceLocatorImplBase
    {
        private readonly ILogger logger = new Logger();

        protected override object DoGetInstance(Type serviceType, string key)
        {
            if (serviceType == typeof(ILogger)) return logger;
            throw new ActivationException("not registered: " + serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new[] { DoGetInstance(serviceType, null) };
        }
    }

    /// <summary>
    /// The host of the add-in's managers for the tests, joined as the Lync 2013 bootstrapper joins them (ConstructAll,
    /// InitNativeAPI). The bootstrapper itself cannot be loaded under Mono: it holds the contact manager, whose contact card
    /// is a WPF window (Mono has no WPF), so this host holds none, nor a language manager; the native layer gets no bootstrapper, as far as its
    /// code reached here goes without one. The configuration is the product's, over the registry (Mono keeps one), under
    /// a product key of the test's own.
    /// </summary>
    internal class TestHost : IBootstrapper, IDisposable
    {
        private readonly string productKey = "SOFTWARE\\Galdevia\\Lync2013AddinTests-" + Guid.NewGuid().ToString("N");
        private readonly ConfigurationDataManager configurationDataManager;
        private readonly TaskManager taskManager = new TaskManager();
        private readonly LyncAddin.LyncClientManager clientManager;
        private readonly Lync2013Addin.LyncAddinConversationManager conversationManager;

        public TestHost()
        {
            configurationDataManager = new ConfigurationDataManager(this, new RegistryHelper(productKey, productKey + "-x64"));
            configurationDataManager.Initialize();
            taskManager.Initialize();
            taskManager.Enable();
            clientManager = new LyncAddin.LyncClientManager(this);
            conversationManager = new Lync2013Addin.LyncAddinConversationManager(this);

            // Lync2013Addin.LyncBootstrapper.InitNativeAPI
            LyncAddin.NativeAPI.ContactAvailability = new LNContactAvailabilty();
            LyncAddin.NativeAPI.ContactInformationType = new LNContactInformationType();
            LyncAddin.NativeAPI.ContactEndpointType = new LNContactEndpointType();
            LyncAddin.NativeAPI.CheckException = new LNException();
            LyncAddin.NativeAPI.ContactUtils = new LNContactUtils(null);
            LyncAddin.NativeAPI.ConversationUtils = new LNConversationUtils(null);
            LyncAddin.NativeAPI.GetNativeClient = new LNNativeClient(this);
            // (NativeAPI.Utils, LNUtils, gives WPF presence controls: Mono cannot load it)
        }

        public void Dispose()
        {
            taskManager.Terminate();
            Registry.CurrentUser.DeleteSubKeyTree(productKey, false);
        }

        public Lync2013Addin.LyncAddinConversationManager LyncConversationManager { get { return conversationManager; } }

        public IConfigurationDataManager ConfigurationDataManager { get { return configurationDataManager; } }
        public IConversationManager ConversationManager { get { return conversationManager; } }
        public IClientManager ClientManager { get { return clientManager; } }
        // the LanguageManager keeps a WPF settings window: Mono cannot load it (nor any ILanguageManager)
        public ILanguageManager LanguageManager { get { return null; } }
        public ITaskManager TaskManager { get { return taskManager; } }
        public ICallEventHandler CallEventHandler { get { return null; } }
        public LyncNetworkStateManager NetworkStateManager { get; set; }
        public PreferredDeviceManager PreferredDeviceManager { get { return null; } }
        public ILineManager LineManager { get { return null; } }
        public IContactManager ContactManager { get { return null; } }
        public INetworkEventHandler NetworkEventHandler { get { return null; } }
        public ICallForwardingManager CallForwardingManager { get { return null; } }
        public IMessageWaitingManager MessageWaitingManager { get { return null; } }
        public IEC500Manager EC500Manager { get { return null; } }
        public ISACManager SACManager { get { return null; } }
        public IPresenceEventHandler PresenceEventHandler { get { return null; } }
        public IUserOptionsPaneManager UserOptionsPaneManager { get { return null; } }
        public SettingsManager SettingsManager { get { return null; } }
        public IAudioManager AudioManager { get { return null; } }
        public IPhoneManager PhoneManager { get { return null; } }
        public IPopupManager PopupManager { get { return null; } }
        public IExtRequestManager ExtRequestManager { get { return null; } }
        public IUriConfigurationDiscovery UriConfigurationDiscovery { get { return null; } }
        public IImageStore ImageStore { get { return null; } }
        public IContactButtonHandler ContactButtonHandler { get; set; }
        public ICallHistoryManager CallHistoryManager { get { return null; } }
        public ICertificateManager CertificateManager { get { return null; } }
        public ClientEventListener ClientEventListener { get { return null; } }
        public bool IsReStart { get; set; }
        public bool ApplicationNeedStop { get; set; }
        public string ClientSigninName { get; set; }
        public bool IsProviderEnablementRunning { get { return false; } }
        public IVideoManager VideoManager { get { return null; } }
        public bool IsNetworkOutage { get; set; }
        public IConversationTabSettingsHandler ConversationTabSettingHandler { get { return null; } }
        public IFeaturePolicy FeaturePolicy { get { return null; } }

        public IUcaPresenceNotificationService PresenceNotificationService() { return null; }
        public void HandleFatalMSClientError(Exception e) { }
        public void ShutDownServices() { }
        public void ShutdownAddinAndExit() { }
        public void HandleAppAlreadyRunning() { }
        public void HandleLyncClientMustBeSignedIn() { }
        public void SetupLogger() { }
        public void ShutDownAddinAndRestart(bool bRestart) { }
        public bool Enable() { return true; }
        public bool Disable() { return true; }
        public void Initialize() { }
    }
}
