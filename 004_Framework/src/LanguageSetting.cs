using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// View-model of the Language settings page: the language of the add-in, taken into use at the next start.
    /// </summary>
    public class LanguageSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "LanguageSetting: ";

        private IConversationManager myConversationManager;

        private IConfigurationDataManager myConfigurationDataManager;

        private IClientManager myClientManager;

        private IPopupManager myPopupManager;

        private string selectedLanguage;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Language setting page
        /// </summary>
        public LanguageSetting(ILanguageManager languageManager, IConversationManager conversationManager, IConfigurationDataManager configurationDataManager, IClientManager clientManager, IPopupManager popupManager)
            : base(languageManager, "String_LanguageSetting")
        {
            myConversationManager = conversationManager;
            myConfigurationDataManager = configurationDataManager;
            myClientManager = clientManager;
            myPopupManager = popupManager;
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the languages the add-in has, culture name to display name
        /// </summary>
        public SortedDictionary<string, string> Languages
        {
            get { return myLanguageManager.LanguageDictionary; }
        }

        /// <summary>
        /// Gets or sets the culture name of the chosen language
        /// </summary>
        public string SelectedLanguage
        {
            get { return selectedLanguage; }
            set { selectedLanguage = value; OnPropertyChanged("SelectedLanguage"); }
        }

        /// <summary>
        /// Gets whether the language can be changed (not during a call)
        /// </summary>
        public bool IsEditable
        {
            get { return !myConversationManager.IsAnyConversationInaCall(); }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            if (string.IsNullOrEmpty(selectedLanguage) || selectedLanguage == myConfigurationDataManager.AddinLanguage)
            {
                return true;
            }

            Log(LOGTAG, "AddinLanguage=" + selectedLanguage);
            myConfigurationDataManager.AddinLanguage = selectedLanguage;
            myLanguageManager.AddinLanguage = selectedLanguage;
            myPopupManager.ShowInfoMsg(myLanguageManager.SettingsWindow, myLanguageManager.GetDisplayText("String_LanguageChangeRestart"));
            return true;
        }

        public override void UndoChanges()
        {
            SelectedLanguage = myConfigurationDataManager.AddinLanguage;
        }

        protected override object CreateView()
        {
            return new LanguageSettingView(this);
        }

        #endregion
    }
}
