using System;
using System.Collections.ObjectModel;

namespace Framework
{
    /// <summary>
    /// View-model of the Telecommuter settings page: the number the telecommuter calls ring at.
    /// </summary>
    public class TeleCommuterSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "TeleCommuterSetting: ";

        private IPopupManager myPopupManager;

        private PreferredDeviceManager myPreferredDeviceManager;

        private IBootstrapper myBootstrapper;

        private IConfigurationDataManager myConfigurationDataManager;

        private string telecommuterNumberText = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Telecommuter setting page
        /// </summary>
        public TeleCommuterSetting(ILanguageManager languageManager, IPopupManager popupManager, PreferredDeviceManager preferredDeviceManager, IBootstrapper bootstrapper, IConfigurationDataManager configurationDataManager)
            : base(languageManager, "String_TeleCommuterSetting")
        {
            myPopupManager = popupManager;
            myPreferredDeviceManager = preferredDeviceManager;
            myBootstrapper = bootstrapper;
            myConfigurationDataManager = configurationDataManager;
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the numbers offered for telecommuter mode
        /// </summary>
        public ObservableCollection<StringTel> AvailableTelecommuterNumbers
        {
            get { return myConfigurationDataManager.AvailableTelecommuterNumbers; }
        }

        /// <summary>
        /// Gets or sets the telecommuter number as the user typed it
        /// </summary>
        public string TelecommuterNumberText
        {
            get { return telecommuterNumberText; }
            set { telecommuterNumberText = value ?? string.Empty; OnPropertyChanged("TelecommuterNumberText"); }
        }

        /// <summary>
        /// Gets the telecommuter number of this page
        /// </summary>
        public Tel TelecommuterNumber
        {
            get { return new TelString(TelecommuterNumberText.Trim()); }
        }

        /// <summary>
        /// Gets or sets the handle of the window that owns the settings window
        /// </summary>
        public IntPtr WinHandle { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The dialling rules changed: the numbers are shown normalized with the new rules
        /// </summary>
        public void HandleDiallingRulesChange()
        {
            Log(LOGTAG, "HandleDiallingRulesChange");
            OnPropertyChanged("AvailableTelecommuterNumbers");
        }

        #endregion

        #region ISetting

        public override bool ValidateChanges(SettingsWindow window)
        {
            if (TelecommuterNumberText.Trim().Length > 0 && Tel.IsNullOrEmpty(TelecommuterNumber))
            {
                myPopupManager.ShowErrorMsg(window, myLanguageManager.GetDisplayText("String_InvalidTelecommuterNumber"));
                return false;
            }
            return true;
        }

        public override bool SaveChanges()
        {
            Tel current = myConfigurationDataManager.TelecommuterNumber;
            if (TelecommuterNumberText.Trim() == (current == null ? string.Empty : current.ToString()))
            {
                return true;
            }

            Log(LOGTAG, "SaveChanges: telecommuter number " + TelecommuterNumberText);
            Tel number = TelecommuterNumber;
            myConfigurationDataManager.TelecommuterNumber = number;
            myConfigurationDataManager.SaveTelecommuterNumberToFile();
            myPreferredDeviceManager.SelectedTelecommuterNumber = number;

            IProvider provider = myPreferredDeviceManager.ActiveProvider;
            if (provider != null && provider.GetProviderType() == ProviderType.GetProviderType("telecommuter"))
            {
                return provider.SetTeleCommuterPhoneNumber(this);
            }
            return true;
        }

        public override void UndoChanges()
        {
            Tel current = myConfigurationDataManager.TelecommuterNumber;
            TelecommuterNumberText = current == null ? string.Empty : current.ToString();
        }

        protected override object CreateView()
        {
            return new TeleCommuterSettingView(this);
        }

        #endregion
    }
}
