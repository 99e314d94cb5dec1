namespace Framework
{
    /// <summary>
    /// View-model of the About page: product name and versions (read only).
    /// </summary>
    public class AboutSetting : SettingBase
    {
        #region Private Members

        private IConfigurationDataManager myConfigurationDataManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the About page
        /// </summary>
        public AboutSetting(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager)
            : base(languageManager, "String_AboutSetting")
        {
            myConfigurationDataManager = configurationDataManager;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the product name
        /// </summary>
        public string ProductName
        {
            get { return myConfigurationDataManager.ProductName; }
        }

        /// <summary>
        /// Gets the add-in version and build, e.g. "6.2.1 (build 42)"
        /// </summary>
        public string AddinVersion
        {
            get { return myConfigurationDataManager.AddinVersionNumber + " (" + myConfigurationDataManager.AddinBuildNumber + ")"; }
        }

        /// <summary>
        /// Gets the telephony engine version
        /// </summary>
        public string EngineVersion
        {
            get { return myConfigurationDataManager.EngineVersion; }
        }

        /// <summary>
        /// Gets the version of the Lync client
        /// </summary>
        public string NativeClientVersion
        {
            get { return myConfigurationDataManager.NativeClientVersion; }
        }

        #endregion

        #region ISetting

        protected override object CreateView()
        {
            return new AboutSettingView(this);
        }

        #endregion
    }
}
