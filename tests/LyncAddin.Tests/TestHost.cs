using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Framework;
using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;
using LyncAddin;
using Microsoft.Win32;

namespace LyncAddin.Tests
{
    /// <summary>
    /// The add-in's service locator: the logger and the engine (the engine stand-in).
    /// </summary>
    internal class TestLocator : ServiceLocatorImplBase
    {
        private readonly ILogger logger = new Logger();
        private readonly APIInterface engine = new APIInterface();

        protected override object DoGetInstance(Type serviceType, string key)
        {
            if (serviceType == typeof(ILogger)) return logger;
            if (serviceType == typeof(IEngine)) return engine;
            throw new ActivationException("not registered: " + serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new[] { DoGetInstance(serviceType, null) };
        }
    }

    /// <summary>
    /// Joins the add-in's managers as LyncAddin.LyncBootstrapper does. The bootstrapper itself cannot be built under Mono:
    /// its PreferredDeviceManager holds WPF windows (Mono has no WPF), so this host gives none, and the managers that need
    /// one (the providers' connection) are not reached here. The configuration is the product's, over the registry
    /// (Mono keeps one), under a product key of the test's own.
    /// </summary>
    internal class TestBootstrapper : IBootstrapper, IDisposable
    {
        private readonly string productKey = "SOFTWARE\\Galdevia\\LyncAddinTests-" + Guid.NewGuid().ToString("N");
        private readonly ConfigurationDataManager configurationDataManager;
        private readonly LyncAddinConversationManager conversationManager;
        private readonly CallEventHandler callEventHandler;
        private readonly LyncClientManager clientManager;

        public TestBootstrapper(params string[] settings)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(productKey))
            {
                for (int i = 0; i < settings.Length; i += 2)
                {
                    key.SetValue(settings[i], settings[i + 1]);
                }
            }
            configurationDataManager = new ConfigurationDataManager(this, new RegistryHelper(productKey, productKey + "-x64"));
            configurationDataManager.Initialize();
            clientManager = new LyncClientManager(this);
            conversationManager = new LyncAddinConversationManager(this);
            callEventHandler = new CallEventHandler(this);
            conversationManager.Initialize();
            callEventHandler.Initialize();
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(productKey, false);
        }

        public ShutDownRecord ShutDowns { get; } = new ShutDownRecord();

        public IConfigurationDataManager ConfigurationDataManager { get { return configurationDataManager; } }
        public IConversationManager ConversationManager { get { return conversationManager; } }
        public ICallEventHandler CallEventHandler { get { return callEventHandler; } }
        public IClientManager ClientManager { get { return clientManager; } }
        // LanguageManager implements ILanguageManager, whose settings window is WPF: Mono cannot load it
        public ILanguageManager LanguageManager { get { return null; } }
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
        public ITaskManager TaskManager { get { return null; } }
        public bool IsNetworkOutage { get; set; }
        public IConversationTabSettingsHandler ConversationTabSettingHandler { get { return null; } }
        public IFeaturePolicy FeaturePolicy { get { return null; } }

        public IUcaPresenceNotificationService PresenceNotificationService() { return null; }
        public void HandleFatalMSClientError(Exception e) { }
        public void ShutDownServices() { }
        public void ShutdownAddinAndExit() { ShutDowns.Exits++; }
        public void HandleAppAlreadyRunning() { }
        public void HandleLyncClientMustBeSignedIn() { }
        public void SetupLogger() { }
        public void ShutDownAddinAndRestart(bool bRestart) { ShutDowns.Restarts++; }
        public bool Enable() { return true; }
        public bool Disable() { return true; }
        public void Initialize() { }
    }

    internal class ShutDownRecord
    {
        public int Exits;
        public int Restarts;
    }
}
