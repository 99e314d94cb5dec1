/*
 * Reads the add-in's settings from the registry through RegistryHelper and writes back the ones
 * that can change. Most getters read the registry again on every access, with a fallback in code.
 * Only the provider list, the active provider, the IPO user data, the email handler and a few
 * in-memory properties are kept between calls. Initialize loads the IPO data when its subkey has
 * values, then the saved telecommuter numbers and the conference bridges. Engine-backed values
 * first call EngineConfigured with the current engine and data folders before XMLHelper is asked.
 * The voicemail number and URI handling setters raise events after writing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using Galdevia.UCA.Logger;
using Galdevia.UCA.URIHandler;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;

namespace Framework
{
    /// <summary>
    /// The add-in's configuration: every value is read from (and, where it can be changed, written to)
    /// the registry value that Constants names, under the product key (see RegistryHelper) or its
    /// provider subkeys (OneXSparkXMLProvider, RestProvider, IPORestProvider). The one-X engine's own
    /// settings (SIP, dial plan, codecs, video) come from its configurator.xml through XMLHelper.
    /// </summary>
    public class ConfigurationDataManager : IConfigurationDataManager
    {
        #region Member Variables

        private const string LOGTAG = "ConfigurationDataManager: ";

        /// <summary>
        /// Key path under HKEY_CLASSES_ROOT that detectCUIAutomationCLSID tests for existence.
        /// </summary>
        private const string CUIAUTOMATION_CLSID = "CLSID\\{ff48dba4-60ef-4201-aa87-54103eef594e}";
        /// <summary>
        /// Passed as the value name in both mail-client lookups of HasValidMailClient.
        /// </summary>
        private const string MAIL_CLIENT_DEFAULT_VALUE = "";
        private const string SKYPE_UI_KEY_NAME = "EnableSkypeUI";
        /// <summary>
        /// Paths relative to the local application data folder. Each begins with a backslash
        /// because LocalAppData has none at its end.
        /// </summary>
        private const string ADDIN_BASE_DIR = "\\Avaya\\Galdevia Communicator for Microsoft Lync";
        private const string DATA_DIR = ADDIN_BASE_DIR + "\\data";
        private const string SUPPORT_DIR = ADDIN_BASE_DIR + "\\support";
        private const string LYNC_TRACING_DIR = "\\Microsoft\\Office\\15.0\\Lync\\Tracing";
        private const string LYNC_TRACING_CRITERIA = "Lync-UccApi-*.UccApilog";
        private const string CCE_LOG_DIR = "\\Galdevia\\Collaboration\\log";

        /// <summary>
        /// Fallbacks used when the registry gives nothing. The properties read the registry each
        /// time, so a changed value takes effect on the next read.
        /// </summary>
        private const int DefaultThreadPoolSize = 4;
        private const int DefaultPIPRatio = 4;
        private const int DefaultPIPLocation = 3;
        private const int DefaultVideoWaitTimer = 10000;
        private const int DefaultEngineEnableTimeout = 30000;
        /// <summary>
        /// A string because SwitchModeTimer hands back the raw registry text rather than a parsed
        /// number.
        /// </summary>
        private const string DefaultSwitchModeTimer = "2000";
        private const int DefaultPopUpShowDelay = 500;
        private const int DefaultPopUpHideDelay = 1000;
        private const int DefaultContactButtonTimer = 1000;
        private const int DefaultTabEnabledTimer = 300;
        private const int DefaultDTMFPauseDelay = 2000;
        private const int DefaultDTMFStartDelay = 1000;
        private const int DefaultDTMFInterKeyDelay = 200;
        private const int DefaultCallHistoryMaxQTime = 60;

        /// <summary>
        /// Used in this class only by RebuildPublishedNumbers, to reach the client manager.
        /// </summary>
        private IBootstrapper myBootstrapper;
        private readonly RegistryHelper registryHelper;
        /// <summary>
        /// Each engine-backed getter here calls EngineConfigured first, passing the current engine
        /// and data folders, before it reads a value from this helper.
        /// </summary>
        private readonly XMLHelper xmlHelper = new XMLHelper();
        /// <summary>
        /// Filled by ReadConferenceData. The conferencing properties at the end of the class hand
        /// back its values without copying them.
        /// </summary>
        private readonly ConferenceConfiguration conferenceConfiguration = new ConferenceConfiguration();

        /// <summary>
        /// Built once by GetProviderTypes and never rebuilt. Later changes to SupportedProviders
        /// reach IsIPOEnvironment, which reads the labels afresh, but not this list.
        /// </summary>
        private List<ProviderType> providerTypes;
        /// <summary>
        /// Cached after the first read of ACTIVE_PROVIDER. The setter replaces it and writes it to
        /// the registry.
        /// </summary>
        private ProviderType activeProviderType;

        // IPO user data pushed by the IP Office server
        private string ipoRestServerIP = String.Empty;
        /// <summary>
        /// These stay empty until ReadIPOCurrentUserRegistryData runs. Initialize calls it only
        /// when the IPO subkey has values, and DiallingRules calls it again on every IPO read.
        /// </summary>
        private string ipoRestServerPort = String.Empty;
        private string ipoRestUserAccount = String.Empty;
        private string ipoRestUserPassword = String.Empty;
        private string ipoDialPlanOutsideLineAccessCode = String.Empty;
        private string ipoDialPlanCountryCode = String.Empty;
        private string ipoDialPlanAreaCode = String.Empty;
        private string ipoDialPlanPBXPrefix = String.Empty;
        private string ipoDialPlanInternationalAccessCode = String.Empty;
        private string ipoDialPlanLongDistanceAccessCode = String.Empty;
        private string ipoDialPlanExtensionLengthList = String.Empty;
        private string ipoDialPlanNationalPhoneNumbLengthList = String.Empty;
        private string ipoUserEnableDialingRules = String.Empty;
        private string ipoDialPlanIncludeAreaCodeValue = String.Empty;

        /// <summary>
        /// Cleared and refilled in place by RebuildPublishedNumbers, so the same collection object
        /// is kept unless the setter swaps it.
        /// </summary>
        private ObservableCollection<StringTel> prepopulatedNumbers = new ObservableCollection<StringTel>();
        /// <summary>
        /// Filled from the telecommuter file by Initialize, written back by
        /// SaveTelecommuterNumberToFile, and searched by TelecommuterNameNumberString.
        /// </summary>
        private ObservableCollection<StringTel> availableTelecommuterNumbers = new ObservableCollection<StringTel>();

        /// <summary>
        /// In-memory defaults taken from Constants. Their setters change only this object and write
        /// nothing to the registry.
        /// </summary>
        private string productName = Constants.ProductName;
        private string clientWindowName = Constants.LYNC2013_MAINWINDOW_TITLE;
        private string clientProcessName = Constants.LYNC2013_PROCESSNAME;
        /// <summary>
        /// Created on first use by EmailHandler and then reused.
        /// </summary>
        private EmailMessage emailHandler;

        #endregion

        #region Constructor

        /// <summary>
        /// Does no registry or file work. Initialize must run before the IPO fields, the
        /// telecommuter numbers and the conference bridges hold data.
        /// </summary>
        public ConfigurationDataManager(IBootstrapper bootstrapper, RegistryHelper registryHelper)
        {
            this.myBootstrapper = bootstrapper;
            this.registryHelper = registryHelper;
        }

        #endregion

        #region IManageable

        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing from " + registryHelper.ProductKeyPath);
            // IPO fields are filled only when the IPO subkey already has values. Otherwise they
            // stay empty.
            if (IPOUserRegistryDataExists())
            {
                ReadIPOCurrentUserRegistryData();
            }
            // The file path depends on OneXDataPath, so it follows the registry's data path
            // setting at the time of the call.
            LoadTelecommuterNumbersFromFile();
            // Errors from conference loading are logged inside ReadConferenceData and do not stop
            // initialization.
            ReadConferenceData();
        }

        /// <summary>
        /// No work is needed to enable, so success is reported.
        /// </summary>
        public bool Enable()
        {
            return true;
        }

        /// <summary>
        /// Nothing is held open, so disabling also just reports success.
        /// </summary>
        public bool Disable()
        {
            return true;
        }

        #endregion

        #region Registry access

        /// <summary>
        /// Shorthands for the null-subkey reads and writes. Values under the engine, REST or IPO
        /// subkeys call registryHelper directly with the subkey name.
        /// </summary>
        private string GetString(string name, string defaultValue)
        {
            return registryHelper.GetString(null, name, defaultValue);
        }

        private int GetInt(string name, int defaultValue)
        {
            return registryHelper.GetInt(null, name, defaultValue);
        }

        private bool GetBool(string name, bool defaultValue)
        {
            return registryHelper.GetBool(null, name, defaultValue);
        }

        private void SetValue(string name, object value)
        {
            registryHelper.SetValue(null, name, value);
        }

        /// <summary>
        /// Environment.GetFolderPath gives the folder without a trailing separator. Every relative
        /// path appended to it supplies its own leading backslash.
        /// </summary>
        private static string LocalAppData
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
        }

        #endregion

        #region Providers and platform

        /// <summary>
        /// The providers this installation supports (SupportedProviders, e.g. "cm323,cm323sc,telecommuter").
        /// The list is read once and shared, so the platform services see each other's changes.
        /// </summary>
        public IList<ProviderType> GetProviderTypes()
        {
            // Lazy and shared: every caller gets the same list instance.
            if (providerTypes == null)
            {
                providerTypes = new List<ProviderType>();
                foreach (string label in SupportedProviderLabels())
                {
                    // Labels are added in registry order, one entry per label, with no removal of
                    // repeats.
                    providerTypes.Add(ProviderType.GetProviderType(label));
                }
            }
            return providerTypes;
        }

        private string[] SupportedProviderLabels()
        {
            // Splits on commas, semicolons and spaces and drops empty parts: "cm323;
            // telecommuter,,ipocm" gives three labels. An empty stored value gives none.
            return GetString(Constants.SUPPORTED_PROVIDERS, Constants.PROVIDER_TYPE_CM323)
                .Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public ProviderType ActiveProviderType
        {
            get
            {
                // The registry is consulted only on the first read. Later reads return the cached
                // value even if ACTIVE_PROVIDER changes outside this object.
                if (activeProviderType == null)
                {
                    string active = GetString(Constants.ACTIVE_PROVIDER, String.Empty);
                    activeProviderType = String.IsNullOrEmpty(active) ? DefaultProviderType : ProviderType.GetProviderType(active);
                }
                return activeProviderType;
            }
            set
            {
                activeProviderType = value;
                // Stores the lower-cased label, the same form CurrentDeviceType compares against.
                SetValue(Constants.ACTIVE_PROVIDER, value.ToString().ToLower());
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ActiveProviderType = " + value);
            }
        }

        /// <summary>
        /// DefaultProvider when it is one of the supported providers, else the first supported provider.
        /// </summary>
        private ProviderType DefaultProviderType
        {
            get
            {
                // Example: supported [cm323, telecommuter] with DEFAULT_PROVIDER set to a label
                // outside the list gives cm323, the first entry. With DEFAULT_PROVIDER unset, the
                // fallback is the first supported label itself.
                IList<ProviderType> types = GetProviderTypes();
                ProviderType defaultType = ProviderType.GetProviderType(GetString(Constants.DEFAULT_PROVIDER, types.Count > 0 ? types[0].ToString() : Constants.PROVIDER_TYPE_CM323));
                // An empty supported list skips the membership test and returns whatever
                // DEFAULT_PROVIDER (or the cm323 fallback) names. Contains uses ProviderType's own
                // equality.
                return (types.Count == 0 || types.Contains(defaultType)) ? defaultType : types[0];
            }
        }

        public void ChangeActiveProviderTypeToDefault()
        {
            // Goes through the ActiveProviderType setter, so the default is both cached and
            // written to the registry.
            ActiveProviderType = DefaultProviderType;
        }

        /// <summary>
        /// A SIP endpoint cannot share control of a desk phone: an active cm323sc provider goes back to cm323.
        /// </summary>
        public bool ResetCM323SCActiveProviderForSipEndpoint()
        {
            // Returns true only when it actually switched the provider. The switch is persisted
            // through the setter.
            if (IsSIPEndPoint && ActiveProviderType == ProviderType.GetProviderType(Constants.PROVIDER_TYPE_CM323SC))
            {
                ActiveProviderType = ProviderType.GetProviderType(Constants.PROVIDER_TYPE_CM323);
                return true;
            }
            return false;
        }

        public bool IsIPOEnvironment
        {
            get
            {
                // Reads the labels afresh on each call and matches IPOREST or IPOCM
                // case-insensitively. The active provider plays no part.
                foreach (string label in SupportedProviderLabels())
                {
                    if (label.Equals(Constants.PROVIDER_TYPE_IPOREST, StringComparison.OrdinalIgnoreCase) ||
                        label.Equals(Constants.PROVIDER_TYPE_IPOCM, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string CurrentDeviceType
        {
            get
            {
                // Maps by lower-cased label: cm323 or ipocm gives the computer device type,
                // telecommuter gives the telecommuter type, and any other label, cm323sc included,
                // gives the phone type.
                string type = ActiveProviderType.ToString().ToLower();
                if (type == Constants.PROVIDER_TYPE_CM323 || type == Constants.PROVIDER_TYPE_IPOCM)
                {
                    return Constants.DEVICE_TYPE_COMPUTER;
                }
                if (type == Constants.PROVIDER_TYPE_TELECOMMUTER)
                {
                    return Constants.DEVICE_TYPE_TELECOMMUTER;
                }
                return Constants.DEVICE_TYPE_PHONE;
            }
        }

        public string SystemType
        {
            get { return GetString(Constants.SystemType, String.Empty); }
        }

        public bool IsSIPEndPoint
        {
            get
            {
                // A missing protocol falls back to UNDEFINED's name, which never equals SIP. The
                // comparison ignores case, so "sip" also counts.
                string protocol = GetString(Constants.SignalProtocol, SignalProtocol.UNDEFINED.ToString());
                return protocol.Equals(SignalProtocol.SIP.ToString(), StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool VDIEnvironment
        {
            get { return GetBool(Constants.VDIEnvironment, false); }
        }

        public RemoteClient PreviousRemoteClient
        {
            get
            {
                RemoteClient client;
                // Enum.TryParse ignores case here, so "vdi" gives RemoteClient.VDI. Empty or
                // unknown text gives UNDEFINED.
                return Enum.TryParse(GetString(Constants.PREVIOUSREMOTECLIENT, String.Empty), true, out client) ? client : RemoteClient.UNDEFINED;
            }
            // Stored as the enum name, which the getter parses back.
            set { SetValue(Constants.PREVIOUSREMOTECLIENT, value.ToString()); }
        }

        public bool IsPreviousRemoteClientVDI
        {
            get { return PreviousRemoteClient == RemoteClient.VDI; }
        }

        public IList<string> PBXPrefixes
        {
            get
            {
                // A new list on every read, split on commas, semicolons and spaces like
                // SupportedProviders.
                return new List<string>(GetString(Constants.PBX_PREFIXES, String.Empty)
                    .Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        #endregion

        #region IP Office user data

        public void updateIPOUserRegistryData(string keyName, object value)
        {
            // Writes to the registry only. The cached IPO fields keep their old values until
            // ReadIPOCurrentUserRegistryData runs again.
            registryHelper.SetValue(Constants.IPOREST_REGISTRY_SUBKEY, keyName, value);
        }

        public bool IPOUserRegistryDataExists()
        {
            // Asks RegistryHelper whether the IPO subkey holds any values. Initialize and
            // DiallingRules use this to decide whether to read the IPO data.
            return registryHelper.UserKeyHasValues(Constants.IPOREST_REGISTRY_SUBKEY);
        }

        public void ReadIPOCurrentUserRegistryData()
        {
            // Every field is overwritten, with empty text for any value the subkey lacks, so a
            // value removed from the registry also clears its field.
            ipoRestServerIP = GetIPO(Constants.IPOREST_REGISTRY_SERVER_IP);
            ipoRestServerPort = GetIPO(Constants.IPOREST_REGISTRY_SERVER_PORT);
            ipoRestUserAccount = GetIPO(Constants.IPOREST_USER_ACCOUNT);
            ipoRestUserPassword = GetIPO(Constants.IPOREST_USER_PASSWORD);
            ipoDialPlanOutsideLineAccessCode = GetIPO(Constants.IPOREST_REGISTRY_DP_OUTSIDE_CODE);
            ipoDialPlanCountryCode = GetIPO(Constants.IPOREST_REGISTRY_DP_COUNTRY_CODE);
            ipoDialPlanAreaCode = GetIPO(Constants.IPOREST_REGISTRY_DP_AREA_CODE);
            ipoDialPlanPBXPrefix = GetIPO(Constants.IPOREST_REGISTRY_DP_PBX_PREFIX);
            ipoDialPlanInternationalAccessCode = GetIPO(Constants.IPOREST_REGISTRY_DP_INTERNATIONAL_CODE);
            ipoDialPlanLongDistanceAccessCode = GetIPO(Constants.IPOREST_REGISTRY_DP_LONG_DISTANCE_CODE);
            ipoDialPlanExtensionLengthList = GetIPO(Constants.IPOREST_REGISTRY_DP_EXTENSION_LENGTH_LIST);
            ipoDialPlanNationalPhoneNumbLengthList = GetIPO(Constants.IPOREST_REGISTRY_DP_NATIONAL_PHONE_LENGTH_LIST);
            ipoUserEnableDialingRules = GetIPO(Constants.IPOREST_REGISTRY_DP_USER_ENABLE_DIAL_RULES);
            ipoDialPlanIncludeAreaCodeValue = GetIPO(Constants.IPOREST_REGISTRY_DP_INCLUDE_AREA_CODE);
            // The log line names only the server address and port.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IPO user data read, server " + ipoRestServerIP + ":" + ipoRestServerPort);
        }

        private string GetIPO(string name)
        {
            return registryHelper.GetString(Constants.IPOREST_REGISTRY_SUBKEY, name, String.Empty);
        }

        /// <summary>
        /// Snapshots from the last ReadIPOCurrentUserRegistryData call, empty before the first one.
        /// </summary>
        public string IPORestServerIP { get { return ipoRestServerIP; } }
        public string IPORestServerPort { get { return ipoRestServerPort; } }
        public string IPORestUserAccount { get { return ipoRestUserAccount; } }
        public string IPORestUserPassword { get { return ipoRestUserPassword; } }
        public string IPODialPlanOutsideLineAccessCode { get { return ipoDialPlanOutsideLineAccessCode; } }
        public string IPODialPlanCountryCode { get { return ipoDialPlanCountryCode; } }
        public string IPODialPlanAreaCode { get { return ipoDialPlanAreaCode; } }
        public string IPODialPlanPBXPrefix { get { return ipoDialPlanPBXPrefix; } }
        public string IPODialPlanInternationalAccessCode { get { return ipoDialPlanInternationalAccessCode; } }
        public string IPODialPlanLongDistanceAccessCode { get { return ipoDialPlanLongDistanceAccessCode; } }
        public string IPODialPlanExtensionLengthList { get { return ipoDialPlanExtensionLengthList; } }
        public string IPODialPlanNationalPhoneNumbLengthList { get { return ipoDialPlanNationalPhoneNumbLengthList; } }
        public string IPOUserEnableDialingRules { get { return ipoUserEnableDialingRules; } }
        public string IPODialPlanIncludeAreaCodeValue { get { return ipoDialPlanIncludeAreaCodeValue; } }

        #endregion

        #region Dialling and codec rules

        /// <summary>
        /// The dial plan: on IP Office the one the server pushed to the user's registry,
        /// else the one-X engine's (configurator.xml, with its defaults); with the pattern rules of dialingRules.xml.
        /// </summary>
        public DiallingRules DiallingRules
        {
            get
            {
                // Both conditions must hold: an IPO label among the supported providers and values
                // in the IPO subkey. Otherwise the engine's dial plan is used.
                if (IsIPOEnvironment && IPOUserRegistryDataExists())
                {
                    // Re-read on each access, so values the server has just written are picked up
                    // without a restart.
                    ReadIPOCurrentUserRegistryData();
                    DiallingRules rules = new DiallingRules(this);
                    rules.OutsideLinePrefix = ipoDialPlanOutsideLineAccessCode;
                    rules.CountryCode = ipoDialPlanCountryCode;
                    rules.AreaCode = ipoDialPlanAreaCode;
                    rules.ExchangeCode = ipoDialPlanPBXPrefix;
                    rules.InternationalPrefix = ipoDialPlanInternationalAccessCode;
                    rules.LongDistancePrefix = ipoDialPlanLongDistanceAccessCode;
                    rules.ExtensionLengths = ipoDialPlanExtensionLengthList;
                    rules.NationalLengths = ipoDialPlanNationalPhoneNumbLengthList;
                    rules.UserEnableDialingRules = ipoUserEnableDialingRules;
                    // The area code doubles as the local call prefix only when the include flag
                    // reads true through RegistryHelper.ToBool, with false as fallback. For
                    // example, flag true with area code 555 gives "555"; flag false gives empty.
                    rules.LocalCallPrefix = RegistryHelper.ToBool(ipoDialPlanIncludeAreaCodeValue, false) ? ipoDialPlanAreaCode : String.Empty;
                    return rules;
                }

                // The result is ignored: the engine rules are read whether or not the engine check
                // succeeds.
                EngineConfigured();
                DiallingRules engineRules = xmlHelper.GetDiallingRules();
                // Called for its effect on engineRules with this configuration. The returned value
                // is not used.
                engineRules.HasPatternMatch(this);
                return engineRules;
            }
        }

        public CodecRules CodecRules
        {
            get
            {
                // Same pattern as the engine dial plan: the engine check runs first and its result
                // is ignored.
                EngineConfigured();
                return xmlHelper.GetCodecRules();
            }
        }

        #endregion

        #region one-X engine

        public bool EngineConfigured()
        {
            // Passes the engine and data folders as they are read now, so a changed registry path
            // is honoured on the next call.
            return xmlHelper.EngineConfigured(OneXEngineDirectory, OneXDataPath);
        }

        public bool OneXConfigured
        {
            // Kept under the engine subkey. The setter also mirrors the value into xmlHelper.
            get { return registryHelper.GetBool(Constants.ENGINE_REGISTRY_SUBKEY, Constants.ONE_X_CONFIGURED, false); }
            set
            {
                registryHelper.SetValue(Constants.ENGINE_REGISTRY_SUBKEY, Constants.ONE_X_CONFIGURED, value);
                xmlHelper.OneXConfigured = value;
            }
        }

        public void UpdateOneXConfiguredInfo()
        {
            // Recomputes the flag from the XML check and persists it through the setter.
            OneXConfigured = EngineConfigured();
        }

        /// <summary>
        /// The engine's folder: MergedEnginePath of the provider key, else InstallPath of the common engine's settings.
        /// </summary>
        public string OneXEngineDirectory
        {
            get
            {
                // The engine subkey's path value comes first. The machine-wide engine settings are
                // consulted only when it is null or empty.
                string dir = registryHelper.GetString(Constants.ENGINE_REGISTRY_SUBKEY, Constants.RegistryCommonEnginePath, null);
                if (String.IsNullOrEmpty(dir))
                {
                    // Tries the install-path value under the engine settings path first, then the
                    // same value under the x64 path.
                    object path = registryHelper.GetValue(Registry.LocalMachine, EngineSettingsRegistryPath, Constants.GaldeviaEngineInstallPath)
                        ?? registryHelper.GetValue(Registry.LocalMachine, Constants.CommonEngineX64RegistryPath + Constants.CommonEngineRegistrySubkey, Constants.GaldeviaEngineInstallPath);
                    // With neither found, the directory is empty, so EnginePath becomes a
                    // backslash followed by the engine executable name.
                    dir = path == null ? String.Empty : path.ToString();
                }
                // Trailing backslashes are removed so EnginePath adds exactly one: "C:\Engine\"
                // becomes "C:\Engine", giving "C:\Engine\" plus the executable name.
                return dir.TrimEnd('\\');
            }
        }

        public string EnginePath
        {
            get { return OneXEngineDirectory + "\\" + Constants.CommonEngineExe; }
        }

        public string EngineSettingsRegistryPath
        {
            // The two constants are joined with no separator added between them.
            get { return Constants.CommonEngineRegistryPath + Constants.CommonEngineRegistrySubkey; }
        }

        public string EngineVersion
        {
            // A compile-time constant, not read from the registry.
            get { return Constants.ADDIN_VERSION_TO_ENGINE; }
        }

        public string OneXDataPath
        {
            // The registry holds a path relative to the local application data folder, with
            // DATA_DIR as fallback, so the stored value needs its own leading backslash.
            get { return LocalAppData + registryHelper.GetString(Constants.ENGINE_REGISTRY_SUBKEY, Constants.ONE_X_REGISTRY_DATA_PATH_EXTENSION, DATA_DIR); }
        }

        public string OneXLogPath
        {
            // Built the same way as OneXDataPath, with Constants.LOG_DIR as the fallback.
            get { return LocalAppData + registryHelper.GetString(Constants.ENGINE_REGISTRY_SUBKEY, Constants.OneXRegistryLogPathExtension, Constants.LOG_DIR); }
        }

        public string SparkProviderIPAddress
        {
            // Falls back to the loopback address when the engine subkey has no server IP.
            get { return registryHelper.GetString(Constants.ENGINE_REGISTRY_SUBKEY, Constants.ONE_X_REGISTRY_SERVER_IP, "127.0.0.1"); }
        }

        public string SaceProviderPort
        {
            // The port is kept as text. The fallback is Constants.DEFAULT_PORT formatted as a
            // string.
            get { return registryHelper.GetString(Constants.ENGINE_REGISTRY_SUBKEY, Constants.RegistryServerPort, Constants.DEFAULT_PORT.ToString()); }
            set { registryHelper.SetValue(Constants.ENGINE_REGISTRY_SUBKEY, Constants.RegistryServerPort, value); }
        }

        public string OneXProviderEnabled
        {
            // Returned as text, "true" by default. Callers do their own parsing.
            get { return registryHelper.GetString(Constants.ENGINE_REGISTRY_SUBKEY, Constants.ONE_X_REGISTRY_ENABLED, "true"); }
        }

        public string GetPbxStationNumberMaxLength()
        {
            // Empty when the value is unset.
            return GetString(Constants.ONE_X_PBXSTATIONNUMBERMAXLENGTH, String.Empty);
        }

        public int OneXSetCallFwdWaitingTimer
        {
            // The stored value is raised to at least Set_Call_Fwd_Waiting_Timer_MIN, so zero or a
            // negative entry reads as the minimum.
            get { return Math.Max(GetInt(Constants.ONE_X_SET_CALL_FWD_WAITING_TIMER, Constants.Set_Call_Fwd_Waiting_Timer_DEFAULT), Constants.Set_Call_Fwd_Waiting_Timer_MIN); }
        }

        public int EngineEnableTimeout
        {
            // Defaults to 30000. The setter writes the value as given, without a range check.
            get { return GetInt(Constants.ONE_X_ENABLE_TIMEOUT, DefaultEngineEnableTimeout); }
            set { SetValue(Constants.ONE_X_ENABLE_TIMEOUT, value); }
        }

        public string OneXLogGetSettings
        {
            // Text flag with "false" as fallback.
            get { return GetString(Constants.ONE_X_ENABLE_LOG_FOR_GETSETTINGS, "false"); }
        }

        /// <summary>
        /// Each of these runs the engine check and ignores its result before returning the helper's
        /// current value.
        /// </summary>
        public string SipProxyServerList { get { EngineConfigured(); return xmlHelper.SipProxyServerList; } }
        public string SipControllerList { get { EngineConfigured(); return xmlHelper.SipControllerList; } }
        public string SipDomain { get { EngineConfigured(); return xmlHelper.SipDomain; } }
        public string EnableH264 { get { EngineConfigured(); return xmlHelper.EnableH264; } }
        public string EnableH2631998 { get { EngineConfigured(); return xmlHelper.EnableH2631998; } }
        public string EnableH263 { get { EngineConfigured(); return xmlHelper.EnableH263; } }
        public string VideoAutoStart { get { EngineConfigured(); return xmlHelper.VideoAutoStart; } }
        public string UserSessionMaxBitRate { get { EngineConfigured(); return xmlHelper.UserSessionMaxBitRate; } }
        public string UserEnableVideo { get { EngineConfigured(); return xmlHelper.UserEnableVideo; } }
        public string UserOverridePorts { get { EngineConfigured(); return xmlHelper.UserOverridePorts; } }
        public string UserOverridePortLow { get { EngineConfigured(); return xmlHelper.UserOverridePortLow; } }
        public string UserOverridePortRange { get { EngineConfigured(); return xmlHelper.UserOverridePortRange; } }

        #endregion

        #region REST provider

        public string GetRestProviderIPAddress()
        {
            // Empty when unset, while the ports fall back to "80" and "443". All are returned as
            // text.
            return registryHelper.GetString(Constants.REST_REGISTRY_SUBKEY, Constants.REST_REGISTRY_SERVER_IP, String.Empty);
        }

        public string GetRestProviderPort()
        {
            return registryHelper.GetString(Constants.REST_REGISTRY_SUBKEY, Constants.REST_REGISTRY_SERVER_PORT, "80");
        }

        public string GetRestProviderHttpsPort()
        {
            return registryHelper.GetString(Constants.REST_REGISTRY_SUBKEY, Constants.REST_REGISTRY_SERVER_HTTPS_PORT, "443");
        }

        public string GetRestProviderHttpsEnable()
        {
            // Text flags with "false" as fallback. Callers parse them.
            return registryHelper.GetString(Constants.REST_REGISTRY_SUBKEY, Constants.REST_REGISTRY_HTTPS_ENABLED, "false");
        }

        public string GetRestProviderEnable()
        {
            return registryHelper.GetString(Constants.REST_REGISTRY_SUBKEY, Constants.REST_REGISTRY_ENABLED, "false");
        }

        public string GetRestForceNoCache()
        {
            return registryHelper.GetString(Constants.REST_REGISTRY_SUBKEY, Constants.REST_FORCE_NO_CACHE, "false");
        }

        public string LastDeclinedSessionOnRestProvider
        {
            // Kept in the registry under the REST subkey, so the value outlasts this object.
            get { return registryHelper.GetString(Constants.REST_REGISTRY_SUBKEY, Constants.REST_REGISTRY_LAST_DECLINED_SESSION, String.Empty); }
            set { registryHelper.SetValue(Constants.REST_REGISTRY_SUBKEY, Constants.REST_REGISTRY_LAST_DECLINED_SESSION, value); }
        }

        #endregion

        #region Numbers

        public Tel TelecommuterNumber
        {
            get
            {
                string number = GetString(Constants.TELECOMMUTER_NUMBER, String.Empty);
                // An empty stored value gives Tel.EMPTY. Any other gives a TelString built from
                // the stored text.
                return String.IsNullOrEmpty(number) ? Tel.EMPTY : new TelString(number);
            }
            // Null is stored as empty text, which the getter turns back into Tel.EMPTY.
            set { SetValue(Constants.TELECOMMUTER_NUMBER, value == null ? String.Empty : value.ToString()); }
        }

        /// <summary>
        /// "name: number" of the telecommuter number when it is one of the known numbers, else the number.
        /// </summary>
        public string TelecommuterNameNumberString
        {
            get
            {
                // Matches on the number's text form.
                string number = TelecommuterNumber.ToString();
                foreach (StringTel entry in availableTelecommuterNumbers)
                {
                    string text = entry.ToString();
                    // Entries are written as name, separator, number, as in "Home: 5551234". The
                    // text after the trimmed separator, trimmed again, is compared with the
                    // number. The first matching entry wins.
                    int separator = text.IndexOf(Constants.TELECOMMUTER_SEPARATOR.Trim());
                    if (separator >= 0 && text.Substring(separator + 1).Trim() == number)
                    {
                        return text;
                    }
                }
                // With no matching entry the bare number is returned, so callers always get a
                // displayable string.
                return number;
            }
        }

        public ObservableCollection<StringTel> PrepopulatedNumbers
        {
            get { return prepopulatedNumbers; }
            set { prepopulatedNumbers = value; }
        }

        public ObservableCollection<StringTel> AvailableTelecommuterNumbers
        {
            get { return availableTelecommuterNumbers; }
            set { availableTelecommuterNumbers = value; }
        }

        /// <summary>
        /// The numbers the user published in the client (work, mobile, home, other) offered as telecommuter numbers.
        /// </summary>
        public void RebuildPublishedNumbers()
        {
            // Cleared before the null checks, so a missing client manager leaves the list empty
            // rather than stale.
            prepopulatedNumbers.Clear();
            if (myBootstrapper == null || myBootstrapper.ClientManager == null)
            {
                return;
            }
            // Read in a fixed order (work, mobile, home, other). Null or empty numbers are
            // skipped, so the list can hold anywhere from zero to four entries.
            foreach (string label in new string[] { Tel.WorkString, Tel.MobileString, Tel.HomeString, Tel.OtherString })
            {
                Tel number = myBootstrapper.ClientManager.ObtainMyPhoneNumber(PhoneNumberType.GetType(label));
                if (!Tel.IsNullOrEmpty(number))
                {
                    prepopulatedNumbers.Add(new StringTel(label, number));
                }
            }
        }

        private string TelecommuterNumberFile
        {
            // Lives in OneXDataPath, so it moves if the registry's data path changes.
            get { return OneXDataPath + "\\" + Constants.TELECOMMUTER_NUMBER_FILE; }
        }

        /// <summary>
        /// Saves the user's telecommuter numbers, one "name: number" a line.
        /// </summary>
        public void SaveTelecommuterNumberToFile()
        {
            try
            {
                // Directory.CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(TelecommuterNumberFile));
                List<string> lines = new List<string>();
                foreach (StringTel entry in availableTelecommuterNumbers)
                {
                    lines.Add(entry.ToString());
                }
                // Replaces the whole file. Each line is an entry's ToString, the form
                // LoadTelecommuterNumbersFromFile splits on TELECOMMUTER_SEPARATOR.
                File.WriteAllLines(TelecommuterNumberFile, lines.ToArray());
            }
            catch (Exception e)
            {
                // Errors are logged, not thrown, so callers never learn that a save failed.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Cannot save " + TelecommuterNumberFile + ": " + e.Message);
            }
        }

        private void LoadTelecommuterNumbersFromFile()
        {
            try
            {
                // A missing file leaves the collection as it is, not cleared.
                if (!File.Exists(TelecommuterNumberFile))
                {
                    return;
                }
                // Entries read before any error stay in the collection, because the exception is
                // caught only after the loop.
                availableTelecommuterNumbers.Clear();
                foreach (string line in File.ReadAllLines(TelecommuterNumberFile))
                {
                    int separator = line.IndexOf(Constants.TELECOMMUTER_SEPARATOR);
                    // A separator at index 0 or not found skips the line, so entries with an empty
                    // name or no separator are dropped.
                    if (separator > 0)
                    {
                        // The name is the text before the separator. The number starts after the
                        // full, untrimmed separator, unlike the trimmed search in
                        // TelecommuterNameNumberString.
                        availableTelecommuterNumbers.Add(new StringTel(line.Substring(0, separator),
                            new TelString(line.Substring(separator + Constants.TELECOMMUTER_SEPARATOR.Length))));
                    }
                }
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Cannot read " + TelecommuterNumberFile + ": " + e.Message);
            }
        }

        /// <summary>
        /// Kept in memory only, never written to the registry.
        /// </summary>
        public Tel LastNumberDialed { get; set; }

        public string LastNumberDialedContextString { get; set; }

        /// <summary>
        /// Raised by the VoicemailDN setter after the registry write.
        /// </summary>
        public event EventHandler<EventArgs> VoicemailDNChanged;

        public Tel VoicemailDN
        {
            get
            {
                string number = GetString(Constants.VoiceMailDN, String.Empty);
                return String.IsNullOrEmpty(number) ? Tel.EMPTY : new TelString(number);
            }
            set
            {
                // Writes and then notifies on every set, even when the number is unchanged. Null
                // is stored as empty text.
                SetValue(Constants.VoiceMailDN, value == null ? String.Empty : value.ToString());
                // The handler is copied to a local before the null test, so an unsubscribe on
                // another thread cannot null it between the test and the call.
                EventHandler<EventArgs> handler = VoicemailDNChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Kept in memory only.
        /// </summary>
        public string MyClientName { get; set; }

        public void SetIPHash(string hash)
        {
            // Stored as given, with no hashing or checking here.
            SetValue(Constants.IPHash, hash);
        }

        public string GetIPHash()
        {
            return GetString(Constants.IPHash, String.Empty);
        }

        public void SetCallsInACallAtShutdown(string status)
        {
            // Null is stored as empty text, which GetOngoingCallsAtLastShutdown reads back as no
            // entries.
            SetValue(Constants.ONGOING_CALLS_AT_LAST_SHUTDOWN, status ?? String.Empty);
        }

        public string[] GetOngoingCallsAtLastShutdown()
        {
            // Splits on commas and semicolons and drops empty parts: "a,b;;c" gives three entries,
            // and empty text gives none.
            return GetString(Constants.ONGOING_CALLS_AT_LAST_SHUTDOWN, String.Empty).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion

        #region Product, client and paths

        public string ProductName
        {
            // Only in memory. EmailHandler copies it into the subject once, when it first creates
            // the message.
            get { return productName; }
            set { productName = value; }
        }

        public string ProjectName
        {
            get { return Constants.LYNC2013_PROJECT_NAME; }
        }

        public bool IsForMoc
        {
            // Compares two constants, so the result is fixed at build time and no registry value
            // affects it.
            get { return ProjectName == Constants.MOC_PROJECT_NAME; }
        }

        public string MessageBoxTitle
        {
            // The title follows IsForMoc, so it is also fixed at build time.
            get { return IsForMoc ? Constants.MOC_MESSAGE_BOX_TITLE : Constants.LYNC_MESSAGE_BOX_TITLE; }
        }

        /// <summary>
        /// The assembly whose resources hold the icons: the add-in program itself.
        /// </summary>
        public string IconAssembly
        {
            get
            {
                // GetEntryAssembly returns null when the process was started from unmanaged code.
                // ProjectName is then used instead.
                Assembly entry = Assembly.GetEntryAssembly();
                return entry == null ? ProjectName : entry.GetName().Name;
            }
        }

        public string ProjectPath
        {
            // The APPLICATION_PATH registry value overrides the installation path found by
            // Utilities.
            get { return GetString(Constants.APPLICATION_PATH, Utilities.GetInstallationPath()); }
        }

        public string WaveFileDirectory
        {
            // Sound files are looked for in the project folder itself.
            get { return ProjectPath; }
        }

        public string GetAddinSupportDirectory
        {
            get { return LocalAppData + SUPPORT_DIR; }
        }

        public string LyncNativeTracingFilePath
        {
            get { return LocalAppData + LYNC_TRACING_DIR; }
        }

        public string LyncNativeTracingFileCriteria
        {
            get { return LYNC_TRACING_CRITERIA; }
        }

        public string CCELogDirectory
        {
            get { return LocalAppData + CCE_LOG_DIR; }
        }

        public string AddinVersionNumber
        {
            get { return GetString(Constants.VersionNum, Assembly.GetExecutingAssembly().GetName().Version.ToString()); }
        }

        public string AddinBuildNumber
        {
            get { return GetString(Constants.BuildNum, Assembly.GetExecutingAssembly().GetName().Version.Build.ToString()); }
        }

        public string SupportEmailAddress
        {
            get { return GetString(Constants.SUPPORTED_EMAIL_ADDRESS, String.Empty); }
        }

        public EmailMessage EmailHandler
        {
            get
            {
                // Built once: later changes to ProductName or SupportEmailAddress do not reach a
                // handler that already exists.
                if (emailHandler == null)
                {
                    emailHandler = new EmailMessage();
                    emailHandler.Subject = ProductName;
                    // No recipient is added when no support address is configured, so the message
                    // then starts with an empty recipient list.
                    if (!String.IsNullOrEmpty(SupportEmailAddress))
                    {
                        emailHandler.Recipients.Add(new Recipient(SupportEmailAddress));
                    }
                }
                return emailHandler;
            }
        }

        public bool HasValidMailClient
        {
            get
            {
                // Looks under the 32-bit mail client path first, then the x64 path. True only when
                // a non-empty value is found.
                object client = registryHelper.GetValue(Registry.LocalMachine, Constants.MAILCLIENT_REGISTRY_PATH, MAIL_CLIENT_DEFAULT_VALUE)
                    ?? registryHelper.GetValue(Registry.LocalMachine, Constants.MAILCLIENT_X64_REGISTRY_PATH, MAIL_CLIENT_DEFAULT_VALUE);
                return client != null && !String.IsNullOrEmpty(client.ToString());
            }
        }

        public string ClientWindowName
        {
            get { return clientWindowName; }
            set { clientWindowName = value; }
        }

        public string ClientProcessName
        {
            get { return clientProcessName; }
            set { clientProcessName = value; }
        }

        /// <summary>
        /// The file version of the running client program.
        /// </summary>
        public string NativeClientVersion
        {
            get
            {
                try
                {
                    // Only the first process with the client's name is examined. With none
                    // running, the result is empty.
                    foreach (Process process in Process.GetProcessesByName(ClientProcessName))
                    {
                        return process.MainModule.FileVersionInfo.FileVersion;
                    }
                }
                catch (Exception e)
                {
                    // Failures such as MainModule access being refused are logged, and empty text
                    // is returned.
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "NativeClientVersion: " + e.Message);
                }
                return String.Empty;
            }
        }

        public string NativeClientSDKVersion
        {
            get
            {
                // DisplayVersion under the SDK's uninstall path, then its x64 path. Empty when
                // neither has it.
                object version = registryHelper.GetValue(Registry.LocalMachine, Constants.LYNC2013_SDK_VERSION_REGISTRY_PATH, "DisplayVersion")
                    ?? registryHelper.GetValue(Registry.LocalMachine, Constants.LYNC2013_SDK_VERSION_X64_REGISTRY_PATH, "DisplayVersion");
                return version == null ? String.Empty : version.ToString();
            }
        }

        public bool detectCUIAutomationCLSID()
        {
            try
            {
                // Only the key's presence counts. The using block closes it again.
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(CUIAUTOMATION_CLSID))
                {
                    return key != null;
                }
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "detectCUIAutomationCLSID: " + e.Message);
                return false;
            }
        }

        public string AddinLanguage
        {
            // Falls back to the current UI culture name, such as "en-US".
            get { return GetString(Constants.AddinLanguage, CultureInfo.CurrentUICulture.Name); }
            set { SetValue(Constants.AddinLanguage, value); }
        }

        public bool WebCollaborationSupported { get; set; }

        public bool IsCopyRequired { get; set; }

        #endregion

        #region Debug and URI handling

        public bool isInDebugMode()
        {
            // DefaultDebug is the fallback for Debug, and false is the fallback for DefaultDebug,
            // so a per-user Debug value always wins.
            return GetBool(Constants.Debug, GetBool(Constants.DefaultDebug, false));
        }

        public void ChangeDebugMode(bool debugMode)
        {
            // Writes Debug only. DefaultDebug is left as it is.
            SetValue(Constants.Debug, debugMode);
        }

        /// <summary>
        /// Raised by the two Change methods after their registry writes, carrying the URI type and
        /// its new state.
        /// </summary>
        public event EventHandler<HandledURIChangedEventArgs> HandledURIChanged;

        public bool IsTelURIProtocolHandlingEnabled
        {
            // Both protocols are handled unless the registry turns them off.
            get { return GetBool(Constants.TelURIProtocolHandlingEnabled, true); }
        }

        public bool IsCalltoURIProtocolHandlingEnabled
        {
            get { return GetBool(Constants.CalltoURIProtocolHandlingEnabled, true); }
        }

        public void ChangeTelURIProtocolHandlingEnabled(bool telURIProtocolHandlingEnabled)
        {
            SetValue(Constants.TelURIProtocolHandlingEnabled, telURIProtocolHandlingEnabled);
            // Notifies after writing, and also when the value is unchanged.
            RaiseHandledURIChanged(URIType.TEL, telURIProtocolHandlingEnabled);
        }

        public void ChangeCalltoURIProtocolHandlingEnabled(bool calltoURIProtocolHandlingEnabled)
        {
            SetValue(Constants.CalltoURIProtocolHandlingEnabled, calltoURIProtocolHandlingEnabled);
            RaiseHandledURIChanged(URIType.CALLTO, calltoURIProtocolHandlingEnabled);
        }

        private void RaiseHandledURIChanged(URIType uriType, bool isHandled)
        {
            // Copied to a local before the null test so an unsubscribe between the test and the
            // call cannot cause a null call.
            EventHandler<HandledURIChangedEventArgs> handler = HandledURIChanged;
            if (handler != null)
            {
                handler(this, new HandledURIChangedEventArgs(uriType, isHandled));
            }
        }

        public bool URLHandlerSendHash
        {
            get { return GetBool(Constants.URLHandlerSendHash, false); }
        }

        public bool DurationTimersEnabled
        {
            get { return GetBool(Constants.DurationTimersEnabled, false); }
        }

        public int DurationTimer
        {
            // Zero when unset. The unit is whatever DurationTimerInSeconds names.
            get { return GetInt(Constants.DurationTimerInSeconds, 0); }
        }

        public string PassKey
        {
            // Read and written as plain registry text.
            get { return GetString(Constants.PassKey, String.Empty); }
            set { SetValue(Constants.PassKey, value); }
        }

        #endregion

        #region Features

        public bool PublishPresenceEnabled()
        {
            // Presence publishing is on unless the registry turns it off.
            return GetBool(Constants.PUBLISH_PRESENCE_ENABLED, true);
        }

        public string SwitchModeTimer
        {
            get { return GetString(Constants.SwitchModeTimer, DefaultSwitchModeTimer); }
        }

        public string EnableRedirect
        {
            // Text flags with "true" as fallback, left for callers to parse.
            get { return GetString(Constants.EnableRedirect, "true"); }
        }

        public string EnableDTMF
        {
            get { return GetString(Constants.EnableDTMF, "true"); }
        }

        public bool EnableCFW
        {
            // Parsed here as a bool, true unless turned off.
            get { return GetBool(Constants.EnableCFWD, true); }
        }

        public bool IMAutoHiding
        {
            get { return GetBool(Constants.IMAUTOHIDING, false); }
        }

        public bool EnableSmallPhoneIcon
        {
            get { return GetBool(Constants.SmallPhoneIcon, false); }
        }

        public bool BossModeIsAvailable
        {
            get { return GetBool(Constants.BOSS_MODE_IS_AVAILABLE, false); }
        }

        public bool BossModeIsEnabled
        {
            // The setter writes straight to the registry. Reads pick the change up at once.
            get { return GetBool(Constants.BOSS_MODE_REGISTRY_VALUE, false); }
            set { SetValue(Constants.BOSS_MODE_REGISTRY_VALUE, value); }
        }

        public bool SkipValidateSameNumber
        {
            get { return GetBool(Constants.SkipValidateSameNumber, false); }
            set { SetValue(Constants.SkipValidateSameNumber, value); }
        }

        public bool CallHistoryEnabled
        {
            // Read and written by the call history settings page, which compares against it before
            // saving.
            get { return GetBool(Constants.CallHistoryEnabled, false); }
            set { SetValue(Constants.CallHistoryEnabled, value); }
        }

        public bool IsWriteMissedCallsToInbox
        {
            get { return GetBool(Constants.MissedCallsToInbox, false); }
        }

        public int CallHistoryMaxQTime
        {
            // Falls back to DefaultCallHistoryMaxQTime (60).
            get { return GetInt(Constants.CallHistoryMaxQTime, DefaultCallHistoryMaxQTime); }
        }

        public bool KillProcessOnSignOut
        {
            get { return GetBool(Constants.KillProcessOnSignout, false); }
        }

        public string CertificateExpiryNotificationTime
        {
            // Kept as text. CertificateManager parses it with Int32.TryParse and uses its own
            // default when parsing fails.
            get { return GetString(Constants.CertificateExpiryNotificationTime, Constants.DefaultDaysToCertExpiration.ToString()); }
            set { SetValue(Constants.CertificateExpiryNotificationTime, value); }
        }

        public bool AutoConfigEnabled
        {
            // Auto configuration is on unless the registry turns it off.
            get { return GetBool(Constants.AutoConfigEnabled, true); }
            set { SetValue(Constants.AutoConfigEnabled, value); }
        }

        public string DiscoveryFileRegPath
        {
            // The product key path, also used by SetDiscoveryFileUrl under either registry hive.
            get { return registryHelper.ProductKeyPath; }
        }

        public string DiscoveryFileUrl
        {
            // Read through the null-subkey helper. SetDiscoveryFileUrl can write the value in
            // either hive.
            get { return GetString(Constants.SettingsFileUrlKey, String.Empty); }
        }

        public bool SetDiscoveryFileUrl(string url, bool applyForAllUsers)
        {
            try
            {
                // CreateSubKey opens the key or creates it. A LocalMachine write can be refused
                // without administrator rights, in which case the error is logged and false is
                // returned.
                using (RegistryKey key = (applyForAllUsers ? Registry.LocalMachine : Registry.CurrentUser).CreateSubKey(DiscoveryFileRegPath))
                {
                    // Null is stored as empty text.
                    key.SetValue(Constants.SettingsFileUrlKey, url ?? String.Empty);
                }
                return true;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "SetDiscoveryFileUrl: " + e.Message);
                return false;
            }
        }

        #endregion

        #region Timers and sizes

        public int TaskLogIntervalInSeconds
        {
            // Zero when unset.
            get { return GetInt(Constants.TaskManagerLogIntervalInSeconds, 0); }
        }

        public int ThreadPoolSize
        {
            // Falls back to DefaultThreadPoolSize (4).
            get { return GetInt(Constants.ThreadPoolSize, DefaultThreadPoolSize); }
        }

        public int PopUpShowDelay
        {
            get { return GetInt(Constants.PopupShowDelay, DefaultPopUpShowDelay); }
        }

        public int PopUpHideDelay
        {
            get { return GetInt(Constants.PopupHideDelay, DefaultPopUpHideDelay); }
        }

        public int SuspendStartupDelay
        {
            // Zero when unset. The registry constant's name gives the unit as milliseconds.
            get { return GetInt(Constants.SuspendStartupDelayMilliseconds, 0); }
        }

        public int ContactButtonTimer
        {
            // Fallback 1000, with the registry constant naming milliseconds.
            get { return GetInt(Constants.ContactButtonTimerMilliseconds, DefaultContactButtonTimer); }
        }

        public int TabEnabledTimer
        {
            get { return GetInt(Constants.TabEnabledTimerMilliseconds, DefaultTabEnabledTimer); }
        }

        public int DTMFPauseDelay
        {
            // Fallbacks of 2000, 1000 and 200 for the pause, start and inter-key DTMF delays.
            get { return GetInt(Constants.DTMFPauseDelay, DefaultDTMFPauseDelay); }
        }

        public int DTMFStartDelay
        {
            get { return GetInt(Constants.DTMFStartDelay, DefaultDTMFStartDelay); }
        }

        public int DTMFInterKeyDelay
        {
            get { return GetInt(Constants.DTMFInterKeyDelay, DefaultDTMFInterKeyDelay); }
        }

        #endregion

        #region Video

        public int PIPRatio
        {
            // Falls back to 4 for the ratio and 3 for the location. The setters write without
            // range checks.
            get { return GetInt(Constants.PIPRATIO, DefaultPIPRatio); }
            set { SetValue(Constants.PIPRATIO, value); }
        }

        public int PIPLocation
        {
            get { return GetInt(Constants.PIPLOCATION, DefaultPIPLocation); }
            set { SetValue(Constants.PIPLOCATION, value); }
        }

        public bool DisableScreenSaver
        {
            get { return GetBool(Constants.DISABLESCREENSAVER, false); }
            set { SetValue(Constants.DISABLESCREENSAVER, value); }
        }

        public int IncomingVideoWaitTimer
        {
            // Clamped both on read and on write, so a stored value outside the range reads back as
            // the nearest bound.
            get { return ClampVideoWaitTimer(GetInt(Constants.INCOMINGVIDEOWAITTIMER, DefaultVideoWaitTimer)); }
            set { SetValue(Constants.INCOMINGVIDEOWAITTIMER, ClampVideoWaitTimer(value)); }
        }

        public int OutgoingVideoWaitTimer
        {
            get { return ClampVideoWaitTimer(GetInt(Constants.OUTGOINGVIDEOWAITTIMER, DefaultVideoWaitTimer)); }
            set { SetValue(Constants.OUTGOINGVIDEOWAITTIMER, ClampVideoWaitTimer(value)); }
        }

        private static int ClampVideoWaitTimer(int value)
        {
            // Example: below MinimumVideoWaitTimer gives the minimum, above MaximumVideoWaitTimer
            // gives the maximum, and anything between is unchanged.
            return Math.Min(Math.Max(value, Constants.MinimumVideoWaitTimer), Constants.MaximumVideoWaitTimer);
        }

        public bool AdminEnableVideo
        {
            // Off unless the registry turns it on.
            get { return GetBool(Constants.ADMINENABLEVIDEO, false); }
            set { SetValue(Constants.ADMINENABLEVIDEO, value); }
        }

        public bool IsUserVideoEnabled
        {
            // On unless the user's registry value turns it off.
            get { return GetBool(Constants.USERVIDEOENABLED, true); }
            set { SetValue(Constants.USERVIDEOENABLED, value); }
        }

        /// <summary>
        /// Video runs on Aura (one-X engine) only: neither IP Office nor CS 1000 offer it.
        /// </summary>
        public bool IsVideoSupported
        {
            // False when any IPO label is among the supported providers, or when SystemType equals
            // SystemType_CS1000.
            get { return !IsIPOEnvironment && SystemType != Constants.SystemType_CS1000; }
        }

        public bool IsFullScreenVideoSupported
        {
            // Has exactly the same conditions as IsVideoSupported.
            get { return IsVideoSupported; }
        }

        public VideoWindowForm DefaultVideoWindowForm
        {
            get
            {
                VideoWindowForm form;
                // Parsed ignoring case. Empty or unknown text gives Docked.
                return Enum.TryParse(GetString(Constants.DefaultVideoWindowForm, String.Empty), true, out form) ? form : VideoWindowForm.Docked;
            }
            set { SetValue(Constants.DefaultVideoWindowForm, value.ToString()); }
        }

        public void UpdateVideoPersonaMenu(bool videoEnabledinPersona)
        {
            // Writes the ConfigVideo value that VideoRegistryCurrentState reads and
            // VideoRegistryPersonaExists tests.
            SetValue(Constants.ConfigVideo, videoEnabledinPersona);
        }

        public bool VideoRegistryCurrentState()
        {
            return GetBool(Constants.ConfigVideo, false);
        }

        public bool VideoRegistryPersonaExists()
        {
            // Tests the raw value for null, so a stored false still counts as present.
            return registryHelper.GetValue(null, Constants.ConfigVideo) != null;
        }

        #endregion

        #region Theme and desktop

        public bool IsBrandingEnabled()
        {
            // Off unless the registry turns it on.
            return GetBool(Constants.Branding, false);
        }

        public bool IsGaldeviaDefaultThemeEnabled
        {
            // True unless the registry says otherwise.
            get { return GetBool(Constants.DEFAULTTHEME, true); }
        }

        public bool ThemeInRegistry
        {
            // Tests only whether the value exists, not what it holds.
            get { return registryHelper.GetValue(null, Constants.DEFAULTTHEME) != null; }
            set
            {
                // Writing true stores the current effective theme flag (true when absent), so
                // later reads find an explicit value. Writing false changes nothing.
                if (value)
                {
                    SetValue(Constants.DEFAULTTHEME, IsGaldeviaDefaultThemeEnabled);
                }
            }
        }

        public int UITheme
        {
            // Falls back to Constants.UITheme.
            get { return GetInt(Constants.UITHEME_KEY_NAME, Constants.UITheme); }
        }

        public UInt32 GetGlassColor()
        {
            return GetDwmValue(Constants.THEME_GLASS_COLOR_KEY);
        }

        public UInt32 GetGlassColorBalance()
        {
            return GetDwmValue(Constants.THEME_GLASS_COLORBALANCE_KEY);
        }

        public UInt32 GetGlassColorGlowBalance()
        {
            return GetDwmValue(Constants.THEME_GLASS_AFTERGLOW_BALANCE_KEY);
        }

        private UInt32 GetDwmValue(string name)
        {
            object value = registryHelper.GetValue(Registry.CurrentUser, Constants.THEME_GLASS_COLOR_PATH, name);
            // The DWORD comes back as an int and is reinterpreted bit for bit: -1 becomes
            // 4294967295. A missing value or one of another type gives 0.
            return value is int ? unchecked((UInt32)(int)value) : 0;
        }

        public bool IsScreensaverSet
        {
            get
            {
                object exe = registryHelper.GetValue(Registry.CurrentUser, Constants.SCREEN_SAVER_PATH, Constants.SCREEN_SAVER_EXE_KEY);
                object active = registryHelper.GetValue(Registry.CurrentUser, Constants.SCREEN_SAVER_PATH, Constants.SCREEN_SAVER_ACTIVE_KEY);
                // True only when a screen saver program is named and the active flag reads true.
                return exe != null && !String.IsNullOrEmpty(exe.ToString()) && RegistryHelper.ToBool(active, false);
            }
        }

        /// <summary>
        /// Kept in memory only.
        /// </summary>
        public bool IsScreensaverGPOEnabled { get; set; }

        public int TelephonyMode
        {
            get
            {
                // The LocalMachine policy wins. The CurrentUser policy is consulted only when
                // LocalMachine has no value.
                object mode = registryHelper.GetValue(Registry.LocalMachine, Constants.LYNC2013_COMMUNICATOR_POLICY_SETTING_PATH, Constants.COMMUNICATOR_TELEPHONY_KEY_NAME)
                    ?? registryHelper.GetValue(Registry.CurrentUser, Constants.LYNC2013_COMMUNICATOR_POLICY_SETTING_PATH, Constants.COMMUNICATOR_TELEPHONY_KEY_NAME);
                // A value that is not a DWORD gives 0.
                return mode is int ? (int)mode : 0;
            }
        }

        public bool IsTabbedConversationsEnabled
        {
            // Off unless the client's registry value reads true.
            get { return RegistryHelper.ToBool(registryHelper.GetValue(Registry.CurrentUser, Constants.LYNC2013_REGISTRY_PATH, Constants.TABS_ENABLED_KEY_NAME), false); }
        }

        public bool IsSkypeUIEnabled
        {
            get
            {
                object value = registryHelper.GetValue(Registry.CurrentUser, Constants.LYNC2013_REGISTRY_PATH, SKYPE_UI_KEY_NAME);
                byte[] bytes = value as byte[];
                // A binary value counts as on when its first byte is non-zero, and an empty array
                // counts as off. Any other type goes through RegistryHelper.ToBool with false as
                // fallback.
                return bytes != null ? (bytes.Length > 0 && bytes[0] != 0) : RegistryHelper.ToBool(value, false);
            }
        }

        #endregion

        #region Conferencing

        public void ReadConferenceData()
        {
            try
            {
                // Errors are logged and swallowed, so the bridge properties keep whatever
                // conferenceConfiguration held before the call.
                conferenceConfiguration.ReadConferenceData();
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "ReadConferenceData: " + e.Message);
            }
        }

        public List<ConferenceBridge> ConferenceBridges
        {
            // Returns conferenceConfiguration's own list, not a copy.
            get { return conferenceConfiguration.ConferenceBridges; }
        }

        public ConferenceBridge DefaultConferenceBridge
        {
            // Whatever conferenceConfiguration last loaded as the default bridge.
            get { return conferenceConfiguration.DefaultBridge; }
        }

        public UInt32 MaxNumberOfBridges
        {
            // Both limits come straight from conferenceConfiguration.
            get { return conferenceConfiguration.MaxNumberOfBridges; }
        }

        public UInt32 MaxNumberOfAccessNumbers
        {
            get { return conferenceConfiguration.MaxNumberOfAccessNumbers; }
        }

        public bool ConferencingSupported
        {
            // Read from conferenceConfiguration on each access, so it reflects the last
            // ReadConferenceData.
            get { return conferenceConfiguration.ConferencingSupported; }
        }

        #endregion
    }
}
