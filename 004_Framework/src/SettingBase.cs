using System.ComponentModel;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// Common part of the setting view-models: property change notification, the localized page name,
    /// and the view that is created the first time the settings window shows the page.
    /// </summary>
    public abstract class SettingBase : ISetting
    {
        #region Private Members

        /// <summary>
        /// Resource key of the page name
        /// </summary>
        private readonly string settingNameKey;

        /// <summary>
        /// The view of the page, created on first use (on the UI thread)
        /// </summary>
        private object view;

        #endregion

        #region Protected Members

        /// <summary>
        /// LanguageManager to get the resource strings
        /// </summary>
        protected ILanguageManager myLanguageManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="languageManager">language manager for the page name</param>
        /// <param name="settingNameKey">resource key of the page name</param>
        protected SettingBase(ILanguageManager languageManager, string settingNameKey)
        {
            myLanguageManager = languageManager;
            this.settingNameKey = settingNameKey;
        }

        #endregion

        #region ISetting

        /// <summary>
        /// Raised when a bound property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the localized name of the page
        /// </summary>
        public virtual string SettingName
        {
            get { return myLanguageManager != null ? myLanguageManager.GetDisplayText(settingNameKey) : settingNameKey; }
        }

        /// <summary>
        /// Gets whether the advanced settings are shown
        /// </summary>
        public bool AdvancedSettingsEnabled { get; private set; }

        /// <summary>
        /// Validates the changes of the page; nothing to check by default
        /// </summary>
        public virtual bool ValidateChanges(SettingsWindow window)
        {
            return true;
        }

        /// <summary>
        /// Saves the changes of the page; nothing to save by default
        /// </summary>
        public virtual bool SaveChanges()
        {
            return true;
        }

        /// <summary>
        /// Undoes the changes that were not saved; nothing to undo by default
        /// </summary>
        public virtual void UndoChanges()
        {
        }

        /// <summary>
        /// Shows or hides the advanced settings
        /// </summary>
        public virtual void EnableAdvancedSettings(bool advancedSettingsEnabled)
        {
            AdvancedSettingsEnabled = advancedSettingsEnabled;
            OnPropertyChanged("AdvancedSettingsEnabled");
        }

        /// <summary>
        /// Called after the view is displayed; nothing to do by default
        /// </summary>
        public virtual void PerformPostDisplayOperations()
        {
        }

        /// <summary>
        /// Gets the view of the page
        /// </summary>
        public object ViewObject
        {
            get
            {
                if (view == null)
                {
                    view = CreateView();
                }
                return view;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Creates the view of the page, bound to this view-model
        /// </summary>
        protected abstract object CreateView();

        /// <summary>
        /// Raises PropertyChanged; null or empty refreshes every binding
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Writes a verbose log line
        /// </summary>
        protected static void Log(string logtag, string message)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, logtag + message);
        }

        #endregion
    }
}
