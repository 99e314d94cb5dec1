/*
 * Central access point for the add-in's managers: each manager, handler and service is exposed as
 * a property. It also carries process-wide flags for restart, stop and network outage, and the
 * client sign-in name. It offers entry points for shutdown, restart, fatal errors, an already
 * running app and a client that must be signed in. Most members are get-only;
 * ContactButtonHandler, IsReStart, ApplicationNeedStop, ClientSigninName and IsNetworkOutage are
 * the only settable properties.
 */
using System;

using ClientFramework;
using ClientCertificateManager;

namespace Framework
{
    public interface IBootstrapper : IManageable
    {
        /*
         * Other Managers should be accessed via the Bootstrapper
         */

        IConfigurationDataManager ConfigurationDataManager
        {
            get;
        }

        IConversationManager ConversationManager
        {
            get;
        }

        ILineManager LineManager
        {
            get;
        }

        IContactManager ContactManager
        {
            get;
        }

        ICallEventHandler CallEventHandler
        {
            get;
        }

        INetworkEventHandler NetworkEventHandler
        {
            get;
        }
        ICallForwardingManager CallForwardingManager
        {
            get;
        }

        IMessageWaitingManager MessageWaitingManager
        {
            get;
        }

        IEC500Manager EC500Manager
        {
            get;
        }

        ISACManager SACManager
        {
            get;
        }

        ILanguageManager LanguageManager
        {
            get;
        }

        IPresenceEventHandler PresenceEventHandler
        {
            get;
        }

        IUserOptionsPaneManager UserOptionsPaneManager
        {
            get;
        }

        /// <summary>
        /// PreferredDeviceManager and SettingsManager are typed as concrete classes rather than
        /// interfaces, as are ClientEventListener and NetworkStateManager further down.
        /// </summary>
        PreferredDeviceManager PreferredDeviceManager
        {
            get;
        }

        SettingsManager SettingsManager
        {
            get;
        }

        IAudioManager AudioManager
        {
            get;
        }

        IPhoneManager PhoneManager
        {
            get;
        }

        IPopupManager PopupManager
        {
            get;
        }

        IExtRequestManager ExtRequestManager
        {
            get;
        }

        IUriConfigurationDiscovery UriConfigurationDiscovery
        {
            get;
        }

        IImageStore ImageStore
        {
            get;
        }

        IClientManager ClientManager
        {
            get;
        }

        /// <summary>
        /// The only manager property with a setter, so the contact button handler can be assigned
        /// from outside at any time.
        /// </summary>
        IContactButtonHandler ContactButtonHandler
        {
            get;
            set;
        }

        ICallHistoryManager CallHistoryManager
        {
            get;
        }
        
        ICertificateManager CertificateManager
        {
            get;
        }

        ClientEventListener ClientEventListener
        {
            get;
        }

        LyncNetworkStateManager NetworkStateManager
        {
            get;
        }

        bool IsReStart
        {
            get;
            set;
        }

        bool ApplicationNeedStop
        {
            get;
            set;
        }

        string ClientSigninName
        {
            get;
            set;
        }

        bool IsProviderEnablementRunning
        {
            get;
        }

        IVideoManager VideoManager
        {
            get;
        }

        ITaskManager TaskManager
        {
            get;
        }

        void HandleFatalMSClientError(System.Exception e);
        void ShutDownServices();

        /// <summary>
        /// Takes no arguments, whereas ShutDownAddinAndRestart further down takes a bool that
        /// selects whether a restart follows.
        /// </summary>
        void ShutdownAddinAndExit ();

        void HandleAppAlreadyRunning();

        void HandleLyncClientMustBeSignedIn();

        void SetupLogger();

        bool IsNetworkOutage
        {
            get;
            set;
        }

        void ShutDownAddinAndRestart(bool bRestart);
        IConversationTabSettingsHandler ConversationTabSettingHandler { get; }
        IFeaturePolicy FeaturePolicy { get; }

        /// <summary>
        /// Declared as a method rather than a property, unlike the other services here, so callers
        /// invoke it to obtain the presence notification service.
        /// </summary>
        IUcaPresenceNotificationService PresenceNotificationService();
    }
}
