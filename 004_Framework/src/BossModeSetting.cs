/*
 * Keeps an editable copy of the boss mode flag for a settings page, bound by BossModeSettingView.
 * The constructor loads the copy from the configuration data manager through UndoChanges.
 * SaveChanges writes it back only when it differs, and UndoChanges resets it to the stored value.
 */
namespace Framework
{
    /// <summary>
    /// View-model of the Boss mode settings page.
    /// </summary>
    public class BossModeSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "BossModeSetting: ";

        private IConfigurationDataManager myConfigurationDataManager;

        private bool bossModeIsEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Boss mode setting page
        /// </summary>
        public BossModeSetting(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager)
            : base(languageManager, "String_BossModeSetting")
        {
            myConfigurationDataManager = configurationDataManager;
            // This has to come after the manager is assigned, because UndoChanges reads from it.
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether boss mode is enabled
        /// </summary>
        public bool BossModeIsEnabled
        {
            get { return bossModeIsEnabled; }
            set { bossModeIsEnabled = value; OnPropertyChanged("BossModeIsEnabled"); }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            // An unchanged value is skipped, so there is no log line and no configuration write.
            // SaveChanges still returns true.
            if (bossModeIsEnabled != myConfigurationDataManager.BossModeIsEnabled)
            {
                Log(LOGTAG, "BossModeIsEnabled=" + bossModeIsEnabled);
                myConfigurationDataManager.BossModeIsEnabled = bossModeIsEnabled;
            }
            return true;
        }

        public override void UndoChanges()
        {
            // Setting the property rather than the field raises PropertyChanged, so the view shows
            // the reverted value.
            BossModeIsEnabled = myConfigurationDataManager.BossModeIsEnabled;
        }

        protected override object CreateView()
        {
            return new BossModeSettingView(this);
        }

        #endregion
    }
}
