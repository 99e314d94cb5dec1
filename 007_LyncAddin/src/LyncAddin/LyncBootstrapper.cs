/*
 * Builds and runs the add-in's lifecycle: it wires together a set of call, contact, conversation,
 * device and settings managers and starts and stops them as a group. The public constructor lets a
 * subclass build every manager in ConstructAll. SetConfig then picks the active telephony platform
 * service, which decides the FeaturePolicy that later steps read. Initialize is split by sign-in
 * state, and EnableMe turns the managers on in a fixed order, stopping at the first failure.
 * Disable tears each one down on its own, gathers the errors, and can end the process through a
 * background worker that waits for the active provider.
 */
using Galdevia.UCA.Logger;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;
using Galdevia.UCA.PresenceNotificationService.Contract;
using Framework;
using IPORestProvider;
using LyncAddin.CallHistoryTracker;
using LyncAddin.Common.Notification;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using OneXSparkXMLProvider;
using System.Diagnostics;

namespace LyncAddin
{
    /// <summary>
    /// Abstract base for the add-in's startup and shutdown. Subclasses must supply the presence
    /// service, the configuration setup, the concrete managers (through ConstructAll) and
    /// getNewInstance; this class only orders their Initialize, Enable and Disable calls. Most
    /// accessors below return protected fields directly, so they read null until a subclass assigns
    /// them.
    /// </summary>
    public abstract class LyncBootstrapper : IBootstrapper, IManageable
    {
        #region Members

        #region logTagAndInitializers
        /// <summary>
        /// Prefix for the final shutdown-issue log entry written by Disable when the client is
        /// signed out; other log messages in this class spell out the same prefix inline.
        /// </summary>
        private const string LOGTAG = "LyncBootstrapper: ";

        #endregion

        #region BufferedPresense
        /// <summary>
        /// Each subclass provides its own presence notification service; this class never calls it
        /// itself.
        /// </summary>
        public abstract IUcaPresenceNotificationService PresenceNotificationService();
        #endregion

        #region Managers

        /// <summary>
        /// Sets up configurationDataManager from an inheritting class. 
        /// Implementing classes should preserve epic sub configurationDataManager
        /// </summary>
        public abstract void SetConfigurationDataManager();

        #region ProcessControllers

        #endregion

        /// <summary>
        /// SetConfig and the Create*Service methods read this from the public constructor, before
        /// any Initialize call, so ConstructAll has to assign it first or each feature policy gets
        /// null.
        /// </summary>
        protected IConfigurationDataManager configurationDataManager;

        /// <summary>
        /// None of these managers is assigned here apart from languageManager, oneXProcessManager
        /// and preferredDeviceManager in the string constructor; ConstructAll in a subclass must
        /// fill them before Initialize or EnableMe runs, since both dereference them without null
        /// checks.
        /// </summary>
        protected LyncAddinConversationManager conversationManager;
        protected ILineManager lineManager;
        protected LyncAddinContactManager contactManager;
        protected CallEventHandler callEventHandler;
        protected NetworkEventHandler networkEventHandler;
        protected ICallForwardingManager callForwardingManager;
        protected IMessageWaitingManager messageWaitingManager;
        protected IEC500Manager ec500Manager;
        protected ISACManager sacManager;
        protected ILanguageManager languageManager;
        protected IUserOptionsPaneManager userOptionsPaneManager;
        protected PreferredDeviceManager preferredDeviceManager;
        protected SettingsManager settingsManager;
        /// <summary>
        /// The same instance is exposed twice, as the concrete CommunicatorManager and as the
        /// IClientManager ClientManager; its IsCommunicatorSignedOut flag steers both EnableMe and
        /// Disable.
        /// </summary>
        protected LyncClientManager clientManager;
        /// <summary>
        /// EnableMe enables this only when FeaturePolicy.IsExtRequestSupported is true, but
        /// Initialize always calls its Initialize.
        /// </summary>
        protected ExtRequestFramework.ExtRequestManager extRequestManager;
        protected IUriConfigurationDiscovery uriConfigurationDiscovery;
        protected IAudioManager audioManager;
        protected IPhoneManager phoneManager;
        protected OneXProcessManager oneXProcessManager;
        /// <summary>
        /// Only exposed through the ClientEventListener property; nothing in this class subscribes
        /// to it.
        /// </summary>
        protected ClientEventListener mocEventListener;
        /// <summary>
        /// Used for every user-facing error in this class, including inside SetConfig, which runs
        /// in the constructor, so a subclass must create it in ConstructAll for those paths to show
        /// a message.
        /// </summary>
        protected PopupManager popupManager;

        /// <summary>
        /// Initialized before sign-in and enabled after it; Initialize and ShutDownServices also
        /// push state events through its Fire method.
        /// </summary>
        protected LyncNetworkStateManager networkStateManager;
        protected IImageStore myImageStore;

        /// <summary>
        /// These UI hooks are plain settable properties for other code to fill; this class neither
        /// reads nor writes them.
        /// </summary>
        public IContactCardDecorator ContactCardDecorator { get; set; }
        public IContactCardHandler ContactCardHandler { get; set; }
        public IContactButtonHandler ContactButtonHandler { get; set; }
        public IIncomingToastHandler IncomingToastHander { get; set; }
        public ICommunicatorBarDecorator CommunicatorBarDecorator { get; set; }
       
        /// <summary>
        /// Resolved on every read from the platform service currently set on
        /// PreferredDeviceManager, so it depends on SetConfig or a SetTestConfig method having set
        /// ActivePlatformConfig. EnableMe and Disable read it at the moment they run.
        /// </summary>
        public IFeaturePolicy FeaturePolicy
        {
            get { 
                return PreferredDeviceManager.ActivePlatformConfig.FeaturePolicy;
            }
        }

        /// <summary>
        /// Guard set while Disable is tearing down; a second Disable that arrives while it is set
        /// skips all the manager shutdown and returns false.
        /// </summary>
        private bool flag;
        /// <summary>
        /// Set only by ShutdownAddinAndExit; it makes Disable terminate the task manager rather
        /// than disable it, and suppresses the restart-error handling at the end of Disable.
        /// </summary>
        private bool quickShutdown;
        /// <summary>
        /// Read by Initialize(true): when true, the options pane is switched to an in-progress
        /// state with the recovering text.
        /// </summary>
        private bool isReStart;
        /// <summary>
        /// Only stored and returned through ApplicationNeedStop; nothing in this class acts on it.
        /// </summary>
        private bool applicationNeedStop;

        /// <summary>
        /// Order matters: ConstructAll must create the managers before SetConfig builds feature
        /// policies and platform services from configurationDataManager, oneXProcessManager and
        /// PreferredDeviceManager.
        /// </summary>
        public LyncBootstrapper()
        {
            ConstructAll();
            SetConfig();
        }

        #endregion

        /// <summary>
        /// Initialized and enabled like the others, but EnableMe only reaches its Enable when the
        /// client is not signed out.
        /// </summary>
        protected IVideoManager videoManager;

        /// <summary>
        /// Default has no conversation-tab settings handler; a subclass overrides this to provide
        /// one.
        /// </summary>
        public virtual IConversationTabSettingsHandler ConversationTabSettingHandler { get { return null; } }

        #endregion

        #region Credentials Target

        /// <summary>
        /// Runs background work such as the call history enable; Disable either terminates or
        /// disables it depending on quickShutdown.
        /// </summary>
        protected ITaskManager taskManager;
        /// <summary>
        /// Its Enable runs on a background task and its Disable runs only when the feature policy
        /// reports call history support.
        /// </summary>
        protected CallHistoryManager callHistoryManager;
        /// <summary>
        /// Only exposed through CertificateManager; not initialized or enabled here.
        /// </summary>
        protected ICertificateManager certificateManager;

        #endregion

        #region Constructor
        /// <summary>
        /// Alternate constructor that skips ConstructAll and SetConfig, creating just the language,
        /// process and device managers. A caller then picks the platform explicitly with one of the
        /// SetTestConfig methods below instead of SetConfig's detection.
        /// </summary>
        protected LyncBootstrapper(string test)
        {
            test = "test";
            languageManager = new LanguageManager();
            oneXProcessManager = new OneXSparkXMLProvider.OneXProcessManager((IBootstrapper)this);
            preferredDeviceManager = new PreferredDeviceManager(this);
        }

        /// <summary>
        /// Forces the Aura platform service without checking IsActiveConfig, unlike SetConfig; the
        /// feature policy is built from whatever configurationDataManager holds at this point.
        /// </summary>
        protected void SetTestConfigAura()
        {
            IFeaturePolicy featurePolicy = new AuraFeaturePolicy(configurationDataManager, PreferredDeviceManager);
            PreferredDeviceManager.ActivePlatformConfig = new AuraService(this, oneXProcessManager, featurePolicy);
        }
        /// <summary>
        /// Same as SetTestConfigAura but forces the ACE service and its feature policy.
        /// </summary>
        protected void SetTestConfigCS1K()
        {
            IFeaturePolicy featurePolicy = new ACEFeaturePolicy(configurationDataManager, PreferredDeviceManager);
            PreferredDeviceManager.ActivePlatformConfig = new ACEService(this, oneXProcessManager, featurePolicy);
        }
        /// <summary>
        /// Same as SetTestConfigAura but forces the IPO service and its feature policy.
        /// </summary>
        protected void SetTestConfigIPO()
        {
            IFeaturePolicy featurePolicy = new IPOFeaturePolicy(configurationDataManager, PreferredDeviceManager);
            PreferredDeviceManager.ActivePlatformConfig = new IPOService(this, oneXProcessManager, featurePolicy);
        }

        /// <summary>
        /// This method should construct all classes before set up is called
        /// therefore all classes will be constructed before any of the hooking is done.
        /// </summary>
        protected virtual void ConstructAll()
        {

        }

        /// <summary>
        /// Empty hook for subclasses; nothing in this class calls it.
        /// </summary>
        protected virtual void InitNativeAPI()
        {

        }

        #endregion

        #region Region ======> Funcitonality for IBootstrapper
        #region IBootstrapper Members
        /// <summary>
        /// The parameterless overload does no setup and only logs; callers must use
        /// Initialize(bool) to start anything.
        /// </summary>
        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Initialize should be called with user sign in info");
        }
        /// <summary>
        /// Two-phase start chosen by userSignedIn. With false, only configuration, image store and
        /// network state are initialized; with true, the remaining managers are initialized and the
        /// network state manager is enabled. Any exception in either phase is logged, shown as a
        /// cannot-start message, and ends in ShutdownAddinAndExit, so a failure here terminates the
        /// add-in.
        /// </summary>
        public virtual void Initialize(bool userSignedIn)
        {
            try
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Initializing Bootstrapper - user signed in = " + userSignedIn);
                // Pre-sign-in phase: only the parts that do not need a signed-in client.
                if (userSignedIn == false)
                {
                    configurationDataManager.Initialize();
                    myImageStore.Initialize();
                    networkStateManager.Initialize();
                   
                }
                else
                {
                    // Network state is enabled before the client, contact and conversation
                    // managers initialize, and the register event is fired only after the options
                    // pane is set up.
                    networkStateManager.Enable();
                    clientManager.Initialize();
                    contactManager.Initialize();
                    conversationManager.Initialize();
                    settingsManager.Initialize();

                    // A failed Enable on the options pane is only logged; startup continues.
                    userOptionsPaneManager.Initialize();
                    //Checking whether user option pane is enabled
                    if (!userOptionsPaneManager.Enable())
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: UserOptionsPane.Enable() Failed.");
                    }

                    // Announces registration through the network state manager before the device
                    // manager and call-related managers initialize.
                    networkStateManager.Fire(new RegisterEventArgs());
                    // On a restart the options pane is first put into its recovering, in-progress
                    // state.
                    if (IsReStart)
                    {
                        UserOptionsPaneManager.UpdateOptionPaneToInProgress(languageManager.GetDisplayText("String_AddinRecovering"), true);
                    }
                    // A NullReferenceException from device manager setup is not treated as fatal:
                    // the code fires SetActiveProviderEventArgs and carries on with the rest. Any
                    // other exception from it reaches the outer catch and shuts the add-in down.
                    try
                    {
                        preferredDeviceManager.Initialize();
                    }
                    catch (NullReferenceException)
                    {
                        networkStateManager.Fire(new SetActiveProviderEventArgs());
                    }
                    callEventHandler.Initialize();
                    callForwardingManager.Initialize();
                    messageWaitingManager.Initialize();
                    audioManager.Initialize();
                    phoneManager.Initialize();
                    // Hands the configuration manager to the AccountManager singleton partway
                    // through, after the phone manager and before the video manager initialize.
                    AccountManager.Instance.SetConfigurationDataManager(configurationDataManager);
                    videoManager.Initialize();
                    extRequestManager.Initialize();
                    uriConfigurationDiscovery.Initialize();
                    ec500Manager.Initialize();
                    sacManager.Initialize();
                    callHistoryManager.Initialize();
                }
            }
            catch (Exception e)
            {
                // Every failure in either phase ends here: the error is logged, a generic
                // cannot-start message is shown, and the add-in disables itself and ends the
                // process.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, e, "LyncBootstrapper: Error during initialize");
                popupManager.ShowErrorMsg(languageManager.GetDisplayText("String_CannotStartDueToError"));
                ShutdownAddinAndExit();
            }
        }
        /// <summary>
        /// Read-only; the task must be assigned by a subclass.
        /// </summary>
        public ITaskManager TaskManager
        {
            get { return taskManager; }
        }
        #endregion

        #endregion 
        #region Region ------> Configuring Proper Config Type
        /// <summary>
        /// Detects the platform by trying the Aura, IPO and ACE services in that order and keeping
        /// the first whose IsActiveConfig is true. For example, if Aura reports inactive and IPO
        /// reports active, the IPO service becomes ActivePlatformConfig and ACE is never created.
        /// If none is active, the error is logged and shown and ShutdownAddinAndExit runs, all from
        /// inside the constructor.
        /// </summary>
        protected void SetConfig()
        {

            IPlatformService s = CreateAuraService();
            if (s.IsActiveConfig)
            {
                PreferredDeviceManager.ActivePlatformConfig = s;
                return;
            }
            s = CreateIPOService();
            if (s.IsActiveConfig)
            {
                PreferredDeviceManager.ActivePlatformConfig = s;
                return;
            }
            s = CreateACEService();
            if (s.IsActiveConfig)
            {
                PreferredDeviceManager.ActivePlatformConfig = s;
                return;
            }
            // Reached only when all three candidates report inactive.
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Unable to determine platform service");
            popupManager.ShowErrorMsg(languageManager.GetDisplayText("String_CannotStartDueToError"));
            ShutdownAddinAndExit(); ;
        }


        /// <summary>
        /// Create and return an instance of AuraService
        /// </summary>
        /// <returns></returns>
        protected IPlatformService CreateAuraService()
        {
            // Each call builds a fresh feature policy and service; nothing is cached, so
            // SetConfig's discarded candidates are simply dropped.
            IFeaturePolicy featurePolicy = new AuraFeaturePolicy(configurationDataManager, PreferredDeviceManager);

            IPlatformService auraService = new AuraService(this, oneXProcessManager, featurePolicy);

            return auraService;
        }
        /// <summary>
        /// Create and return an instance of IPOService
        /// </summary>
        /// <returns></returns>
        protected IPlatformService CreateIPOService()
        {
            // Same construction as CreateAuraService, with the IPO policy and service.
            IFeaturePolicy featurePolicy = new IPOFeaturePolicy(configurationDataManager, PreferredDeviceManager);
            IPlatformService ipoService = new IPOService(this, oneXProcessManager, featurePolicy);
            return ipoService;

        }
        /// <summary>
        /// Create and return an instance of ACEService
        /// </summary>
        /// <returns></returns>
        protected IPlatformService CreateACEService()
        {
            // Same construction as CreateAuraService, with the ACE policy and service.
            IFeaturePolicy featurePolicy = new ACEFeaturePolicy(configurationDataManager, PreferredDeviceManager);
            IPlatformService ipoService = new ACEService(this, oneXProcessManager, featurePolicy);
            return ipoService;

        }

        #endregion

        #region Region ------> IManagable

        /// <summary>
        /// The IManageable entry point; it always passes shutdownCancelled as false.
        /// </summary>
        public bool Enable()
        {
            return EnableMe(false);
        }

        /// <summary>
        /// Enables the managers in a fixed order and returns false at the first failure. Failures
        /// of the client or contact manager return IsCommunicatorSignedOut instead, so they count
        /// as success while signed out. After the phone manager, a signed-out client returns true
        /// early, leaving the device, video and external request managers disabled. The base
        /// version does not read shutdownCancelled.
        /// </summary>
        public virtual bool EnableMe(bool shutdownCancelled)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Enabling Bootstrapper.");
            // Removing before adding keeps exactly one power-mode subscription even if EnableMe
            // runs more than once.
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;

            if (!configurationDataManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: ConfigurationDataManager.Enable() Failed");
                return false;
            }

            // Returning the signed-out flag rather than false lets a signed-out client pass this
            // step while a signed-in failure still fails.
            if (!clientManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: ClientManager.Enable() Failed");
                return clientManager.IsCommunicatorSignedOut;
            }

            if (!contactManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: ContactManager.Enable() Failed");
                return clientManager.IsCommunicatorSignedOut;
            }

            if (!conversationManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: ConversationManager.Enable() Failed");
                return false;
            }

                // Call and network event handlers are enabled only after the conversation manager
                // succeeds.
                if (!callEventHandler.Enable())
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: CallEventHandler.Enable() Failed");
                    return false;
                }

                if (!networkEventHandler.Enable())
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: NetworkEventHandler.Enable() Failed");
                    return false;
                }
            if (!callForwardingManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: CallForwardingManager.Enable() Failed");
                return false;
            }

            if (!messageWaitingManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: MessageWaitingManager.Enable() Failed");
                return false;
            }
            // Call history is enabled on a low-priority background task and does not block or
            // affect the result; a failure there is not reported by EnableMe.
            if (FeaturePolicy.IsCallHistorySupported)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Calling CallHistoryManager Enable() in background thread");
                taskManager.SubmitTaskToBackground(new BackgroundTask(EnableCallHistoryManagerBackground, null, "call history manager enable", Priority.Low, null, true));
            }

            if (!audioManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: AudioManager.Enable() Failed");
                return false;
            }
            if (!phoneManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: PhoneManager.Enable() Failed");
                return false;
            }

            // The return value is ignored, so a settings failure never stops enabling.
            settingsManager.Enable();

            // Signed-out early exit: the remaining managers need a signed-in client.
            if (clientManager.IsCommunicatorSignedOut)
            {
                return true;
            }

            if (!PreferredDeviceManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: PreferredDeviceManager.Enable() Failed");
                return false;
            }
            if (!videoManager.Enable())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: videoManager.Enable() Failed");
                return false;
            }
            // External requests are enabled only when the active platform's policy supports them;
            // a failure then fails the whole enable.
            if (FeaturePolicy.IsExtRequestSupported)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Enabling extRequestManager");
                if (!extRequestManager.Enable())
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: extRequestManager.Enable() Failed");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Background task body; the task result parameter is not used.
        /// </summary>
        private void EnableCallHistoryManagerBackground(ITaskResult param)
        {
            callHistoryManager.Enable();
        }

        /// <summary>
        /// Call by Windows System when the comp is going in Suspend Mode
        /// </summary>
        /// <param name="obj">Obj Subscriber</param>
        /// <param name="args">Event Arguments</param>
        private void SystemEvents_PowerModeChanged(object obj, PowerModeChangedEventArgs args)
        {
            // Only Suspend is acted on, by telling the device manager; resume and the other modes
            // are ignored.
            switch (args.Mode)
            {
                case PowerModes.Suspend:
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "LyncBootstrapper: Windows is suspending.");
                    preferredDeviceManager.HandleSuspendedMode();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shuts the managers down one by one, each in its own try, so one failure does not skip
        /// the rest. Exception text is gathered in shutdownLog and OutOfMemoryException is
        /// rethrown. Returns true when this call did the teardown and false if another Disable was
        /// already running.
        /// </summary>
        public virtual bool Disable()
        {
            
            StringBuilder shutdownLog = new StringBuilder();
            // Popups are cleaned on every call, even when the flag below makes this call skip the
            // rest.
            if (popupManager != null)
            {
                try
                {
                    popupManager.Clean("Galdevia Communicator for Microsoft Lync");
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception closeEx)
                {
                    shutdownLog.Append("Popup Manager clean exception: " + closeEx.ToString());
                }
            }
            // Reentrancy guard: set here and cleared only at the end of a completed teardown.
            if (!flag)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "start disable controller");
                flag = true;
                // Pattern used for each step below: OutOfMemoryException is rethrown at once, and
                // any other exception is appended to shutdownLog, with a newline before it if the
                // log already has text.
                try
                {
                    userOptionsPaneManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("User Option Pane Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    // Mirrors EnableMe, which enables call history only when the policy supports
                    // it.
                    if (FeaturePolicy.IsCallHistorySupported)
                    {
                        callHistoryManager.Disable();
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Call History Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    if (FeaturePolicy.IsExtRequestSupported)
                    {
                        extRequestManager.Disable();
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("ExtRequestmanager Disable  exception: " + ex.ToString());
                }
                try
                {
                    UriConfigurationDiscovery.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("URI Configuration discovery Disable exception: " + ex.ToString());
                }
                // Active calls are handled and the final call status recorded before the
                // conversation manager itself is disabled.
                try
                {
                    conversationManager.HandleActiveCallsOnDisable();
                    conversationManager.SetCallStatusAtShutdown();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Conversation Manager call handling  exception: " + ex.ToString());
                }
                try
                {
                    conversationManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Conversation Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    clientManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Client Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    contactManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Contact Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    networkEventHandler.Disable();
                    callEventHandler.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Event Handler Disable  exception: " + ex.ToString());
                }
                // The communicator instance is released only after the conversation, client,
                // contact and event-handler teardown above.
                try
                {
                    clientManager.ReleaseCommunicatorInstance();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Client Manager release commuicator  exception: " + ex.ToString());
                }
                try
                {
                    extRequestManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("External Request Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    preferredDeviceManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Device Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    audioManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Audio Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    videoManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Video Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    phoneManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Phone Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    callForwardingManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Call Forward Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    messageWaitingManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Message Waiting Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    ec500Manager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("EC500 Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    networkStateManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Network State Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    sacManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("SAC Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    settingsManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Settings Manager Disable  exception: " + ex.ToString());
                }
                try
                {
                    configurationDataManager.Disable();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Configuration Manager Disable  exception: " + ex.ToString());
                }
                // A quick shutdown terminates pending tasks; a normal one disables the task
                // manager.
                try
                {
                    if (quickShutdown)
                    {
                        taskManager.Terminate();
                    }
                    else
                    {
                        taskManager.Disable();
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (shutdownLog.Length > 0)
                    {
                        shutdownLog.Append('\n');
                    }
                    shutdownLog.Append("Task Manager Disable  exception: " + ex.ToString());
                }
                // Drops the subscription added in EnableMe so no suspend event reaches torn-down
                // managers.
                SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
                // Errors during a quick shutdown are not acted on here, because
                // ShutdownAddinAndExit ends the process anyway.
                if (shutdownLog.Length > 0 && (!quickShutdown))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "Controller.Disable: Issue on Shutdown.");
                    // Still signed in: tasks are terminated, a restart-due-to-error message is
                    // shown, and DoExit starts ending the process. Signed out: tasks are
                    // terminated and the collected errors are only logged.
                    if (!clientManager.IsCommunicatorSignedOut)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Issue on Shutdown. Environment.Exit().\n" + shutdownLog.ToString());
                        taskManager.Terminate();
                        popupManager.ShowErrorMsg(Application.Current.MainWindow, languageManager.GetDisplayText("String_RestartDueToError"));
                        ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "Controller.Disable: unnormal shutdown");
                        // DoExit returns at once and the kill happens on a worker thread, so this
                        // method still goes on to close the window and return true.
                        DoExit();
                    }
                    else
                    {
                        taskManager.Terminate();
                        ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + shutdownLog.ToString());
                    }
                }
                userOptionsPaneManager.CloseWindow();
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "LyncBootstrapper: Shutdown finished successfully.");
                // Clearing the guard allows a later Disable to tear down again.
                flag = false;
                return true;
            }
            // Only reached when another Disable already holds the guard.
            return false;
        }

        /// <summary>
        /// Ending the process runs on a BackgroundWorker so the caller is not blocked while it
        /// waits for the provider.
        /// </summary>
        private void DoExit()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: DoExit");

            BackgroundWorker exitWorker = new BackgroundWorker();
            exitWorker.DoWork+=new DoWorkEventHandler(exitWorker_DoWork);
            exitWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Polls for up to 5 seconds for the active provider to be gone or disabled, then kills the
        /// process; if that never happens it kills the process anyway. For example, if the provider
        /// reports disabled after 2 seconds the kill happens then, and if it never does the kill
        /// comes at about 5 seconds.
        /// </summary>
        private void exitWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            const double SHUTDOWN_SECONDS = 5;
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Waiting up to 5 seconds for engine shutdown to complete.");
            DateTime startTime = DateTime.Now;
            while ((DateTime.Now - startTime).TotalSeconds <= SHUTDOWN_SECONDS)
            {
                // A null provider counts as already shut down, so the process is killed at once.
                if (preferredDeviceManager.ActiveProvider == null || preferredDeviceManager.ActiveProvider.IsProviderDisabled)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Exiting");
                    Process.GetCurrentProcess().Kill();
                    return;
                }
                // Sleeps about 1 ms between checks to avoid a tight spin.
                System.Threading.Thread.Sleep(1);
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "LyncBootstrapper: Force Exit");
            Process.GetCurrentProcess().Kill();
        }


        #endregion  ------> IManagable



        /// <summary>
        /// Can be called from any thread; the restart is posted to the WPF dispatcher.
        /// </summary>
        public void HandleFatalMSClientError(Exception e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "LyncBootstrapper: Fatal exception encountered while accessing Communicator " + e.ToString());
            // Posted at Send, the dispatcher's highest priority, so the restart runs on the UI
            // thread ahead of queued work; BeginInvoke returns without waiting.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                Controller.Instance.DisableApplicationAndRestart();
            }), System.Windows.Threading.DispatcherPriority.Send);
        }
        #region IShutDowns

        /// <summary>
        /// Either restarts the application through the controller or launches the Restart.bat
        /// script. The controller path is taken only when bRestart is false and either a
        /// conversation is in a call or KillProcessOnSignOut is false. With bRestart true, or with
        /// no call and KillProcessOnSignOut true, the script runs.
        /// </summary>
        public void ShutDownAddinAndRestart(bool bRestart)
        {
            if (conversationManager.IsAnyConversationInaCall() || configurationDataManager.KillProcessOnSignOut == false)
            {
                if (bRestart == false)
                {
                    Controller.Instance.DisableApplicationAndRestart();
                    return;
                }
            }
            try
            {
                // If starting the script throws, for example because the file is missing, the
                // catch falls back to the controller restart.
                ProcessStartInfo processInfo = new ProcessStartInfo();
                string currentLocalPath = AppDomain.CurrentDomain.BaseDirectory;
                // The script is looked up in the application's base directory, which BaseDirectory
                // returns with a trailing separator, so plain concatenation gives a full path.
                processInfo.FileName = currentLocalPath + "Restart.bat";
                // ConfigurationDataManager.PassKey is passed to the script as its command-line
                // argument.
                processInfo.Arguments = ConfigurationDataManager.PassKey;
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "LyncBootstrapper: Trying to run " + processInfo.FileName);
                // Runs the script with no visible console window.
                processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                processInfo.CreateNoWindow = true;
                System.Diagnostics.Process.Start(processInfo);
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, e, "LyncBootstrapper: Exception trying to run reboot");
                Controller.Instance.DisableApplicationAndRestart();
            }
        }

        /// <summary>
        /// Marks the shutdown as quick so Disable terminates tasks and skips its restart-error
        /// dialog, ignores any exception Disable throws, and always ends in DoExit, which kills the
        /// process.
        /// </summary>
        public void ShutdownAddinAndExit()
        {
            try
            {
                quickShutdown = true;
                Disable();
            }
            catch (Exception )
            {
            }
            DoExit();
        }
        /// <summary>
        /// Only announces an EXIT shutdown through the network state manager; it disables nothing
        /// itself.
        /// </summary>
        public void ShutDownServices()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "LyncBootstrapper: ShutDownServices");
            networkStateManager.Fire(new ShuttingDownEventArgs(LyncShutDownMode.EXIT));    
        }

        #endregion IShutDowns
        #region Misc and Accessors
        /// <summary>
        /// Brings the existing options pane forward when one exists, then shows the already-running
        /// message either way.
        /// </summary>
        public void HandleAppAlreadyRunning()
        {
            if (userOptionsPaneManager != null && userOptionsPaneManager.GetUserOptionsPane() != null)
            {
                userOptionsPaneManager.GetUserOptionsPane().Activate();
            }
            popupManager.ShowErrorMsg(Application.Current.MainWindow, 
                LanguageManager.GetDisplayText("String_LyncAddinAlreadyRunning"));
        }
        /// <summary>
        /// Shows an informational sign-in prompt over the main window.
        /// </summary>
        public void HandleLyncClientMustBeSignedIn()
        {
            popupManager.ShowInfoMsg(Application.Current.MainWindow,
                LanguageManager.GetDisplayText("String_SignInToLync"));
        }

        /// <summary>
        /// Backing field for ClientSigninName; only stored and returned here.
        /// </summary>
        private string clientSigninName;
        public string ClientSigninName
        {
            get { return clientSigninName; }
            set { clientSigninName = value; }
        }

        public IConfigurationDataManager ConfigurationDataManager
        {
            get
            {
                return configurationDataManager;
            }
        }
        public IConversationManager ConversationManager
        {
            get { return conversationManager; }
        }
        public ILineManager LineManager
        {
            get { return lineManager; }
        }
        public IContactManager ContactManager
        {
            get { return contactManager; }
        }
        public ICallEventHandler CallEventHandler
        {
            get { return callEventHandler; }
        }
        public INetworkEventHandler NetworkEventHandler
        {
            get { return networkEventHandler; }
        }
        public ICallHistoryManager CallHistoryManager
        {
            get { return callHistoryManager; }
        }
        public ICertificateManager CertificateManager
        {
            get { return certificateManager; }
        }
        public ICallForwardingManager CallForwardingManager
        {
            get { return callForwardingManager; }
        }
        public IMessageWaitingManager MessageWaitingManager
        {
            get { return messageWaitingManager; }
        }
        public IEC500Manager EC500Manager
        {
            get { return ec500Manager; }
        }
        public ISACManager SACManager
        {
            get { return sacManager; }
        }
        public ILanguageManager LanguageManager
        {
            get { return languageManager; }
        }
        /// <summary>
        /// Not a field of this class: it delegates to the client manager on every read, so it
        /// requires clientManager to be set.
        /// </summary>
        public IPresenceEventHandler PresenceEventHandler
        {
            get { return clientManager.PresenceEventHandler; }
        }

        public IUserOptionsPaneManager UserOptionsPaneManager
        {
            get { return userOptionsPaneManager; }
        }
        public PreferredDeviceManager PreferredDeviceManager
        {
            get { return preferredDeviceManager; }
        }
        
        public SettingsManager SettingsManager
        {
            get { return settingsManager; }
        }        
        /// <summary>
        /// Returns the same object as ClientManager, typed as the concrete class.
        /// </summary>
        public LyncClientManager CommunicatorManager
        {
            get { return clientManager; }
        }
        public ClientEventListener ClientEventListener
        {
            get { return mocEventListener; }
        }
        public IAudioManager AudioManager
        {
            get { return audioManager; }
        }
        public IPhoneManager PhoneManager
        {
            get { return phoneManager; }
        }
        public IPopupManager PopupManager
        {
            get { return popupManager; }
        }
        public IImageStore ImageStore
        {
            get {return myImageStore; }
        }
        public IClientManager ClientManager
        {
            get { return clientManager; }
        }
        public IVideoManager VideoManager
        {
            get { return videoManager; }
        }
        public IExtRequestManager ExtRequestManager
        {
            get { return this.extRequestManager; }
        }
        /// <summary>
        /// This and NetworkStateManager return the same field under two names.
        /// </summary>
        public LyncNetworkStateManager LyncNetworkStateManager
        {
            get { return this.networkStateManager; }
        }
        public LyncNetworkStateManager NetworkStateManager
        {
            get { return networkStateManager; }
        }
        public IUriConfigurationDiscovery UriConfigurationDiscovery
        {
            get { return uriConfigurationDiscovery; }
        }
        /// <summary>
        /// True while the network state manager reports it is connecting.
        /// </summary>
        public bool IsProviderEnablementRunning
        {
            get { return networkStateManager.IsInConnectingState; }
        }
        /// <summary>
        /// Auto-property with no behavior tied to it in this class.
        /// </summary>
        public bool IsNetworkOutage { get; set; }

        /// <summary>
        /// Set by outside code; Initialize(true) reads it to show the recovering state.
        /// </summary>
        public bool IsReStart 
        {
            get { return this.isReStart; }
            set { this.isReStart = value; }
        }

        public bool ApplicationNeedStop
        {
            get { return applicationNeedStop; }
            set { applicationNeedStop = value; }
        }
        #endregion
       
       
        #region Logger Setup

        /// <summary>
        /// Debug mode raises the logger's maximum priority to Verbose and turns on exception stack
        /// traces; otherwise the logger stops at Information without stack traces. Needs
        /// configurationDataManager to be assigned.
        /// </summary>
        public virtual void SetupLogger()
        {
            ServiceLocator.Current.GetInstance<ILogger>().SetMaximumPriority(configurationDataManager.isInDebugMode() ? System.Diagnostics.TraceEventType.Verbose : System.Diagnostics.TraceEventType.Information);
            ServiceLocator.Current.GetInstance<ILogger>().DisplayExceptionStackTraces = configurationDataManager.isInDebugMode() ? true : false;
        }

        #endregion
        /// <summary>
        /// Each subclass returns a new bootstrapper of its own type.
        /// </summary>
        public abstract LyncBootstrapper getNewInstance();

        /// <summary>
        /// Returns true only when NativeClientVersion is at least 4.0.7577.0. A lower version shows
        /// a localized not-compatible dialog naming both versions; any exception, such as a
        /// non-numeric part or a null version string, shows a validation-failure dialog. Both
        /// return false.
        /// </summary>
        protected bool ValidateLyncVersion()
        {
            try
            {
                if(ValidateVersionString(configurationDataManager.NativeClientVersion, "4.0.7577.0"))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Successfully validated Lync Version " + configurationDataManager.NativeClientVersion + " is compatible with Lync Add-In.");
                }
                else
                {
                    // Builds the message from localized pieces around the installed and minimum
                    // versions.
                    string mocNotCompat = this.LanguageManager.GetDisplayText("String_ErrorInstallMocVersion") +
                     " = '" + configurationDataManager.NativeClientVersion + "' " + this.LanguageManager.GetDisplayText("String_InstallVerNotCompatible") + 
                     " 4.0.7577.0 " + this.LanguageManager.GetDisplayText("String_OrHigher");
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, mocNotCompat);
                    popupManager.ShowErrorMsgDialog(Application.Current.MainWindow, mocNotCompat, MessageBoxButton.OK);
                    return false;
                }
                return true;
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown rather than shown as a validation failure.
                throw;
            }
            catch (Exception e)
            {
                // Any parse or access failure is reported as a failed validation rather than an
                // incompatible version.
                string mocValidationFailure = this.LanguageManager.GetDisplayText("String_FailValidateMocVersion");
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, mocValidationFailure + " " + e.Message);  
                popupManager.ShowErrorMsgDialog(Application.Current.MainWindow, mocValidationFailure, MessageBoxButton.OK);    
                   return false;
            }                       
        }

        /// <summary>
        /// Determines if Lync version meets a certain minimum.
        /// </summary>
        /// <param name="installedVersion">Version currently installed.</param>
        /// <param name="requiredVersion">Minimum version required.</param>
        /// <returns>True if current version is a match or greater than minimum.</returns>
        private bool ValidateVersionString(string installedVersion, string requiredVersion)
        {
            // Compares one numeric part at a time, recursing on the rest. For example, 4.0.8103.0
            // against 4.0.7577.0: 4 equals 4, then 0 equals 0, then 8103 is greater than 7577, so
            // the result is true. For 3.5 the first step already gives false, since 3 is less than
            // 4. int.Parse throws on a non-numeric part.
            char[] separators = ".".ToCharArray();
            // The limit of 2 splits off only the leading number: 4.0.7577.0 becomes 4 and
            // 0.7577.0, and the remainder is handled by the recursive call.
            string[] installedVersionTokens = installedVersion.Split(separators, 2);
            string[] requiredVersionTokens = requiredVersion.Split(separators, 2);

            // compare the two major numbers         
            if (int.Parse(installedVersionTokens[0]) < int.Parse(requiredVersionTokens[0]))
            {
                // required > actual : failure
                return false;
            }
            else if (int.Parse(installedVersionTokens[0]) > int.Parse(requiredVersionTokens[0]))
            {
                // required < actual : success
                return true;
            }

            // With equal leading numbers, the longer string wins: 4.0 against 4 is true and 4
            // against 4.0 is false. A tie in every part, as with 4.0 against 4.0, is also true.
            if (installedVersionTokens.Length > 1)
            {
                // if there's something left, and if required has nothing - success
                if (requiredVersionTokens.Length == 1)
                    return true;

                // if there's something left in both, compare remainder
                return ValidateVersionString(installedVersionTokens[1], requiredVersionTokens[1]);
            }
            else
            {
                // nothing left in both, they are the same -> success
                if (requiredVersionTokens.Length == 1)
                    return true;

                // nothing left in the actual version, but required has more -> failure
                return false;
            }

        }

    }
}
