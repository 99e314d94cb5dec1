using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// The video of one call: its state (see VideoControlModelState; the VideoManager sets it from the engine's video events),
    /// the user's start/stop and pause/resume clicks (sent through the VideoManager), the shared video control and how it is shown.
    /// </summary>
    public class VideoControlModel : INotifyPropertyChanged, IVideoControlModel
    {
        #region Private Members

        private const string LOGTAG = "VideoControlModel: ";

        private IVideoManager myVideoManager;

        private IConversation myConversation;

        private ILanguageManager myLanguageManager;

        private IConfigurationDataManager myConfigurationDataManager;

        private IConversationManager myConversationManager;

        private VideoUserControl videoControl;

        private string state = VideoControlModelState.Unknown;

        private bool localVideoMuted;

        private string videoMessage = string.Empty;

        private VideoWindowForm displayForm = VideoWindowForm.Docked;

        private VideoWindowForm formBeforeFullScreen = VideoWindowForm.Docked;

        private DispatcherTimer videoMessageTimer;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the video of a call
        /// </summary>
        public VideoControlModel(IVideoManager videoManager, IConversation conversation, ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, IConversationManager conversationManager)
        {
            myVideoManager = videoManager;
            myConversation = conversation;
            myLanguageManager = languageManager;
            myConfigurationDataManager = configurationDataManager;
            myConversationManager = conversationManager;
            RemoteAspectRatio = 16.0 / 9.0;
            if (configurationDataManager != null)
            {
                displayForm = configurationDataManager.DefaultVideoWindowForm;
            }
            RetrieveVideoControl();
        }

        #endregion

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the video state of the call
        /// </summary>
        public string State
        {
            get { return state; }
            set
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "State " + state + " -> " + value);
                state = value;
                if (VideoControlModelState.IsVideoActive(value))
                {
                    ResetVideoMessageTimer();
                }
                OnPropertyChanged("State");
            }
        }

        /// <summary>
        /// Gets or sets whether the local video is paused
        /// </summary>
        public bool LocalVideoMuted
        {
            get { return localVideoMuted; }
            set { localVideoMuted = value; OnPropertyChanged("LocalVideoMuted"); }
        }

        /// <summary>
        /// Gets or sets whether the remote party stopped the video
        /// </summary>
        public bool RemoteStop { get; set; }

        /// <summary>
        /// Gets or sets the width / height ratio of the remote video
        /// </summary>
        public double RemoteAspectRatio { get; set; }

        /// <summary>
        /// Gets or sets whether the video control was (re)created and must be put into the window again
        /// </summary>
        public bool NeedUpdateVideoControl { get; set; }

        /// <summary>
        /// Gets the video control
        /// </summary>
        public VideoUserControl VideoControl
        {
            get { return videoControl; }
        }

        /// <summary>
        /// Gets how the video is shown
        /// </summary>
        public VideoWindowForm DisplayForm
        {
            get { return displayForm; }
            private set { displayForm = value; OnPropertyChanged("DisplayForm"); }
        }

        /// <summary>
        /// Gets the message shown in the video area (e.g. while waiting for the video)
        /// </summary>
        public string VideoMessage
        {
            get { return videoMessage; }
            private set { videoMessage = value; OnPropertyChanged("VideoMessage"); }
        }

        /// <summary>
        /// Gets whether video is enabled
        /// </summary>
        public bool VideoEnabled
        {
            get { return myVideoManager.VideoEnabled; }
        }

        /// <summary>
        /// Gets whether the call has video
        /// </summary>
        public bool VideoAvailable
        {
            get { return VideoControlModelState.IsVideoAvailable(state); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the shared video control (again, after it was reset)
        /// </summary>
        public void RetrieveVideoControl()
        {
            if (VideoUserControlFactory.GetVideoUserControl(VideoUserControlFactory.VideoUserControType.P2P, ref videoControl, myLanguageManager, myConfigurationDataManager))
            {
                NeedUpdateVideoControl = true;
            }
            videoControl.DataContext = this;
        }

        /// <summary>
        /// The user starts (stop false) or stops (stop true) the video of the call
        /// </summary>
        public void UserClickVideoStartStop(bool stop)
        {
            if (stop)
            {
                StopVideoSession();
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Start video " + myConversation.SessionID);
                RemoteStop = false;
                myVideoManager.StartVideoSession(myConversation.SessionID);
                StartVideoMessageTimer();
            }
        }

        /// <summary>
        /// The user pauses or resumes the local video
        /// </summary>
        public void UserClickVideoControl()
        {
            if (!VideoControlModelState.IsVideoActive(state) && !VideoControlModelState.IsVideoPaused(state))
            {
                return;
            }

            if (LocalVideoMuted)
            {
                myVideoManager.ResumeVideoSession(myConversation.SessionID);
                LocalVideoMuted = false;
            }
            else
            {
                myVideoManager.MuteVideoSession(myConversation.SessionID);
                LocalVideoMuted = true;
            }
        }

        /// <summary>
        /// Stops the video of the call
        /// </summary>
        public void StopVideoSession()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Stop video " + myConversation.SessionID);
            ResetVideoMessageTimer();
            myVideoManager.StopVideoSession(myConversation.SessionID);
            LocalVideoMuted = false;
        }

        /// <summary>
        /// Shows the video in its own window
        /// </summary>
        public void UndockVideoDisplay()
        {
            DisplayForm = VideoWindowForm.Undocked;
        }

        /// <summary>
        /// Switches the full screen video on, or back to how it was shown before
        /// </summary>
        public void FullScreenVideoDisplay()
        {
            if (displayForm == VideoWindowForm.FullScreen)
            {
                DisplayForm = formBeforeFullScreen;
            }
            else
            {
                formBeforeFullScreen = displayForm;
                DisplayForm = VideoWindowForm.FullScreen;
            }
        }

        /// <summary>
        /// Sizes the video control
        /// </summary>
        public void SetVideoControlSize(double height, double width)
        {
            if (videoControl != null)
            {
                videoControl.Height = height;
                videoControl.Width = width;
            }
        }

        /// <summary>
        /// Waits for the video: if it is not up when the wait time is over, the video area says so
        /// </summary>
        public void StartVideoMessageTimer()
        {
            ResetVideoMessageTimer();
            int waitSeconds = myConfigurationDataManager != null ? myConfigurationDataManager.OutgoingVideoWaitTimer : 0;
            videoMessageTimer = new DispatcherTimer();
            videoMessageTimer.Interval = TimeSpan.FromSeconds(Math.Max(1, waitSeconds));
            videoMessageTimer.Tick += VideoMessageTimer_Tick;
            VideoMessage = myLanguageManager.GetDisplayText("String_VideoConnecting");
            videoMessageTimer.Start();
        }

        /// <summary>
        /// Stops waiting for the video and clears the message
        /// </summary>
        public void ResetVideoMessageTimer()
        {
            if (videoMessageTimer != null)
            {
                videoMessageTimer.Stop();
                videoMessageTimer.Tick -= VideoMessageTimer_Tick;
                videoMessageTimer = null;
            }
            VideoMessage = string.Empty;
        }

        /// <summary>
        /// The tool tip of the video button of the call control bar when video is not running
        /// </summary>
        public string CCBarInactiveVideoButtonToolTip()
        {
            if (!myVideoManager.VideoEnabled)
            {
                return myLanguageManager.GetDisplayText("String_VideoDisabled");
            }
            if (myVideoManager.CameraProblem)
            {
                return myLanguageManager.GetDisplayText("String_CameraProblem");
            }
            if (VideoControlModelState.IsVideoAvailable(state) || VideoControlModelState.Ended.Equals(state))
            {
                return myLanguageManager.GetDisplayText("String_StartVideo");
            }
            return myLanguageManager.GetDisplayText("String_VideoNotAvailable");
        }

        #endregion

        #region Private Methods

        private void VideoMessageTimer_Tick(object sender, EventArgs e)
        {
            videoMessageTimer.Stop();
            if (!VideoControlModelState.IsVideoActive(state))
            {
                VideoMessage = myLanguageManager.GetDisplayText("String_VideoNotAvailable");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
