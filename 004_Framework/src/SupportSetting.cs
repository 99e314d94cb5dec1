/*
 * Collects the engine and add-in log directories into a zip in the support directory on a
 * BackgroundWorker, and reports the result through SupportPackageStatus. CreateSupportPackage
 * starts the worker. DoWork copies the logs into a temporary staging folder, zips it and always
 * deletes the staging folder. RunWorkerCompleted then sets the status text and re-queries the
 * command. Separately, the DebugMode toggle is read from the configuration by UndoChanges and
 * written back by SaveChanges, which also asks the active provider to update its log level.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Windows.Input;

namespace Framework
{
    /// <summary>
    /// View-model of the Support page: debug logging, and a support package (a zip of the logs) written into the
    /// add-in support directory, where SettingsManager prunes the oldest packages.
    /// </summary>
    public class SupportSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "SupportSetting: ";

        private IConfigurationDataManager myConfigurationDataManager;

        private IBootstrapper myBootstrapper;

        private SettingsManager mySettingsManager;

        /// <summary>
        /// One worker per page, so at most one package is built at a time; its IsBusy flag gates
        /// both the command and CreateSupportPackage.
        /// </summary>
        private BackgroundWorker supportPackageWorker;

        private bool debugMode;

        /// <summary>
        /// Empty until the first package finishes; afterwards it holds either the written zip path
        /// or the localized failure text.
        /// </summary>
        private string supportPackageStatus = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Support page
        /// </summary>
        public SupportSetting(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, IBootstrapper bootstrapper, SettingsManager settingsManager)
            : base(languageManager, "String_SupportSetting")
        {
            myConfigurationDataManager = configurationDataManager;
            myBootstrapper = bootstrapper;
            mySettingsManager = settingsManager;

            supportPackageWorker = new BackgroundWorker();
            supportPackageWorker.DoWork += SupportPackageWorker_DoWork;
            supportPackageWorker.RunWorkerCompleted += SupportPackageWorker_RunWorkerCompleted;

            // The command is disabled while the worker runs, but WPF only re-checks this when
            // requery is suggested, which RunWorkerCompleted forces.
            CreateSupportPackageCommand = new RelayCommand(param => CreateSupportPackage(), param => !supportPackageWorker.IsBusy);
            // Loads the page's DebugMode from the current configuration, so a new page starts out
            // unchanged.
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the support e-mail address
        /// </summary>
        public string SupportEmailAddress
        {
            get { return myConfigurationDataManager.SupportEmailAddress; }
        }

        /// <summary>
        /// Gets the directory the support packages are written to
        /// </summary>
        public string SupportDirectory
        {
            get { return myConfigurationDataManager.GetAddinSupportDirectory; }
        }

        /// <summary>
        /// Gets or sets whether debug logging is on
        /// </summary>
        public bool DebugMode
        {
            get { return debugMode; }
            set { debugMode = value; OnPropertyChanged("DebugMode"); }
        }

        /// <summary>
        /// Gets the result of the last support package
        /// </summary>
        public string SupportPackageStatus
        {
            get { return supportPackageStatus; }
            private set { supportPackageStatus = value; OnPropertyChanged("SupportPackageStatus"); }
        }

        /// <summary>
        /// Gets the command that writes a support package
        /// </summary>
        public ICommand CreateSupportPackageCommand { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Detaches the page from its background work before it is dropped
        /// </summary>
        public void UnloadSupportSetting()
        {
            Log(LOGTAG, "UnloadSupportSetting");
            // After this, a package still in progress finishes without updating this page's
            // status.
            supportPackageWorker.DoWork -= SupportPackageWorker_DoWork;
            supportPackageWorker.RunWorkerCompleted -= SupportPackageWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Writes the engine and add-in logs into "Support_yyyyMMdd_HHmmss.zip" in the support directory, in the background
        /// </summary>
        public void CreateSupportPackage()
        {
            // RunWorkerAsync throws when the worker is already busy, so a second call is ignored
            // instead.
            if (!supportPackageWorker.IsBusy)
            {
                SupportPackageStatus = myLanguageManager.GetDisplayText("String_SupportPackageInProgress");
                // Both paths are read here on the calling thread; DoWork skips any entry that is
                // null, empty or not an existing directory.
                supportPackageWorker.RunWorkerAsync(new string[] { myConfigurationDataManager.OneXLogPath, myConfigurationDataManager.CCELogDirectory });
            }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            // Writes only when the toggle differs from the stored mode, so saving an unchanged
            // page touches neither the configuration nor the provider.
            if (debugMode != myConfigurationDataManager.isInDebugMode())
            {
                Log(LOGTAG, "DebugMode=" + debugMode);
                myConfigurationDataManager.ChangeDebugMode(debugMode);
                // No provider is updated when there is no preferred device manager or it has no
                // active provider.
                IProvider provider = myBootstrapper.PreferredDeviceManager != null ? myBootstrapper.PreferredDeviceManager.ActiveProvider : null;
                if (provider != null)
                {
                    provider.UpdateProviderLogLevel();
                }
            }
            // Saving never fails this page.
            return true;
        }

        public override void UndoChanges()
        {
            DebugMode = myConfigurationDataManager.isInDebugMode();
        }

        protected override object CreateView()
        {
            return new SupportSettingView(this);
        }

        #endregion

        #region Private Methods

        private void SupportPackageWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread; any exception thrown here surfaces as e.Error in
            // RunWorkerCompleted.
            string supportDirectory = SupportDirectory;
            Utilities.CreateDirectoryIfNeeded(supportDirectory);

            // The timestamped folder name becomes the zip name, for example a staging folder named
            // "Support_" plus the time gives "Support_" plus the time plus ".zip".
            string staging = Path.Combine(Path.GetTempPath(), "Support_" + DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            try
            {
                foreach (string logDirectory in (string[])e.Argument)
                {
                    if (!string.IsNullOrEmpty(logDirectory) && Directory.Exists(logDirectory))
                    {
                        // Each log directory gets a subfolder named after its last path segment;
                        // two sources with the same name share one folder, and the later copies
                        // overwrite the earlier ones.
                        string target = Path.Combine(staging, new DirectoryInfo(logDirectory).Name);
                        Directory.CreateDirectory(target);
                        // Only the top-level files are copied; subdirectories of a log directory
                        // are not included.
                        foreach (string file in Directory.GetFiles(logDirectory))
                        {
                            File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
                        }
                    }
                }
                // Ensures the staging folder exists even when no log directory was found, so the
                // zip is still created, just empty.
                Directory.CreateDirectory(staging);

                string package = Path.Combine(supportDirectory, Path.GetFileName(staging) + ".zip");
                // This throws if a package with the same name already exists, for example when two
                // packages are started within one second.
                ZipFile.CreateFromDirectory(staging, package);
                e.Result = package;
            }
            finally
            {
                // Runs on success and failure alike, so no staging folder is left in the temp
                // directory.
                if (Directory.Exists(staging))
                {
                    Directory.Delete(staging, true);
                }
            }
        }

        private void SupportPackageWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log(LOGTAG, "Support package failed: " + e.Error);
                SupportPackageStatus = myLanguageManager.GetDisplayText("String_SupportPackageFailed");
            }
            else
            {
                Log(LOGTAG, "Support package written: " + e.Result);
                // On success the status shows the full path of the zip.
                SupportPackageStatus = (string)e.Result;
            }
            // Makes WPF re-evaluate the command's CanExecute now that the worker is no longer
            // busy.
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion
    }
}
