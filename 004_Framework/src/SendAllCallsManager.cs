/*
 * Tracks the SAC state of the active provider reached through the preferred device manager, and
 * refreshes the user options pane when a SAC event arrives. The constructor only stores the
 * bootstrapper, and Initialize must run before any other member because it copies the managers out
 * of it. Disable clears those references again. HandleSACEvent hands each event to SACEventHandler
 * on the UI dispatcher, which reads the provider's state and chooses a pane mode. The cached
 * sacEnabled flag is rewritten by SACEventHandler, SparkSACStatus and GetSAC, so whichever of them
 * ran last decides what SACEnabled reports.
 */
using System.Diagnostics;
using System;
using System.Threading;
using Microsoft.Practices.ServiceLocation;

using Galdevia.UCA.Logger;
using System.Windows;
using System.Windows.Threading;

namespace Framework
{
    public class SendAllCallsManager : ISACManager, IManageable
    {	
		private const string LOGTAG = "SendAllCallsManager";

        IConfigurationDataManager myConfigurationDataManager;
        PreferredDeviceManager myPreferredDeviceManager;
        IBootstrapper myBootstrapper;
        IConversationManager myConversationManager;
        bool sacEnabled;
        IUserOptionsPaneManager myUserOptionsPaneManager;
        bool enabled;

        public SendAllCallsManager(IBootstrapper myBootstrapper)
        {
            this.myBootstrapper = myBootstrapper;
        }

        public void Initialize()
        {
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(TraceEventType.Verbose, "SendAllCallsManagerInitializing");
            // These references are what every later member dereferences, so calling them before
            // Initialize meets null fields.
            myConfigurationDataManager  = myBootstrapper.ConfigurationDataManager;
            myPreferredDeviceManager = myBootstrapper.PreferredDeviceManager;
            myConversationManager = myBootstrapper.ConversationManager;
            myUserOptionsPaneManager = myBootstrapper.UserOptionsPaneManager;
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
                // The finally block runs after the return value is fixed, so Disable still returns
                // true. Because the bootstrapper is cleared too, Initialize cannot restore the
                // managers afterwards.
                myBootstrapper = null;
                myConfigurationDataManager = null;
                myPreferredDeviceManager = null;
                myConversationManager = null;
                myUserOptionsPaneManager = null;
            }
        }

        public void HandleSACEvent(SendAllCallsEventArgs e)
        {
            // BeginInvoke returns at once and queues the handler on the UI thread at Send, the
            // dispatcher's highest priority, so the pane is only touched from that thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
            {
                this.SACEventHandler(e);
            }), DispatcherPriority.Send, new object[0]);
        }
        public void SACEventHandler(SendAllCallsEventArgs e)
        {
            // The comparison is exact and case-sensitive, so only the string "on" sets the flag
            // and every other state clears it.
            SACEnabled = myPreferredDeviceManager.ActiveProvider.SparkSACState().Equals("on");
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(TraceEventType.Verbose, "SendAllCallsManager-Start updating optionpane due to SAC event");
            // The pane mode is e.Mode when it matches the active device type. Otherwise it is
            // "phone" for the cm323sc provider type and "telecommuter" for any other. For example,
            // device type "phone", e.Mode "softphone" and a cm323sc provider give "phone".
            if (myPreferredDeviceManager.ActiveProvider.DeviceType.Equals(e.Mode))
            {
                // WaitToSet decides between the call-forward variant of the pane update and the
                // plain update, and the same choice repeats in each branch below.
                if (e.WaitToSet == true)
                    myUserOptionsPaneManager.updateOptionPaneForSetCallFwd(e.Mode);
                else
                    myUserOptionsPaneManager.updateOptionPane(e.Mode);
            }
            else if (myConfigurationDataManager.ActiveProviderType == ProviderType.GetProviderType("cm323sc"))
            {
                if (e.WaitToSet == true)
                    myUserOptionsPaneManager.updateOptionPaneForSetCallFwd("phone");
                else
                    myUserOptionsPaneManager.updateOptionPane("phone");
            }
            else
            {
               if (e.WaitToSet == true)
                    myUserOptionsPaneManager.updateOptionPaneForSetCallFwd("telecommuter");
                else
                    myUserOptionsPaneManager.updateOptionPane("telecommuter");
            }
        }
        public bool SACEnabled
        {
            get
            {
                return sacEnabled;
            }
            set
            {
                sacEnabled = value;
            }
        }
        public bool SACFeatureIsEnabled()
        {
            return myPreferredDeviceManager.ActiveProvider.IsSACFeatureEnabled;
        }
        /// <summary>
        /// The provider call takes no href, so the argument is only passed back to the caller
        /// unchanged.
        /// </summary>
        public string SetSAC(string sacsHref)
        {
            myPreferredDeviceManager.ActiveProvider.SetSparkSAC();
            return sacsHref;
        }
        public void CancelSAC(string sacsHref)
        {
            // Cancelling is attempted only while a provider is enabled and its feature flag is
            // set. That flag is cleared by SparkSACStatus when the state is unrecognised.
            if (myPreferredDeviceManager.ProviderEnabled && myPreferredDeviceManager.ActiveProvider.IsSACFeatureEnabled)
            {
                myPreferredDeviceManager.ActiveProvider.CancelSAC(sacsHref);
                string returnVal = string.Empty;
                returnVal = myPreferredDeviceManager.ActiveProvider.SparkSACState();
                // Blocks the calling thread for half a second before returning.
                Thread.Sleep(500);
            }
            else
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Information, "SendAllCallsManagerError: CANCELSAC attempted while Provider not in service");
            }
        }
        public string SparkSACStatus()
        {
            // "on" and "off" both mark the feature as available, and only "on" sets the cached
            // flag. Any other value, such as an empty string, clears both, which also makes
            // CancelSAC refuse later calls.
            string sacStatus = myPreferredDeviceManager.ActiveProvider.SparkSACState();
            if (sacStatus.Equals("on"))
            {
                sacEnabled = true;
                myPreferredDeviceManager.ActiveProvider.IsSACFeatureEnabled = true;
            }
            else if (sacStatus.Equals("off"))
            {
                sacEnabled = false;
                myPreferredDeviceManager.ActiveProvider.IsSACFeatureEnabled = true;
            }
            else
            {
                sacEnabled = false;
                myPreferredDeviceManager.ActiveProvider.IsSACFeatureEnabled = false;
            }
            return sacStatus;
        }
        public StringStringDictionary GetSAC(string SACsHref)
        {
            StringStringDictionary ss = myPreferredDeviceManager.ActiveProvider.GetSACStatus(SACsHref);
            // Only the presence of entries counts: a null or empty result clears the flag, and any
            // entry sets it whatever its contents.
            if (ss == null || ss.Count == 0)
            {
                sacEnabled = false;
            }
            else
            {
                sacEnabled = true;
            }
            return ss;
        }
    }
}
