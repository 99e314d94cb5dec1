using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// View-model of the Video settings page: video on/off for the user and the camera.
    /// Turning video on or off needs the provider to restart; ProviderRestartRequired keeps that until it is done.
    /// </summary>
    public class VideoSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "VideoSetting: ";

        private IConfigurationDataManager myConfigurationDataManager;

        private PreferredDeviceManager myPreferredDeviceManager;

        private IVideoManager myVideoManager;

        private bool userEnableVideo;

        private string selectedCameraDevice;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Video setting page
        /// </summary>
        public VideoSetting(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, PreferredDeviceManager preferredDeviceManager, IVideoManager videoManager)
            : base(languageManager, "String_VideoSetting")
        {
            myConfigurationDataManager = configurationDataManager;
            myPreferredDeviceManager = preferredDeviceManager;
            myVideoManager = videoManager;
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether a change waits for the provider to restart
        /// </summary>
        public bool ProviderRestartRequired { get; set; }

        public bool UserEnableVideo
        {
            get { return userEnableVideo; }
            set { userEnableVideo = value; OnPropertyChanged("UserEnableVideo"); }
        }

        /// <summary>
        /// Gets the names of the cameras
        /// </summary>
        public IEnumerable<string> CameraDevices
        {
            get { return myVideoManager.CameraDeviceDictionary != null ? myVideoManager.CameraDeviceDictionary.Keys : null; }
        }

        public string SelectedCameraDevice
        {
            get { return selectedCameraDevice; }
            set { selectedCameraDevice = value; OnPropertyChanged("SelectedCameraDevice"); }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            if (!string.IsNullOrEmpty(selectedCameraDevice) && selectedCameraDevice != myVideoManager.SelectedCameraDevice)
            {
                Log(LOGTAG, "Camera " + selectedCameraDevice);
                myVideoManager.SelectedCameraDevice = selectedCameraDevice;
                myVideoManager.RequestSetVideoSettings(new StringStringDictionary { { VideoManager.PreferredCameraSetting, selectedCameraDevice } });
            }
            if (userEnableVideo != myConfigurationDataManager.IsUserVideoEnabled)
            {
                // The video manager stores the choice and tells the user that the provider must restart
                Log(LOGTAG, "UserEnableVideo=" + userEnableVideo);
                ProviderRestartRequired = myVideoManager.CheckWarnRestartRequired(userEnableVideo);
            }
            return true;
        }

        public override void UndoChanges()
        {
            UserEnableVideo = myConfigurationDataManager.IsUserVideoEnabled;
            SelectedCameraDevice = myVideoManager.SelectedCameraDevice;
        }

        /// <summary>
        /// The camera list was requested when the window opened: show what came back
        /// </summary>
        public override void PerformPostDisplayOperations()
        {
            OnPropertyChanged("CameraDevices");
            SelectedCameraDevice = myVideoManager.SelectedCameraDevice;
        }

        protected override object CreateView()
        {
            return new VideoSettingView(this);
        }

        #endregion
    }
}
