/*
 * Runs the telephony provider that the platform configuration exposes, enabling, switching,
 * logging off and disabling it on BackgroundWorker threads, and reports each outcome as an event
 * fired on the network state manager. Initialize pulls collaborators from the bootstrapper; Enable
 * then builds the workers, attaches the event handlers to the provider, checks whether the host
 * addresses changed and queues the first connect request. Enable and switch requests that arrive
 * while a worker is busy are queued as background tasks that poll until the worker is free, and
 * each worker first waits for any running log-off to finish. The success and failure handlers
 * check the workers' cancellation flags, so a cancelled operation logs off instead of reporting
 * its result. Disable removes the worker handlers and clears the collaborator references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    public class PreferredDeviceManager : IManageable
    {
        /// <summary>
        /// Prefix for the log lines written by HandleRestartRequired.
        /// </summary>
        private const string LOGTAG = "PreferredDeviceManager: ";
 
        private Dictionary<ProviderType, IProviderFactory> providerFactories = new Dictionary<ProviderType, IProviderFactory>();
        /// <summary>
        /// Looked up by provider type only in the "rest" branch of SwitchPreferredDevice.
        /// TryGetValue leaves the out value null for a type with no entry.
        /// </summary>
        private IDictionary<ProviderType, IProvider> providers = new Dictionary<ProviderType, IProvider>();
        /// <summary>
        /// Returned by GetProviderTypes. Whether it holds the "rest" type decides which of the two
        /// switch strategies SwitchPreferredDevice uses.
        /// </summary>
        private IList<ProviderType> providerTypes = new List<ProviderType>();
        private IList<string> mySupportedFunctions = new List<string>();
        /// <summary>
        /// Records the type last requested through SetPreferredDevice or the switch methods.
        /// Setting it does not by itself change which provider is active.
        /// </summary>
        private ProviderType preferredProviderType;
        private IConfigurationDataManager myConfigurationDataManager;
        private ILanguageManager myLanguageManager;
        private IAudioManager myAudioEventHandler;
        private IVideoManager myVideoManager;
        private ICallForwardingManager myCallForwardingEventHandler;
        private INetworkEventHandler myNetworkEventHandler; // gets network changed events
        private IMessageWaitingManager myMessageWaitingEventHandler;
        private ICallEventHandler myCallEventHandler;
        private IClientManager myClientManager;
        private SettingsManager mySettingsManager;
        private IPopupManager myPopupManager;
        private IUserOptionsPaneManager myUserOptionsPaneManager;
        /// <summary>
        /// Set together with the configuration's TelecommuterNumber by both switch methods. It is a
        /// separate value from the public SelectedTelecommuterNumber auto-property.
        /// </summary>
        private Tel selectedTelecommuterNumber;
        /// <summary>
        /// Delay in milliseconds, parsed from configuration in EnableMe and slept after a
        /// successful switch to the "rest" provider. For example, a configured "2000" pauses the
        /// switching worker for two seconds.
        /// </summary>
        private int switchModeTimer;

        private LyncNetworkStateManager myNetworkStateManager;
        private IBootstrapper myBootstrapper;
        /// <summary>
        /// Reads through ActivePlatformConfig on every access, so whatever provider the platform
        /// service currently holds is used. Nothing is cached here, and the value goes stale after
        /// a switch.
        /// </summary>
        private IProvider activeProvider { get { return ActivePlatformConfig.ActiveProvider; } }
        /// <summary>
        /// True after EnableMe has run. Disable clears it, and ProviderEnabled exposes it.
        /// </summary>
        private bool providerEnabled;
        private IEC500Manager myEC500EventHandler;
        private ISACManager mySACEventHandler;

        /// <summary>
        /// The five workers stay null until EnableMe creates them. Any member that touches them,
        /// such as IsProviderEnablementRunning, Cancel or the Handle* success and failure paths,
        /// needs Enable to have run first.
        /// </summary>
        protected BackgroundWorker enableProviderWorker;
        protected BackgroundWorker switchProviderWorker;
        protected BackgroundWorker logOffProviderWorker;
        protected BackgroundWorker restartTCProviderWorker;
        protected BackgroundWorker disableProviderWorker;
        public Tel SelectedTelecommuterNumber { get; set; }

        public SettingsWindow configurationWindow { get; private set; }

        public IPlatformService ActivePlatformConfig { get; set; } // Will need to change once you have multiple configurations!

        private bool operationCancelled { get; set; }

        /// <summary>
        /// Only stores the bootstrapper. The collaborators are read from it later in Initialize,
        /// because the bootstrapper may not have built them yet.
        /// </summary>
        public PreferredDeviceManager(IBootstrapper myBootstrapper)
        {
            this.myBootstrapper = myBootstrapper;
        }

        /// <summary>
        /// ActivePlatformConfig must be assigned before this call because it is dereferenced here.
        /// The network state manager is read only after the platform configuration has been
        /// initialized.
        /// </summary>
        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: Initializing");

            myLanguageManager = myBootstrapper.LanguageManager;
            myCallForwardingEventHandler = myBootstrapper.CallForwardingManager;
            myMessageWaitingEventHandler = myBootstrapper.MessageWaitingManager;
            myCallEventHandler = myBootstrapper.CallEventHandler;
            myNetworkEventHandler = myBootstrapper.NetworkEventHandler;
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
            myAudioEventHandler = myBootstrapper.AudioManager;
            mySettingsManager = myBootstrapper.SettingsManager;
            myPopupManager = myBootstrapper.PopupManager;
            myUserOptionsPaneManager = myBootstrapper.UserOptionsPaneManager;
            myClientManager = myBootstrapper.ClientManager;
            myVideoManager = myBootstrapper.VideoManager;
            myEC500EventHandler = myBootstrapper.EC500Manager;
            mySACEventHandler = myBootstrapper.SACManager;

            ActivePlatformConfig.Initialize(); // Will need to change once you have multiple configurations!

            myNetworkStateManager = myBootstrapper.NetworkStateManager;

            operationCancelled = false;
        }

        public Boolean SwitchModeInProgress
        {
            // Treats a missing state manager as not switching. Otherwise "in progress" means the
            // state machine is in its connecting state.
            get
            {
                if (myNetworkStateManager != null)
                    return myNetworkStateManager.IsInConnectingState;
                return false;
            }
        }

        public Boolean IsCommunicatorSignedOut
        {
            get
            {
                return myClientManager.IsCommunicatorSignedOut;
            }
        }

        public Boolean IsProviderEnablementRunning
        {
            // Throws if called before Enable has created the worker.
            get { return enableProviderWorker.IsBusy; }
        }

        /// <summary>
        /// EnableMe always returns true, so providerEnabled becomes true unless EnableMe throws,
        /// for example on an unparsable switch-mode timer.
        /// </summary>
        public Boolean Enable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: Enabling");

            providerEnabled = this.EnableMe();   
            return providerEnabled;
        }

        /// <summary>
        /// Serializes enable requests. If a run is in progress, the request goes to the task
        /// manager as a high-priority task, which starts the worker once the current run ends.
        /// </summary>
        public void EnableProvider(LyncNetworkEventArgs args)
        {
            if (!enableProviderWorker.IsBusy)
                enableProviderWorker.RunWorkerAsync(args);
            else {
               myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(WaitForLastEnableComplete, "WaitForLastEnable", Priority.High, args));
            }
        }

        /// <summary>
        /// Runs on a task-manager thread and polls the enable worker every 50 ms. It then starts
        /// the worker with the queued arguments, which arrive as the task's UserObject.
        /// </summary>
        void WaitForLastEnableComplete(ITaskResult param)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager: waiting for last enable to complete");
            while (enableProviderWorker.IsBusy) {
                Thread.Sleep(50);
            }
            enableProviderWorker.RunWorkerAsync(param.UserObject);
        }
       
        /// <summary>
        /// Worker body for both the initial connect and later enable requests. It picks a provider
        /// type, enables it, and reports the outcome to the state machine through
        /// HandleConnectSuccess or HandleConnectFail.
        /// </summary>
        protected void EnableProviderWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // if there is logOffProvider thread working, wait for it to finish
            while (logOffProviderWorker.IsBusy) {
                Thread.Sleep(50);
            }

            Boolean result = false;

            // A ConnectRequestEventArgs that names its own provider type is routed to that type.
            // Any other argument, including the initial request built in EnableMe with a null
            // type, falls back to the configured active provider type.
            if (e.Argument is ConnectRequestEventArgs)
            {
                ConnectRequestEventArgs args = (ConnectRequestEventArgs)e.Argument;
                if ((args.ProviderType != null) && (args.ProviderType != ActiveProvider))
                {
                    result = SetPreferredDevice(args.ProviderType);
                }
                else
                {
                    result = SetPreferredDevice();
                }
            }
            else
            {
                result = SetPreferredDevice();
            }

            // A true result can also mean that HandleLoginErrors already reported a bad
            // configuration. That is why the provider's in-service flag is checked before
            // declaring success.
            if (result) // have been signed in for auto start or after connection failure
            {
                // The state manager may still be missing if Initialize ran before the bootstrapper
                // created it. It is fetched here so the log line below can read its State.
                if (myNetworkStateManager == null)
                {
                    myNetworkStateManager = myBootstrapper.NetworkStateManager;
                }
                if (ActiveProvider.ProviderInService) // else a login error was handled (bad config)
                {
                    OnNewProviderEnabled();
                    HandleConnectSuccess();
                }
             
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: STATE MACHINE FIRE CONNECT_SUCCESS, result state: " + myNetworkStateManager.State);
            }

            else // cannot enable the provider. 
            {
                // The provider's own enable error is passed on, so HandleConnectFail can choose a
                // specific reason such as extension-in-use.
                HandleConnectFail(ActiveProvider.GetProviderEnableError());                
            }
        }

        /// <summary>
        /// Enables with the configured active provider type. It returns false, without touching the
        /// state machine, when the platform service has no provider.
        /// </summary>
        protected Boolean SetPreferredDevice()
        {

            if (ActiveProvider != null)
            {
                return SetPreferredDevice(myConfigurationDataManager.ActiveProviderType);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "ActiveProvider is NULL.");
            }
            return false;
        }

        /// <summary>
        /// Cancel runs first so a pending enable or switch will not report success or failure after
        /// this disable. The disable itself then runs on its own worker.
        /// </summary>
        public void DisableProviderAsync()
        {
            Cancel();
            // Unlike the enable and switch paths, this does not check IsBusy. BackgroundWorker
            // throws InvalidOperationException if a previous disable is still running.
            disableProviderWorker.RunWorkerAsync();
        }

        protected void DisableProviderWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: Disble Provider async started.");

            if (ActiveProvider != null)
            {
                ActiveProvider.Disable();
            }
        }

        /// <summary>
        /// Same serialization as EnableProvider. A busy switch worker causes the request to be
        /// queued as a background task that waits for the worker to become free.
        /// </summary>
        public void SwitchProvider(LyncNetworkEventArgs args)
        {
            if (!switchProviderWorker.IsBusy)
                switchProviderWorker.RunWorkerAsync(args);
            else
            {
                myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(WaitForLastSwitchModeComplete, "WaitForLastSwitchMode", Priority.High, args));
            }
        }

        /// <summary>
        /// Polls the switch worker every 50 ms on a task-manager thread, then reuses the queued
        /// UserObject as the worker argument.
        /// </summary>
        void WaitForLastSwitchModeComplete(ITaskResult param)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager: waiting for last switch mode");
            while (switchProviderWorker.IsBusy) {
                Thread.Sleep(50);
            }
            switchProviderWorker.RunWorkerAsync(param.UserObject);
        }
        /// <summary>
        /// Used by SwitchPreferredTCDevice. It blocks, polling every 100 ms, until the state
        /// machine reaches its connecting state, and only then reports success. If that state never
        /// comes, the worker stays busy and later requests are ignored.
        /// </summary>
        protected void RestartTCProviderWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!myNetworkStateManager.IsInConnectingState)
                Thread.Sleep(100);

            HandleConnectSuccess();

        }
        /// <summary>
        /// Worker body for SwitchProvider. The argument must be a ConnectRequestEventArgs; the cast
        /// throws for any other type.
        /// </summary>
        protected void SwitchProviderWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // if there is logOffProvider thread working, wait for it to finish
            while (logOffProviderWorker.IsBusy) {
                Thread.Sleep(50);
            }

            ConnectRequestEventArgs args = (ConnectRequestEventArgs)e.Argument;

            // AllowSameProvider is passed through but does not affect the shown switch logic.
            if (SwitchPreferredDevice(args.ProviderType, args.TelecommuterNumber, args.AllowSameProvider))
            {
                if (ActiveProvider.ProviderInService) // else a login error was handled (bad config)
                {
                    OnNewProviderEnabled();
                    HandleConnectSuccess();
                }
                // Unlike the enable worker, this path does not fetch a missing state manager. It
                // only skips the log line.
                if (myNetworkStateManager != null)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: STATE MACHINE FIRE CONNECT_SUCCESS, result state: " + myNetworkStateManager.State);
                }
            }
            else
            {
                HandleConnectFail(ActiveProvider.GetProviderEnableError());
            }
        }

        /// <summary>
        /// Ends the provider session; it is started only through LogOff. Both the enable and switch
        /// workers wait for this worker before doing their own work.
        /// </summary>
        protected void LogOffProviderWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ActiveProvider.LoggOff();
        }

        /// <summary>
        /// Starts a log-off only when none is running. A second request during a log-off is dropped
        /// instead of being queued.
        /// </summary>
        private void LogOff()
        {
            if (!logOffProviderWorker.IsBusy)
            {
                logOffProviderWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Does the real setup for Enable. It parses the timer, builds and wires the five workers,
        /// attaches event handlers when a provider exists, refreshes the host-address hash and
        /// queues the first connect request. Int32.Parse throws FormatException or
        /// ArgumentNullException on a bad or missing timer value, before any worker exists.
        /// </summary>
        private Boolean EnableMe()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager: EnableMe");

            switchModeTimer = Int32.Parse(myConfigurationDataManager.SwitchModeTimer);
            if (ActiveProvider == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager.Enable activeProvider is null");
            }
            else
            {

               ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager.Enable activeProvider=" + ActiveProvider.GetProviderType().ToString());
            }      

            // Cancellation is enabled only on the enable, switch and log-off workers. Cancel acts
            // only on the first two. The disable and restart workers do not accept CancelAsync.
            enableProviderWorker = new BackgroundWorker();
            enableProviderWorker.DoWork += new DoWorkEventHandler(EnableProviderWorker_DoWork);
            enableProviderWorker.WorkerSupportsCancellation = true;  
            
            switchProviderWorker = new BackgroundWorker();
            switchProviderWorker.WorkerSupportsCancellation = true;
            switchProviderWorker.DoWork += new DoWorkEventHandler(SwitchProviderWorker_DoWork);

            logOffProviderWorker = new BackgroundWorker();
            logOffProviderWorker.WorkerSupportsCancellation = true;
            logOffProviderWorker.DoWork += new DoWorkEventHandler(LogOffProviderWorker_DoWork);

            disableProviderWorker = new BackgroundWorker();
            disableProviderWorker.DoWork += new DoWorkEventHandler(DisableProviderWorker_DoWork);

            restartTCProviderWorker = new BackgroundWorker();
            restartTCProviderWorker.DoWork += new DoWorkEventHandler(RestartTCProviderWorker_DoWork);

            // With no provider, handlers are not attached here. OnNewProviderEnabled attaches them
            // after a later successful enable.
            if (ActiveProvider != null)
            {
                SetEventHandlers();
            }
            DiscoverHostAddress();
            if (myNetworkStateManager == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: STATE MACHINE FIRE CONNECT_REQUEST, result state: myNetworkStateManager is null");
            }
            else
            {
                //add fire event as background task so bootstrapper can be completed before the state machine fires
                myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireConnect", Priority.High, new ConnectRequestEventArgs(null, null, false)));
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: STATE MACHINE FIRE CONNECT_REQUEST, result state: " + myNetworkStateManager.State);
            }

            return true;
        }

        /// <summary>
        /// Called after a successful enable or switch. It copies the provider's function list,
        /// reattaches the shared event handlers and saves the provider type to configuration, so
        /// the next default enable picks the same provider.
        /// </summary>
        public void OnNewProviderEnabled()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: Set Support Functions.");
            SetSupportedFunctions(ActiveProvider.GetSupportedFunctions());
            SetEventHandlers();
            // Reads the type from the provider that is active now, not from PreferredProviderType.
            // After a switch, the configuration therefore records what the platform service
            // actually made active.
            myConfigurationDataManager.ActiveProviderType = activeProvider.GetProviderType();
        }

        /// <summary>
        /// Hands the shared managers to the current provider. It must be called again whenever the
        /// active provider changes, because a newly active provider starts without them.
        /// </summary>
        public void SetEventHandlers()
        {
            ActiveProvider.SetCallEventHandler(myCallEventHandler);
            ActiveProvider.SetCallForwardingEventHandler(myCallForwardingEventHandler);
            ActiveProvider.SetMessageWaitingEventHandler(myMessageWaitingEventHandler);
            ActiveProvider.SetAudioEventHandler(myAudioEventHandler);
            ActiveProvider.SetVideoEventHandler(myVideoManager);
            ActiveProvider.SetSettingsEventHandler(mySettingsManager);
            ActiveProvider.SetEC500EventHandler(myEC500EventHandler);
            ActiveProvider.SetSACEventHandler(mySACEventHandler);
            
            ActiveProvider.SetSACEventHandler(mySACEventHandler);
        }

        /// <summary>
        /// Public view of the private activeProvider accessor. Both read through
        /// ActivePlatformConfig on each access.
        /// </summary>
        public IProvider ActiveProvider
        {
            get { return activeProvider; }
        }

        //this is only called when we enable the phone engine and we need a hostaddress
        private void DiscoverHostAddress()
        {
            // Dns.GetHostEntry may block on name resolution, and this runs inside Enable. An empty
            // AddressList would make the index on the next line throw.
            String name = System.Net.Dns.GetHostName();
            System.Net.IPHostEntry ipHost = System.Net.Dns.GetHostEntry(name);
                      
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Hostname: " + name + "/" + ipHost.AddressList[0].ToString());

            // Builds a fingerprint string of the host name followed by numbered addresses. A host
            // "h" with addresses A and B yields "h  1: A, 2: B, ". Its hash code is then stored as
            // a decimal string.
            System.Text.StringBuilder ipName = new System.Text.StringBuilder(128);
            ipName.Append(name).Append("  ");

            Int32 count = 0;
            foreach (var ipAddress in ipHost.AddressList)
            {
                ipName.Append(++count + ": " + ipAddress.ToString() + ", ");
            }

            Int32 hashkey = ipName.ToString().GetHashCode();
            System.Text.StringBuilder ipHash = new System.Text.StringBuilder();
            ipHash.Append(hashkey);
            String key = ipHash.ToString();
            
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "IPCache: dm " + myConfigurationDataManager.GetIPHash() + " current: " + key);
            
            // An empty stored hash means no earlier value exists. Nothing is fired then, and the
            // new hash is saved below. A stored hash that differs from the current one queues a
            // network-changed event for the state machine.
            if (!myConfigurationDataManager.GetIPHash().Equals(String.Empty))
            {
                //background task for fire IPAddressChanged Event
                if (!key.Equals(myConfigurationDataManager.GetIPHash()))
                {
                    //process IP address change event
                    myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireNetworkChanged", Priority.High, new NetworkChangedEventArgs()));
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "IPCache empty.");
            }
            // Saved every time, so the next Enable compares against this run's addresses.
            myConfigurationDataManager.SetIPHash(key);
        }

        /// <summary>
        /// Synchronous shutdown. It disables the provider, detaches the worker handlers and then
        /// clears collaborator references in the finally block. The block runs even if the
        /// provider's Disable throws, and after it returns, members that use the bootstrapper or
        /// configuration will throw.
        /// </summary>
        public Boolean Disable()
        {
            try
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: Disabling");

                // Stays true when there is no provider, so disabling with nothing active counts as
                // success.
                Boolean retValue = true;
                if (activeProvider != null)
                {
                    retValue = activeProvider.Disable();
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager: ActiveProvider Disabled " + activeProvider.GetProviderType().ToString() + " " + retValue);
                }

                providerEnabled = false;

                // Removing a newly created delegate works because C# delegate removal matches on
                // the same target and method. The workers themselves are kept, not disposed.
                enableProviderWorker.DoWork -= new DoWorkEventHandler(EnableProviderWorker_DoWork);
                switchProviderWorker.DoWork -= new DoWorkEventHandler(SwitchProviderWorker_DoWork);
                logOffProviderWorker.DoWork -= new DoWorkEventHandler(LogOffProviderWorker_DoWork);               
                disableProviderWorker.DoWork -= new DoWorkEventHandler(DisableProviderWorker_DoWork);
                restartTCProviderWorker.DoWork -= new DoWorkEventHandler(RestartTCProviderWorker_DoWork);

                return retValue;
            }
            finally
            {
                // avoid memory leak
                myBootstrapper = null;
                myLanguageManager = null;
                myCallForwardingEventHandler = null;
                myMessageWaitingEventHandler = null;
                myCallEventHandler = null;
                myConfigurationDataManager = null;
                myAudioEventHandler = null;
                mySettingsManager = null;
                myPopupManager = null;
                myUserOptionsPaneManager = null;
                myClientManager = null;
                myVideoManager = null;
                myEC500EventHandler = null;
                mySACEventHandler = null;

            }
        }

        /// <summary>
        /// Sets preferred device used for telephony functions.
        /// </summary>
        /// <param name="deviceType"></param>
        public Boolean SetPreferredDevice(String deviceType)
        {
            // Maps a device-type string to a provider type through the platform configuration,
            // then runs the same path as the internal overload.
            return SetPreferredDevice(ActivePlatformConfig.GetProviderType(deviceType));
        }

        /// <summary>
        /// Records the preferred type, then enables the currently active provider and returns
        /// whether the caller should treat the attempt as handled. It returns true if the provider
        /// is in service and the state machine is neither disconnected nor connecting, true on a
        /// successful Enable, true when HandleLoginErrors has reported a login error, and false
        /// otherwise.
        /// </summary>
        private Boolean SetPreferredDevice(ProviderType providerType)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager: SetPreferredDevice: " + providerType.ToString());
            PreferredProviderType = providerType;

            // This early return skips a second Enable when the provider is already up and the
            // state machine is in a steady state. It reads the network state manager from the
            // bootstrapper because the cached field may not be set yet.
            if (activeProvider.ProviderInService && !myBootstrapper.NetworkStateManager.IsInDisconnectedState && !myBootstrapper.NetworkStateManager.IsInConnectingState)
            {
                return true;
            }

            if (myNetworkStateManager == null)
            {
                myNetworkStateManager = myBootstrapper.NetworkStateManager;
            }

            Boolean result = activeProvider.Enable();
            if (result)
            {
                return true;
            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager: SetPreferredDevice cannot enable provider.");

            // While the user is signed out, a failed enable is reported to the caller as a plain
            // failure, and login errors are not interpreted.
            if (IsCommunicatorSignedOut)
            {
                return false;
            }
            
            if (!IsCommunicatorSignedOut)
            {
                // A handled login error returns true so the caller does not also fire a connect
                // failure. The caller's in-service check then skips the success event.
                if (HandleLoginErrors(activeProvider))
                {
                    return true;
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: Login Error, but the communicator is signed out !");
            }

            return false;

        }

        
        /// <summary>
        /// Convenience overload that does not allow switching to the same provider.
        /// </summary>
        public Boolean SwitchPreferredDevice(ProviderType providerType, Tel telecommuterNumber)
        {
            return SwitchPreferredDevice(providerType, telecommuterNumber, false);
        }

        /// <summary>
        /// Fired synchronously on the calling thread, unlike the other Handle* methods, which queue
        /// their events.
        /// </summary>
        public void HandleProviderTimedOut()
        {
            myNetworkStateManager.Fire(new ProviderTimedOutEventArgs());
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: STATE MACHINE FIRE PROVIDER_TIMED_OUT, result state: " + myNetworkStateManager.State);

        }
        /// <summary>
        /// Switches the telecommuter number without going through SwitchPreferredDevice. It stores
        /// the type and number, then lets the restart worker report success once the state machine
        /// is connecting. If the worker is already busy, the values are still stored, but no new
        /// success is reported.
        /// </summary>
        public void SwitchPreferredTCDevice(ProviderType providerType, Tel telecommuterNumber, Boolean allowSameProvider)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager: SwitchPreferredTCDevice: " + providerType.ToString());
            PreferredProviderType = providerType;
            selectedTelecommuterNumber = telecommuterNumber;
            myConfigurationDataManager.TelecommuterNumber = telecommuterNumber;

            if (!restartTCProviderWorker.IsBusy)
            {
                restartTCProviderWorker.RunWorkerAsync();
            }

        }
        /// <summary>
        /// Read from the active platform service on each access.
        /// </summary>
        public Boolean SupportsMultipleModes
        {
            get
            {
                return ActivePlatformConfig.SupportsMultipleModes;
            }
        }
        /// <summary>
        /// Disables a providerType (if provided)
        /// Enables a new providerType (if provided)
        /// </summary>
        /// <param name="providerType"></param>
        public Boolean SwitchPreferredDevice(ProviderType providerType, Tel telecommuterNumber, Boolean allowSameProvider)
        {
            // Switches the active provider by one of two strategies. Without a "rest" provider
            // type, the platform service performs the switch. With one, this method disables and
            // enables provider instances directly. It returns false only when a switch fails and
            // the old provider has been re-enabled or was left to the platform service.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "PreferredDeviceManager: SwitchPreferredDevice: " + providerType.ToString());
            PreferredProviderType = providerType;

            // Exact, case-sensitive match on the type's string form. Only this spelling stores the
            // telecommuter number.
            if (PreferredProviderType.ToString() == "TELECOMMUTER")
            {
                selectedTelecommuterNumber = telecommuterNumber;
                myConfigurationDataManager.TelecommuterNumber = telecommuterNumber;
            }

            // Captured before any switch so the failure paths can re-enable the provider that was
            // active before.
            IProvider oldProvider = ActiveProvider;
            if (!GetProviderTypes().Contains(ProviderType.GetProviderType("rest")))
            {
                // the active platform service switches: Aura its one-X login mode, IP Office and ACE their providers
                if (!ActivePlatformConfig.SwitchMode(GetDeviceType(providerType), telecommuterNumber))
                {
                    return false;
                }

            }
            else
            {
                ProviderType cmType = ProviderType.GetProviderType("cm323");
                ProviderType restType = ProviderType.GetProviderType("rest");
      
                // Moves to the cm323 provider. The old provider is disabled first; then handlers
                // are reattached, but only to the provider the platform service reports as active.
                // The new provider comes from the providers map and must have an entry there,
                // because the enable below dereferences it.
                if (providerType == cmType) // switching from mobile extension to Communication Manager
                {
                    IProvider newProvider;
                    providers.TryGetValue(providerType, out newProvider);
                    Boolean disabled = oldProvider.Disable();
                    if (disabled)
                    {
                        SetEventHandlers();
                    }
                    // On a failed enable, the new provider is disabled again and recovery is tried
                    // in order: a flagged restart, then a reported login error, both counted as
                    // success. Only if neither applies is the old provider re-enabled and false
                    // returned.
                    if (disabled && !newProvider.Enable()) // Enable new device
                    {

                        newProvider.Disable();
                        if (HandleRestartRequired(newProvider))
                        {
                            return true;
                        }

                        if (HandleLoginErrors(newProvider))
                        {
                            return true;
                        }

                        oldProvider.Enable();
                        return false;
                    }
                }

                else if (providerType == restType)
                {
                    // A failed disable is only logged. The switch to the rest provider still goes
                    // ahead.
                    if (!ActiveProvider.Disable())
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Unable to stop OneXEngine, provider can be changed to Phone mode.");
                    }

                    IProvider newProvider;
                    providers.TryGetValue(ProviderType.GetProviderType("rest"), out newProvider);
                    if (!newProvider.Enable())
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "There is a problem setting preferred device.");
                        oldProvider.Enable();
                        return false;
                    }  
                    
                    // Blocks the switch worker for the configured number of milliseconds before
                    // reporting success.
                    Thread.Sleep(switchModeTimer);

                    return true;
                }
            }

            // Provider types outside the two handled branches leave the providers unchanged and
            // still return true.
            return true;
        }

        public ProviderType PreferredProviderType
        {
            get
            {
                return preferredProviderType;
            }

            set
            {
                preferredProviderType = value;
            }
        }

        /// <summary>
        /// Builds the settings window from the current collaborators. It must run before Disable
        /// clears them, or nulls are passed in.
        /// </summary>
        public void InitializeConfigWindow()
        {
            configurationWindow = new ConfigureSettingsWindow(mySettingsManager, myLanguageManager, myPopupManager, myUserOptionsPaneManager, myAudioEventHandler, this, myNetworkStateManager, myConfigurationDataManager);
        }

        /// <summary>
        /// Returns list of provider types.
        /// </summary>
        /// <returns></returns>
        public IList<ProviderType> GetProviderTypes()
        {
            return providerTypes;
        }

        /// <summary>
        /// Based on Active Provider, it gets the device type for setting up the User preference.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceTypeByActiveProvider()
        {
            // Throws if no provider is active, because the provider's type is read directly.
            return GetDeviceType(activeProvider.GetProviderType());
        }

        /// <summary>
        /// The device type (phone, computer, telecommuter) of a provider type.
        /// </summary>
        private string GetDeviceType(ProviderType providerType)
        {
            // Matching is case-insensitive because the type string is lowercased. "IPOREST"
            // becomes "iporest" and maps to "phone", "CM323" maps to "computer", and any unlisted
            // type also falls back to "phone".
            switch (providerType.ToString().ToLower())
            {
                case "rest":
                case "iporest":
                case "cm323sc":
                    return "phone";                   
                case "cm323":
                    return "computer";
                case "telecommuter":
                    return "telecommuter";             
            }

            return "phone";
        }

        /// <summary>
        /// Sets functions supported by the provider that has been chosen preferred device for the user device.
        /// </summary>
        /// <param name="supportedFunctions"></param>
        public void SetSupportedFunctions(IList<string> supportedFunctions)
        {
            // Keeps the caller's list object, not a copy, so later changes to that list are
            // visible through GetSupportedFunctions.
            mySupportedFunctions = supportedFunctions;
        }

        public IList<string> GetSupportedFunctions()
        {
            return mySupportedFunctions;
        }

        /// <summary>
        /// Retries enabling only if the provider has flagged that it needs a restart. The flag is
        /// cleared before the attempt, so one failed restart is not repeated on the next failure.
        /// It returns false when no restart was flagged, or else Enable's result.
        /// </summary>
        public Boolean HandleRestartRequired(IProvider oneXProvider)
        {
            Boolean ret = false;
            if (oneXProvider.IsRestartRequired == true)
            {
                oneXProvider.IsRestartRequired = false;

                #region Java80 Migration
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Attempting provider restart");
                #endregion

                // Lets the conversation manager react to the provider going out of service before
                // the provider is enabled again.
                myBootstrapper.ConversationManager.HandleServiceProviderOutofService();
                ret = oneXProvider.Enable();

                #region Java80 Migration
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Provider restart returned [" + ret + "]");
                #endregion
            }
            return ret;

        }

        /// <summary>
        /// Maps the provider's enable error to a bad-configuration event and returns true when one
        /// was queued. The checks run in a fixed order, and the first match wins: another engine
        /// running (logged only, returns false), invalid credentials, different extension,
        /// unreachable server, generic login error, and finally not in service, which is reported
        /// only for certain system types or SIP endpoints.
        /// </summary>
        public Boolean HandleLoginErrors(IProvider oneXProvider)
        {
            String ext = String.Empty;
            Boolean loginError = false;

             if (oneXProvider.GetProviderEnableError() == ProviderEnableError.AnotherEngineAppIsRunning)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: Another Engine Application is currently running.");
            }
            else if (oneXProvider.GetProviderEnableError() == ProviderEnableError.InvalidLoginCredentials)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: Invalid Login credentials");

                String reason = String.Empty;
                // With no user account configured, the reason is "not configured". A default
                // extension is then derived from the dialling rules and passed along with it.
                if (String.IsNullOrEmpty(AccountManager.Instance.GetUserAccount()))
                {
                    reason = "String_PhoneSettingNotConfigured";
                    ext = GetDefaultExtension(oneXProvider);
                }
                else if (String.IsNullOrEmpty(AccountManager.Instance.GetUserPassword()) || !String.IsNullOrEmpty(AccountManager.Instance.GetServerList()))
                {
                    reason = "String_PhoneSettingInvalidLogin";
                }
                else if (myConfigurationDataManager.SystemType == "CS1000" || myConfigurationDataManager.IsSIPEndPoint)
                {
                    if (String.IsNullOrEmpty(AccountManager.Instance.GetServerList()))
                    {
                        reason = "String_ServerListCannotBeEmpty";
                    }
                    else
                    {
                        reason = "String_DomainCannotBeEmpty";
                    }
                }
                else if (!myConfigurationDataManager.IsIPOEnvironment)
                {
                    reason = "String_ServerListCannotBeEmpty";
                }
                loginError = true;
                HandleBadConfig(reason, ext);

            } // we are already logged in with different credentials
            else if (oneXProvider.IsDifferentExtension())
            {
                // When the configuration skips same-number validation, the mismatch is accepted.
                // The provider's flag is cleared instead of being reported.
                if (myConfigurationDataManager.SkipValidateSameNumber == false)
                {
                    loginError = true;
                    HandleBadConfig("String_PhoneSettingProvMismatch", ext);
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: SkipValidateSameNumber " + myConfigurationDataManager.SkipValidateSameNumber + "  " +  oneXProvider.IsDifferentExtension());
                    oneXProvider.SetIsDifferentExtension(false);
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: SkipValidateSameNumber " + myConfigurationDataManager.SkipValidateSameNumber + "  " + oneXProvider.IsDifferentExtension());
                }
            }
            else if (oneXProvider.GetProviderEnableError() == ProviderEnableError.ServerUnreachable)
            {
                loginError = true;
                HandleBadConfig("String_ServerUnreachable", ext);
            }
            else if (oneXProvider.GetProviderEnableError() == ProviderEnableError.LoginError)
            {
                loginError = true;
                HandleBadConfig("String_ServerLoginFailure", ext);
            }
            else if (!(oneXProvider.ProviderInService))
            {
                if (myConfigurationDataManager.SystemType == "CS1000" || myConfigurationDataManager.IsSIPEndPoint)
                {
                    loginError = true;
                    if (oneXProvider.GetProviderEnableError() == ProviderEnableError.SipEndpointTcpCM323SC)
                    {
                        HandleBadConfig("String_DesktopPhoneDisabledWithTcp", ext);
                    }
                    else
                    {
                        HandleBadConfig("String_ServerUnreachable", ext);
                    }
                }
            }

            // Always cleared on exit, so a mismatch is reported at most once per enable attempt.
            oneXProvider.SetIsDifferentExtension(false);

            return loginError;
        }

        /// <summary>
        /// Replaces the shared static Tel.MyDiallingRules as a side effect. Without an engine
        /// configuration, the rules are built from configuration and merged with the configured
        /// rules; otherwise they come from the provider. The extension is read only after the rules
        /// have been replaced.
        /// </summary>
        private String GetDefaultExtension(IProvider oneXProvider)
        {
            if (!myConfigurationDataManager.EngineConfigured())
            {
                Tel.MyDiallingRules = new DiallingRules(myConfigurationDataManager);
                Tel.MyDiallingRules.Merge(myConfigurationDataManager.DiallingRules);
            }
            else
            {
                Tel.MyDiallingRules = oneXProvider.GetDiallingRules();
            }

            return Tel.MyNumberExtension;
        }

        public Boolean ProviderEnabled
        {
            get
            {
                return providerEnabled;
            }
        }

        /// <summary>
        /// Queued through the network-down task, which cancels a running enable or switch and waits
        /// for it to stop before firing.
        /// </summary>
        public void HandleNetworkDown()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireNextworkDownBackgroundTask, "FireNetworkDown", Priority.High, new NetworkDownEventArgs()));
        }

        /// <summary>
        /// Shared by the network-down and comm-server-down events. If Cancel stopped a worker, the
        /// method polls every 50 ms until both the enable and switch workers are idle, so a late
        /// success or failure cannot overtake the down event. A running log-off is not waited for.
        /// </summary>
        void FireNextworkDownBackgroundTask(ITaskResult param)
        {
            // cancel enable and switch mode thread but not logoffworker
            if (Cancel())
            {
                while (enableProviderWorker.IsBusy || switchProviderWorker.IsBusy)
                {
                    Thread.Sleep(50);
                }                  
            }
            // The UserObject must derive from the state machine's event-args base; the cast throws
            // otherwise.
            myNetworkStateManager.Fire((LyncNetworkEventArgs)param.UserObject);
        }

        public void HandleSCConnectionLost()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireScConnectionLost", Priority.High, new ScConnectionLostEventArgs()));
        }

        public void HandleSCConnectionRestored()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireScConnectionRestored", Priority.High, new ScConnectionRestoredEventArgs()));
        }

        public void HandleNetworkUp()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireNetworkUp", Priority.High, new NetworkUpEventArgs()));
        }

        public void HandleSuspendedMode()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireSuspend", Priority.High, new SuspendArgs()));

        }

        public void HandleComServerDown()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireNextworkDownBackgroundTask, "Firecommservdown", Priority.High, new ComServerDownArgs()));
        }

        public void HandleMdaConnectFail()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireMDAConnectFail", Priority.High, new MdaConnectFailEventArgs(ProviderEnableError.None)));
        }

        /// <summary>
        /// With no message given, one is chosen from the active provider's type: cm323, cm323sc and
        /// iporest each get their own key, and any other type gets the telecommuter key. The
        /// provider is told it was forced out synchronously, before the event is queued.
        /// </summary>
        public void HandleForcedOut(String message = null)
        {
            if (message == null)
            {
                if (ActiveProvider.GetProviderType() == ProviderType.GetProviderType("cm323"))
                {
                    message = "String_OneXForcedOutSignOutCM";
                }
                else if (ActiveProvider.GetProviderType() == ProviderType.GetProviderType("cm323sc"))
                {
                    message = "String_OneXForcedOutSignOutSC";
                }
                else if (ActiveProvider.GetProviderType() == ProviderType.GetProviderType("iporest"))
                {
                    message = "String_ProviderOutofService";
                }
                else
                {
                    message = "String_OneXForcedOutSignOutTC";
                }
            }
            activeProvider.ProviderForcedOut();
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireProviderForcedOut", Priority.High, new ProviderForcedOutEventArgs(message)));
        }
        public void HandleDeviceUnavailable(String args)
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireDeviceUnavailable", Priority.High, new DeviceUnavailableEventArgs(args)));
        }
        /// <summary>
        /// Drops the notification unless the state machine is connected at the moment of the call.
        /// </summary>
        public void HandleRemoteClientType(RemoteClient type)
        {
            if (myNetworkStateManager.IsInConnectedState)
            {
                myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireRemoteClientType", Priority.High, new RemoteClientTypeEventArgs(type)));
            }
        }

        public void HandleConnectionForciblyClosed()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireConnectionForciblyClosed", Priority.High, new ConnectionForciblyClosedNetworkEventArgs()));
        }

        public void HandleConnectionClosed()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireConnectionClosed", Priority.High, new ConnectionClosedNetworkEventArgs()));
        }

        public void HandleRestartRequired()
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireRestartRequired", Priority.High, new ShutDownEventArgs(LyncShutDownMode.RESTART)));
        }

        public void ClearCallInfo()
        {
            activeProvider.ClearCallInfo();
        }

        /// <summary>
        /// The reason and extension are passed unchanged into the event, which is queued and not
        /// fired directly.
        /// </summary>
        public void HandleBadConfig(String reason, String ext)
        {
            myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireBadConfig", Priority.High, new BadConfigEventArgs(reason, ext)));
        }

        /// <summary>
        /// Reports success only when neither the enable nor the switch worker has a pending
        /// cancellation. If one does, the log message names the enable worker when it is the one
        /// being cancelled, and the session is logged off so a connection that arrived after a
        /// cancel does not remain open.
        /// </summary>
        public void HandleConnectSuccess()
        {
            if (!(enableProviderWorker.CancellationPending) && (!(switchProviderWorker.CancellationPending)))
            {
                myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireConnectSuccess", Priority.High, new ConnectSuccessEventArgs(true)));
                return;
            }
            else
            {
                if (enableProviderWorker.CancellationPending)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: enable connect success cancelled: " + myNetworkStateManager.State);
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: switchmode connect success  cancelled: " + myNetworkStateManager.State);
                }
            }
            LogOff();
        }

        public void HandleConnectFail(ProviderEnableError enableError)
        {
            // Only ExtensionInUse gets a specific reason string. Every other error keeps whatever
            // reason ConnectFailEventArgs sets for it.
            ConnectFailEventArgs args = new ConnectFailEventArgs(enableError);
            switch (enableError)
            {

                case ProviderEnableError.ExtensionInUse:
                    args.Reason = "String_ExtensionInUse";
                    break;

            }

            // Same cancellation rule as HandleConnectSuccess. A failure from a cancelled operation
            // is only logged, followed by a log-off.
            if (!(enableProviderWorker.CancellationPending) && (!(switchProviderWorker.CancellationPending)))
            {
                myBootstrapper.TaskManager.SubmitTaskToBackground(new BackgroundTask(FireEventBackgroundTask, "FireConnectFail", Priority.High, args));
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: STATE MACHINE FIRE CONNECT_FAIL, result state: " + myNetworkStateManager.State);
                return;
            }
            else
            {
                if (enableProviderWorker.CancellationPending)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: enable fail cancelled: " + myNetworkStateManager.State);
                }
                else 
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: switchmode fail cancelled: " + myNetworkStateManager.State);
                }
            }

            LogOff();
        }

        /// <summary>
        /// Cancels at most one worker. The enable worker is checked first, and if it is busy the
        /// switch worker is left running. In either case the provider's login attempt is also
        /// cancelled, so a blocking Enable can return. It returns whether any cancellation was
        /// requested.
        /// </summary>
        public Boolean Cancel()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "PreferredDeviceManager: cancel request ");
            if (enableProviderWorker.IsBusy)
            {
                enableProviderWorker.CancelAsync();
                activeProvider.CancelLogin();
                return true;
            }
            if (switchProviderWorker.IsBusy)
            {
                switchProviderWorker.CancelAsync();
                activeProvider.CancelLogin();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Common task body for the queued Handle* events. It fires the queued args on the state
        /// machine on the task-manager thread.
        /// </summary>
        void FireEventBackgroundTask(ITaskResult param)
        {
            myNetworkStateManager.Fire((LyncNetworkEventArgs)param.UserObject);
        }
    }
}
