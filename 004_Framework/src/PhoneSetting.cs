using System;

namespace Framework
{
    /// <summary>
    /// View-model of the Phone settings page: the extension, password, server list and SIP domain the telephony provider logs in with.
    /// The values live in the AccountManager; the page loads them from there and writes them back on save.
    /// </summary>
    public class PhoneSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "PhoneSetting: ";

        /// <summary>
        /// Separators between the entries of the server list
        /// </summary>
        private static readonly char[] serverListSeparators = new char[] { ',', ';', ' ' };

        private IPopupManager myPopupManager;

        private IConfigurationDataManager myConfigurationDataManager;

        private string extension = string.Empty;
        private string password = string.Empty;
        private string serverList = string.Empty;
        private string domain = string.Empty;

        private bool extensionEditable;
        private bool passwordEditable;
        private bool serverListEditable;
        private bool domainEditable;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Phone setting page
        /// </summary>
        /// <param name="languageManager">language manager</param>
        /// <param name="editable">false while a call is up: the login values can't change then</param>
        /// <param name="popupManager">popup manager for validation errors</param>
        /// <param name="configurationDataManager">configuration data</param>
        public PhoneSetting(ILanguageManager languageManager, bool editable, IPopupManager popupManager, IConfigurationDataManager configurationDataManager)
            : base(languageManager, "String_PhoneSetting")
        {
            myPopupManager = popupManager;
            myConfigurationDataManager = configurationDataManager;
            extensionEditable = editable;
            passwordEditable = editable;
            serverListEditable = editable;
            domainEditable = editable && (configurationDataManager.SystemType == "CS1000" || configurationDataManager.IsSIPEndPoint);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the extension
        /// </summary>
        public string Extension
        {
            get { return extension; }
            set { extension = value ?? string.Empty; OnPropertyChanged("Extension"); }
        }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value ?? string.Empty; OnPropertyChanged("Password"); }
        }

        /// <summary>
        /// Gets or sets the list of servers (IP addresses or host names, comma separated)
        /// </summary>
        public string ServerList
        {
            get { return serverList; }
            set { serverList = value ?? string.Empty; OnPropertyChanged("ServerList"); }
        }

        /// <summary>
        /// Gets or sets the SIP domain
        /// </summary>
        public string Domain
        {
            get { return domain; }
            set { domain = value ?? string.Empty; OnPropertyChanged("Domain"); }
        }

        public bool ExtensionEditable
        {
            get { return extensionEditable; }
            set { extensionEditable = value; OnPropertyChanged("ExtensionEditable"); }
        }

        public bool PasswordEditable
        {
            get { return passwordEditable; }
            set { passwordEditable = value; OnPropertyChanged("PasswordEditable"); }
        }

        public bool ServerListEditable
        {
            get { return serverListEditable; }
            set { serverListEditable = value; OnPropertyChanged("ServerListEditable"); }
        }

        public bool DomainEditable
        {
            get { return domainEditable; }
            set { domainEditable = value; OnPropertyChanged("DomainEditable"); }
        }

        /// <summary>
        /// Gets whether the phone is a SIP endpoint (then the domain is needed)
        /// </summary>
        public bool IsSIPEndPoint
        {
            get { return myConfigurationDataManager.IsSIPEndPoint; }
        }

        /// <summary>
        /// Gets whether the domain is shown
        /// </summary>
        public bool DomainNeeded
        {
            get { return myConfigurationDataManager.SystemType == "CS1000" || IsSIPEndPoint; }
        }

        /// <summary>
        /// Gets or sets the handle of the window that owns the settings window
        /// </summary>
        public IntPtr WinHandle { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the login values from the AccountManager
        /// </summary>
        public void LoadFromAccountManager()
        {
            Log(LOGTAG, "LoadFromAccountManager");
            Extension = AccountManager.Instance.GetUserAccount();
            Password = AccountManager.Instance.GetUserPassword();
            ServerList = AccountManager.Instance.GetServerList();
            Domain = AccountManager.Instance.GetDomain();
        }

        /// <summary>
        /// Checks a server list: every entry (an optional ":port" aside) is an IP address or a host name.
        /// </summary>
        /// <param name="servers">comma separated list</param>
        /// <returns>true when every entry is valid</returns>
        public static bool IsValidServerList(string servers)
        {
            foreach (string entry in (servers ?? string.Empty).Split(serverListSeparators, StringSplitOptions.RemoveEmptyEntries))
            {
                string host = entry;
                int colon = entry.LastIndexOf(':');
                if (colon > 0)
                {
                    int port;
                    if (!int.TryParse(entry.Substring(colon + 1), out port) || port < 1 || port > Constants.MAX_PORT)
                    {
                        return false;
                    }
                    host = entry.Substring(0, colon);
                }
                if (!SettingsManager.IsValidIP(host) && !SettingsManager.IsValidFqdn(host))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region ISetting

        public override bool ValidateChanges(SettingsWindow window)
        {
            string error = null;

            if (ExtensionEditable && Extension.Trim().Length == 0)
            {
                error = "String_PhoneSettingNotConfigured";
            }
            else if (DomainNeeded && ServerList.Trim().Length == 0)
            {
                error = "String_ServerListCannotBeEmpty";
            }
            else if (!IsValidServerList(ServerList))
            {
                error = "String_InvalidServerList";
            }
            else if (DomainNeeded && Domain.Trim().Length == 0)
            {
                error = "String_DomainCannotBeEmpty";
            }
            else if (DomainNeeded && !SettingsManager.IsValidIP(Domain.Trim()) && !SettingsManager.IsValidFqdn(Domain.Trim()))
            {
                error = "String_InvalidDomain";
            }

            if (error != null)
            {
                Log(LOGTAG, "ValidateChanges failed: " + error);
                myPopupManager.ShowErrorMsg(window, myLanguageManager.GetDisplayText(error));
                return false;
            }
            return true;
        }

        public override bool SaveChanges()
        {
            if (Extension != (AccountManager.Instance.GetUserAccount() ?? string.Empty))
            {
                AccountManager.Instance.SetUserAccount(Extension.Trim(), true);
            }
            if (Password != (AccountManager.Instance.GetUserPassword() ?? string.Empty))
            {
                AccountManager.Instance.SetUserPassword(Password, true);
            }
            if (ServerList != (AccountManager.Instance.GetServerList() ?? string.Empty))
            {
                AccountManager.Instance.SetServerList(ServerList.Trim(), true);
            }
            if (DomainNeeded && Domain != (AccountManager.Instance.GetDomain() ?? string.Empty))
            {
                AccountManager.Instance.SetDomain(Domain.Trim(), true);
            }
            Log(LOGTAG, "SaveChanges: extension=" + Extension + " servers=" + ServerList + " domain=" + Domain);
            return true;
        }

        public override void UndoChanges()
        {
            LoadFromAccountManager();
        }

        protected override object CreateView()
        {
            return new PhoneSettingView(this);
        }

        #endregion
    }
}
