/*
 * Mediates call forwarding between the active provider chosen by the preferred device manager and
 * the options pane UI. Initialize pulls the collaborators from the bootstrapper and must run
 * before the methods that use them; Disable clears them again and Enable only sets the flag, so
 * calls after Disable need a new Initialize. Forwarding events are gated on the enabled flag and
 * network state, then replayed on the UI dispatcher to update the options pane. Setting forwarding
 * on cm323-type providers starts a one-shot 60-second timer that, unless stopped through
 * CallForwardingStopTimer, ends the conversation manager's delayed session.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Timers;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    public class CallForwardingManager : ICallForwardingManager, IManageable
    {
        private const string LOGTAG = "CallForwardingManager: ";

        private IConfigurationDataManager myConfigurationDataManager;
        private IUserOptionsPaneManager myUserOptionsPaneManager;
        private PreferredDeviceManager myPreferredDeviceManager;
        private IContactManager myContactManager;
        private LyncNetworkStateManager myNetworkStateManager;
        private IBootstrapper myBootstrapper;
        /// <summary>
        /// Plain flags exposed through the properties below; only GetCallForwarding(string) sets
        /// callForwardingEnabled itself, from the provider's status.
        /// </summary>
        private bool callForwardingEnabled = false;
        private bool callForwardingAvailable = false;
        /// <summary>
        /// Gates the two event handlers; set by Enable and Disable.
        /// </summary>
        private bool enabled = false;
        /// <summary>
        /// Starts as Tel.EMPTY and is reset to it in Initialize; otherwise only the property
        /// changes it.
        /// </summary>
        private Tel forwardedNumber = Tel.EMPTY;

        // Timer for no response to call forwarding
        private System.Timers.Timer forwardingSuccessTimer = new System.Timers.Timer(60000);

        /// <summary>
        /// Only stores the bootstrapper; the managers it supplies are read later in Initialize.
        /// </summary>
        public CallForwardingManager(IBootstrapper myBootstrapper)
        {
            this.myBootstrapper = myBootstrapper;
        }

        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing");

            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;

            myUserOptionsPaneManager = myBootstrapper.UserOptionsPaneManager;
            myPreferredDeviceManager = myBootstrapper.PreferredDeviceManager;

            myContactManager = myBootstrapper.ContactManager;

            myNetworkStateManager = myBootstrapper.NetworkStateManager;

            forwardedNumber = Tel.EMPTY;

            // With AutoReset false the timer fires once per Start, i.e. 60 seconds after
            // SetCallForward starts it; Stop makes sure it begins idle.
            forwardingSuccessTimer.AutoReset = false;
            forwardingSuccessTimer.Stop();
            // OnTimedEvent runs on a thread-pool thread, not the UI dispatcher, since no
            // synchronizing object is set on the timer.
            forwardingSuccessTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
        }

        public bool Enable()
        {
            this.enabled = true;
            return true;
        }

        public bool Disable()
        {
            try
            {
                this.enabled = false;
                return true;
            }
            finally
            {
                // The finally block runs after the return value is set and drops every
                // collaborator reference; methods that dereference them will throw until
                // Initialize runs again.
                myBootstrapper = null;
                myConfigurationDataManager = null;
                myUserOptionsPaneManager = null;
                myPreferredDeviceManager = null;
                myContactManager = null;
                myNetworkStateManager = null;
            }
        }

        public void HandleCallForwardingEvent(CallForwardingEventArgs e)
        {
            // Dropped silently while disabled, before the network state manager is touched, since
            // it is null after Disable.
            if (!this.enabled)
            {
                return;
            }

            if (myNetworkStateManager.IsInConnectedState)
            {
                // BeginInvoke queues the handler on the UI thread at Send, the highest dispatcher
                // priority, and returns without waiting; the lambda captures the event args.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)(() => CallFwdEventHandler(e)));
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "- Skipped forwarding GUI update due to provider out of service");
            }
        }

        public void CallFwdEventHandler(CallForwardingEventArgs e)
        {
            // Checked again because Disable may run between queuing and execution on the
            // dispatcher.
            if (!this.enabled)
            {
                return;
            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "-Start updating optionpane due to call forwarding event");
            // Update call forwarding options pane entry, just pass the device type on, handler will figure out forwarding state
            if (myPreferredDeviceManager.ActiveProvider.DeviceType.Equals(e.Mode))
            {
                if (!e.WaitToSet)
                {
                    myUserOptionsPaneManager.updateOptionPane(e.Mode);
                }
                else
                {
                    // Forward pending means do NOT update the UI.   Wait
                    // for the forward to be provisioned since that means a
                    // session was INVITED which could be unsuccessful.
                    // Let things settle down first, and let preferred device
                    // manager sort it all out including what UI to display.
                    myUserOptionsPaneManager.updateOptionPaneForSetCallFwd(e.Mode);
                }
            }
            // Special handling for Spark if phone forward is not self and spark is preferred,
            // so the UI must be set to phone.
            else if (myConfigurationDataManager.ActiveProviderType == ProviderType.GetProviderType("cm323sc"))
            {
                // Reached when the event mode differs from the active device and the configured
                // provider type is cm323sc; the pane is then driven as "phone" whatever e.Mode
                // says. Any other mismatch leaves the pane unchanged.
                if (!e.WaitToSet)
                {
                    myUserOptionsPaneManager.updateOptionPane("phone");
                }
                else
                {
                    // Forward pending means do NOT update the UI.   Wait
                    // for the forward to be provisioned since that means a
                    // session was INVITED which could be unsuccessful.
                    // Let things settle down first, and let preferred device
                    // manager sort it all out including what UI to display.
                    myUserOptionsPaneManager.updateOptionPaneForSetCallFwd("phone");
                }
            }
        }

        public Tel ForwardedNumber
        {
            get
            {
                return this.forwardedNumber;
            }
            set
            {
                this.forwardedNumber = value;
            }
        }

        public bool CallForwardingEnabled
        {
            get
            {
                return this.callForwardingEnabled;
            }
            set
            {
                this.callForwardingEnabled = value;
            }
        }

        public bool CallForwardingAvailable
        {
            get
            {
                return this.callForwardingAvailable;
            }
            set
            {
                this.callForwardingAvailable = value;
            }
        }

        /// <summary>
        /// True from SetCallForward's Start until the timer fires or is stopped.
        /// </summary>
        public bool CallForwardingTimerEnabled
        {
            get
            {
                return this.forwardingSuccessTimer.Enabled;
            }
        }

        /// <summary>
        /// Locks on the timer object so concurrent callers of this method stop it and notify the
        /// provider's wait timer at most once; if the timer is not running nothing happens.
        /// </summary>
        public void CallForwardingStopTimer()
        {
            lock(forwardingSuccessTimer)
            {
                if (forwardingSuccessTimer.Enabled)
                {
                    forwardingSuccessTimer.Stop();
                    myPreferredDeviceManager.ActiveProvider.StopCallForwardingWaitTimer(false);
                }
            }
        }

        /// <summary>
        /// For rest/iporest the provider's result is returned only when the provider is enabled and
        /// in service, otherwise it logs and returns null. cm323/cm323sc providers get no service
        /// check: forwarding is requested, the 60-second timer started, and forwardHref echoed
        /// back. Any other provider type yields null.
        /// </summary>
        public string SetCallForward(string forwardHref, Tel forwardingUri)
        {
            if (myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("rest")) ||
                myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("iporest")))
            {
                if (myPreferredDeviceManager.ProviderEnabled && myPreferredDeviceManager.ActiveProvider.ProviderInService)
                {
                    string result = this.myPreferredDeviceManager.ActiveProvider.SetCallForwarding(forwardHref, forwardingUri);
                    return result;
                }
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Error: SetCallForward attempted while Provider not in service");
            }
            // Shortcut spark case
            else if (myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("cm323")) ||
                myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("cm323sc")))
            {
                myPreferredDeviceManager.ActiveProvider.SetSparkCallForwarding(forwardingUri);
                forwardingSuccessTimer.Start();
                return forwardHref;
            }

            return null;
        }

        /// <summary>
        /// Only acts when the provider is enabled and in service; otherwise it just logs.
        /// </summary>
        public void CancelCallForward(string forwardsHref)
        {
            if (myPreferredDeviceManager.ProviderEnabled && myPreferredDeviceManager.ActiveProvider.ProviderInService)
            {
                this.myPreferredDeviceManager.ActiveProvider.CancelCallForwarding(forwardsHref);
                // fetch from phone for status updates
                if (myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("cm323")) ||
                    myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("cm323sc")))
                {
                    myPreferredDeviceManager.ActiveProvider.GetSparkCallForwardingStatus();
                }
                // Blocks the calling thread for 500 ms after the cancel and any status request,
                // for every provider type.
                Thread.Sleep(500);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Error: CancelCallForward attempted while Provider not in service");
            }
        }

        public String GetCallForwarding()
        {
            return this.myPreferredDeviceManager.ActiveProvider.GetCallForwarding();
        }

        /// <summary>
        /// Besides returning the provider's status, derives CallForwardingEnabled: a null or empty
        /// dictionary means false, any entry means true.
        /// </summary>
        public StringStringDictionary GetCallForwarding(String forwardsHref)
        {
            StringStringDictionary callForwardStatusGaldevia = this.myPreferredDeviceManager.ActiveProvider.GetCallForwardingStatus(forwardsHref);

            if (callForwardStatusGaldevia == null || callForwardStatusGaldevia.Count == 0)
            {
                this.CallForwardingEnabled = false;
            }
            else
            {
                this.CallForwardingEnabled = true;
            }

            return callForwardStatusGaldevia;
        }

        /// <summary>
        /// Fires once, 60 seconds after the cm323 path of SetCallForward, unless
        /// CallForwardingStopTimer ran first. With a delayed session id pending and the provider
        /// enabled and in service, that session is ended and both timers stopped; otherwise it only
        /// logs and leaves the provider's wait timer as is.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (myBootstrapper.ConversationManager.DelayedSessionId != null && myPreferredDeviceManager.ProviderEnabled && myPreferredDeviceManager.ActiveProvider.ProviderInService)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Timer popped for call forwarding session provision, ending session " + myBootstrapper.ConversationManager.DelayedSessionId);
                myPreferredDeviceManager.ActiveProvider.EndCall(myBootstrapper.ConversationManager.DelayedSessionId);
                forwardingSuccessTimer.Stop();
                myPreferredDeviceManager.ActiveProvider.StopCallForwardingWaitTimer(false);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Timer popped for call forwarding session, no delayed session events found");
            }
        }
    }
}
