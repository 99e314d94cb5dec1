namespace Framework
{
    /// <summary>
    /// View-model of the Dial plan settings page. Rules holds only the values that were set here (by the user or by the
    /// configuration discovery), so that merging it into the provider's rules changes just those; the page shows the
    /// dialling rules in use for everything else.
    /// </summary>
    public class DialPlanSettings : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "DialPlanSettings: ";

        private PreferredDeviceManager myPreferredDeviceManager;

        private IConversationManager myConversationManager;

        /// <summary>
        /// Whether a value was set since the last save or undo
        /// </summary>
        private bool modified;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Dial plan setting page
        /// </summary>
        public DialPlanSettings(ILanguageManager languageManager, PreferredDeviceManager preferredDeviceManager, IConversationManager conversationManager)
            : base(languageManager, "String_DialPlanSetting")
        {
            myPreferredDeviceManager = preferredDeviceManager;
            myConversationManager = conversationManager;
            Rules = new DiallingRules();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the dial plan values set on this page
        /// </summary>
        public DiallingRules Rules { get; private set; }

        /// <summary>
        /// Gets the dialling rules in use
        /// </summary>
        private DiallingRules CurrentRules
        {
            get
            {
                if (Tel.MyDiallingRules != null)
                {
                    return Tel.MyDiallingRules;
                }
                return Rules;
            }
        }

        /// <summary>
        /// Gets whether the dial plan can be changed (not during a call)
        /// </summary>
        public bool IsEditable
        {
            get { return myConversationManager == null || !myConversationManager.IsAnyConversationInaCall(); }
        }

        public string OutsideLinePrefix
        {
            get { return Rules.OutsideLinePrefix ?? CurrentRules.OutsideLinePrefix; }
            set { modified = true; Rules.OutsideLinePrefix = value; OnPropertyChanged("OutsideLinePrefix"); }
        }

        public string CountryCode
        {
            get { return Rules.CountryCode ?? CurrentRules.CountryCode; }
            set { modified = true; Rules.CountryCode = value; OnPropertyChanged("CountryCode"); }
        }

        public string AreaCode
        {
            get { return Rules.AreaCode ?? CurrentRules.AreaCode; }
            set
            {
                modified = true;
                Rules.AreaCode = value;
                if (IncludeAreaCode)
                {
                    Rules.LocalCallPrefix = AreaCode ?? string.Empty;
                }
                OnPropertyChanged("AreaCode");
                OnPropertyChanged("IncludeAreaCode");
            }
        }

        public string ExchangeCode
        {
            get { return Rules.ExchangeCode ?? CurrentRules.ExchangeCode; }
            set { modified = true; Rules.ExchangeCode = value; OnPropertyChanged("ExchangeCode"); }
        }

        public string LongDistancePrefix
        {
            get { return Rules.LongDistancePrefix ?? CurrentRules.LongDistancePrefix; }
            set { modified = true; Rules.LongDistancePrefix = value; OnPropertyChanged("LongDistancePrefix"); }
        }

        public string InternationalPrefix
        {
            get { return Rules.InternationalPrefix ?? CurrentRules.InternationalPrefix; }
            set { modified = true; Rules.InternationalPrefix = value; OnPropertyChanged("InternationalPrefix"); }
        }

        public string ExtensionLengths
        {
            get { return Rules.ExtensionLengths ?? CurrentRules.ExtensionLengths; }
            set { modified = true; Rules.ExtensionLengths = value; OnPropertyChanged("ExtensionLengths"); }
        }

        public string NationalLengths
        {
            get { return Rules.NationalLengths ?? CurrentRules.NationalLengths; }
            set { modified = true; Rules.NationalLengths = value; OnPropertyChanged("NationalLengths"); }
        }

        /// <summary>
        /// Gets or sets whether local calls are dialled with the area code: the local call prefix is then the area code, otherwise empty.
        /// </summary>
        public bool IncludeAreaCode
        {
            get { return !string.IsNullOrEmpty(Rules.LocalCallPrefix ?? CurrentRules.LocalCallPrefix); }
            set
            {
                modified = true;
                Rules.LocalCallPrefix = value ? (AreaCode ?? string.Empty) : string.Empty;
                OnPropertyChanged("IncludeAreaCode");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the dialling rules in use again (they changed)
        /// </summary>
        public void RefreshDialingRules()
        {
            Log(LOGTAG, "RefreshDialingRules");
            OnPropertyChanged(string.Empty);
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            if (!modified)
            {
                return true;
            }

            Log(LOGTAG, "SaveChanges: " + Rules);
            IProvider provider = myPreferredDeviceManager.ActiveProvider;
            if (provider != null && provider.SetDialPlanSettings(this))
            {
                modified = false;
                return true;
            }
            return false;
        }

        public override void UndoChanges()
        {
            Rules = new DiallingRules();
            modified = false;
            OnPropertyChanged(string.Empty);
        }

        protected override object CreateView()
        {
            return new DialPlanSettingsView(this);
        }

        #endregion
    }
}
