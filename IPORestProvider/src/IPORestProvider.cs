using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace IPORestProvider
{
    /// <summary>
    /// Provider over the IP Office REST server: the HTTP work of the RestProvider, at the IP Office server address,
    /// signed in with the user's account and password, dialling with the IP Office dial plan.
    /// </summary>
    public class IPORestProvider : global::RestProvider.RestProvider
    {
        private const string LOGTAG = "IPORestProvider: ";

        public IPORestProvider(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, IConversationManager conversationManager,
                               PreferredDeviceManager preferredDeviceManager, IPopupManager popupManager, IUserOptionsPaneManager userOptionsPaneManager)
            : base(languageManager, configurationDataManager, conversationManager, preferredDeviceManager, popupManager, userOptionsPaneManager)
        {
        }

        /// <summary>
        /// The IP Office server address from the user's current IP Office settings
        /// </summary>
        protected override Uri GetServerUri()
        {
            myConfigurationDataManager.ReadIPOCurrentUserRegistryData();
            return new Uri("http://" + myConfigurationDataManager.IPORestServerIP + ":" + myConfigurationDataManager.IPORestServerPort + "/");
        }

        protected override bool IsServerEnabled()
        {
            return true;
        }

        /// <summary>
        /// Every request carries the user's account and password (basic authentication)
        /// </summary>
        protected override void SetCredentials(HttpWebRequest request)
        {
            string credentials = myConfigurationDataManager.IPORestUserAccount + ":" + myConfigurationDataManager.IPORestUserPassword;
            request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));
        }

        /// <summary>
        /// IP Office dials the extension when there is one
        /// </summary>
        protected override string DialString(Tel tel)
        {
            return tel.IPODialableNumber;
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.GetProviderType("iporest");
        }

        /// <summary>
        /// The dialling rules of the IP Office dial plan
        /// </summary>
        public override DiallingRules GetDiallingRules()
        {
            DiallingRules diallingRules = new DiallingRules(null);
            diallingRules.OutsideLinePrefix = myConfigurationDataManager.IPODialPlanOutsideLineAccessCode;
            diallingRules.CountryCode = myConfigurationDataManager.IPODialPlanCountryCode;
            diallingRules.AreaCode = myConfigurationDataManager.IPODialPlanAreaCode;
            diallingRules.ExchangeCode = myConfigurationDataManager.IPODialPlanPBXPrefix;
            diallingRules.InternationalPrefix = myConfigurationDataManager.IPODialPlanInternationalAccessCode;
            diallingRules.LongDistancePrefix = myConfigurationDataManager.IPODialPlanLongDistanceAccessCode;
            diallingRules.ExtensionLengths = myConfigurationDataManager.IPODialPlanExtensionLengthList;
            diallingRules.NationalLengths = myConfigurationDataManager.IPODialPlanNationalPhoneNumbLengthList;
            diallingRules.UserEnableDialingRules = myConfigurationDataManager.IPOUserEnableDialingRules;
            return diallingRules;
        }

        /// <summary>
        /// Stores the account values the user changed (server, extension, password) in the IP Office user settings
        /// </summary>
        public override bool SetAccountSettings(StringStringDictionary dictionary)
        {
            foreach (KeyValuePair<string, string> setting in dictionary)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Account setting " + setting.Key + " changed");
                myConfigurationDataManager.updateIPOUserRegistryData(setting.Key, setting.Value);
            }
            myConfigurationDataManager.ReadIPOCurrentUserRegistryData();
            return true;
        }
    }
}
