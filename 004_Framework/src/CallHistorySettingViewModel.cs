namespace Framework
{
    /// <summary>
    /// View-model of the Call history settings page: whether calls are written to the Exchange conversation history.
    /// </summary>
    public class CallHistorySettingViewModel : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "CallHistorySettingViewModel: ";

        private IBootstrapper myBootstrapper;

        private bool callHistoryEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Call history setting page
        /// </summary>
        public CallHistorySettingViewModel(IBootstrapper bootstrapper)
            : base(bootstrapper.LanguageManager, "String_CallHistorySetting")
        {
            myBootstrapper = bootstrapper;
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether call records are written
        /// </summary>
        public bool CallHistoryEnabled
        {
            get { return callHistoryEnabled; }
            set { callHistoryEnabled = value; OnPropertyChanged("CallHistoryEnabled"); }
        }

        /// <summary>
        /// Gets the folder the call records go to
        /// </summary>
        public string CallHistoryFolder
        {
            get { return myBootstrapper.CallHistoryManager != null ? myBootstrapper.CallHistoryManager.DefaultCallHistoryFolder : string.Empty; }
        }

        /// <summary>
        /// Gets the last call history error, if any
        /// </summary>
        public string CallHistoryError
        {
            get { return myBootstrapper.CallHistoryManager != null ? myBootstrapper.CallHistoryManager.CallHistoryErrorString : string.Empty; }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            if (callHistoryEnabled != myBootstrapper.ConfigurationDataManager.CallHistoryEnabled)
            {
                Log(LOGTAG, "CallHistoryEnabled=" + callHistoryEnabled);
                myBootstrapper.ConfigurationDataManager.CallHistoryEnabled = callHistoryEnabled;
                if (myBootstrapper.CallHistoryManager != null)
                {
                    myBootstrapper.CallHistoryManager.IsCreateCallRecords = callHistoryEnabled;
                }
            }
            return true;
        }

        public override void UndoChanges()
        {
            CallHistoryEnabled = myBootstrapper.ConfigurationDataManager.CallHistoryEnabled;
        }

        public override void PerformPostDisplayOperations()
        {
            OnPropertyChanged("CallHistoryFolder");
            OnPropertyChanged("CallHistoryError");
        }

        protected override object CreateView()
        {
            return new CallHistorySetting(this);
        }

        #endregion
    }
}
