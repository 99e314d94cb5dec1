namespace Framework
{
    /// <summary>
    /// View-model of the General settings page: keeps the screen saver off during calls.
    /// </summary>
    public class GeneralSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "GeneralSetting: ";

        private IConfigurationDataManager myConfigurationDataManager;

        private IImageStore myImageStore;

        private IPopupManager myPopupManager;

        private bool disableScreenSaver;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the General setting page
        /// </summary>
        public GeneralSetting(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, IImageStore imageStore, IPopupManager popupManager)
            : base(languageManager, "String_GeneralSetting")
        {
            myConfigurationDataManager = configurationDataManager;
            myImageStore = imageStore;
            myPopupManager = popupManager;
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the screen saver is turned off during calls
        /// </summary>
        public bool DisableScreenSaver
        {
            get { return disableScreenSaver; }
            set { disableScreenSaver = value; OnPropertyChanged("DisableScreenSaver"); }
        }

        /// <summary>
        /// Gets whether the user may change the screen saver option (not when a group policy sets the screen saver)
        /// </summary>
        public bool ScreenSaverEditable
        {
            get { return !myConfigurationDataManager.IsScreensaverGPOEnabled; }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            if (disableScreenSaver != myConfigurationDataManager.DisableScreenSaver)
            {
                Log(LOGTAG, "DisableScreenSaver=" + disableScreenSaver);
                myConfigurationDataManager.DisableScreenSaver = disableScreenSaver;
            }
            return true;
        }

        public override void UndoChanges()
        {
            DisableScreenSaver = myConfigurationDataManager.DisableScreenSaver;
        }

        protected override object CreateView()
        {
            return new GeneralSettingView(this);
        }

        #endregion
    }
}
