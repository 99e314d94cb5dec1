using System;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// The settings window shown when the phone is not configured yet (or the login failed): only the Phone, Support and About pages.
    /// Once the login values are saved, the provider is asked to connect with them.
    /// </summary>
    public class ConfigureSettingsWindow : SettingsWindow
    {
        private const string LOGTAG = "ConfigureSettingsWindow: ";

        /// <summary>
        /// Constructor for the configuration window
        /// </summary>
        public ConfigureSettingsWindow(SettingsManager settingsManager, ILanguageManager languageManager, IPopupManager popupManager, IUserOptionsPaneManager userOptionsPaneManager,
            IAudioManager audioManager, PreferredDeviceManager preferredDeviceManager, LyncNetworkStateManager networkStateManager, IConfigurationDataManager configurationDataManager)
            : base(settingsManager, languageManager, popupManager, userOptionsPaneManager, audioManager, preferredDeviceManager, networkStateManager, configurationDataManager)
        {
            Title = myLanguageManager.GetDisplayText("String_ConfigureSettings");
            mySettingsManager.LoadConfigurationSettingOptions();
        }

        /// <summary>
        /// The login values were saved: connect again unless already connected
        /// </summary>
        protected override void OnSettingsSaved(bool success)
        {
            if (success && myNetworkStateManager != null && !myNetworkStateManager.IsInConnectedState)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Configuration saved, connecting");
                myNetworkStateManager.Fire(new ConnectRequestEventArgs(null, null, false));
            }
        }

        /// <summary>
        /// Leaves the configuration mode of the SettingsManager
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            mySettingsManager.Configuration = false;
            base.OnClosed(e);
        }
    }
}
