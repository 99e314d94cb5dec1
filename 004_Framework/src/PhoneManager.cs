/*
 * Turns the phone setting's editable flags on or off depending on call state. The constructor
 * takes the conversation and configuration managers from the bootstrapper, while Initialize
 * fetches the settings manager, so Initialize has to run before any settings method.
 * UpdatePhoneSettings picks EnablePhoneSettings or DisablePhoneSettings, and either can also be
 * called directly. After Disable, the bootstrapper-derived managers are gone.
 */
using System;
using Microsoft.Practices.ServiceLocation;
using System.Diagnostics;
using System.Windows;
using Galdevia.UCA.Logger;

namespace Framework
{
    public class PhoneManager: IPhoneManager   
    {
        private const String LOGTAG = "PhoneManager: ";
        SettingsManager mySettingsManager; 
        private IBootstrapper myBootstrapper;
        private IConversationManager myConversationManager;
        private IConfigurationDataManager myConfigurationDataManager;
          
        #region IManageable Members

        public PhoneManager(IBootstrapper myBootstrapper)
        {            
            this.myBootstrapper = myBootstrapper;         
            myConversationManager = myBootstrapper.ConversationManager;
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
        }

        public void Initialize()
        {            
            ServiceLocator.Current.GetInstance<ILogger>()
               .Write(TraceEventType.Verbose, LOGTAG + "Initializing");
            mySettingsManager = myBootstrapper.SettingsManager;            
        }

        public Boolean Enable()
        {
            return true;
        }

        /// <summary>
        /// The finally block clears the bootstrapper, conversation and configuration references
        /// once the result is produced; the settings manager reference is kept.
        /// </summary>
        public Boolean Disable()
        {
            try
            {
                return true;
            }
            finally
            {
                myBootstrapper = null;
                myConversationManager = null;
                myConfigurationDataManager = null;   
            }            
        }
        #endregion

        public void UpdatePhoneSettings()
        {   
            PhoneSetting phone = mySettingsManager.PhoneSetting;

            // Nothing changes unless the phone setting exists and is one of the registered setting
            // items.
            if (phone != null && mySettingsManager.SettingItems.Contains(phone))
            {              
                // Fields unlock only when idle, with no conversation in a call and none active;
                // any call or active conversation locks them instead.
                if (!myConversationManager.IsAnyConversationInaCall() && myConversationManager.ActiveConversation == null)
                {
                    EnablePhoneSettings();
                }
                else
                {
                    DisablePhoneSettings();
                }
            }
        }

        public void EnablePhoneSettings()
        {
            ServiceLocator.Current.GetInstance<ILogger>()
           .Write(TraceEventType.Verbose, LOGTAG + "Enable Phone Settings");
            
            PhoneSetting phone = mySettingsManager.PhoneSetting;

            if (phone == null)
            {
                return;
            }

            // Extension and password unlock only in configuration mode; the domain additionally
            // needs a CS1000 system or a phone that is a SIP endpoint.
            if (mySettingsManager.Configuration)
            {
                phone.ExtensionEditable = true;
                phone.PasswordEditable = true;
                if (myConfigurationDataManager.SystemType == "CS1000" || phone.IsSIPEndPoint)
                {
                    phone.DomainEditable = true;
                }
            }

            // The server list unlocks whether or not configuration mode is on.
            phone.ServerListEditable = true;
        }

        public void DisablePhoneSettings()
        {        
            ServiceLocator.Current.GetInstance<ILogger>()
            .Write(TraceEventType.Verbose, LOGTAG + "Disable Phone Settings");

            PhoneSetting phone = mySettingsManager.PhoneSetting;

            if (phone == null)
            {
                return;
            }

            // While the provider type obtained for "iporest" is active, extension, password and
            // server list keep their current state.
            if (!myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("iporest")))
            {
                phone.ExtensionEditable = false;
                phone.PasswordEditable = false;
                phone.ServerListEditable = false;
            }

            // The SIP check here reads the configuration data manager's flag, not the phone's.
            if (myConfigurationDataManager.SystemType == "CS1000" || myConfigurationDataManager.IsSIPEndPoint)
            {
                phone.DomainEditable = false;
            }                     
        }
    }
}
