using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Text.RegularExpressions;

namespace Framework
{
    /// <summary>
    /// Class to Handle Creation of SettingsClasses for each Settings and Shares Info amonng individual Options UI
    /// </summary>
    public class SettingsManager : IManageable
    {

        #region Private Members

        /// <summary>
        /// This is the log tag used in log messages 
        /// </summary>
        private const string LOGTAG = "SettingsManager: ";

        /// <summary>
        /// The maximum size of the support directory.
        /// </summary>
        private const long maxSupportDirSize = 20000000;

        /// <summary>
        /// String regular expression for IP address. Matches both [0.0.0.0, 255.255.255.255] and [0.0.0.00], [000.000.000.000]
        /// </summary>
        private static Regex validIP = new Regex(@"(?=^\b(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b$)");

        /// <summary>
        /// String regular expression for FQDN. Only supports domains, subdomains & subsubdomains randomly combining hyphens, alphabets & numerals.
        /// </summary>
        private static Regex validFqdn = new Regex(@"(?=^.{1,254}$)(^(?:(?!\d+\.|-)[a-zA-Z0-9_\-]{1,63}(?<!-)\.?)+(?:[a-zA-Z]{2,})$)");

        /// <summary>
        /// The list of Sub-Setting options
        /// </summary>
        List<ISetting> settingItems = new List<ISetting>();


        /// <summary>
        /// contains all the settings currently in use.
        /// The settingItems list is used for managing the settings.
        /// The settingList contains all the settings and is exposed via a public property and is used for UI display.
        /// </summary>
        ObservableCollection<ISetting> settingList = new ObservableCollection<ISetting>();

        /// <summary>
        /// LanguageManager to Get the Resource String
        /// </summary>
        private ILanguageManager myLanguageManager;

        /// <summary>
        /// Object to access ConfigurationDataManager
        /// </summary>
        private IConfigurationDataManager myConfigurationDataManager;

        /// <summary>
        /// Object to access PreferredDeviceManager
        /// </summary>
        private PreferredDeviceManager myPreferredDeviceManager;

        /// <summary>
        /// Object to access ConversationManager
        /// </summary>
        private IConversationManager myConversationManager;

        /// <summary>
        /// Object to access AudioManager
        /// </summary>
        private IAudioManager myAudioManager;

        /// <summary>
        /// Object to access PhoneManager
        /// </summary>
        private IPhoneManager myPhoneManager;

        /// <summary>
        /// Object to use PopupManager
        /// </summary>
        private IPopupManager myPopupManager;

        /// <summary>
        /// Object to access Bootstrapper
        /// </summary>
        private IBootstrapper myBootstrapper;

        /// <summary>
        /// object to access image store
        /// </summary>
        private IImageStore myImageStore;

        /// <summary>
        /// Object to access Video Manager
        /// </summary>
        private IVideoManager myvideoManager;


        /// <summary>
        /// Object to reference Language Setting Structure
        /// </summary>
        LanguageSetting languageSetting;

        /// <summary>
        /// Object to reference Boss Mode Setting Structure
        /// </summary>
        BossModeSetting bossModeSetting;

        /// <summary>
        /// Object to reference Audio Setting Structure
        /// </summary>
        AudioSetting audioSetting;

        /// <summary>
        /// Object to reference Dial Plan Setting Structure
        /// </summary>
        DialPlanSettings dialPlanSettings;

        /// <summary>
        /// Object to reference Advanced Setting Structure
        /// </summary>
        AdvancedSetting advancedSettings;

        /// <summary>
        /// Object to reference General Setting Structure
        /// </summary>
        GeneralSetting generalSetting;

        /// <summary>
        /// Object to reference Phone Setting Structure
        /// </summary>
        PhoneSetting phoneSetting;

        /// <summary>
        /// Object to reference About Setting Structure
        /// </summary>
        AboutSetting aboutSetting;

        /// <summary>
        /// Object to reference TeleCommuter Setting Structure
        /// </summary>
        TeleCommuterSetting teleCommuterSetting;

        /// <summary>
        /// Object to reference Support Setting Structure
        /// </summary>
        SupportSetting supportSetting;

        /// <summary>
        /// Object to reference WebCollaboration Setting Structure
        /// </summary>
        WebCollaboration webCollaboration;

        /// <summary>
        /// Object to reference Video Setting Structure
        /// </summary>
        private VideoSetting videoSetting;

        /// <summary>
        /// Object to reference the Call History settings structure.
        /// </summary>
        private CallHistorySettingViewModel callHistorySetting;

        /// <summary>
        /// Object to reference the Security settings structure.
        /// </summary>
        private SecuritySettingViewModel securitySetting;

        /// <summary>
        /// To check if to load configuration settings
        /// </summary>
        private volatile bool configuration;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for SettingsManager Class
        /// </summary>
        /// <param name="myBootstrapper"> Bootstrapper for communication</param>
        public SettingsManager(IBootstrapper myBootstrapper)
        {
            this.myBootstrapper = myBootstrapper;
        }
        #endregion

        #region IManageable Operations
        /// <summary>
        /// Is called first before the Enable is called on all the managers
        /// </summary>
        public void Initialize()
        {
            // Must run before Enable. Enable, the load methods and the property getters use these
            // references without null checks.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing");

            // Get the The Use case Interface
            myLanguageManager = myBootstrapper.LanguageManager;

            // Get the The Use case Interface
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;

            // Get the The Use case Interface
            myPreferredDeviceManager = myBootstrapper.PreferredDeviceManager;

            // Get the The Use case Interface
            myConversationManager = myBootstrapper.ConversationManager;

            // Get the The Use case Interface
            myAudioManager = myBootstrapper.AudioManager;

            // Get the The Use case Interface
            myPhoneManager = myBootstrapper.PhoneManager;

            // Get the The Use case Interface
            myPopupManager = myBootstrapper.PopupManager;

            // Get image store.
            myImageStore = myBootstrapper.ImageStore;

            // Video manager reference. LoadVideoSettingOptions and
            // SettingsManager_SourceInitialized read it, and SourceInitialized checks it for null
            // first.
            myvideoManager = myBootstrapper.VideoManager;
        }

        /// <summary>
        /// Called to Enable the manager
        /// </summary>
        /// <returns>bool indication success</returns>
        public bool Enable()
        {
            // Logging Purpose
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Enabling ...");

            // Holds the byte count returned by each DeleteOldestFile call during pruning.
            long cleanedBytes = 0;

            // Create/verify the directory exists
            Utilities.CreateDirectoryIfNeeded(myConfigurationDataManager.GetAddinSupportDirectory);

            // Get the support directory size.
            long currentSupportDirSize = Utilities.GetDirectorySize(myConfigurationDataManager.GetAddinSupportDirectory, string.Empty);

            // Set the file type to prune
            string fileType = ".zip";

            // If needed perform cleanup.
            if ((currentSupportDirSize > maxSupportDirSize))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Support directory pruning required. Size: " + currentSupportDirSize);

                // The directory size is measured only once. Each pass then subtracts the bytes
                // reported as deleted instead of measuring again. For example, with a limit of
                // 20,000,000 and a start size of 23,500,000, deleting a 2,000,000-byte zip leaves
                // 21,500,000, which is still over the limit, so the loop deletes the next oldest
                // zip.
                while (currentSupportDirSize > maxSupportDirSize)
                {
                    // Only ".zip" files are deleted, but the measured size comes from
                    // GetDirectorySize with an empty filter.
                    cleanedBytes = Utilities.DeleteOldestFile(myConfigurationDataManager.GetAddinSupportDirectory, fileType, LOGTAG);

                    currentSupportDirSize -= cleanedBytes;
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Support directory pruning not required. Size: " + currentSupportDirSize);
            }

            // Load available options and udpate list
            LoadAvailableSettingOptions(true);

            // Subscribes only after the settings are loaded, so OnDiallingRulesChanged can find
            // dialPlanSettings and teleCommuterSetting already built.
            Tel.DiallingRulesChanged += new Tel.DiallingRulesChangedHandler(OnDiallingRulesChanged);
            return true;
        }

        /// <summary>
        /// Called to Disable the manager
        /// </summary>
        /// <returns>bool indication success</returns>
        public bool Disable()
        {
            // The finally block drops every manager and setting reference, even if clearing
            // throws. After Disable, anything that reads myConfigurationDataManager needs
            // Initialize to run again.
            try
            {
                // Clear Setting Options and General Settings
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Disabling");
                // Removal works with a new delegate instance because delegates compare equal by
                // target and method.
                Tel.DiallingRulesChanged -= new Tel.DiallingRulesChangedHandler(OnDiallingRulesChanged);

                ClearSettingOptions();
                // Also empties the observable list bound for display, so the UI shows no entries.
                settingList.Clear();

                return true;
            }
            finally
            {
                // Clean the Object referred
                myBootstrapper = null;
                myLanguageManager = null;
                myConfigurationDataManager = null;
                myPreferredDeviceManager = null;
                myConversationManager = null;
                myAudioManager = null;
                myPhoneManager = null;
                myPopupManager = null;
                myImageStore = null;
                myvideoManager = null;

                // Clean the Sub Seting Objects
                languageSetting = null;
                bossModeSetting = null;
                audioSetting = null;
                dialPlanSettings = null;
                advancedSettings = null;
                generalSetting = null;
                phoneSetting = null;
                aboutSetting = null;
                teleCommuterSetting = null;
                supportSetting = null;
                webCollaboration = null;
                videoSetting = null;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets for setting load variable
        /// </summary>
        public bool Configuration
        {
            // The backing field is volatile, so a write from one thread is seen by reads on other
            // threads.
            get { return configuration; }
            set { configuration = value; }
        }

        /// <summary>
        /// Gets whether or not we are using REST, LWS + Telecommuter mode
        /// </summary>
        public bool IsRESTActiveProvider
        {
            // Reads myConfigurationDataManager, so it is valid only between Initialize and
            // Disable.
            get { return myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("rest")); }
        }
        /// <summary>
        /// Gets whether Client is IsForMOC
        /// </summary>
        public bool IsForMOC
        {
            get { return myConfigurationDataManager.IsForMoc; }
        }

        /// <summary>
        /// Gets or sets UC client main window hwnd identification
        /// </summary>
        public IntPtr BarHandle { get; set; }

        #endregion

        #region internal methods

        /// <summary>
        /// Function to Load the Option Menu according to Configuration
        /// </summary>
        public void LoadAvailableSettingOptions(bool isFromEnable)
        {
            // Stays null unless the reload path finds an existing telecommuter entry to carry
            // over.
            ISetting myTelecommuterSetting = null;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + " loadAvailableSettingOptions isFromEnable=" + isFromEnable);

            if (isFromEnable)
            {
                // On Enable, no existing entry is kept. ClearSettingOptions also unloads and nulls
                // supportSetting, so a new one is always built below.
                ClearSettingOptions();
            }
            else
            {
                // Check if telecommuter setting is set.
                foreach (ISetting setting in settingItems)
                {
                    // Matches on the localized display name of the current language. The found
                    // instance is carried over because ClearSettingOptions empties the list right
                    // after.
                    if (setting.SettingName.Equals(myLanguageManager.GetDisplayText("String_TeleCommuterSetting")))
                    {
                        myTelecommuterSetting = setting;
                    }
                }

                ClearSettingOptions();
            }

            // General setting.
            if (!myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("iporest")))
            {
                generalSetting = new GeneralSetting(myLanguageManager, myConfigurationDataManager, myImageStore, myPopupManager);
                settingItems.Add(generalSetting);
            }

            // Load Phone Setting if is available
            if (!myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("rest")))
            {
                LoadPhoneSettingOptions();
                LoadDialPlanSettingOptions();
                if (!myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("iporest")))
                {
                    LoadTelecommuterSettingOptions(isFromEnable, myTelecommuterSetting);
                    LoadAudioSettingOptions();
                    LoadVideoSettingOptions();
                }

                // Advanced settings appear only when debug mode is on and the system type is
                // exactly "CS1000".
                if (myConfigurationDataManager.isInDebugMode() && myConfigurationDataManager.SystemType == "CS1000")
                {
                    advancedSettings = new AdvancedSetting(myLanguageManager, myPreferredDeviceManager);
                    // Adds through the AdvancedSettings property, which returns the field assigned
                    // on the line above.
                    settingItems.Add(AdvancedSettings);
                }
            }

            // Call History settings.
            if (myBootstrapper.FeaturePolicy.IsCallHistorySupported)
            {
                // Call History and Web Collaboration depend on the bootstrapper's feature policy,
                // not on the provider type.
                callHistorySetting = new CallHistorySettingViewModel(myBootstrapper);
                settingItems.Add(callHistorySetting);
            }

            // Language setting.
            languageSetting = new LanguageSetting(myLanguageManager, myConversationManager, myConfigurationDataManager, myBootstrapper.ClientManager, myPopupManager);
            settingItems.Add(languageSetting);

            if (myBootstrapper.FeaturePolicy.IsWebCollaborationSupported)
            {
                webCollaboration = new WebCollaboration(myLanguageManager, myConfigurationDataManager, this);
                settingItems.Add(webCollaboration);
            }

            if (myConfigurationDataManager.BossModeIsAvailable)
            {
                // Boss Mode 
                bossModeSetting = new BossModeSetting(myLanguageManager, myConfigurationDataManager);
                settingItems.Add(bossModeSetting);
            }

            if (myConfigurationDataManager.IsSIPEndPoint)
            {
                // Security setting
                securitySetting = new SecuritySettingViewModel(myBootstrapper);
                settingItems.Add(securitySetting);
            }

            // Support Setting.
            supportSetting = new SupportSetting(myLanguageManager, myConfigurationDataManager, myBootstrapper, this);
            settingItems.Add(supportSetting);

            // Protocol Setting.
            ProtocolSetting = new ProtocolSetting(myLanguageManager, myConfigurationDataManager);
            settingItems.Add(ProtocolSetting);
            // About Setting
            if (aboutSetting == null)
            {
                aboutSetting = new AboutSetting(myLanguageManager, myConfigurationDataManager);
            }
            settingItems.Add(aboutSetting);
        }

        /// <summary>
        /// Function to load phone setting options
        /// </summary>
        private void LoadPhoneSettingOptions()
        {
            // Phone setting.
            if (phoneSetting == null)
            {
                // Built once and reused. The in-call flag passed here is sampled only at
                // construction, and later loads only call LoadFromAccountManager.
                phoneSetting = new PhoneSetting(myLanguageManager, !myConversationManager.IsAnyConversationInaCall(), myPopupManager, myConfigurationDataManager);
            }

            phoneSetting.LoadFromAccountManager();

            if (myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("iporest")))
            {
                // For "iporest", the extension and password fields are made editable on the shared
                // instance.
                phoneSetting.ExtensionEditable = true;
                phoneSetting.PasswordEditable = true;
            }

            settingItems.Add(phoneSetting);
        }

        /// <summary>
        /// Function to load Telecommuter Setting Options
        /// </summary>
        /// <param name="isFromEnable">true of called from enable function else false</param>
        private void LoadTelecommuterSettingOptions(bool isFromEnable, ISetting myTelecommuterSetting)
        {
            if (myConfigurationDataManager.GetProviderTypes().Contains(ProviderType.GetProviderType("telecommuter")))
            {
                // Enable always builds a new TeleCommuterSetting. A reload puts back the instance
                // found before the clear. If none was found, no telecommuter entry is added.
                if (isFromEnable == true)
                {
                    // Telecommuter/Softphone settings.
                    teleCommuterSetting = new TeleCommuterSetting(myLanguageManager, myPopupManager, myPreferredDeviceManager, myBootstrapper, myConfigurationDataManager);
                    settingItems.Add(teleCommuterSetting);
                }
                else if (myTelecommuterSetting != null)
                {
                    settingItems.Add(myTelecommuterSetting);
                }
            }
        }

        /// <summary>
        /// Function to load Audio Setting Options
        /// </summary>
        private void LoadAudioSettingOptions()
        {
            // Logging Purpose
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "LoadAudioSettingOptions");

            // Audio settings exist only for the "cm323" provider. For other providers audioSetting
            // is not rebuilt, and GetCurrentAudioSettings returns null.
            if (myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("cm323")))
            {
                // Audio setting.
                audioSetting = new AudioSetting(myLanguageManager, myPreferredDeviceManager, !myConversationManager.IsAnyConversationInaCall(), myAudioManager);

                // If the switch is CS1000, disable the Alerting device option.
                if (myConfigurationDataManager.SystemType.Equals("CS1000"))
                {
                    // Hidden keeps the group box's layout space in WPF, unlike Collapsed.
                    audioSetting.AlertingDeviceGroupBoxVisibility = Visibility.Hidden;
                }

                // Request the audio device status
                myAudioManager.GetAudioDevicesStatus();

                // Added after the device status request, so the entry is in the list when the
                // status response is handled.
                settingItems.Add(audioSetting);
            }
        }

        /// <summary>
        /// Function to load Dial Plan Setting Options
        /// </summary>
        private void LoadDialPlanSettingOptions()
        {
            // Dial Plan setting.
            dialPlanSettings = new DialPlanSettings(myLanguageManager, myPreferredDeviceManager, myConversationManager);
            settingItems.Add(dialPlanSettings);
        }

        /// <summary>
        /// This function loads the Video Setting Option
        /// </summary>
        private void LoadVideoSettingOptions()
        {
            // Check if Enable Video is checked.
            if (myConfigurationDataManager.AdminEnableVideo)
            {
                // Load Settings.
                if (videoSetting == null)
                {
                    // Built once and reused, so ProviderRestartRequired carries across reloads.
                    videoSetting = new VideoSetting(myLanguageManager, myConfigurationDataManager, myPreferredDeviceManager, myvideoManager);
                }

                // Send camera info request.
                bool bIsSettingAvailable = myvideoManager.RequestGetVideoCameraInfo();

                // Check if received GetSettings response from Provider.
                if (bIsSettingAvailable && myPreferredDeviceManager.ActiveProvider != null)
                {
                    // Sends a get-settings request only when none is in progress and no response
                    // has been received yet, so reloads do not send duplicate requests.
                    if (!myPreferredDeviceManager.ActiveProvider.IsGetSettingsRequestVideoInProgress && !myvideoManager.ReceivedVideoGetSettingsResponse)
                    {
                        // Send Get Settings request to Provider Server.
                        bIsSettingAvailable = myvideoManager.RequestGetVideoSettings(videoSetting.ProviderRestartRequired);
                    }
                }

                // The entry is listed only if the requests succeeded and video is supported.
                // Otherwise videoSetting is still kept, and HandleOutstandingRestart still reads
                // it.
                if (bIsSettingAvailable && myBootstrapper.ConfigurationDataManager.IsVideoSupported)
                {
                    // Add to options list.
                    settingItems.Add(videoSetting);
                }
                else
                {
                    // Logging Purpose
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "LoadVideoSettingOptions: Cannot populate video settings - VideoSettings dialog not loaded");
                }
            }
        }

        /// <summary>
        /// Load option for configuration setting
        /// </summary>
        public void LoadConfigurationSettingOptions()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "LoadConfigurationSettingOptions");

            // Setting this to true stops SourceInitialized from querying audio and video devices.
            Configuration = true;
            // Empties the list and nulls supportSetting, so only Phone, Support and About are
            // listed, in that order.
            ClearSettingOptions();

            // Phone setting.
            if (phoneSetting == null)
            {
                phoneSetting = new PhoneSetting(myLanguageManager, !myConversationManager.IsAnyConversationInaCall(), myPopupManager, myConfigurationDataManager);
            }

            phoneSetting.LoadFromAccountManager();
            settingItems.Add(phoneSetting);

            // Support Setting.
            if (supportSetting == null)
            {
                // ClearSettingOptions has just nulled supportSetting, so a new instance is built
                // here.
                supportSetting = new SupportSetting(myLanguageManager, myConfigurationDataManager, myBootstrapper, this);
            }

            settingItems.Add(supportSetting);

            // About Setting
            if (aboutSetting == null)
            {
                aboutSetting = new AboutSetting(myLanguageManager, myConfigurationDataManager);
            }
            settingItems.Add(aboutSetting);
        }


        /// <summary>
        /// Called when SettingWindow is Initialized
        /// We doing Some of the Action Here Since Window Handle is Avaliable at this EventHandler
        /// Should never call directly ..
        /// </summary>
        /// <param name="sender">Object initiating the sender</param>
        /// <param name="e">Event Arguments</param>
        public void SettingsManager_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                // Phone settings
                if (phoneSetting != null)
                {
                    phoneSetting.WinHandle = BarHandle;
                }

                // TeleCommuter settings
                if (teleCommuterSetting != null)
                {
                    teleCommuterSetting.WinHandle = BarHandle;
                }

                // settingList is rebuilt from scratch from settingItems each time the window
                // source initializes.
                settingList.Clear();

                if (myBootstrapper.FeaturePolicy.IsWebCollaborationSupported)
                {
                    // Runs before the copy below, so a Web Collaboration entry added here appears
                    // in settingList.
                    CheckCollaborationInstallation();
                }
                foreach (ISetting sSetting in settingItems)
                {
                    settingList.Add(sSetting);
                }

                //Add State Check for myconfigurationdata so that on configure AudioManager is not called            
                if (Configuration == false)
                {
                    // Skipped in configuration mode.
                    myAudioManager.GetAudioDevicesStatus();

                    if (myvideoManager != null)
                    {
                        myvideoManager.RequestGetVideoCameraInfo();
                    }
                }

                //always do this last to prevent multiple warnings.
                HandleOutstandingRestart();
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown so that the general catch below, which only
                // logs, does not swallow it.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged at Verbose and swallowed, so window initialization
                // goes on with whatever was copied so far.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + " SettingWindow_SourceInitialized Exception ");
            }
        }

        /// <summary>
        /// Need to aknowlege the presene of Collab and ClickToCall if installed after the client has been launched but logged off the client.
        /// Done on Bar Handle being generated at the Client Launch.
        /// </summary>
        private void CheckCollaborationInstallation()
        {
            if (!myBootstrapper.FeaturePolicy.IsWebCollaborationSupported)
            {
                if (webCollaboration != null)
                {
                    foreach (ISetting setting in settingItems)
                    {
                        if (setting.SettingName.Equals(myLanguageManager.GetDisplayText("String_WebCollaboration")))
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "CCE Add-in uninstalled");
                            // Breaks right after Remove, because continuing the foreach over a
                            // modified List<T> throws InvalidOperationException.
                            settingItems.Remove(setting);
                            webCollaboration = null;
                            break;
                        }
                    }
                }
            }
            else if (webCollaboration == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "CCE Add-in installed and configured");
                webCollaboration = new WebCollaboration(myLanguageManager, myConfigurationDataManager, this);
                // In the full option list the last three entries are Support, Protocol and About,
                // so the new entry goes just ahead of Support.
                SettingItems.Insert(SettingItems.Count - 3, webCollaboration);
            }
        }

        /// <summary>
        /// Saves the changes made by the user.
        /// </summary>
        /// <returns></returns>
        public bool SaveSettingChanges()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + " SaveSettingChanges");

            bool bStatus = true;

            // Every setting gets a save attempt even after one fails. The result is false if any
            // save returned false or threw.
            foreach (ISetting setting in settingItems)
            {
                try
                {
                    if (!setting.SaveChanges())
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Save changes to " + setting.SettingName + " failed.");
                        bStatus = false;
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Save changes to " + setting.SettingName + " failed." + e.ToString());
                    bStatus = false;
                }
            }

            // For "iporest", account updates are pushed to the active provider after all saves,
            // whether or not they succeeded. ActiveProvider must be non-null here.
            if (myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("iporest")))
            {
                myPreferredDeviceManager.ActiveProvider.SetAccountSettings(AccountManager.Instance.GetServerUpdates());
            }
            return bStatus;
        }

        /// <summary>
        /// Restores the original account values.
        /// </summary>
        /// <returns></returns>
        public void CancelSettingChanges()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + " CancelSettingChanges");

            // Undo is attempted on every setting. Failures are only logged, and the method reports
            // nothing to the caller.
            foreach (ISetting setting in settingItems)
            {
                try
                {
                    setting.UndoChanges();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Cancel changes to " + setting.SettingName + " failed." + e.ToString());
                }
            }
        }

        /// <summary>
        /// Function to Clear the Setting Options UserInterface
        /// </summary>
        public void ClearSettingOptions()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + " ClearSettingOptions");

            // Unsubscribe to support setting before disposing
            if (supportSetting != null)
            {
                // Unloaded before the reference is dropped, so the next load can build a fresh
                // SupportSetting. The other settings are only removed from the list, not unloaded.
                supportSetting.UnloadSupportSetting();
                supportSetting = null;
            }

            // Clears only the working list. settingList keeps its entries until SourceInitialized
            // or Disable clears it.
            settingItems.Clear();
        }
        /// <summary>
        /// Get current audio setting ref.
        /// </summary>
        /// <returns></returns>
        /// 
        public ISetting GetCurrentAudioSettings()
        {
            // Returns the audio setting only while it is in the current list. After a reload that
            // skips audio, the field may still hold an old instance, but null is returned.
            if (settingItems.Contains(audioSetting))
            {
                return audioSetting;
            }
            return null;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets the PhoneSetting instance
        /// </summary>
        public PhoneSetting PhoneSetting
        {
            get { return phoneSetting; }
        }

        /// <summary>
        /// Gets the VideoSetting instance
        /// </summary>
        public VideoSetting VideoSetting
        {
            get { return videoSetting; }
        }

        /// <summary>
        /// Gets the DialPlanSetting instance
        /// </summary>
        public DialPlanSettings DialPlanSettings
        {
            get { return dialPlanSettings; }
        }

        /// <summary>
        /// Gets the AdvancedSetting instance
        /// </summary>
        public AdvancedSetting AdvancedSettings
        {
            get { return advancedSettings; }
        }

        /// <summary>
        /// Gets the LanguageSetting instance
        /// </summary>
        public LanguageSetting LanguageSetting
        {
            get { return languageSetting; }
        }

        /// <summary>
        /// Gets the SupportSetting instance
        /// </summary>
        public SupportSetting SupportSetting
        {
            get { return supportSetting; }
        }

        /// <summary>
        /// Gets or sets the ProtocolSetting instance
        /// </summary>
        public ProtocolSetting ProtocolSetting { get; set; }

        /// <summary>
        /// Gets the Security setting instance
        /// </summary>
        public SecuritySettingViewModel SecuritySetting
        {
            get { return securitySetting; }
        }

        /// <summary>
        /// Gets or sets the Option Items
        /// </summary>
        public List<ISetting> SettingItems
        {
            get { return this.settingItems; }
            set { this.settingItems = value; }
        }

        /// <summary>
        /// Gets or Setting Option Lists
        /// </summary>
        public ObservableCollection<ISetting> SettingList
        {
            get { return this.settingList; }
            set { this.settingList = value; }
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Enables or disables the advanced settings options
        /// </summary>
        /// <param name="advancedSettingsEnabled">enabled true or false for enabling advanced settings options</param>
        public void EnableAdvancedSettings(bool advancedSettingsEnabled)
        {
            foreach (ISetting setting in settingItems)
            {
                try
                {
                    // Skips null entries, so one null item does not stop the rest from being
                    // updated.
                    if (setting != null)
                    {
                        setting.EnableAdvancedSettings(advancedSettingsEnabled);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "EnableAdancedSettings changes to " + setting.SettingName + " failed." + e.ToString());
                }
            }
        }
        #endregion



        #region Utilities

        /// <summary>
        /// Checks if the passed value is a valid IP string and not equal to 0.0.0.0.
        /// </summary>
        /// <param name="value">Value that needs to be checked</param>
        /// <returns>True if the validation succeeds, false otherweise</returns>
        public static bool IsValidIP(string value)
        {
            Match match = validIP.Match(value);

            if (match.Success && value.Equals("0.0.0.0"))
            {
                return false;
            }
            else
            {
                return match.Success;
            }
        }

        /// <summary>
        /// Checks if the passed value is a valid FQDN string
        /// </summary>
        /// <param name="value">Value that needs to be checked</param>
        /// <returns>True if the validation succeeds, false otherweise</returns>
        public static bool IsValidFqdn(string value)
        {
            Match match = validFqdn.Match(value);

            return match.Success;
        }

        /// <summary>
        /// Handles the outstanding restart
        /// </summary>
        private void HandleOutstandingRestart()
        {
            bool isRestartRequired;

            isRestartRequired = false;
            if (videoSetting != null)
            {
                // videoSetting can be set even when it is not in the list, and its restart flag is
                // still honored.
                isRestartRequired = videoSetting.ProviderRestartRequired;
            }

            if (isRestartRequired)
            {
                // Send is the highest dispatcher priority. BeginInvoke queues the warning, so it
                // shows after SourceInitialized returns.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => myPopupManager.ShowWarningMsg(null, myLanguageManager.GetDisplayText("String_WarnOutstandingRestart"))), DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Handles DiallingRulesChanged event. Updates teleCommuterSetting and dialPlanSettings
        /// </summary>
        /// <param name="args">EventArgs</param>
        public void OnDiallingRulesChanged(System.EventArgs args)
        {
            // Update telecommuter settings
            if (teleCommuterSetting != null)
            {
                // Queued on the application dispatcher. The lambda reads the field when it runs,
                // not when it is queued.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => teleCommuterSetting.HandleDiallingRulesChange()), DispatcherPriority.Normal);
            }

            // Update dial plan settings
            if (dialPlanSettings != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Refresh dialling rules");

                // Uses the same dispatcher queueing as above, at Normal priority, so it runs after
                // any Send-priority work already queued.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => dialPlanSettings.RefreshDialingRules()), DispatcherPriority.Normal);
            }
        }
        #endregion
    }
}
