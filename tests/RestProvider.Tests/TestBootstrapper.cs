using System;
using Framework;

namespace RestProvider.Tests
{
    /// <summary>
    /// The host's bootstrapper (the add-in's LyncBootstrapper): gives the providers' factories the product's
    /// ConfigurationDataManager over the registry (under a product key of the test's own); the managers the providers don't use in these tests are absent.
    /// </summary>
    internal class TestBootstrapper : IBootstrapper
    {
        private readonly ConfigurationDataManager configurationDataManager;

        public TestBootstrapper(string productKey)
        {
            configurationDataManager = new ConfigurationDataManager(this, new RegistryHelper(productKey, productKey + "-x64"));
            configurationDataManager.Initialize();
        }

        public IConfigurationDataManager ConfigurationDataManager { get { return configurationDataManager; } }
        public IConversationManager ConversationManager { get { return null; } }
        public ILineManager LineManager { get { return null; } }
        public IContactManager ContactManager { get { return null; } }
        public ICallEventHandler CallEventHandler { get { return null; } }
        public INetworkEventHandler NetworkEventHandler { get { return null; } }
        public ICallForwardingManager CallForwardingManager { get { return null; } }
        public IMessageWaitingManager MessageWaitingManager { get { return null; } }
        public IEC500Manager EC500Manager { get { return null; } }
        public ISACManager SACManager { get { return null; } }
        public ILanguageManager LanguageManager { get { return null; } }
        public IPresenceEventHandler PresenceEventHandler { get { return null; } }
        public IUserOptionsPaneManager UserOptionsPaneManager { get { return null; } }
        public PreferredDeviceManager PreferredDeviceManager { get { return null; } }
        public SettingsManager SettingsManager { get { return null; } }
        public IAudioManager AudioManager { get { return null; } }
        public IPhoneManager PhoneManager { get { return null; } }
        public IPopupManager PopupManager { get { return null; } }
        public IExtRequestManager ExtRequestManager { get { return null; } }
        public IUriConfigurationDiscovery UriConfigurationDiscovery { get { return null; } }
        public IImageStore ImageStore { get { return null; } }
        public IClientManager ClientManager { get { return null; } }
        public IContactButtonHandler ContactButtonHandler { get; set; }
        public ICallHistoryManager CallHistoryManager { get { return null; } }
        public ICertificateManager CertificateManager { get { return null; } }
        public ClientEventListener ClientEventListener { get { return null; } }
        public LyncNetworkStateManager NetworkStateManager { get { return null; } }
        public bool IsReStart { get; set; }
        public bool ApplicationNeedStop { get; set; }
        public string ClientSigninName { get; set; }
        public bool IsProviderEnablementRunning { get { return false; } }
        public IVideoManager VideoManager { get { return null; } }
        public ITaskManager TaskManager { get { return null; } }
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
