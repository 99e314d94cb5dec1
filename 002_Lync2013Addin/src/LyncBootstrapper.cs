/*
 * Specializes the shared add-in bootstrapper for Lync 2013 and owns a presence notification
 * service whose lifetime follows the bootstrapper's. ConstructAll builds everything in a fixed
 * order: logging and the native API wrappers first, then configuration, then the managers that
 * take this bootstrapper, and finally the UI handlers. Initialize, EnableMe and Disable each call
 * the base class and then initialize, enable or disable the presence service and the tab
 * conversation settings handler. A private constructor together with TestLyncBootstrapper builds
 * an instance that gets the native API wrappers and an options pane manager.
 */
using System;
using System.Windows;
using Framework;
using interop.UIAutomationCore;
using Microsoft.Lync.Model;
using Galdevia.UCA.PresenceNotificationService.Contract;
using Galdevia.UCA.Logger;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public class LyncBootstrapper : LyncAddin.LyncBootstrapper
    {
        private const string LOGTAG = "2013LyncBootstrapper: ";
        /// <summary>
        /// Assigned in ConstructAll. TestLyncBootstrapper does not assign it.
        /// </summary>
        private IUcaPresenceNotificationService presenceNotificationService;

        public LyncBootstrapper()
        {
        }

        /// <summary>
        /// Hides the base member with new, so callers typed as this class get the shared
        /// conversationManager field with its concrete add-in type.
        /// </summary>
        public new LyncAddin.LyncAddinConversationManager ConversationManager { get { return conversationManager; } }

        public override IUcaPresenceNotificationService PresenceNotificationService()
        {
            return presenceNotificationService;
        }

        protected override void ConstructAll()
        {
            // Computed before the configuration manager exists, so it records whether any .xml
            // file was already in the user config directory. The result is passed to
            // ConfigurationDataManager.IsCopyRequired once configuration is set up.
            bool cfgFileCopyRequired = !Utilities.CheckFileExistsInDirectory(Utilities.GetUserConfigDirectoryPath(), "*.xml");

            // The formatter is set and the log rolled before the first entry is written.
            ServiceLocator.Current.GetInstance<ILogger>().LogFormatter = new LogFormatter();
            ServiceLocator.Current.GetInstance<ILogger>().RollLog();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Creating Bootstrapper.");
            Utilities.CheckPCMemory();
            // Registers the Lync 2013 wrappers in NativeAPI before any manager is constructed.
            InitNativeAPI();
            /* Make sure we don't have leftover timer object */
            WindowsTimersUtil.ClearInstance();

            /* Create shared copies of the different managers */
            languageManager = new LanguageManager();
            // Publishes this instance through AddinURI before the managers are built.
            AddinURI.Bootstrapper = this;
            popupManager = new PopupManager("Galdevia Communicator for Microsoft Lync");
            // Must run before SetupLogger and before the property assignments that follow, all of
            // which use configurationDataManager.
            SetConfigurationDataManager();
            SetupLogger();
            configurationDataManager.WebCollaborationSupported = true;
            ConfigurationDataManager.IsCopyRequired = cfgFileCopyRequired;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Config file copy : " + cfgFileCopyRequired.ToString());
            configurationDataManager.ProductName = "Galdevia Communicator for Microsoft Lync";
            configurationDataManager.ClientWindowName = "Lync";
            configurationDataManager.ClientProcessName = "Lync";
            taskManager = new TaskManager(this);
            clientManager = new LyncAddin.LyncClientManager(this);
            userOptionsPaneManager = new LyncAddin.LyncUserOptionsPaneManager(this);
            settingsManager = new SettingsManager(this);
            contactManager = new LyncAddin.LyncAddinContactManager(this);
            conversationManager = new LyncAddinConversationManager(this);
            callEventHandler = new CallEventHandler(this);
            networkEventHandler = new NetworkEventHandler(this);
            callForwardingManager = new CallForwardingManager(this);
            messageWaitingManager = new MessageWaitingManager(this);
            ec500Manager = new EC500Manager(this);
            sacManager = new SendAllCallsManager(this);
            audioManager = new AudioManager(this);
            phoneManager = new PhoneManager(this);
            preferredDeviceManager = new PreferredDeviceManager(this);
            extRequestManager = new ExtRequestFramework.ExtRequestManager(this);
            oneXProcessManager = new OneXSparkXMLProvider.OneXProcessManager(this);
            lineManager = new LineManager(this);
            uriConfigurationDiscovery = new LyncAddin.UriConfigurationDiscovery(this);
            networkStateManager = new LyncNetworkStateManager(this);

            myImageStore = new LyncImageStore(this);

            presenceNotificationService = new UcaPresenceNotificationService(this);

            // When the CUIAutomation CLSID is not detected, a localized error is shown, parented
            // to the main window if a WPF Application exists and otherwise to null, and the add-in
            // is shut down.
            if (!configurationDataManager.detectCUIAutomationCLSID())
            {
                popupManager.ShowErrorMsg(Application.Current != null ? Application.Current.MainWindow : null, 
                    languageManager.GetDisplayText("String_InstallHotfixMS11-075"));
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "CUIAutomation is not installed and application is exiting now.");
                ShutdownAddinAndExit();

            }

            /* Create shared copies of the different managers */
            videoManager = new VideoManager(this);

            // The contact card, contact button, toast and communicator bar handlers are created
            // after all the managers.
            ContactCardDecorator = new ContactCardDecorator();
            ContactCardHandler = new Lync2013Addin.ContactCardHandler(this);
            ContactButtonHandler = new Lync2013Addin.ContactButtonHandler(this);
            IncomingToastHander = new Lync2013Addin.IncomingToastHandler(this);
            CommunicatorBarDecorator = new Lync2013Addin.ComBarDecorator(this);
            callHistoryManager = new LyncAddin.CallHistoryManager(this);
            certificateManager = new CertificateManager(this);

        }

        protected override void InitNativeAPI()
        {
            // Each call overwrites every NativeAPI hook with a Lync 2013 implementation. Several
            // of these wrappers receive this bootstrapper.
            NativeAPI.ContactAvailability = new LNContactAvailabilty();
            NativeAPI.ContactInformationType = new LNContactInformationType();
            NativeAPI.ContactEndpointType = new LNContactEndpointType();
            NativeAPI.CheckException = new LNException();
            NativeAPI.ContactUtils = new LNContactUtils(this);
            NativeAPI.ConversationUtils = new LNConversationUtils(this);
            NativeAPI.GetNativeClient = new LNNativeClient(this);
            NativeAPI.Utils = new LNUtils(this);
        }

        /// <summary>
        /// Passes a marker string to the base constructor. It is called only from
        /// TestLyncBootstrapper.
        /// </summary>
        private LyncBootstrapper(string test) : base(test){}

        public override IConversationTabSettingsHandler ConversationTabSettingHandler
        {
            get
            {
                return TabConversationsSettingHandler.Instance;
            }
        }

        /// <summary>
        /// Besides the private constructor's work, this sets up only the native API and the user
        /// options pane manager.
        /// </summary>
        public static LyncBootstrapper TestLyncBootstrapper()
        {
            LyncBootstrapper bootstrapper = new LyncBootstrapper("test");
            bootstrapper.InitNativeAPI();
            bootstrapper.userOptionsPaneManager = new LyncAddin.LyncUserOptionsPaneManager(bootstrapper);
            return bootstrapper;
        }

        public override void SetConfigurationDataManager()
        {
            // Configuration values are read through a RegistryHelper.
            configurationDataManager = new ConfigurationDataManager(this, new RegistryHelper());
        }

        public override LyncAddin.LyncBootstrapper getNewInstance()
        {
            // Lets base-class code that asks for a fresh bootstrapper get the Lync 2013 type
            // instead of the base type.
            return new LyncBootstrapper();
        }

        public override void Initialize(bool userSignedIn)
        {
            // The presence notification service is initialized after the base class and only when
            // a user is signed in.
            base.Initialize(userSignedIn);
            if (userSignedIn)
            {
                presenceNotificationService.Initialize();
            }

        }

        public override bool EnableMe(bool shutdownCancelled)
        {
            // The tab handler and presence service are enabled only when base enabling succeeds. A
            // failed presence Enable is only logged and leaves the return value unchanged.
            bool rtnvalue = base.EnableMe(shutdownCancelled);
            if (rtnvalue)
            {
                TabConversationsSettingHandler.Instance.Enable(this);
                if (!presenceNotificationService.Enable())
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "PresenceNotificationService.Enable() Failed");
                }
            }
            return rtnvalue;
        }

        public override bool Disable()
        {
            // Each step has its own try block, so an exception from the presence service or the
            // tab handler is logged and does not stop the remaining steps or base.Disable from
            // running.
            try
            {
                presenceNotificationService.Disable();
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Presence Notification Disable Exception");
            }

            try
            {
                TabConversationsSettingHandler.Instance.Disable();
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "TabConversationsSettingHandler");
            }
            return base.Disable();
        }
    }

}
