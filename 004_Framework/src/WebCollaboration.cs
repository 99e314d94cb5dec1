using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// View-model of the Web collaboration page: the conference bridges of the collaboration add-in (read only; that add-in owns them).
    /// </summary>
    public class WebCollaboration : SettingBase
    {
        #region Private Members

        private IConfigurationDataManager myConfigurationDataManager;

        private SettingsManager mySettingsManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Web collaboration page
        /// </summary>
        public WebCollaboration(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, SettingsManager settingsManager)
            : base(languageManager, "String_WebCollaboration")
        {
            myConfigurationDataManager = configurationDataManager;
            mySettingsManager = settingsManager;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the conference bridges
        /// </summary>
        public List<ConferenceBridge> ConferenceBridges
        {
            get { return myConfigurationDataManager.ConferenceBridges; }
        }

        /// <summary>
        /// Gets the default conference bridge
        /// </summary>
        public ConferenceBridge DefaultConferenceBridge
        {
            get { return myConfigurationDataManager.DefaultConferenceBridge; }
        }

        #endregion

        #region ISetting

        /// <summary>
        /// The bridges may have changed in the collaboration add-in: read them again
        /// </summary>
        public override void PerformPostDisplayOperations()
        {
            myConfigurationDataManager.ReadConferenceData();
            OnPropertyChanged(string.Empty);
        }

        protected override object CreateView()
        {
            return new WebCollaborationView(this);
        }

        #endregion
    }
}
