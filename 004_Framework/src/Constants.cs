/*
 * Holds the fixed values the add-in looks up by name: registry key paths and value names, window
 * titles and UI class names of the host messaging client, engine request and event names, provider
 * and platform identifiers, timer lengths, and Win32 and MAPI flag values. There is no logic, so
 * callers read these values straight off the class with no setup and no required call order. C#
 * copies const values into each assembly that uses them at build time, so a changed value reaches
 * other assemblies only after they are rebuilt. Many paths come in pairs: one for the native
 * registry view, and one under Wow6432Node for the 32-bit view on 64-bit Windows.
 */
namespace Framework
{
    using System;

    /// <summary>
    /// The only constructor is private, so every member is reached as Constants.Name. Several
    /// members share the same text, for example ProductName, LyncAddinProductName and
    /// LYNC_MESSAGE_BOX_TITLE. Each is still its own literal, so editing one leaves the others
    /// unchanged.
    /// </summary>
    public class Constants
    {
        public const string LYNC_PROJECT_NAME = "CommunicatorForLync2010";
        public const string LYNC2013_PROJECT_NAME = "CommunicatorForLync2013";
        public const string LYNC_BASE_ASSEMBLY = "LyncAddinBase";
        public const string MOC_PROJECT_NAME = "MocAddin";
        /// <summary>
        /// This is a bare file name with no folder, so whatever opens it has to combine it with a
        /// directory path first.
        /// </summary>
        public const string CONTACT_FILE_NAME = "ContactInfo.xml";
        public const string UNKNOWN_CONTACT = "unknown";
        public const string LYNC_MESSAGE_BOX_TITLE = "Galdevia Communicator for Microsoft Lync";
        public const string MOC_MESSAGE_BOX_TITLE = "Galdevia MC Add-in";

        public const string ProductName = "Galdevia Communicator for Microsoft Lync";
        public const string LyncAddinProductName = "Galdevia Communicator for Microsoft Lync";
        public const string MOCAddinProductName = "Galdevia Microsoft Communicator Add-in";
        public const string CopyRight = "© 2016 Galdevia Inc. ";
        /// <summary>
        /// Version requirements are plain text. An ordinal string comparison ranks "4.0.10000.0"
        /// below "4.0.7577.0" because '1' sorts before '7'. A check against these values therefore
        /// needs them parsed into numeric parts, for example with System.Version.
        /// </summary>
        public const string LYNC_VERSION_REQUIRED = "4.0.7577.0";
        public const string ADDIN_VERSION_TO_ENGINE = "6.4.0.0";

        public const string LYNC2013_VERSION_REQUIRED = "15.0.4454.1506";
        public const string LYNC2013_SDKVERSION_REQUIRED = "15.0.4128.1014";

        /// <summary>
        /// These registry paths carry no hive prefix such as HKEY_LOCAL_MACHINE. They are relative,
        /// so the caller chooses the base key and opens the path beneath it. The braced GUIDs are
        /// used verbatim as key names under the Active Setup and Uninstall trees.
        /// </summary>
        public const string LYNC_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Active Setup\\Installed Components\\{0EEB34F6-991D-4a1b-8EEB-772DA0EADB22}";
        /// <summary>
        /// Each X64 variant inserts Wow6432Node after SOFTWARE. On 64-bit Windows that node holds
        /// the 32-bit registry view, so it shows what a 32-bit installer wrote, while the variant
        /// without the node shows the native view.
        /// </summary>
        public const string LYNC_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Microsoft\\Active Setup\\Installed Components\\{0EEB34F6-991D-4a1b-8EEB-772DA0EADB22}";
        public const string LYNC_SDK_VERSION_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{B954AFCA-296B-4487-96D8-0196BE064E6F}";
        public const string LYNC_SDK_VERSION_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{B954AFCA-296B-4487-96D8-0196BE064E6F}";
        public const string LYNC_SDKREDIST_VERSION_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{8AF10E19-4330-4077-A1B5-491ACDC24B08}";
        public const string LYNC_SDKREDIST_VERSION_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{8AF10E19-4330-4077-A1B5-491ACDC24B08}";

        /// <summary>
        /// The 2013 client's keys sit under Office\15.0. The ClickToRun variants repeat a whole
        /// machine path, with or without Wow6432Node, beneath ClickToRun\REGISTRY\MACHINE. The
        /// plain path and the ClickToRun path are therefore different keys, and reading one does
        /// not show what is stored under the other.
        /// </summary>
        public const string LYNC2013_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Office\\15.0\\Lync";
        public const string LYNC2013_OFFICE_365_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Office\\15.0\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Microsoft\\Office\\15.0\\Lync";
        public const string LYNC2013_X64_OFFICE_365_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Office\\15.0\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Wow6432Node\\Microsoft\\Office\\15.0\\Lync";
        /// <summary>
        /// The 16.0 variants differ from the 15.0 ClickToRun ones in two places. The prefix has no
        /// version segment (Office\ClickToRun rather than Office\15.0\ClickToRun), and the inner
        /// path ends in 16.0\Lync.
        /// </summary>
        public const string SFB2016_OFFICE_365_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Office\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Microsoft\\Office\\16.0\\Lync";
        public const string SFB2016_X64_OFFICE_365_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Office\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Wow6432Node\\Microsoft\\Office\\16.0\\Lync";
        public const string LYNC2013_COMMON_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Office\\15.0\\Common";
        public const string LYNC2013_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Microsoft\\Office\\15.0\\Lync";

        /// <summary>
        /// These are Windows Installer component paths under the UserData tree for S-1-5-18, the
        /// well-known LocalSystem SID. The long hex segments are key names taken exactly as they
        /// stand. There is one constant per client bitness, and the SDK and redistributable paths
        /// after them follow the same native and Wow6432Node pairing.
        /// </summary>
        public const string LYNC2013_X86_CLIENT_REGISTRY_VERSION_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Components\\C1F63D8F6916AFF449AA3766444D853E\\00005119110000000000000000F01FEC";
        public const string LYNC2013_X64_CLIENT_REGISTRY_VERSION_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Components\\76A61B5D6AF977B4EAA2B3F194ECD9B3\\00005119110000000100000000F01FEC";
        public const string LYNC2013_SDK_VERSION_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{90150000-008D-0409-0000-0000000FF1CE}";
        public const string LYNC2013_SDK_VERSION_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{90150000-008D-0409-0000-0000000FF1CE}";
        public const string LYNC2013_SDKREDIST_VERSION_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{90150000-008E-0409-0000-0000000FF1CE}";
        public const string LYNC2013_SDKREDIST_VERSION_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{90150000-008E-0409-0000-0000000FF1CE}";

        /// <summary>
        /// These are the add-in's own settings keys. The 2010 and 2013 builds use separate keys, so
        /// settings written under one are not seen under the other. CCE_REGISTRY_PATH has no
        /// Wow6432Node partner in this class.
        /// </summary>
        public const string LYNCADDIN_REGISTRY_PATH = "SOFTWARE\\Galdevia\\Galdevia Communicator for Microsoft Lync";
        public const string LYNCADDIN_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Galdevia\\Galdevia Communicator for Microsoft Lync";
        public const string LYNC2013ADDIN_REGISTRY_PATH = "SOFTWARE\\Galdevia\\Galdevia Communicator for Microsoft Lync 2013";
        public const string CCE_REGISTRY_PATH = "SOFTWARE\\Galdevia\\Collaboration";
        public const string LYNC2013ADDIN_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Galdevia\\Galdevia Communicator for Microsoft Lync 2013";
        /// <summary>
        /// This is a value name, not a key path, so it is read from whichever key the caller has
        /// already opened.
        /// </summary>
        public const string CCELanguage = "UICulture";

        /// <summary>
        /// MVC and MVID each use one GUID in two trees: these four under the Communicator
        /// SessionManager key, and the four LYNC2013_ ones under Office\15.0\Lync. The x64 paths
        /// start with "Software" instead of "SOFTWARE". Registry key names are case-insensitive, so
        /// both spellings open the same key.
        /// </summary>
        public const string MVC_LOCALE_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Communicator\\SessionManager\\Apps\\{856A7FDB-05E8-4fE8-B3FB-8A51F0A4A393}";
        public const string MVC_X64_LOCALE_REGISTRY_PATH = "Software\\Wow6432Node\\Microsoft\\Communicator\\SessionManager\\Apps\\{856A7FDB-05E8-4fE8-B3FB-8A51F0A4A393}";
        public const string MVID_LOCALE_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Communicator\\SessionManager\\Apps\\{97CB4263-96B1-4CBE-81AE-D3955FF182B9}";
        public const string MVID_X64_LOCALE_REGISTRY_PATH = "Software\\Wow6432Node\\Microsoft\\Communicator\\SessionManager\\Apps\\{97CB4263-96B1-4CBE-81AE-D3955FF182B9}";

        public const string LYNC2013_MVC_LOCALE_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Office\\15.0\\Lync\\SessionManager\\Apps\\{856A7FDB-05E8-4fE8-B3FB-8A51F0A4A393}";
        public const string LYNC2013_MVC_X64_LOCALE_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Microsoft\\Office\\15.0\\Lync\\SessionManager\\Apps\\{856A7FDB-05E8-4fE8-B3FB-8A51F0A4A393}";
        public const string LYNC2013_MVID_LOCALE_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Office\\15.0\\Lync\\SessionManager\\Apps\\{97CB4263-96B1-4CBE-81AE-D3955FF182B9}";
        public const string LYNC2013_MVID_X64_LOCALE_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Microsoft\\Office\\15.0\\Lync\\SessionManager\\Apps\\{97CB4263-96B1-4CBE-81AE-D3955FF182B9}";

        /// <summary>
        /// This is the group-policy location. TelephonyMode below is a value name read under this
        /// key or under the 2013 policy path; it is not a path itself.
        /// </summary>
        public const string COMMUNICATOR_POLICY_SETTING_PATH = "Software\\Policies\\Microsoft\\Communicator";
        public const string COMMUNICATOR_TELEPHONY_KEY_NAME = "TelephonyMode";
        public const string LYNC2013_COMMUNICATOR_POLICY_SETTING_PATH = "Software\\Policies\\Microsoft\\Office\\15.0\\Lync";

        public const string COMMUNICATOR_COMPONENT_ID_KEY_NAME = "ComponentID";

        /// <summary>
        /// Both fields hold the same value name, "Name". Only the key the caller opened decides
        /// which app's name is returned.
        /// </summary>
        public const string MVC_NAME = "Name";
        public const string MVID_NAME = "Name";

        /// <summary>
        /// The 2010 client's main window is identified by class and title, plus a process name with
        /// no .exe extension. That is the form System.Diagnostics.Process.ProcessName reports.
        /// </summary>
        public const string LYNC_MAINWINDOW_CLASS = "CommunicatorMainWindowClass";
        /// <summary>
        /// The trailing spaces are part of the string. An exact equality test against a window
        /// title succeeds only when the window text has the same padding, and trimming either side
        /// changes the result.
        /// </summary>
        public const string LYNC_MAINWINDOW_TITLE = "Microsoft Lync          ";
        public const string LYNC_PROCESSNAME = "communicator";
        /// <summary>
        /// The 2013 main window can carry several titles: plain, Basic, the unlicensed trial form,
        /// and the SKYPEUI title below. Under an exact comparison, a test for "Lync" alone does not
        /// match the other variants.
        /// </summary>
        public const string LYNC2013_MAINWINDOW_TITLE = "Lync";
        public const string LYNC2013_MAINWINDOW_TITLE_BASIC = "Lync Basic";
        public const string LYNC2013_MAINWINDOW_TITLE_OFFICE_365_TRIAL = "Lync (Unlicensed Product)";
        public const string LYNC2013_PROCESSNAME = "Lync";

        public const string LYNC2013_SKYPEUI_MAINWINDOW_TITLE = "Skype for Business";

        public const int DIALPAD_ICON_OFFSET = 20;

        public const string GaldeviaName = "Galdevia";
        public const string GaldeviaLyncAddinName = "Galdevia Communicator for Microsoft Lync";
        public const string GaldeviaLyncAddinNameOld = "Galdevia Microsoft Lync Integration";
        public const string GaldeviaMocAddinName = "Galdevia MC Add-in";

        public const string HELP_SETS_NAME = "NN10850-041";
        public const string REST_HELP_SETS_NAME = "NN10850-042";
        public const string REST2013_HELP_SETS_NAME = "02-604248";
        public const string IPOREST_HELP_SETS_NAME = "02-604138";
        public const string LYNC2013_HELP_SETS_NAME = "02-604243";

        public const string TABS_ENABLED_KEY_NAME = "IsTabbedConversationWindowEnabled_1";

        /// <summary>
        /// This verbatim string starts with one backslash, so it can be appended directly to a base
        /// folder path to form the log directory.
        /// </summary>
        public const string LOG_DIR = @"\Avaya\Galdevia Communicator for Microsoft Lync\log";
        public const string LOG_BACKUP_DIR = @"\\backup";

        public const string WebCollabKeyName = "galdevia-conference-config";

        public const int UITheme = 2;
        public const string UITHEME_KEY_NAME = "UI Theme";

        /// <summary>
        /// From here on, most strings are value names in configuration or registry storage. What is
        /// stored is the string on the right, not the field name. Renaming a field is harmless, but
        /// changing its text leaves values already saved under the old name unread.
        /// </summary>
        public const string SettingsFileUrlKey = "SettingsFileURL";
        public const string DEVICE_TYPE_COMPUTER = "computer";
        public const string DEVICE_TYPE_PHONE = "phone";
        public const string DEVICE_TYPE_TELECOMMUTER = "telecommuter";

        /// <summary>
        /// Platform identifiers are lowercase. An ordinal comparison fails against input in another
        /// case, so input must be lowercased first or compared case-insensitively.
        /// </summary>
        public const string PLATFORM_AURA = "aura";
        public const string PLATFORM_IPO = "ipo";

        public const string PLATFORM_CS1K = "cs1k";

        /// <summary>
        /// PROVIDER_TYPE_TELECOMMUTER has the same text as DEVICE_TYPE_TELECOMMUTER. A string on
        /// its own therefore does not show which of the two lists it came from.
        /// </summary>
        public const string PROVIDER_TYPE_CM323 = "cm323";
        public const string PROVIDER_TYPE_CM323SC = "cm323sc";
        public const string PROVIDER_TYPE_REST = "rest";
        public const string PROVIDER_TYPE_RESTCM = "restcm";
        public const string PROVIDER_TYPE_TELECOMMUTER = "telecommuter";
        public const string PROVIDER_TYPE_IPOREST = "iporest";
        public const string PROVIDER_TYPE_IPOCM = "ipocm";

        public const string APPLICATION_PATH = "ApplicationPath";
        public const string DEFAULT_PROVIDER = "DefaultProvider";
        public const string ACTIVE_PROVIDER = "ActiveProvider";
        public const string SUPPORTED_PROVIDERS = "SupportedProviders";
        public const string SUPPORTED_EMAIL_ADDRESS = "SupportEmailAddress";

        public const string Debug = "Debug";
        public const string DefaultDebug = "DefaultDebug";

        //To enable URI protocol handling
        public const string TelURIProtocolHandlingEnabled = "TelURIProtocolHandlingEnabled";
        public const string CalltoURIProtocolHandlingEnabled = "CalltoURIProtocolHandlingEnabled";

        public const string Branding = "Branding";
        public const string DEFAULTTHEME = "DefaultTheme";
        public const string VoiceMailDN = "VoiceMailDN";

        public const string PUBLISH_PRESENCE_ENABLED = "PublishPresenceEnabled";

        /// <summary>
        /// This is stored as "ActiveCallAtLastShutdown", which differs from the field name, so
        /// searching saved settings for the field name finds nothing.
        /// </summary>
        public const string ONGOING_CALLS_AT_LAST_SHUTDOWN = "ActiveCallAtLastShutdown";

        public const string IPHash = "IPHash";
        public const string IPHash_ENABLED = "IPHash_Enabled";

        public const string VersionNum = "VersionNum";
        public const string BuildNum = "BuildNum";

        public const string PBX_PREFIXES = "PBXPrefixes";

        public const string SwitchModeTimer = "SwitchModeTimer";

        public const string EnableRedirect = "EnableRedirect";
        public const string EnableDTMF = "EnableDTMF";
        public const string EnableCFWD = "EnableCFWD";

        public const string DefaultVideoWindowForm = "DefaultVideoWindowForm";

        public const string SkipValidateSameNumber = "SkipValidateSameNumber";

        // Used with http System/Type and Engine config
        public const string SystemType = "SystemType";
        /// <summary>
        /// SystemType_CS1000 is uppercase "CS1000", while PLATFORM_CS1K is "cs1k". The two are
        /// different strings and do not match each other even when case is ignored.
        /// </summary>
        public const string SystemType_CS1000 = "CS1000";
        public const string CUSoftware = "software";
        public const string CUIMProvider = "IM Providers";
        public const string CUCommunicator = "Communicator";
        public const string CUUpAndRunning = "UpAndRunning";
        public const string SmallPhoneIcon = "SmallPhoneIcon";
        public const string URLHandlerSendHash = "URLHandlerSendHash";
        /// <summary>
        /// Two states are defined as integers: 2 for running and 0 for stopped. No constant here
        /// covers 1 or any other number.
        /// </summary>
        public const int CUCommunicatorRunning = 2;
        public const int CUCommunicatorStopped = 0;

        // used for startup
        public const string LastShutdownWasGracefull = "LastShutdownWasGraceful";
        /// <summary>
        /// The unit is part of the value name, so the stored number is a delay in milliseconds.
        /// </summary>
        public const string SuspendStartupDelayMilliseconds = "SuspendStartupDelayMilliseconds";

        // used for storing the values from the config file
        public const string ContactButtonTimerMilliseconds = "ContactButtonTimerMilliseconds";
        /// <summary>
        /// Each duration name carries its unit in the text: milliseconds for these timers and the
        /// popup delays, seconds for the task manager log interval. ThreadPoolSize holds a count.
        /// </summary>
        public const string TabEnabledTimerMilliseconds = "TabEnabledTimerMilliseconds";
        public const string TaskManagerLogIntervalInSeconds = "TaskManagerLogIntervalInSeconds";
        public const string ThreadPoolSize = "ThreadPoolSize";
        /// <summary>
        /// Both popup delays are stored under names ending in "InMilliseconds", even though the
        /// field names leave the unit out.
        /// </summary>
        public const string PopupShowDelay = "PopupShowDelayInMilliseconds";
        public const string PopupHideDelay = "PopupHideDelayInMilliseconds";

        public const string AddinLanguage = "AddinLanguage";
        public const string SignalProtocol = "SignalProtocol";
        public const string VDIEnvironment = "VDIEnvironment";

        public const string DTMFPauseDelay = "DTMFPauseDelay";
        public const string DTMFStartDelay = "DTMFStartDelay";
        public const string DTMFInterKeyDelay = "DTMFInterKeyDelay";

        public const string KillProcessOnSignout = "KillProcessOnSignout";

        public const string IMAUTOHIDING = "AutoIMHiding";

        /// <summary>
        /// MissedCallsToInbox is stored as "CallHistoryMissedCallsInbox", so the field name and the
        /// saved name differ.
        /// </summary>
        public const string CallHistoryEnabled = "CallHistoryEnabled";
        public const string MissedCallsToInbox = "CallHistoryMissedCallsInbox";
        public const string CallHistoryMaxQTime = "CallHistoryMaxQTime";

        /// <summary>
        /// This is stored as "CertificateExpiryNotificationDays". The 60-day default is above the
        /// 30-day minimum, so the default passes a check against that minimum. The interval
        /// constant is 24, in hours by its name.
        /// </summary>
        public const string CertificateExpiryNotificationTime = "CertificateExpiryNotificationDays";
        public const int MinDaysToCertExpiration = 30;
        public const int DefaultDaysToCertExpiration = 60;
        public const int CertExpiryNotificationIntervalHrs = 24;

        public const string PassKey = "PassBatchKey";

        /// <summary>
        /// For performance testing.
        /// If DurationTimersEnabled is true, log a timestamp at start and end of certain core methods
        /// (discoverAutumnServer, enableSignIn, doManualSignIn, doAutomaticSignIn).
        /// If DurationTimerInSeconds is set, log the timestamp for those core methods only after the
        /// DurationTimerInSeconds has elapsed.
        /// </summary>
        public const string DurationTimersEnabled = "DurationTimersEnabled";
        public const string DurationTimerInSeconds = "DurationTimerInSeconds";

        // CommEngine one-X settings
        public const string AutoConfigEnabled = "AutoConfigEnabled";
        /// <summary>
        /// Engine settings use the OneXSparkXMLProvider subkey. ServerIP, ServerPort and Enabled
        /// are the same strings as the REST and IPO REST value names further down, so only the
        /// subkey that is opened decides which provider's setting is returned.
        /// </summary>
        public const string ENGINE_REGISTRY_SUBKEY = "OneXSparkXMLProvider";
        public const string ONE_X_REGISTRY_SERVER_IP = "ServerIP";
        public const string RegistryServerPort = "ServerPort";
        public const string ONE_X_REGISTRY_ENABLED = "Enabled";
        public const string RegistryCommonEnginePath = "MergedEnginePath";
        public const string ONE_X_REGISTRY_DATA_PATH_EXTENSION = "DataPathExtension";
        public const string OneXRegistryLogPathExtension = "LogPathExtension";
        /// <summary>
        /// These are bare executable and library file names with no folder, so they must be joined
        /// with a directory to form a full path.
        /// </summary>
        public const string CommonEngineExe = "GaldeviaFlareEngine.exe";
        public const string ONE_X_ONEXCUIEXE = "onexcui.exe";

        // Common Engine 
        public const string CommonEngineRegistryPath = "SOFTWARE\\Galdevia\\Galdevia Merged Engine for MSI";
        /// <summary>
        /// This is the Wow6432Node partner of CommonEngineRegistryPath, for reading a 32-bit engine
        /// install from a 64-bit process.
        /// </summary>
        public const string CommonEngineX64RegistryPath = "SOFTWARE\\Wow6432Node\\Galdevia\\Galdevia Merged Engine for MSI";

        public const string ONE_XC_CS1000_REGISTRY_PATH = "SOFTWARE\\Galdevia\\Galdevia CS 1000 one-X Communicator for Lync";
        public const string ONE_XC_CS1000_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Galdevia\\Galdevia CS 1000 one-X Communicator for Lync";

        /// <summary>
        /// It starts with a backslash, so appending it to a key path such as
        /// CommonEngineRegistryPath gives the Settings child key without an added separator.
        /// Appending it to a path that already ends in a backslash would give a doubled separator.
        /// </summary>
        public const string CommonEngineRegistrySubkey = "\\Settings";
        public const string GaldeviaEngineInstallPath = "InstallPath";
        public const string GaldeviaEngineName = "GaldeviaFlareEngineDLL.dll";
        /// <summary>
        /// "1.0.0" has only three parts, so System.Version parses it with Revision set to -1, not
        /// 0.
        /// </summary>
        public const string CommonEngineProductVersionRequired = "1.0.0";

        public const string ONE_XC_PRODUCTVERSION_REQUIRED = "6.0.1.08";

        public const string ONE_X_PBXSTATIONNUMBERMAXLENGTH = "PBXStationNumberMaxLength";
        public const string ONE_X_ENABLE_TIMEOUT = "OneXEnableTimeout";
        public const string ONE_X_ENABLE_LOG_FOR_GETSETTINGS = "OneXLogGetSettingsResponse";

        public const string ONE_X_SET_CALL_FWD_WAITING_TIMER = "OneXSetCallFwdWaitingTimer";

        public const string CommonEngineXmlConfigurationFile = "configurator.xml";

        // onex CUI settings
        public const string ONE_X_CONFIGURED = "OneXConfigured";

        // IPO & CM Video was Supported setting
        public const string ADMINENABLEVIDEO = "AdminEnableVideo";
        public const string USERVIDEOENABLED = "UserEnableVideo";
        public const string DISABLESCREENSAVER = "DisableScreenSaver";
        public const string PIPRATIO = "PIPRatio";
        public const string PIPLOCATION = "PIPLocation";
        public const string INCOMINGVIDEOWAITTIMER = "IncomingVideoWaitTimer";
        public const string OUTGOINGVIDEOWAITTIMER = "OutgoingVideoWaitTimer";
        public const string ADMINENABLEEC500 = "AdminEnableEC500";
        public const string ADMINENABLEEXTENDCALL = "AdminEnableExtendCall"; 
        public const string PREVIOUSREMOTECLIENT = "PreviousRemoteClient";

        // dialing Customization
        public const string ONE_X_DIALING_RULES_FILE = "dialingRules.xml";
        /// <summary>
        /// These are strings, not integers. A stored setting is compared as text, so "1" matches
        /// ONE_X_DIALING_RULES_ENABLE but " 1" or "01" does not.
        /// </summary>
        public const string ONE_X_DIALING_RULES_DISABLE = "0";
        public const string ONE_X_DIALING_RULES_ENABLE = "1";
        public const string ONE_X_DIALING_RULES_USER = "2";

        // Connections
        public const int NORETRY = 0;
        /// <summary>
        /// DEFAULT_PORT equals MIN_PORT, so the default is the lowest port in the range. MAX_PORT
        /// is 65535, the largest 16-bit port number. With both ends inclusive, the range covers
        /// 6225 through 65535, which is 59311 ports.
        /// </summary>
        public const int DEFAULT_PORT = 6225;
        public const int MIN_PORT = 6225;
        public const int MAX_PORT = 65535;

        // Ring Tone
        public const string RINGTONEWAV = "ringback.wav";

        // REST Registery keys
        public const string REST_REGISTRY_SUBKEY = "RestProvider";
        /// <summary>
        /// These value names live under the RestProvider subkey. ServerHttpsPort and HttpsEnabled
        /// sit beside ServerPort, so both the HTTP and HTTPS settings come from the same key.
        /// </summary>
        public const string REST_REGISTRY_SERVER_IP = "ServerIP";
        public const string REST_REGISTRY_SERVER_PORT = "ServerPort";
        public const string REST_REGISTRY_SERVER_HTTPS_PORT = "ServerHttpsPort";
        public const string REST_REGISTRY_HTTPS_ENABLED = "HttpsEnabled";
        public const string REST_REGISTRY_ENABLED = "Enabled";
        public const string REST_REGISTRY_LAST_DECLINED_SESSION = "LastDeclinedSession";

        public const string REST_FORCE_NO_CACHE = "ForceNoCache";

        public const string BOSS_MODE_REGISTRY_VALUE = "BossModeIsEnabled";
        public const string BOSS_MODE_IS_AVAILABLE = "BossModeIsAvailable";

        // IPOffice REST Registery keys
        public const string IPOREST_REGISTRY_SUBKEY = "IPORestProvider";
        /// <summary>
        /// These are the same value names as the REST group, read under IPORestProvider instead of
        /// RestProvider. Only the subkey keeps the two providers' settings apart.
        /// </summary>
        public const string IPOREST_REGISTRY_SERVER_IP = "ServerIP";
        public const string IPOREST_REGISTRY_SERVER_PORT = "ServerPort";
        public const string IPOREST_REGISTRY_SERVER_HTTPS_PORT = "ServerHttpsPort";
        public const string IPOREST_REGISTRY_HTTPS_ENABLED = "HttpsEnabled";
        public const string IPOREST_REGISTRY_ENABLED = "Enabled";

        public const string IPOREST_FORCE_NO_CACHE = "ForceNoCache";

        public const string IPOREST_USER_ACCOUNT = "UserAccount";
        public const string IPOREST_USER_PASSWORD = "UserPassword";
        public const string IPOREST_REGISTRY_DP_OUTSIDE_CODE = "DialPlanOutsideLineAccessCode";
        public const string IPOREST_REGISTRY_DP_COUNTRY_CODE = "DialPlanCountryCode";
        public const string IPOREST_REGISTRY_DP_AREA_CODE = "DialPlanAreaCode";
        public const string IPOREST_REGISTRY_DP_PBX_PREFIX = "DialPlanPBXPrefix";
        public const string IPOREST_REGISTRY_DP_LONG_DISTANCE_CODE = "DialPlanLongDistanceAccessCode";
        public const string IPOREST_REGISTRY_DP_INTERNATIONAL_CODE = "DialPlanInternationalAccessCode";
        public const string IPOREST_REGISTRY_DP_EXTENSION_LENGTH_LIST = "DialPlanExtensionLengthList";
        public const string IPOREST_REGISTRY_DP_NATIONAL_PHONE_LENGTH_LIST = "DialPlanNationalPhoneNumbLengthList";
        public const string IPOREST_REGISTRY_DP_USER_ENABLE_DIAL_RULES = "UserEnableDialingRules";
        public const string IPOREST_REGISTRY_DP_INCLUDE_AREA_CODE = "DialPlanIncludeAreaCode";
        public const int IPOREST_USER_PASSWORD_LENGTH = 64;

        // Call operations
        public const string AnswerCall = "answer";
        /// <summary>
        /// Operation names are sent and matched as text. EndCall's value is "disconnect", and Mute
        /// is capitalized while the others are lowercase, so a case-sensitive match must use these
        /// exact values.
        /// </summary>
        public const string RedirectCall = "redirect";
        public const string HoldCall = "hold";
        public const string RetrieveCall = "retrieve";
        public const string EndCall = "disconnect";
        public const string DTMF = "generate_dtmf";
        public const string Mute = "Mute";
        public const string SpeakerVolumeControl = "speakervolumecontrol";

        // Client Presence
        public const string PRESENCE_AVAILABLE = "available";
        /// <summary>
        /// PRESENCE_IN_A_CALL uses mixed case and spaces, unlike the lowercase states.
        /// PRESENCE_UNKNOWN has the same text as UNKNOWN_CONTACT, so a bare "unknown" does not show
        /// which of the two it came from.
        /// </summary>
        public const string PRESENCE_INACTIVE = "inactive";
        public const string PRESENCE_BUSY = "busy";
        public const string PRESENCE_BUSY_IDLE = "busy-idle";
        public const string PRESENCE_DO_NOT_DISTURB = "do not disturb";
        public const string PRESENCE_BE_RIGHT_BACK = "be right back";
        public const string PRESENCE_AWAY = "away";
        public const string PRESENCE_OFFLINE = "offline";
        public const string PRESENCE_IN_A_CALL = "In A Call";
        public const string PRESENCE_UNKNOWN = "unknown";
        /// <summary>
        /// This directory attribute name is used verbatim, including its prefix and hyphen.
        /// </summary>
        public const string imHandleAttributeName = "msRTCSIP-PrimaryUserAddress";

        // Digits
        public const string One_Key = "1";
        /// <summary>
        /// Each keypad key is a one-character string, so a dial sequence is built by concatenation.
        /// For example, Two_ABC + Zero_Key + Pound_Key gives "20#". The letters in the field names
        /// follow the telephone keypad layout, but the values contain only the key symbol.
        /// </summary>
        public const string Two_ABC = "2";
        public const string Three_DEF = "3";
        public const string Four_GHI = "4";
        public const string Five_JKL = "5";
        public const string Six_MNO = "6";
        public const string Seven_PQRS = "7";
        public const string Eight_TUV = "8";
        public const string Nine_WXYZ = "9";
        public const string Zero_Key = "0";
        public const string Star_Key = "*";
        public const string Pound_Key = "#";

        // #################### Redirect #######################################
        // Call Forward Monitor
        public const bool Call_Forward_Monitor = true;

        // Call Forward Timer
        public const int Call_Forward_Timer = 270000;  // 4.5 * 60 * 1000

        // Call Forward In Progress Close Timer
        public const int Call_Fwd_In_Progress_Close_Timer = 5000;  // 5 s

        // Set Call Forward Ignore Timer
        public const int Set_Call_Fwd_Waiting_Timer_DEFAULT = 60000; // 60 s
        /// <summary>
        /// Both values are in milliseconds. The 60000 default is above the 40000 floor, so the
        /// default already meets the minimum.
        /// </summary>
        public const int Set_Call_Fwd_Waiting_Timer_MIN = 40000; // 40 s

        // Clicking Timer
        public const int Set_Pane_PopUp_Clicking_Timer = 3000; // 3 s

        // #################### EC-500 #########################################
        // EC-500 Monitor
        public const bool EC500_Monitor = true;

        // EC-500 Timer
        public const int EC500_Timer = 270000;  // 4.5 * 60 * 1000

        // EC-500 In Progress Close Timer
        public const int EC500_In_Progress_Close_Timer = 5000;  // 5 s

        // Set EC-500 Ignore Timer
        public const int Set_EC500_Waiting_Timer_DEFAULT = 60000; // 60 s
        /// <summary>
        /// This uses the same 60000 default and 40000 floor as the call-forward pair. The EC-500
        /// clicking timer below is 2000, shorter than the 3000 pane clicking timer above.
        /// </summary>
        public const int Set_EC500_Waiting_Timer_MIN = 40000; // 40 s

        // Clicking Timer
        public const int EC500_Clicking_Timer = 2000; // 2 s

        // TELECOMMUTER
        public const string TELECOMMUTER_NUMBER_FILE = "devices.xml";
        /// <summary>
        /// There are two separators. The default is an ASCII colon plus a space; the CN_JA one is a
        /// full-width colon plus a space. Splitting text on only one of them misses labels built
        /// with the other.
        /// </summary>
        public const string TELECOMMUTER_SEPARATOR = ": ";
        public const string TELECOMMUTER_SEPARATOR_CN_JA = "： ";
        public const string TELECOMMUTER_NUMBER = "TelecommuterNumber";

        public const string PlaybackDevice = "playback";
        public const string RecordDevice = "microphone";
        public const string Ringer = "ringer";

        // Response Some
        public const string GetAudioDevicesResponse = "GetAudioDevicesResponse";
        /// <summary>
        /// Engine message names are matched as exact text. "UnMuteSpeakerResponse" capitalizes the
        /// M while "UnmuteAdaptorResponse" does not, so each name must be copied exactly rather
        /// than derived from a pattern.
        /// </summary>
        public const string SetAudioDevicesResponse = "SetAudioDevicesResponse";
        public const string SetVolumeResponse = "SetVolumeResponse";
        public const string MuteStateEvent = "MuteStateEvent";
        public const string MuteAdaptorResponse = "MuteAdaptorResponse";
        public const string UnmuteAdaptorResponse = "UnmuteAdaptorResponse";
        public const string MuteSpeakerResponse = "MuteSpeakerResponse";
        public const string UnMuteSpeakerResponse = "UnMuteSpeakerResponse";
        public const string GetVolumeResponse = "GetVolumeResponse";
        public const string DeviceMuteStatusEvent = "DeviceMuteStatusEvent";
        /// <summary>
        /// These mute-state strings are uppercase with an underscore, unlike the mixed-case event
        /// names above.
        /// </summary>
        public const string MS_MUTE = "MS_MUTE";
        public const string MS_UNMUTE = "MS_UNMUTE";
        public const int DefaultPlaybackVolume = 75;

        // Connection Properties
        public const string CONNECTION_URI = "ConnectionURI";
        public const string CONNECTION_STATE = "ConnectionState";
        public const string CONNECTION_OWNER_LINE = "ConnectionOwnerLine";
        public const string ASSOCIATED_CONNECTIONS_URI = "AssociatedConnectionsURI";

        // Session Properties
        public const string CallConnectedByBridgedUser = "session answered by bridged user";
        /// <summary>
        /// Whole sentences are compared as complete strings, so any change in wording, case or
        /// spacing stops a match.
        /// </summary>
        public const string CallForkedByBridgedUser = "session created by principal on bridged line appearance";

        // Windows Titles
        public const string LYNC_OPTION_WINDOW = "Lync - Options";
        /// <summary>
        /// These are exact English window titles, so a window whose title differs in any character
        /// does not match.
        /// </summary>
        public const string LYNC_HELP_WINDOW = "About Microsoft Lync 2010";
        public const string SEND_FILE_WINDOW = "Send a File";

        // Http Actions
        public const string HTTP_GET = "GET";
        /// <summary>
        /// HTTP method names are case-sensitive under the HTTP standard, so these stay uppercase.
        /// </summary>
        public const string HTTP_POST = "POST";
        public const string HTTP_DELETE = "DELETE";

        // Timer Values
        public const int ShortSessionUpdatedEventTimer = 1000;
        public const int LongSessionUpdatedEventTimer = 7500;
        /// <summary>
        /// The sum 2000 + 3000 is evaluated at compile time to 5000, and changing either addend
        /// changes that single delay.
        /// </summary>
        public const int ClientSignInDelayTimer = 2000 + 3000;
        public const int RetryHideIMPaneTimer = 300;
        /// <summary>
        /// HoldUnholdTimer is an int holding 1500, while HoldUnholdMinDelay below is a ulong
        /// holding 750. C# does not compile arithmetic or comparison between int and ulong without
        /// a cast.
        /// </summary>
        public const int HoldUnholdTimer = 1500;

        // Window OS types
        public const string WINDOWS7 = "window7";
        /// <summary>
        /// Comparisons must use the value "window7", which does not match the field name's
        /// spelling.
        /// </summary>
        public const string WINDOWSXP = "xp";

        // Windows Tories Paths and keys
        public const string THEME_GLASS_COLOR_PATH = "SOFTWARE\\Microsoft\\Windows\\DWM";
        /// <summary>
        /// These are value names read under THEME_GLASS_COLOR_PATH. That path, like the others
        /// here, has no hive prefix.
        /// </summary>
        public const string THEME_GLASS_COLOR_KEY = "ColorizationColor";
        public const string THEME_GLASS_COLORBALANCE_KEY = "ColorizationColorBalance";
        public const string THEME_GLASS_AFTERGLOW_BALANCE_KEY = "ColorizationAfterglowBalance";

        // Window theme types
        public const string AERO_THEME = "AERO";
        public const string LUNA_THEME = "LUNA";
        public const string CLASSIC_THEME = "CLASSIC";
        public const string ZUNE_THEME = "ZUNE";
        public const string ROYALE_THEME = "ROYALE";

        public const string SCREEN_SAVER_PATH = "Control Panel\\Desktop";
        /// <summary>
        /// Control Panel\Desktop is a per-user location in Windows, under HKEY_CURRENT_USER, unlike
        /// the SOFTWARE paths. SCRNSAVE.EXE and ScreenSaveActive are value names under it.
        /// </summary>
        public const string SCREEN_SAVER_EXE_KEY = "SCRNSAVE.EXE";
        public const string SCREEN_SAVER_ACTIVE_KEY = "ScreenSaveActive";

        public const int NETWORK_INITIALISATION_DELAY = 30;  // seconds

        // Class Names and Ids
        public const string LYNC2013_NATIVE_MAIN_PANE_CLASSNAME = "NetUIHWNDElement";
        /// <summary>
        /// These UI class names and automation ids are compared verbatim against the native
        /// client's window elements, so a client update that renames an element stops the match.
        /// </summary>
        public const string LYNC2013_NATIVE_CONTACTLIST_CLASSNAME = "NetUIVirtualListView";

        public const string LYNC2013_NATIVE_CONTACTLIST_LIST_ITEM_CLASSNAME = "NetUIListViewItem";
        public const string LYNC2013_NATIVE_CONTACTLIST_ITEM_MENU_ITEM_CLASSNAME = "NetUIAnchor";
        public const string LYNC2013_NATIVE_CONTACTIM_AUTOMATIONID = "idQSIM";
        public const string LYNC2013_NATIVE_CONTACTCARD_AUTOMATIONID = "idQSContactCard";

        public const string LYNC_NATIVE_MAINWINDOWPANE_CLASSNAME = "NativeHWNDHost";
        public const string LYNC_NATIVE_CONTACTLIST_AUTOMATIONID = "idVirtualList";
        public const string LYNC_NATIVE_CONTACTLIST_CLASSNAME = "BuddyListView";
        public const string LYNC_NATIVE_SEARCHRESULTLIST_AUTOMATIONID = "idSearchResults";
        public const string LYNC_NATIVE_SEARCHRESULTLIST_CLASSNAME = "SearchResults";
        public const string LYNC_NATIVE_CONTACTVIEWBUTTON_AUTOMATIONID = "idRadioButton0";
        public const string LYNC_NATIVE_STATUSVIEWBUTTON_AUTOMATIONID = "idRadioButton1";
        public const string LYNC_NATIVE_RELATIONSHIPVIEWBUTTON_AUTOMATIONID = "idRadioButton2";
        public const string LYNC_NATIVE_DISPLAYOPTIONLEFTBUTTON_AUTOMATIONID = "idDisplayOptionsLeftButton";
        public const string LYNC_NATIVE_DISPLAYOPTIONRIGHTBUTTON_AUTOMATIONID = "idDisplayOptionsRightButton";
        public const string LYNC_NATIVE_SHOWOPTIONBUTTON_AUTOMATIONID = "idShadowBarPanel";
        public const string LYNC_NATIVE_CONTACTLISTSCROLLBAR_CLASSNAME = "SimpleScrollBar";
        public const string LYNC_NATIVE_CONTACT_AUTOMATIONID = "idContactView";
        public const string LYNC_NATIVE_CONTACTGROUP_AUTOMATIONID = "idMlGroupView";
        public const string LYNC_NATIVE_SHAREWINDOW_CLASSNAME = "AtlAxWin90";
        public const string LYNC_NATIVE_CALLBUTTON_AUTOMATIONID = "idPhoneIconAndLabel";
        public const string LYNC_NATIVE_CALLBUTTON_CLASSNAME = "ContactClick2Call";
        public const string LYNC_NATIVE_ADDCONTACTBUTTON_AUTOMATIONID = "idAdd2Contacts";

        public const string LYNC13_NATIVE_IM_WINDOW_CLASSNAME = "LyncConversationWindowClass";
        /// <summary>
        /// Several class names repeat. LYNC13_NATIVE_TABLIST_ITEM_CLASSNAME equals
        /// LYNC2013_NATIVE_CONTACTLIST_LIST_ITEM_CLASSNAME, and
        /// LYNC13_NATIVE_TABLIST_ELEMENT_CLASSNAME equals LYNC13_NATIVE_LYNC_ELEMENT_CLASSNAME. A
        /// class name alone therefore cannot tell a tab item from a contact list item.
        /// </summary>
        public const string LYNC13_NATIVE_TABLIST_ITEM_CLASSNAME = "NetUIListViewItem";
        public const string LYNC13_NATIVE_TABLIST_ELEMENT_CLASSNAME = "NetUINUILyncElement";
        public const string LYNC13_NATIVE_IM_BUTTON_CLASSNAME = "NetUIAppFrameHelper";
        public const string LYNC2013_NATIVE_TAB_PANE_CLASSNAME = "NetUINetUIDialog";

        public const string LYNC13_NATIVE_IM_TAB_LIST_CLASSNAME = "NetUIListView";
        public const string LYNC13_NATIVE_IM_TAB_LIST_DOCUMENT_CLASSNAME = "NetUINativeHWNDHost";
        public const string LYNC13_NATIVE_IM_TAB_LIST_NAME_PROPERTY = "NUIDocumentWindow";
        public const string LYNC13_NATIVE_IMTOGGLE_BUTTON_CLASSNAME = "NetUIAnimatedButton";
        public const string LYNC13_NATIVE_IMTOGGLE_BUTTON_NAME = "IM";

        public const string LYNC13_NATIVE_LYNC_ELEMENT_CLASSNAME = "NetUINUILyncElement";

        /// <summary>
        /// "#32770" is the predefined Win32 dialog box class, so a match on it alone finds any
        /// standard dialog, not only an options window.
        /// </summary>
        public const string LYNC13_NATIVE_OPTIONS_CLASSNAME = "#32770";

        /// <summary>
        /// These raw integers are used as automation event and property identifiers. They must
        /// equal the framework's own numbers, and their names are the only label they carry here.
        /// </summary>
        public const int LYNC13ListElementSelectedEventId = 20012;
        public const int LYNC13ListElementRemovedToSelectionEventId = 20011;
        public const int LYNC13AutomationClassNameProperty = 30012;
        public const int LYNC13AutomationNameProperty = 30005;
        public const int LYNC13AutomationItemSelectedProperty = 30079;
        public const int ContactFrameHeight = 24;
        public const int PhoneNumberListButtonLeftIndent = 32;
        public const int ContactNumberImageWidth = 36;
        public const int ContactNumberImageHeight = 36;
        public const int ContactNumberRightMargin = 4;
        public const int MaxNumberOfCharsOnIncomingToast = 22; /* max number of chars on each line */

        /// <summary>
        /// These MAPI flags each use one bit (1, 2, 4 and 8), so they combine with bitwise OR. For
        /// example, MAPI_LOGON_UI | MAPI_NEW_SESSION gives 3.
        /// </summary>
        public const int MAPI_LOGON_UI = 0x00000001;
        public const int MAPI_NEW_SESSION = 0x00000002;
        public const int MAPI_DIALOG_MODELESS = 0x00000004;
        public const int MAPI_DIALOG = 0x00000008;

        /// <summary>
        /// These are MAPI return codes, not flags. MAPI_E_LOGIN_FAILURE is 3, the same number as
        /// the flag combination above, so a result must be compared against these codes rather than
        /// tested bit by bit.
        /// </summary>
        public const int MAPI_E_FAILURE = 2;
        public const int MAPI_E_LOGIN_FAILURE = 3;

        // Mail Client path and keys
        public const string MAILCLIENT_REGISTRY_PATH = "SOFTWARE\\Clients\\Mail";
        public const string MAILCLIENT_X64_REGISTRY_PATH = "SOFTWARE\\Wow6432Node\\Clients\\Mail";
        /// <summary>
        /// It starts with a backslash, so it can be appended directly to a mail client key path to
        /// reach its InstallInfo child key.
        /// </summary>
        public const string MAILCLIENT_INSTALLATION_REGISTRY_PATH = "\\InstallInfo";
        /// <summary>
        /// 5 * 1024 * 1024 is evaluated at compile time to 5,242,880 bytes, which fits well within
        /// an int.
        /// </summary>
        public const int MAX_ATTACHMENT_SIZE = 5 * 1024 * 1024; // 5 MB

        // Video Call Operatios 
        public const string CameraAuto = "AUTO";
        /// <summary>
        /// Camera selection keywords are uppercase, unlike the lowercase media action strings
        /// below.
        /// </summary>
        public const string CameraNone = "NONE";

        public const int MinimumVideoWaitTimer = 3000;  //3secs
        public const int MaximumVideoWaitTimer = 200000;  //200secs
        public const string ConfigVideo = "Video";
        /// <summary>
        /// Engine response and event names are matched as exact text, so changing the case of any
        /// letter breaks the match.
        /// </summary>
        public const string GetVideoCameraInfoResponse = "GetVideoCameraInfoResponse";
        public const string SessionMediaActionResponse = "SessionMediaActionResponse";
        public const string SessionMediaVideoActivityEvent = "SessionMediaVideoActivityEvent";
        public const string VideoSignalingIdleEvent = "VideoSignalingIdleEvent";
        public const string SetVideoWindowResponse = "SetVideoWindowResponse";
        public const string CameraSelectionChangeEvent = "CameraSelectionChangeEvent";
        public const string VideoResolutionChangeEvent = "VideoResolutionChangeEvent";
        public const string VideoMuteEvent = "VideoMuteEvent";
        public const string VideoGetSettingsResponse = "VideoGetSettingsResponse";
        public const string VideoSetSettingsResponse = "VideoSetSettingsResponse";
        public const string EstablishedEvent = "EstablishedEvent";

        /// <summary>
        /// Media action and type words are lowercase, and "forcestart" is one word with no
        /// separator.
        /// </summary>
        public const string MediaActionStop = "stop";
        public const string MediaActionStart = "start";
        public const string MediaActionForceStart = "forcestart";
        public const string MediaTypeVideo = "video";
        public const string MediaActionMute = "mute";
        public const string MediaActionUnmute = "unmute";

        public const string RequestId = "requestId";
        public const int TimeOutCreateSessionResponseStatusCode = 5;
        public const string SparkStartedStatus = "started";
        /// <summary>
        /// It is declared as ulong, unlike the int timers, so it cannot hold a negative delay.
        /// </summary>
        public const ulong HoldUnholdMinDelay = 750;

        // Config general
        public const string GetSettingsResponse = "GetSettingsResponse";
        public const string SetSettingsResponse = "SetSettingsResponse";

        //Log Level setting
        public const string LocalLogLevel = "LocalLogLevel";
        public const int LogLevelIntValue = 7;

        //Conference management

        /// <summary>
        /// Delay to wait for AllParticipantsRemoved WPF event. The collab spec allows for instances where an Galdevia
        /// user leaves the conference but does not send the bye - i.e. Lync instance is force quit, and only looks at
        /// the Lync presence status to keep the conference alive. Although unlikely to happen, the CONFERENCE user might be
        /// deemed inactive by disco while this scenario is playing out, hence we prolong disco call duration by 3 seconds. Defect 317097.
        /// </summary>
        public const int WaitForAllParticipantRemovedEvents = 3000; 

        /// <summary>
        /// The conference participant name is matched as exact uppercase text.
        /// </summary>
        public const string ConferenceUserName = "CONFERENCE";

        /// <summary>
        /// This has the same text as TELECOMMUTER_SEPARATOR, an ASCII colon and a space, but it is
        /// a separate constant, so changing one leaves the other unchanged.
        /// </summary>
        public const string WEBCOLLAB_SEPARATOR = ": ";

        // Critical button
        public const string DeclineButton = "DeclineButton";

        // Network recover error
        public const int RecoverStatusCode = -2134376411;
        /// <summary>
        /// These status codes are signed ints. A code delivered as an unsigned 32-bit value has to
        /// be cast with unchecked((int)x) before comparing, because the unsigned form of these
        /// numbers is above int.MaxValue.
        /// </summary>
        public const int LyncServerDownStatusCode = -2131885891;

        //Place Call Native UI handling 
        public const int GWL_EXSTYLE = -20;
        /// <summary>
        /// GWL_EXSTYLE and GWL_STYLE are the Win32 GetWindowLong indices for a window's extended
        /// and normal style. WS_VISIBLE is tested with bitwise AND against the normal style, and
        /// WS_EX_TOPMOST against the extended style. Both are declared long, so they widen any int
        /// style value they are combined with.
        /// </summary>
        public const int GWL_STYLE = -16;
        public const long WS_VISIBLE = 0x10000000L;
        public const long WS_EX_TOPMOST = 0x00000008L;

        public const int IncomingToastBorder = 10;
        public const int Swiching_Lync_Window_Size_Timer = 500;

        public const int NativeMOCLYNCMINPOS = -30000;

        //flashing window (screening until login)
        public const uint FLASHW_TRAY = 0x00000002;
        /// <summary>
        /// These are FlashWindowEx flags. FLASHW_TRAY (2) flashes the taskbar button, and
        /// FLASHW_TIMERNOFG (12) keeps flashing until the window comes to the foreground. OR-ing
        /// them gives 14.
        /// </summary>
        public const uint FLASHW_TIMERNOFG = 12;
        public const int FullscreenToggle = 10;
        public const int MousePosInitial = -999;

        // Certificate Invalid notification
        public const int AutoConfigSpinnerDimension = 20;
        /// <summary>
        /// The auto-configuration timeout is 60, in seconds by its name.
        /// </summary>
        public const int AutoConfigTimeoutSec = 60;

        public const string DisplayName = "DisplayName";
        public const string Uri = "Uri";

        // Determine culture type
        public const string CultureTypeEnglish = "en";

        // Default H264 level
        public const string H264DefaultSIPLevel = "31";
        /// <summary>
        /// The H.264 level strings differ by signaling protocol: "31" for SIP and "30" for H.323.
        /// They are text, so they are compared and sent as strings.
        /// </summary>
        public const string H264DefaultH323Level = "30";

        /// <summary>
        /// Used for webconf room number.
        /// </summary>
        public const string MYSELF_STRING = "myself";

        /// <summary>
        /// With no explicit values, these login states number 0 to 4 in declaration order, so
        /// Initial is 0 and default(EngineLoginState) is Initial. Inserting a member shifts every
        /// later number, which matters wherever the numbers are stored or compared.
        /// </summary>
        public enum EngineLoginState
        {
            Initial,
            LoggedOut,
            LoginInProgress,
            LoggedIn,
            LogoutInProgress
        }

        /// <summary>
        /// The constructor is private and empty, so code outside the class cannot create an
        /// instance. Every member is usable without one because it is a const or a nested type.
        /// </summary>
        private Constants()
        {
        }
    }
}
