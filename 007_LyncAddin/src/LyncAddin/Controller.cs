namespace LyncAddin
{
    using System;
    using System.Linq;
    using System.Media;
    using System.Timers;
    using LyncAutomation;
    using Galdevia.UCA.Logger;
    using Galdevia.UCA.SparkManager;
    using Framework;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// Controller class.
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// Constant for the tag.
        /// </summary>
        private const string LOGTAG = "Controller: ";
        
        /// <summary>
        /// Bootstrapper instance.
        /// </summary>
        private IBootstrapper myBootstrapper;

        /// <summary>
        /// Language manager.
        /// </summary>
        private ILanguageManager myLanguageManager;

        /// <summary>
        /// To show Toaster/semi-modal popup.
        /// </summary>
        private IPopupManager popupManager;

        /// <summary>
        /// Client manager.
        /// </summary>
        private LyncClientManager myClientManager;

        /// <summary>
        /// Timer to fire audits to gather statistics.
        /// </summary>
        private Timer auditTimer = new Timer();

        /// <summary>
        /// Task manager.
        /// </summary>
        private ITaskManager myTaskManager;
        
        /// <summary>
        /// Object to lock when accessing the right-click conversation wait timer state flag.
        /// </summary>
        private object rightClickConversationWaitTimerLock = new object();

        /// <summary>
        /// Flag that will be set to true once the right click conversation wait timer triggers.
        /// </summary>
        private bool rightClickConversationWaitTimerHasExpired;

        /// <summary>
        /// Used during timer tick to wait for a right-click conversation's startup.
        /// </summary>
        private Timer rightClickConversationWaitTimer = new Timer();

        /// <summary>
        /// This is to keep track of bootstrapper instance, whether its a restart or not.
        /// </summary>
        private Boolean isBootstrapperRestart = false;

        /// <summary>
        /// Creates an instance of the Controller class
        /// </summary>
        private Controller()
        {
            this.auditTimer.Elapsed += new ElapsedEventHandler(this.OnAuditEvent);
            this.auditTimer.Interval = 5 * 60 * 1000;
            this.auditTimer.Enabled = true;

            this.rightClickConversationWaitTimer.Elapsed += this.rightClickConversationWaitTimer_Elapsed;
            this.rightClickConversationWaitTimer.Interval = 5 * 1000;
            this.rightClickConversationWaitTimer.Enabled = false;
            this.rightClickConversationWaitTimer.AutoReset = false;
        }

        public bool IsEnabled { get; set; }

        public bool ShutdownServicesInitiated { get; set; }

        /// <summary>
        /// Gets the CurrentBootstrapper
        /// </summary>
        public IBootstrapper CurrentBootstrapper
        {
            get
            {
                return this.myBootstrapper;
            }

            set
            {
                this.myBootstrapper = value;
            }
        }

        /// <summary>
        /// Gets an instance of this class.
        /// </summary>
        public static Controller Instance
        {
            get
            {
                return Controller.controller;
            }
        }

        /// <summary>
        /// Restarts the addin.
        /// </summary>
        public void Restart()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Restart");

            isBootstrapperRestart = true;
            CurrentBootstrapper = ((LyncBootstrapper)myBootstrapper).getNewInstance();
            this.Initialize(CurrentBootstrapper, ControllerEnableFailureOnRestartActions);
        }

        /// <summary>
        /// Shows an error and exits when the addin could not be enabled after a restart.
        /// </summary>
        public void ControllerEnableFailureOnRestartActions()
        {
            popupManager.ShowErrorMsg(System.Windows.Application.Current.MainWindow, myLanguageManager.GetDisplayText("String_RestartDueToError"));
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Restart(): Could not enable");
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Initialize the controller
        /// </summary>
        /// <param name="bootstrapper">BootStrapper instance</param>
        /// <param name="enableFailureCallback">Called when enabling fails.</param>
        public void Initialize(IBootstrapper bootstrapper, Action enableFailureCallback)
        {
            this.IsEnabled = false;
            
            SupportedFunctionsManager.GetConfiguredFunctions();

            this.myBootstrapper = bootstrapper;
            this.myLanguageManager = this.myBootstrapper.LanguageManager;
            this.popupManager = this.myBootstrapper.PopupManager;
            this.myTaskManager = this.myBootstrapper.TaskManager;
            this.myClientManager = (LyncClientManager)this.myBootstrapper.ClientManager;
            this.myTaskManager.Initialize();

            if (!this.myTaskManager.Enable())
            {
                // Failed to initialize. Need to shutdown.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "TaskManager.Enable() Failed");

                enableFailureCallback.Invoke();
                return;
            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Waiting for lync client to start.");

            BackgroundTask task = new BackgroundTask(this.WaitForClientRunningStateBackgroundTask, this.WaitForClientRunningStateNotifyTask, "waitForClientRunning", Priority.Normal, enableFailureCallback, true);
            this.myTaskManager.SubmitTaskToBackground(task);
        }

        /// <summary>
        /// Waits for Client to get started.
        /// </summary>
        public void WaitForClientRunningState()
        {
            while (!this.myClientManager.ClientIsRunning())
            {
                CheckForOtherLync();

                // The sleep time is ok as this code is not dealing with UI.
                System.Threading.Thread.Sleep(1000);
                //If a shutdown has been initiated while Waiting for client running state, escape loop
                if (SingleInstanceApplication.IsShutdownEvent())
                {
                    break;
                }
            }

            CheckForOtherLync();
        }

        /// <summary>
        /// Perform the task.
        /// </summary>
        /// <param name="param">Task Result object.</param>
        private void WaitForClientRunningStateBackgroundTask(ITaskResult param)
        {
            this.WaitForClientRunningState();
        }

        /// <summary>
        /// Finishes processing work item.
        /// </summary>
        /// <param name="param">Task Result object</param>
        private void WaitForClientRunningStateNotifyTask(ITaskResult param)
        {
            //When shutdown pending raise ShutdownCheck timer event if it hasnt been done already
            if (SingleInstanceApplication.IsShutdownEvent())
            {
                object senderObj = new object();
                EventArgs eventargs = new EventArgs();
                SingleInstanceApplication.onShutdownCheckTimer(senderObj, eventargs);
            }

            if (this.ShutdownServicesInitiated == true)
            {
                return;
            }

            if (this.isBootstrapperRestart)
            {
                myBootstrapper.IsReStart = true;
                isBootstrapperRestart = false;
            }

            try
            {
                ((LyncBootstrapper)this.myBootstrapper).Initialize(false);

                Action enableFailureCallback = (Action)param.UserObject;

                BackgroundTask task = new BackgroundTask(this.WaitForClientSignedInBackgroundTask, this.WaitForClientSignedInNotifyTask, "waitForClientSignedIn", Priority.Normal, enableFailureCallback, true);
                this.myTaskManager.SubmitTaskToBackground(task);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, e, LOGTAG + "Initialization failed.");
                this.popupManager.ShowErrorMsg(System.Windows.Application.Current.MainWindow, this.myLanguageManager.GetDisplayText("String_ApplicationShutDown"));
                this.myClientManager.Disable();
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Retrieves contact info from the given callee string, rendezvous URL, and attempts to make a new call, as-if
        /// the user had just right-clicked the contact in their roster to make a new call.
        /// </summary>
        /// <param name="calleeString">The callee string to attempt to set up a call for.</param>
        /// <param name="bVideo">True if video was requested.</param>
        public void HandleRightClickConversation(string calleeString, bool bVideo)
        {
            LyncAddinConversationManager conversationManager = (LyncAddinConversationManager)this.myBootstrapper.ConversationManager;
            ContactDictionary contactDict = conversationManager.GetContactInfo(AddinURI.ParseCalleeString(calleeString));
            string phoneType = "Work";
            
            if (contactDict.Count > 0)
            {
                Tel phoneNumber = contactDict.Values.First().GetPhoneNumberByType(PhoneNumberType.GetType(phoneType));
                if (phoneNumber == null)
                {
                    phoneType = "Other";
                }
                conversationManager.MakeCallFromContactCard(contactDict, phoneType, bVideo, "");
            }
        }

        /// <summary>
        /// Waits until the Client is signed in
        /// </summary>
        private void WaitForClientSignedIn()
        {
            this.WaitForClientRunningState();
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Lync client running. Waiting for user to sign in.");
            while (!this.myClientManager.ClientIsSignedIn())
            {
                CheckForOtherLync();

                // The sleep time is ok as this code is not dealing with UI.
                System.Threading.Thread.Sleep(500);
                //If a shutdown has been initiated while Waiting for client signedin state, escape loop
                if (SingleInstanceApplication.IsShutdownEvent())
                {
                    break;
                }
            }

            CheckForOtherLync();
        }

        /// <summary>
        /// Called for background operation.
        /// </summary>
        /// <param name="param">Task Result object.</param>
        private void WaitForClientSignedInBackgroundTask(ITaskResult param)
        {
            this.WaitForClientSignedIn();
        }

        /// <summary>
        /// Perform completion steps for waiting for the client to be signed in.
        /// </summary>
        /// <param name="param">Task Result object</param>
        private void WaitForClientSignedInNotifyTask(ITaskResult param)
        {
            //When shutdown pending raise ShutdownCheck timer event if it hasnt been done already
            if (SingleInstanceApplication.IsShutdownEvent())
            {
                object senderObj = new object();
                EventArgs eventargs = new EventArgs();
                SingleInstanceApplication.onShutdownCheckTimer(senderObj, eventargs);
            }

            if (this.ShutdownServicesInitiated == true)
            {
                return;
            }

            this.myClientManager.IsCommunicatorSignedOut = false;
            this.myClientManager.SubscribeToLifeCycleEvents();
            
            ServiceLocator.Current.GetInstance<ILogger>().Write(
                System.Diagnostics.TraceEventType.Information,
                LOGTAG + "Lync client is signed in!");
              
            // signal bootstrapper to continue init
            ((LyncBootstrapper)this.myBootstrapper).Initialize(true);
            if (!this.Enable())
            {
                Action enableFailureCallback = (Action)param.UserObject;
                enableFailureCallback.Invoke();
            }
        }

        /// <summary>
        /// Event handler for audit timer.
        /// </summary>
        /// <param name="source">timer.</param>
        /// <param name="e">Elapsed event arguments.</param>
        private void OnAuditEvent(object source, ElapsedEventArgs e)
        {
            if (!this.myBootstrapper.ConversationManager.IsAnyConversationInaCall())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "GC Initiate: " + GC.CollectionCount(0) + "  " + GC.GetTotalMemory(false));

                // Do Mondo Garbage Collect
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();

                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "GC Complete: " + GC.CollectionCount(0) + "  " + GC.GetTotalMemory(false));
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "GC Skipped: " + GC.CollectionCount(0) +  "  " + GC.GetTotalMemory(false));
            }
        }

        /// <summary>
        /// Enables the controller
        /// </summary>
        public bool Enable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Enabling Controller");

            this.myClientManager = (LyncClientManager)this.myBootstrapper.ClientManager;
            try
            {
                // Bypass everything in enable if OneX Portal configuration not in place. 
                if (this.myBootstrapper.PreferredDeviceManager.ActiveProvider == null) 
                {
                    return true;
                }

                if (!this.myBootstrapper.Enable())
                {
                    this.popupManager.ShowErrorMsg(System.Windows.Application.Current.MainWindow, this.myLanguageManager.GetDisplayText("String_ApplicationShutDown"));
                    this.myClientManager.Disable();
                    return false;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Failed to initialize. Need to shutdown.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, e, LOGTAG + "Bootstrapper Enable() failed.");
                this.popupManager.ShowErrorMsg(System.Windows.Application.Current.MainWindow, this.myLanguageManager.GetDisplayText("String_ApplicationShutDown"));
                this.myClientManager.Disable();
                return false;
            }

            this.IsEnabled = true;
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Enabled Controller");

            return true;
        }

        /// <summary>
        /// Shut Down Services and Controller
        /// </summary>
        public void ShutDownServices()
        {
            this.IsEnabled = false;

            if (myBootstrapper != null)
            {
                // process the shutdown in the application dispatcher thread which is an STA
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    myBootstrapper.ShutDownServices();
                }), System.Windows.Threading.DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Shut Down Services and Controller
        /// </summary>
        public void ShutDownAndExit()
        {
            this.IsEnabled = false;

            if (myBootstrapper != null)
            {
                myBootstrapper.NetworkStateManager.Fire(new ShutDownEventArgs(LyncShutDownMode.EXIT));
            }
        }

        /// <summary>
        /// Method to handle automation command.
        /// Called from managed C++ code.
        /// </summary>
        /// <param name="commandPara">array of commandline parameters</param>
        public void Automation(String[] commandPara)
        {
            if (!Controller.Instance.IsEnabled)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Automation: Controller not enabled, ignoring command: " + string.Join(" ", commandPara));                                                           
                return;
            }

            AutomationManager automationManager = new AutomationManager(this.myBootstrapper);
            automationManager.InvokeCommand(commandPara);
        }

        /// <summary>
        /// Method to handle automation setting command.
        /// Called from managed C++ code.
        /// </summary>
        /// <param name="commandPara">array of commandline parameters</param>
        public void SettingAutomation(String[] commandPara)
        {
            if (!Controller.Instance.IsEnabled)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "SettingAutomation: Controller not enabled, ignoring command: " + string.Join(" ", commandPara));
                return;
            }
            AutomationManager automationManager = new AutomationManager(this.myBootstrapper);
            automationManager.InvokeSettingCommand(commandPara);
        }


        /// <summary>
        /// Method to set flag to skip checking same number as the one in plan.
        /// </summary>
        /// <param name="value">
        /// True if check is to be skipped.
        /// False, otherwise.
        /// </param>
        public void SkipValidateSameNumber(bool value)
        {
            if (this.myBootstrapper == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Bootstrapper not initialized");
                return;
            }

            if (value == true)
            {

                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "SkipValidateSameNumber");
                this.myBootstrapper.ConfigurationDataManager.SkipValidateSameNumber = true;
            }
            else
            {
                this.myBootstrapper.ConfigurationDataManager.SkipValidateSameNumber = false;
            }
        }
        
        /// <summary>
        /// To delegate handling to core.
        /// </summary>
        public void HandleAppAlreadyRunning()
        {
            if (this.myBootstrapper == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Bootstrapper not initialized");
                return;
            }
            
            this.myBootstrapper.HandleAppAlreadyRunning();
        }

        /// <summary>
        /// To delegate handling to core.
        /// </summary>
        public void HandleLyncClientMustBeSignedIn()
        {
            if (this.myBootstrapper == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Bootstrapper not initialized");
                return;
            }

            this.myBootstrapper.HandleLyncClientMustBeSignedIn();
        }

        /// <summary>
        /// Disable the application and then re-enable it.
        /// </summary>
        public void DisableApplicationAndRestart()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "DisableApplicationAndRestart().");
            if (myBootstrapper.Disable())
            {
                // need to wait for the task to finish
                System.Threading.Thread.Sleep(5000);
                this.Restart();
            }
        }

        /// <summary>
        /// This function will wait until a conversation is created by right clicking and then attempt to make the call for that conversation.
        /// If a conversation can't be detected within five seconds, then this function will return.
        /// This function only handles right-click conversation creation - all other conversations created by another application 
        /// will be ignored by this function.
        /// </summary>
        /// <param name="calleeString">The callee string to attempt to match against existing conversations.</param>
        /// <param name="bVideo">True if video was requested.</param>
        public void WaitForRightClickConversationCreation(string calleeString, bool bVideo)
        {
            ((LyncAddinConversationManager)this.myBootstrapper.ConversationManager).GetContactInfo(AddinURI.ParseCalleeString(calleeString));

            //Loop until we find a conversation without suffering a deadlock.
            this.WaitForRightClickConversationCreationLoop(bVideo);
        }

        /// <summary>
        /// The loop part of the process of waiting and polling for the right click conversation.
        /// </summary>
        /// <param name="bVideo"> true, if video requested otherwise or false.</param>
        public void WaitForRightClickConversationCreationLoop(bool bVideo)
        {
            LyncAddinConversationManager conversationManager = (LyncAddinConversationManager)this.myBootstrapper.ConversationManager;
            IConversation con = conversationManager.GetConversationFromContactInfo();

            if (con != null)
            {
                if (conversationManager.IsRightClickConversationCreated() ||
                    con.State != "idle" ||
                    con.State != "disconnected")
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "WaitForRightClickConversationCreation - right click make call");

                    if (this.myBootstrapper.PreferredDeviceManager.SwitchModeInProgress == true)
                    {
                        con.HandleSwitchingMode();
                    }
                    else
                    {
                        this.PerformMakeRightClickCall(con, bVideo);
                    }
                    lock (this.rightClickConversationWaitTimerLock)
                    {
                        this.ResetRightClickConversationWaitTimer();
                    }
                    return;
                }
            }

            if (this.rightClickConversationWaitTimer.Enabled == false)
            {
                this.rightClickConversationWaitTimer.Start();
            }

            lock (this.rightClickConversationWaitTimerLock)
            {
                if (this.rightClickConversationWaitTimerHasExpired == false)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        this.WaitForRightClickConversationCreationLoop(bVideo);
                    }), System.Windows.Threading.DispatcherPriority.Send);
                }
                else
                {
                    this.ResetRightClickConversationWaitTimer();
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Waited until the right-click conversation timer expired - giving up on this makeCall attempt...");
                }
            }
        }

        /// <summary>
        /// This function performs the right-click based make call functionality on the specified conversation.
        /// </summary>
        /// <param name="con">The conversation to call in.</param>
        /// <param name="bVideo">True if video was requested.</param>
        private void PerformMakeRightClickCall(IConversation con, bool bVideo)
        {
            if (con.KeepConversationWindowOpen() == false)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Unable to halt keep alive timer for existing conversation window");
            }

            if (bVideo)
            {
                this.myBootstrapper.ConversationManager.MakeVideoCall(con);
            }
            else
            {
                this.myBootstrapper.ConversationManager.MakeCall(con);
            }
        }
        
        /// <summary>
        /// Callback function for the right-click conversation wait timer's elapsed event.
        /// </summary>
        /// <param name="source">timer.</param>
        /// <param name="e">Elapsed event arguments.</param>
        private void rightClickConversationWaitTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            lock (this.rightClickConversationWaitTimerLock)
            {
                this.rightClickConversationWaitTimerHasExpired = true;
            }
        }

        /// <summary>
        /// This resets the right-click conversation wait timer.
        /// </summary>
        private void ResetRightClickConversationWaitTimer()
        {
            if (this.rightClickConversationWaitTimer.Enabled)
            {
                this.rightClickConversationWaitTimer.Stop();
            }
            this.rightClickConversationWaitTimerHasExpired = false;
        }

        /// <summary>
        /// This function starts the online help file
        /// </summary>
        public void LaunchOnlineHelp()
        {
            OnlineHelp.LaunchHelp(this.myBootstrapper);
        }

        /// <summary>
        /// Determines whether or not this url is supported.
        /// </summary>
        /// <param name="url">The url to check.</param>
        /// <returns>True if the url is supported.</returns>
        public bool IsSupportedURL(string url)
        {
            return ExtRequestFramework.ExtRequestManager.IsSupportedURL(url);
        }

        /// <summary>
        /// Delegates the execing of this URL to the external request manager.
        /// </summary>
        /// <param name="url">The url to handle.</param>
        public void HandleURL(string[] url)
        {
            if (!Controller.Instance.IsEnabled)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "HandleLyncClientMustBeSignedIn");
                Controller.Instance.HandleLyncClientMustBeSignedIn();
                return;
            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "HandleURL");
            this.myBootstrapper.ExtRequestManager.HandleURL(url);
        }

        /// <summary>
        /// Checks if an incompatible Lync is running. If it is,
        /// the app is shut down.
        /// </summary>
        private void CheckForOtherLync()
        {
            if (Utilities.IsIncompatibleLyncRunning(this.myBootstrapper.ConfigurationDataManager.ClientProcessName, this.myBootstrapper.ConfigurationDataManager.VDIEnvironment))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Incompatible Lync version was launched. Shutting down...");

                // process the task in the AddinManager thread which is an STA
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    myBootstrapper.ShutdownAddinAndExit();
                }), System.Windows.Threading.DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Controller instance variable.
        /// </summary>
        private static Controller controller = new Controller();
    }
}
