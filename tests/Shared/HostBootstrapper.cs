// The host's bootstrapper for the tests: the add-in's LyncBootstrapper can't be created under Mono (its PreferredDeviceManager,
// LanguageManager and contact manager hold WPF windows), so each test project derives from this one and sets the program's own
// managers that its tests join; every other manager is absent.
using System;
using Framework;

namespace Galdevia.Tests
{
    /// <summary>
    /// Every member is either an auto-property that a derived test bootstrapper fills in or a fixed
    /// value; any property left unset reads as null, or false for the flags.
    /// </summary>
    internal abstract class HostBootstrapper : IBootstrapper
    {
        /// <summary>
        /// The protected setter means only a derived bootstrapper can assign this, as with most
        /// managers here.
        /// </summary>
        public IConfigurationDataManager ConfigurationDataManager { get; protected set; }
        public IConversationManager ConversationManager { get; protected set; }
        /// <summary>
        /// Unlike most managers, this one has a public setter, so a test can replace it after the
        /// bootstrapper is built.
        /// </summary>
        public ICallEventHandler CallEventHandler { get; set; }
        public IClientManager ClientManager { get; set; }
        public IEC500Manager EC500Manager { get; set; }
        public ITaskManager TaskManager { get; protected set; }
        public LyncNetworkStateManager NetworkStateManager { get; set; }
        public ILineManager LineManager { get; protected set; }
        public IContactManager ContactManager { get; protected set; }
        public INetworkEventHandler NetworkEventHandler { get; protected set; }
        public ICallForwardingManager CallForwardingManager { get; protected set; }
        public IMessageWaitingManager MessageWaitingManager { get; protected set; }
        public ISACManager SACManager { get; protected set; }
        /// <summary>
        /// Fixed at null, with no setter and not virtual, so no derived class can supply a language
        /// manager.
        /// </summary>
        public ILanguageManager LanguageManager { get { return null; } }
        public IPresenceEventHandler PresenceEventHandler { get; protected set; }
        public IUserOptionsPaneManager UserOptionsPaneManager { get; protected set; }
        public PreferredDeviceManager PreferredDeviceManager { get { return null; } }
        public SettingsManager SettingsManager { get { return null; } }
        public IAudioManager AudioManager { get; protected set; }
        public IPhoneManager PhoneManager { get; protected set; }
        public IPopupManager PopupManager { get; protected set; }
        public IExtRequestManager ExtRequestManager { get; protected set; }
        public IUriConfigurationDiscovery UriConfigurationDiscovery { get; protected set; }
        public IImageStore ImageStore { get; protected set; }
        public IContactButtonHandler ContactButtonHandler { get; set; }
        public ICallHistoryManager CallHistoryManager { get; protected set; }
        public ICertificateManager CertificateManager { get; protected set; }
        public ClientEventListener ClientEventListener { get { return null; } }
        public bool IsReStart { get; set; }
        public bool ApplicationNeedStop { get; set; }
        public string ClientSigninName { get; set; }
        /// <summary>
        /// Read-only and fixed at false, unlike the settable flags around it.
        /// </summary>
        public bool IsProviderEnablementRunning { get { return false; } }
        public IVideoManager VideoManager { get; protected set; }
        public bool IsNetworkOutage { get; set; }
        public IConversationTabSettingsHandler ConversationTabSettingHandler { get; protected set; }
        public IFeaturePolicy FeaturePolicy { get; protected set; }

        /// <summary>
        /// Returns null, so a caller gets no presence notification service.
        /// </summary>
        public IUcaPresenceNotificationService PresenceNotificationService() { return null; }
        /// <summary>
        /// Does nothing; the exception passed in is neither logged nor rethrown.
        /// </summary>
        public void HandleFatalMSClientError(Exception e) { }
        public void ShutDownServices() { }
        /// <summary>
        /// Virtual, like the restart method below it, so a derived bootstrapper can override the
        /// shutdown paths; the other methods are fixed no-ops.
        /// </summary>
        public virtual void ShutdownAddinAndExit() { }
        public void HandleAppAlreadyRunning() { }
        public void HandleLyncClientMustBeSignedIn() { }
        public void SetupLogger() { }
        public virtual void ShutDownAddinAndRestart(bool bRestart) { }
        /// <summary>
        /// Reports success without changing any state, so Enable and Disable can be called
        /// repeatedly or in any order.
        /// </summary>
        public bool Enable() { return true; }
        public bool Disable() { return true; }
        /// <summary>
        /// Does no wiring, so managers exist only as far as the derived class has set them.
        /// </summary>
        public void Initialize() { }
    }
}
