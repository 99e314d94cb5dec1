/*
 * Tracks the EC500 state of the active provider and passes EC500 events on to the user options
 * pane. Initialize takes the services from the bootstrapper, and the other members use them, so it
 * must run first; Disable clears them again. Events go through HandleEC500Event to the UI
 * dispatcher, where EC500EventHandler refreshes the cached flag and picks the pane mode.
 * SparkEC500Status and GetEC500 also rewrite that flag, so it holds whatever the last of these
 * calls decided.
 */
namespace Framework {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Threading;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    #region EC500Manager

    /// <summary>
    /// EC500Manager
    /// </summary>
    public class EC500Manager : IEC500Manager, IManageable
    {
        #region Member Variables

        private const String LOGTAG = "EC500Manager";

        IConfigurationDataManager myConfigurationDataManager;
        PreferredDeviceManager myPreferredDeviceManager;
        IBootstrapper myBootstrapper = null;
        private IConversationManager myConversationManager;
        /// <summary>
        /// Cached EC500 state, exposed through EC500Enabled; written by EC500EventHandler,
        /// SparkEC500Status and GetEC500.
        /// </summary>
        private bool ec500Enabled = false;
        private IUserOptionsPaneManager myUserOptionsPaneManager;

        private bool enabled = false;

        #endregion

        #region EC500Manager Constructor

        /// <summary>
        /// Only stores the bootstrapper; the service references stay null until Initialize runs.
        /// </summary>
        public EC500Manager(IBootstrapper myBootstrapper)
        {
            this.myBootstrapper = myBootstrapper;
        }

        #endregion

        #region IManageable interface implementation

        public void Initialize()
        {
            // Get reference to logger.
            ILogger log = ServiceLocator.Current.GetInstance<ILogger>();
            log.Write(TraceEventType.Verbose, "EC500ManagerInitializing");

            // Get reference to ConfigurationDataManager service
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;


            // Get reference to PreferredDeviceManager service
            myPreferredDeviceManager = myBootstrapper.PreferredDeviceManager;
            myConversationManager = myBootstrapper.ConversationManager;
            myUserOptionsPaneManager = myBootstrapper.UserOptionsPaneManager;


        }

        public bool Enable()
        {
            enabled = true;
            return true;
        }

        /// <summary>
        /// The finally block runs after the return value is chosen, so the method still returns
        /// true while every reference, the bootstrapper included, is cleared; Initialize cannot
        /// work again afterwards because myBootstrapper is null.
        /// </summary>
        public bool Disable()
        {
            try
            {
                enabled = false;
                return true;
            }
            finally
            {
                myBootstrapper = null;
                myConfigurationDataManager = null;
                myPreferredDeviceManager = null;
                myConversationManager = null;
                myUserOptionsPaneManager = null;
            }
        }
        #endregion
        #region  EC500 notification support

        public void HandleEC500Event(EC500EventArgs e)
        {
            // BeginInvoke queues the handler on the application's UI dispatcher and returns at
            // once, so the caller does not wait for the pane update; Send is the dispatcher's
            // highest priority.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
               EC500EventHandler(e)), DispatcherPriority.Send);
        }

        public void EC500EventHandler(EC500EventArgs e)
        {
            // Any state other than exactly "on", such as "off", clears the flag.
            EC500Enabled = myPreferredDeviceManager.ActiveProvider.SparkEC500State().Equals("on");

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,"EC500Manager-Start updating optionpane due to EC500 event");

            // When the active device type matches the event mode, the pane is updated for that
            // mode; otherwise a fallback mode is chosen from the configured provider type.
            if (myPreferredDeviceManager.ActiveProvider.DeviceType.Equals(e.Mode))
            {
                // WaitToSet selects the call-forward variant of the update instead of the plain
                // one.
                if (!e.WaitToSet)
                {
                    myUserOptionsPaneManager.updateOptionPane(e.Mode);
                }
                else
                {
                    myUserOptionsPaneManager.updateOptionPaneForSetCallFwd(e.Mode);
       
                }
            }
            else
            {
                // Example: the mode differs from the device type and WaitToSet is false; with the
                // "cm323sc" provider type the pane is updated with "phone", with any other type
                // with "telecommuter".
                if (myConfigurationDataManager.ActiveProviderType == ProviderType.GetProviderType("cm323sc"))
                {
                    if (!e.WaitToSet)
                    {
                        myUserOptionsPaneManager.updateOptionPane("phone");
                    }
                    else
                    { 
                        myUserOptionsPaneManager.updateOptionPaneForSetCallFwd("phone");
                    }
                }
                else
                { 
                    if (!e.WaitToSet)
                    {
                        myUserOptionsPaneManager.updateOptionPane("telecommuter");
                    }
                    else
                    {
                        myUserOptionsPaneManager.updateOptionPaneForSetCallFwd("telecommuter");
                    }
                }
           }


        }
        //EC500
        public bool EC500Enabled
        {
            set
            {
                ec500Enabled = value;
            }
            get
            {
                return ec500Enabled;
            }
        }

        /// <summary>
        /// Reads the provider's feature flag directly, which is separate from the cached on/off
        /// state in EC500Enabled.
        /// </summary>
        public bool EC500FeatureIsEnabled()
        {
            return myPreferredDeviceManager.ActiveProvider.IsEC500FeatureEnabled;
        }

        /// <summary>
        /// A session ID with no matching conversation is ignored.
        /// </summary>
        public void ThisIsAnEC500Call(string connectionId)
        {

            IConversation aConversation = myConversationManager.findAssociatedConversationbySessionID(connectionId); 
            if (aConversation != null) 
            {
                aConversation.IsThisCallEC500 = true;  //XP-5213
            }
        }

        /// <summary>
        /// Asks the active provider to set EC500 and returns the given href unchanged; the cached
        /// flag is not updated here.
        /// </summary>
        public String SetEC500(String ec500sHref)
        {
            myPreferredDeviceManager.ActiveProvider.SetSparkEC500();
            return ec500sHref;
        }

        public void CancelEC500(String ec500sHref)
        {
            // Cancels only when the provider is enabled and its EC500 feature is on; otherwise it
            // only logs.
            if (myPreferredDeviceManager.ProviderEnabled && myPreferredDeviceManager.ActiveProvider.IsEC500FeatureEnabled)
            {
                myPreferredDeviceManager.ActiveProvider.CancelEC500(ec500sHref);
                string ec500Status = myPreferredDeviceManager.ActiveProvider.SparkEC500State();
                System.Threading.Thread.Sleep(500);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "EC500ManagerError: CancelEC500 attempted while Provider not in service");
            }

        }

        /// <summary>
        /// Maps the provider's state string to both flags: "on" sets both to true, "off" sets the
        /// feature true but the cached flag false, and any other string sets both to false.
        /// </summary>
        public String SparkEC500Status()
        {
            String ec500sState = myPreferredDeviceManager.ActiveProvider.SparkEC500State();
            if (ec500sState.Equals("on"))
            {
                ec500Enabled = true;
                myPreferredDeviceManager.ActiveProvider.IsEC500FeatureEnabled = true;
            }
            else if (ec500sState.Equals("off"))
            {
                ec500Enabled = false;
                myPreferredDeviceManager.ActiveProvider.IsEC500FeatureEnabled = true;
            }
            else
            {
                ec500Enabled = false;
                myPreferredDeviceManager.ActiveProvider.IsEC500FeatureEnabled = false;
            }
            return ec500sState;
        }
        public StringStringDictionary GetEC500(String EC500sHref)
        {
            StringStringDictionary ec500sProfile = myPreferredDeviceManager.ActiveProvider.GetEC500Status(EC500sHref);
            // A null or empty profile means EC500 is off; a profile with at least one entry means
            // on, whatever its values.
            if (ec500sProfile == null || ec500sProfile.Count == 0) 
            {
                ec500Enabled = false;
            }
            else
            {
                ec500Enabled = true;
            }
            return ec500sProfile;
        }


       #endregion
    }
    #endregion // EC500Manager
}
