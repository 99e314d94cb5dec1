/*
 * Holds page-local copies of the two link-handling flags, which the configuration data manager
 * stores. The constructor loads them through UndoChanges, the view binds to the properties,
 * SaveChanges writes back only the flags that differ, and UndoChanges reloads both and drops any
 * edits.
 */
namespace Framework
{
    /// <summary>
    /// View-model of the Protocol settings page: whether the add-in handles tel: and callto: links.
    /// </summary>
    public class ProtocolSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "ProtocolSetting: ";

        private IConfigurationDataManager myConfigurationDataManager;

        private bool telURIProtocolHandlingEnabled;

        private bool calltoURIProtocolHandlingEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Protocol setting page
        /// </summary>
        public ProtocolSetting(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager)
            : base(languageManager, "String_ProtocolSetting")
        {
            myConfigurationDataManager = configurationDataManager;
            // Loading through the public setters also raises PropertyChanged for both flags, so an
            // attached view shows the stored values.
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether tel: links are handled
        /// </summary>
        public bool TelURIProtocolHandlingEnabled
        {
            get { return telURIProtocolHandlingEnabled; }
            // Only the page copy changes here; the configuration sees it on SaveChanges.
            set { telURIProtocolHandlingEnabled = value; OnPropertyChanged("TelURIProtocolHandlingEnabled"); }
        }

        /// <summary>
        /// Gets or sets whether callto: links are handled
        /// </summary>
        public bool CalltoURIProtocolHandlingEnabled
        {
            get { return calltoURIProtocolHandlingEnabled; }
            set { calltoURIProtocolHandlingEnabled = value; OnPropertyChanged("CalltoURIProtocolHandlingEnabled"); }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            // Compared with the stored value so that an unchanged flag is neither logged nor
            // written. For example, unchecking only callto: calls just
            // ChangeCalltoURIProtocolHandlingEnabled.
            if (telURIProtocolHandlingEnabled != myConfigurationDataManager.IsTelURIProtocolHandlingEnabled)
            {
                Log(LOGTAG, "TelURIProtocolHandlingEnabled=" + telURIProtocolHandlingEnabled);
                myConfigurationDataManager.ChangeTelURIProtocolHandlingEnabled(telURIProtocolHandlingEnabled);
            }
            if (calltoURIProtocolHandlingEnabled != myConfigurationDataManager.IsCalltoURIProtocolHandlingEnabled)
            {
                Log(LOGTAG, "CalltoURIProtocolHandlingEnabled=" + calltoURIProtocolHandlingEnabled);
                myConfigurationDataManager.ChangeCalltoURIProtocolHandlingEnabled(calltoURIProtocolHandlingEnabled);
            }
            return true;
        }

        public override void UndoChanges()
        {
            // Undo needs no snapshot: the configuration data manager's current values are the
            // reference.
            TelURIProtocolHandlingEnabled = myConfigurationDataManager.IsTelURIProtocolHandlingEnabled;
            CalltoURIProtocolHandlingEnabled = myConfigurationDataManager.IsCalltoURIProtocolHandlingEnabled;
        }

        protected override object CreateView()
        {
            return new ProtocolSettingView(this);
        }

        #endregion
    }
}
