/*
 * Runs automatic configuration discovery from a settings-file URL and applies what it finds to the
 * dial plan, the account servers and the video setting. Initialize builds the discovery objects
 * and the progress dialog, but only when a discovery URL is set and auto-configuration is on.
 * StartDiscovery then starts discovery once, and only on the "aura" platform. Discovery events are
 * queued onto the WPF dispatcher. There, search-directory changes go to the engine as a message,
 * and parameter updates fill the dial plan settings, which are then pushed to the active provider.
 * After a successful update, auto-configuration is switched off and the progress dialog is closed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;
using Galdevia.UCA.SparkManager.ConfigurationDiscovery;
using Galdevia.UCA.SparkManager.Helpers;
using Framework;
using LyncAutomation;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// Enable and Disable come from IManageable; Enable does nothing, and Disable only detaches the
    /// two settings events, so the discovery objects themselves stay alive.
    /// </summary>
    public class UriConfigurationDiscovery : IUriConfigurationDiscovery, IManageable
    {
        private const string LOGTAG = "UriConfigurationDiscovery: ";

        private IConfigurationDataManager myConfigurationDataManager;
        private SettingsManager mySettingsManager;
        private PreferredDeviceManager myPreferredDeviceManager;
        private ILanguageManager myLanguageManager;

        /// <summary>
        /// Both services are resolved from the service locator during construction, so the locator
        /// must already be configured before this class is created.
        /// </summary>
        private ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
        private IEngine engine = ServiceLocator.Current.GetInstance<IEngine>();

        private IBootstrapper myBootstrapper;
        private Galdevia.UCA.SparkManager.ConfigurationDiscovery.IConfigurationDiscovery uriConfigDiscovery;
        private Galdevia.UCA.SparkManager.Helpers.Discovery discovery;
        private DialPlanSettings myDialPlanSettings;
        
        /// <summary>
        /// Set only after a discovery instance was created and the handlers were attached, so
        /// StartDiscovery cannot run against null discovery objects.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Once an attempt fails, later StartDiscovery calls return false without trying again.
        /// </summary>
        private bool startDiscoveryFailed = false;
        private AutoConfigProgress autoConfigDialog;

        public UriConfigurationDiscovery(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;

            myConfigurationDataManager = bootstrapper.ConfigurationDataManager;
            myPreferredDeviceManager = bootstrapper.PreferredDeviceManager;
            mySettingsManager = bootstrapper.SettingsManager;
            myLanguageManager = bootstrapper.LanguageManager;
        }

        public bool DiscoveryStarted { get; private set; }
        public bool DiscoveryStopped { get; private set; }
        public bool DiscoveryAborted { get; private set; }
        public bool ConfigurationUpdated { get; private set; }

        public bool Enable()
        {
            return true;
        }

        public bool Disable()
        {
            logger.Write(TraceEventType.Verbose, "UriConfigurationDiscovery: Disable");

            // Null when Initialize took the early-exit branch, in which case there is nothing to
            // detach.
            if(uriConfigDiscovery != null)
            {
                uriConfigDiscovery.DiscoverySearchSettingsUpdated -= DiscoverySearchSettingsUpdatedEventHandler;
                uriConfigDiscovery.DiscoveryParametersUpdated -= DiscoveryParametersUpdatedEventHandler;
            }

            return true;
        }

        public void Initialize()
        {
            logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Initializing");

            // Example: a blank URL, or AutoConfigEnabled false, creates nothing; initialized stays
            // false, StartDiscovery returns false, and autoConfigDialog stays null.
            if (string.IsNullOrWhiteSpace(myConfigurationDataManager.DiscoveryFileUrl) || !myConfigurationDataManager.AutoConfigEnabled)
            {
                logger.Write(TraceEventType.Information, "Discovery File URL not defined or Auto-configuration is disabled by user - discovery will not proceed.");
            }
            else
            {
                uriConfigDiscovery = new Galdevia.UCA.SparkManager.ConfigurationDiscovery.UriConfigurationDiscovery();
                discovery = uriConfigDiscovery.CreateDiscoveryInstance();

                // The handlers are attached only when CreateDiscoveryInstance returns an instance;
                // otherwise the error is logged and initialized stays false.
                if (discovery != null)
                {
                    discovery.DiscoverStopped += DiscoverStoppedEventHandler;
                    
                    uriConfigDiscovery.DiscoverySearchSettingsUpdated += DiscoverySearchSettingsUpdatedEventHandler;
                    uriConfigDiscovery.DiscoveryParametersUpdated += DiscoveryParametersUpdatedEventHandler;

                    initialized = true;

                    // The dialog exists only after this point, so ShowConfigDialog and
                    // CloseConfigDialog depend on a successful Initialize.
                    autoConfigDialog = new AutoConfigProgress(myLanguageManager);
                }
                else
                {
                    logger.Write(TraceEventType.Error, "UriConfigurationDiscovery: Discovery failed: Unable to Create Discovery Instance.");
                }
            }
        }

        public bool StartDiscovery()
        {
            if (initialized && !DiscoveryStarted && !startDiscoveryFailed)
            {
                try
                {
                    // Any other platform type leaves DiscoveryStarted false, so the check below
                    // also marks the start as failed and blocks all later attempts.
                    if (myBootstrapper.PreferredDeviceManager.ActivePlatformConfig.Type == "aura")
                    {
                        // SIP endpoints use the SIP signalling protocol; all others use SigMgr.
                        Galdevia.UCA.SparkManager.etSignalProtocol signalProtocol = myConfigurationDataManager.IsSIPEndPoint ? Galdevia.UCA.SparkManager.etSignalProtocol.SIP : Galdevia.UCA.SparkManager.etSignalProtocol.SigMgr;

                        // The URL is taken from the registry path in the configuration, under the
                        // value name "SettingsFileURL".
                        uriConfigDiscovery.StartAutoDiscovery(myConfigurationDataManager.DiscoveryFileRegPath, "SettingsFileURL", signalProtocol);
                        DiscoveryStarted = true;

                        logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Start Auto Discovery.");
                    }                    
                }
                catch (ArgumentNullException e)
                {
                    logger.Write(TraceEventType.Error, e, "UriConfigurationDiscovery: Error - Failed to Start Auto Discovery due to null argument exception");
                }
                catch (FormatException)
                {
                    logger.Write(TraceEventType.Error, "UriConfigurationDiscovery: Error - Failed to Start Auto Discovery due to format exception.");
                }

                // Reached after either catch or a non-aura platform. Any other exception type
                // leaves this method before this line, so startDiscoveryFailed is not set and a
                // later call may retry.
                if (!DiscoveryStarted)
                {
                    startDiscoveryFailed = true;
                }
            }

            return DiscoveryStarted;
        }

        private void DiscoverySearchSettingsUpdatedEventHandler(object sender, SearchSettingsUpdatedEventArgs e)
        {
            logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Discovery search settings updated event");

            if (!DiscoveryAborted)
            {
                // BeginInvoke only queues the change and returns at once, so the engine message is
                // sent later on the dispatcher thread.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    ChangeSearchDirectorySettings(e.SearchDirectory);
                }));
            }
        }

        private void ChangeSearchDirectorySettings(SearchDirectory searchDirectory)
        {
            ChangeSearchDirectoryRequest changeSearchDirectoryRequest = new ChangeSearchDirectoryRequest();
            changeSearchDirectoryRequest.searchDir = searchDirectory;

            engine.SendMessage(changeSearchDirectoryRequest);
        }

        private void DiscoverStoppedEventHandler(object source, DiscoverStoppedEventArgs e)
        {
            logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Discovery stopped event");

            // The stop work is queued, while the dialog close and the DiscoveryStopped flag happen
            // at once on the calling thread. So DiscoveryStopped can read true before
            // StopDiscovery has run.
            if (!DiscoveryAborted)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    StopDiscovery(e);
                }));
            }

            CloseConfigDialog();
            DiscoveryStopped = true;
        }

        private void StopDiscovery(DiscoverStoppedEventArgs e)
        {
            // Detaching here keeps repeated stop notifications from queuing StopDiscovery again.
            discovery.DiscoverStopped -= DiscoverStoppedEventHandler;

            // A zero return code is treated as success and nothing is logged; any other code logs
            // the status, directory and end state.
            if (e.ReturnCode != 0)
            {
                logger.Write(TraceEventType.Error, string.Format("UriConfigurationDiscovery: DhcpDiscoveryResponse failed: Status[{0}], Directory [{1}], End State [{2}], ToString value '{3}'", e.ReturnCode, e.Directory, e.EndState, e.ToString()));
            }
        }

        private void DiscoveryParametersUpdatedEventHandler(object sender, DiscoveryParametersUpdatedEventArgs e)
        {
            if (!DiscoveryAborted)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    UpdateDiscoveryParameters(e);
                }));
            }
        }

        private void UpdateDiscoveryParameters(DiscoveryParametersUpdatedEventArgs e)
        {
            logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Updating discovery parameters");

            // Each parameter changes this settings object in place, and the whole object is handed
            // to the provider after the loop.
            myDialPlanSettings = mySettingsManager.DialPlanSettings;

            foreach (KeyValuePair<string, string> parameter in e.Parameters)
            {
                UpdateParameter(parameter);
            }

            myPreferredDeviceManager.ActiveProvider.SetDialPlanSettings(myDialPlanSettings);
            // Account settings reach the provider only when UpdateServer reports true; the SIP
            // controller list and domain set in UpdateParameter feed into this.
            if (AccountManager.Instance.UpdateServer())
            {
                myPreferredDeviceManager.ActiveProvider.SetAccountSettings(AccountManager.Instance.GetServerUpdates());
            }
            ConfigurationUpdated = true;
            // With auto-configuration switched off, the next Initialize takes its early-exit
            // branch and discovery does not run again.
            myConfigurationDataManager.AutoConfigEnabled = false;
            CloseConfigDialog();
        }

        public void UpdateDialingSettings()
        {
            // Uses myDialPlanSettings, which is set only by UpdateDiscoveryParameters, so calling
            // this before any parameters have arrived dereferences null.
            myPreferredDeviceManager.ActiveProvider.GetDiallingRules().Merge(myDialPlanSettings.Rules);
            logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Updating dialing rules received from webserver");
        }

        private void UpdateParameter(KeyValuePair<string, string> parameter)
        {
            // A parameter whose enum value matches no case below is ignored, since the switch has
            // no default.
            SparkConfig.etConfigParameter param = SparkConfig.GetParamEnumFromParamName(parameter.Key);

            switch (param)
            {
                case SparkConfig.etConfigParameter.SIPControllerList:
                {
                    // The controller list and the domain apply only to SIP endpoints with a
                    // non-blank value; others are skipped without logging.
                    if (myConfigurationDataManager.IsSIPEndPoint && !string.IsNullOrWhiteSpace(parameter.Value))
                    {
                        logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: SIP Controller List: " + parameter.Value);
                        AccountManager.Instance.SetServerList(parameter.Value, true);
                    }
                    break;
                }

                case SparkConfig.etConfigParameter.SIPDomain:
                {
                    if (myConfigurationDataManager.IsSIPEndPoint && !string.IsNullOrWhiteSpace(parameter.Value))
                    {
                        logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: SIP Domain: " + parameter.Value);
                        AccountManager.Instance.SetDomain(parameter.Value, true);
                    }
                    break;
                }

                case SparkConfig.etConfigParameter.EnableDialingRules:
                {
                    // A blank value keeps the existing setting, although it is still logged.
                    if (!string.IsNullOrWhiteSpace(parameter.Value))
                    {
                        myDialPlanSettings.Rules.UserEnableDialingRules = parameter.Value;
                    }
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Enable Dialing rules: " + parameter.Value);
                    break;
                }

                case SparkConfig.etConfigParameter.ShortPhoneNumberPrefix:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Outside line access code: " + parameter.Value);
                    // Unlike the cases above, the prefix and code fields below are assigned even
                    // when the value is blank or null, replacing earlier values.
                    myDialPlanSettings.OutsideLinePrefix = parameter.Value;
                    break;
                }

                case SparkConfig.etConfigParameter.CountryCode:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Country code: " + parameter.Value);
                    myDialPlanSettings.CountryCode = parameter.Value;
                    break;
                }

                case SparkConfig.etConfigParameter.AreaCode:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Area code: " + parameter.Value);
                    myDialPlanSettings.AreaCode = parameter.Value;
                    break;
                }

                case SparkConfig.etConfigParameter.LongDistancePrefix:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Long distance access code: " + parameter.Value);
                    myDialPlanSettings.LongDistancePrefix = parameter.Value;
                    break;
                }

                case SparkConfig.etConfigParameter.InternatPrefix:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: International access code: " + parameter.Value);
                    myDialPlanSettings.InternationalPrefix = parameter.Value;
                    break;
                }

                case SparkConfig.etConfigParameter.ExtensionLengthList:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Extension length list: " + parameter.Value);
                    myDialPlanSettings.ExtensionLengths = parameter.Value;
                    break;
                }

                case SparkConfig.etConfigParameter.PhoneNumLengthList:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: National phone number length list: " + parameter.Value);
                    myDialPlanSettings.NationalLengths = parameter.Value;
                    break;
                }

                case SparkConfig.etConfigParameter.PhoneNumPrefix:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: PBX prefix: " + parameter.Value);
                    myDialPlanSettings.ExchangeCode = parameter.Value;
                    break;
                }

                case SparkConfig.etConfigParameter.LocalCallPrefix:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Local call prefix: " + parameter.Value);
                    if (!string.IsNullOrWhiteSpace(parameter.Value))
                    {
                        // Example: "ac_local" (StartsWith ignores case and uses the current
                        // culture), "SP_AC", "TRUE" and "1" all give true; "0" or "SP" give false;
                        // a blank value leaves the setting unchanged.
                        myDialPlanSettings.IncludeAreaCode = parameter.Value.StartsWith("AC", true, null) || parameter.Value.Equals("SP_AC", StringComparison.OrdinalIgnoreCase) || parameter.Value.Equals("true", StringComparison.OrdinalIgnoreCase) || parameter.Value.Equals("1", StringComparison.Ordinal);
                    }
                    break;
                }

                case SparkConfig.etConfigParameter.EnableVideo:
                {
                    logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: User enable video: " + parameter.Value);

                    if (!string.IsNullOrWhiteSpace(parameter.Value))
                    {
                        bool enableVideo;
                        // bool.TryParse accepts only "true" or "false", in any case and with
                        // surrounding whitespace; a value such as "yes" or "1" leaves
                        // AdminEnableVideo as it was.
                        if (bool.TryParse(parameter.Value, out enableVideo))
                        {
                            myConfigurationDataManager.AdminEnableVideo = enableVideo;
                        }
                    }
                    break;
                }
            }
        }

        public void ShowConfigDialog()
        {
            // The dialog is shown only while discovery is still pending, meaning it has not
            // stopped, updated the configuration or been aborted.
            if (!DiscoveryAborted && !DiscoveryStopped && !ConfigurationUpdated)
            {
                logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Show auto-config dialog");

                // Invoke runs synchronously at Send priority and waits at most 60 seconds. The
                // dialog is centred on the client window, vertical coordinate first: a top of 100
                // with a height of 600 gives 400.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, TimeSpan.FromSeconds(60), new Action(() =>
                {
                    autoConfigDialog.ShowInProgressDialog(myBootstrapper.ClientManager.ClientWindowTop + myBootstrapper.ClientManager.ClientWindowHeight / 2, myBootstrapper.ClientManager.ClientWindowLeft + myBootstrapper.ClientManager.ClientWindowWidth / 2);
                }));

                // Closes the dialog after Invoke returns or times out, even if a discovery event
                // already queued a close.
                CloseConfigDialog();
            }
        }

        public void CloseConfigDialog()
        {
            logger.Write(TraceEventType.Information, "UriConfigurationDiscovery: Close auto-config dialog");

            // Queued at Send priority and called from several paths, so the dialog may be asked to
            // close more than once.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
            {
                autoConfigDialog.CloseInProgressDialog();
            }));
        }
    }
}
