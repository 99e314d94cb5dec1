using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// The settings dialog: the pages of the SettingsManager on the left, the chosen page on the right.
    /// OK and Apply validate every page and then save them; Cancel (or closing the window) undoes what was not saved.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        #region Private Members

        private const string LOGTAG = "SettingsWindow: ";

        /// <summary>
        /// The default locale, used when none is given
        /// </summary>
        private const string DefaultLocale = "en-US";

        private bool saved;

        #endregion

        #region Protected Members

        protected SettingsManager mySettingsManager;
        protected ILanguageManager myLanguageManager;
        protected IPopupManager myPopupManager;
        protected IUserOptionsPaneManager myUserOptionsPaneManager;
        protected IAudioManager myAudioManager;
        protected PreferredDeviceManager myPreferredDeviceManager;
        protected LyncNetworkStateManager myNetworkStateManager;
        protected IConfigurationDataManager myConfigurationDataManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the settings window
        /// </summary>
        public SettingsWindow(SettingsManager settingsManager, ILanguageManager languageManager, IPopupManager popupManager, IUserOptionsPaneManager userOptionsPaneManager,
            IAudioManager audioManager, PreferredDeviceManager preferredDeviceManager, LyncNetworkStateManager networkStateManager, IConfigurationDataManager configurationDataManager)
        {
            mySettingsManager = settingsManager;
            myLanguageManager = languageManager;
            myPopupManager = popupManager;
            myUserOptionsPaneManager = userOptionsPaneManager;
            myAudioManager = audioManager;
            myPreferredDeviceManager = preferredDeviceManager;
            myNetworkStateManager = networkStateManager;
            myConfigurationDataManager = configurationDataManager;

            InitializeComponent();

            Title = myLanguageManager.GetDisplayText("String_Settings");
            DataContext = mySettingsManager;
            myLanguageManager.SettingsWindow = this;
            SourceInitialized += new EventHandler(mySettingsManager.SettingsManager_SourceInitialized);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Brings a locale to the form "ll-CC" (language lower case, country upper case) the help folders use:
        /// "en_us" and "EN-us" give "en-US"; a language alone stays as it is ("de"); empty gives the default "en-US".
        /// </summary>
        /// <param name="locale">locale name</param>
        /// <returns>the normalized locale name</returns>
        public static string NormanizeLocaleFormat(string locale)
        {
            if (string.IsNullOrEmpty(locale) || locale.Trim().Length == 0)
            {
                return DefaultLocale;
            }

            string[] parts = locale.Trim().Replace('_', '-').Split('-');
            string normalized = parts[0].ToLowerInvariant();
            if (parts.Length > 1 && parts[1].Length > 0)
            {
                normalized += "-" + parts[1].ToUpperInvariant();
            }
            return normalized;
        }

        /// <summary>
        /// Validates every page and saves them all
        /// </summary>
        /// <returns>true when every page was valid and saved</returns>
        public bool ApplyChanges()
        {
            foreach (ISetting setting in mySettingsManager.SettingItems)
            {
                if (!setting.ValidateChanges(this))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Validation failed on " + setting.SettingName);
                    ListBoxSettings.SelectedItem = setting;
                    return false;
                }
            }

            saved = mySettingsManager.SaveSettingChanges();
            OnSettingsSaved(saved);
            return saved;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called after the pages were saved
        /// </summary>
        protected virtual void OnSettingsSaved(bool success)
        {
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!saved)
            {
                mySettingsManager.CancelSettingChanges();
            }
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            SourceInitialized -= new EventHandler(mySettingsManager.SettingsManager_SourceInitialized);
            if (myLanguageManager.SettingsWindow == this)
            {
                myLanguageManager.SettingsWindow = null;
            }
            base.OnClosed(e);
        }

        #endregion

        #region Event Handlers

        private void ListBoxSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ISetting setting = ListBoxSettings.SelectedItem as ISetting;
            if (setting != null)
            {
                Dispatcher.BeginInvoke(new Action(setting.PerformPostDisplayOperations), DispatcherPriority.Loaded);
            }
        }

        private void CheckBoxAdvancedSettings_Changed(object sender, RoutedEventArgs e)
        {
            mySettingsManager.EnableAdvancedSettings(CheckBoxAdvancedSettings.IsChecked == true);
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            if (ApplyChanges())
            {
                Close();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonApply_Click(object sender, RoutedEventArgs e)
        {
            if (ApplyChanges())
            {
                saved = false;
            }
        }

        #endregion
    }
}
