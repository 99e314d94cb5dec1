using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// The user's telephony account (user account/extension, password, server list, SIP domain), read from the configuration,
    /// and the changes to it (from the phone settings or the auto configuration) still to be handed to the provider (GetServerUpdates).
    /// </summary>
    public sealed class AccountManager
    {
        private const string LOGTAG = "AccountManager: ";

        public const string ServerListSettingName = "ServerList";
        public const string DomainSettingName = "Domain";

        private static readonly AccountManager instance = new AccountManager();

        private readonly object syncRoot = new object();
        private IConfigurationDataManager myConfigurationDataManager;
        private string userAccount;
        private string userPassword;
        private string serverList;
        private string domain;
        private StringStringDictionary serverUpdates = new StringStringDictionary();

        private AccountManager()
        {
        }

        public static AccountManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Takes the account from the configuration: the IP Office user settings in IP Office, else the SIP settings.
        /// </summary>
        public void SetConfigurationDataManager(IConfigurationDataManager configurationDataManager)
        {
            lock (syncRoot)
            {
                myConfigurationDataManager = configurationDataManager;
                if (configurationDataManager == null)
                {
                    return;
                }
                if (configurationDataManager.IsIPOEnvironment)
                {
                    userAccount = configurationDataManager.IPORestUserAccount;
                    userPassword = configurationDataManager.IPORestUserPassword;
                    serverList = configurationDataManager.IPORestServerIP;
                }
                else
                {
                    serverList = configurationDataManager.SipProxyServerList;
                    domain = configurationDataManager.SipDomain;
                }
                serverUpdates.Clear();
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Account loaded, server list " + serverList + " domain " + domain);
        }

        public string GetUserAccount()
        {
            return userAccount;
        }

        public string GetUserPassword()
        {
            return userPassword;
        }

        public string GetServerList()
        {
            return serverList;
        }

        public string GetDomain()
        {
            return domain;
        }

        public void SetUserAccount(string value, bool update)
        {
            Set(ref userAccount, value, Constants.IPOREST_USER_ACCOUNT, update);
        }

        public void SetUserPassword(string value, bool update)
        {
            Set(ref userPassword, value, Constants.IPOREST_USER_PASSWORD, update);
        }

        /// <summary>
        /// A new server list; with update it is also kept for the provider (GetServerUpdates)
        /// </summary>
        public void SetServerList(string value, bool update)
        {
            Set(ref serverList, value, myConfigurationDataManager != null && myConfigurationDataManager.IsIPOEnvironment ? Constants.IPOREST_REGISTRY_SERVER_IP : ServerListSettingName, update);
        }

        public void SetDomain(string value, bool update)
        {
            Set(ref domain, value, DomainSettingName, update);
        }

        /// <summary>
        /// There are account changes the provider has not been given yet
        /// </summary>
        public bool UpdateServer()
        {
            lock (syncRoot)
            {
                return serverUpdates.Count > 0;
            }
        }

        /// <summary>
        /// The account changes not yet given to the provider, by setting name; they count as given from now on
        /// </summary>
        public StringStringDictionary GetServerUpdates()
        {
            lock (syncRoot)
            {
                StringStringDictionary updates = serverUpdates;
                serverUpdates = new StringStringDictionary();
                return updates;
            }
        }

        private void Set(ref string field, string value, string settingName, bool update)
        {
            lock (syncRoot)
            {
                if (field == value)
                {
                    return;
                }
                field = value;
                if (update)
                {
                    serverUpdates[settingName] = value;
                }
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + settingName + " changed" + (update ? ", provider to be updated" : string.Empty));
        }
    }
}
