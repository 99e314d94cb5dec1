/*
 * Keeps the add-in's video state and passes video requests to the active provider. Provider events
 * arrive through HandleSparkVideoEvent, which refills the camera list, picks the selected camera,
 * updates the camera-started and camera-problem flags, and pushes each call's video state to that
 * call's VideoControlModel on the UI thread. Requests look up the active provider on every call,
 * and do nothing or return false when there is none. Initialize must run before warnings or the
 * PIP, window-form and restart checks are used, because the configuration, popup and language
 * managers are null until then.
 */
namespace Framework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    #region VideoManager

    /// <summary>
    /// The video state of the add-in: the cameras the provider reports and the one in use, whether the
    /// camera runs, the video settings of the provider; and the video requests (start, stop, pause,
    /// resume, the video windows, the settings) sent through the active provider.
    /// </summary>
    public class VideoManager : IVideoManager
    {
        #region Member Variables

        private const string LOGTAG = "VideoManager: ";

        /// <summary>Setting name of the camera in use (VideoSetting, VideoTabButtonHandler).</summary>
        public const string PreferredCameraSetting = "VideoPreferredCamera";
        /// <summary>Value name of a request's result in a video event.</summary>
        private const string StatusCodeValue = "statusCode";
        /// <summary>Value name of the media action (start, stop, ...) in a video event.</summary>
        private const string ActionValue = "action";

        /// <summary>
        /// Set by the constructor; the three managers below stay null until Initialize copies them
        /// from it.
        /// </summary>
        private IBootstrapper myBootstrapper;
        private IConfigurationDataManager myConfigurationDataManager;
        private IPopupManager myPopupManager;
        private ILanguageManager myLanguageManager;

        /// <summary>
        /// Camera name to camera id. Each camera info response refills it, and
        /// CameraDeviceDictionary returns this same instance, so the settings page lists its keys.
        /// </summary>
        private Dictionary<string, string> cameraDeviceDictionary = new Dictionary<string, string>();
        private bool cameraStarted = false;
        /// <summary>
        /// Set when a camera info reply lists no camera, when a media response fails, or by
        /// SetAndWarnCameraMissing(false); cleared only by a reply with at least one camera or by
        /// SetAndWarnCameraMissing(true).
        /// </summary>
        private bool cameraProblem = false;
        /// <summary>
        /// Gates the Available state on established calls; HandleVideoStateChange overwrites it.
        /// </summary>
        private bool videoEnabled = false;
        private bool inAVideoCall = false;
        /// <summary>
        /// RequestGetVideoSettings resets it to false, and only a get-settings response without a
        /// failing status sets it to true.
        /// </summary>
        private bool receivedVideoGetSettingsResponse = false;

        #endregion

        #region Constructor

        public VideoManager(IBootstrapper bootstrapper)
        {
            this.myBootstrapper = bootstrapper;
        }

        #endregion

        #region IManageable interface implementation

        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing");
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
            myPopupManager = myBootstrapper.PopupManager;
            myLanguageManager = myBootstrapper.LanguageManager;
            // Video is on only if both the administrator and the user setting allow it.
            videoEnabled = myConfigurationDataManager.AdminEnableVideo && myConfigurationDataManager.IsUserVideoEnabled;
        }

        public bool Enable()
        {
            return true;
        }

        public bool Disable()
        {
            // Only the camera state is dropped; the selected camera and videoEnabled are kept.
            cameraStarted = false;
            cameraDeviceDictionary.Clear();
            return true;
        }

        #endregion

        #region Provider events

        /// <summary>
        /// Takes a video event of the provider.
        /// </summary>
        public void HandleSparkVideoEvent(Video.VideoEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleSparkVideoEvent " + e.EventType + " " + e.ConnectionId + " " + e.Values);

            string value;
            switch (e.EventType)
            {
                case Constants.GetVideoCameraInfoResponse:
                    // the values are the cameras (name = id), and the camera in use
                    cameraDeviceDictionary.Clear();
                    // Every value except the preferred-camera and status entries is a camera. For
                    // example, {"Cam A":"1","VideoPreferredCamera":"Cam A","statusCode":"0"} gives
                    // one camera, Cam A, which also becomes the selected camera.
                    foreach (KeyValuePair<string, string> camera in e.Values)
                    {
                        if (camera.Key != PreferredCameraSetting && camera.Key != StatusCodeValue)
                        {
                            cameraDeviceDictionary[camera.Key] = camera.Value;
                        }
                    }
                    if (e.Values.TryGetValue(PreferredCameraSetting, out value))
                    {
                        SelectedCameraDevice = value;
                    }
                    // A reply with no camera marks a problem, and any camera clears it.
                    cameraProblem = cameraDeviceDictionary.Count == 0;
                    break;

                case Constants.EstablishedEvent:
                    // the call can carry video
                    if (videoEnabled)
                    {
                        // Established calls are offered video only while video is enabled.
                        FollowVideoState(e.ConnectionId, VideoControlModelState.Available);
                    }
                    break;

                case Constants.SessionMediaActionResponse:
                case Constants.SessionMediaVideoActivityEvent:
                    // On failure only the flags change and the call's model keeps its state. A
                    // success without an action value changes nothing.
                    if (Failed(e))
                    {
                        cameraProblem = true;
                        cameraStarted = false;
                    }
                    else if (e.Values.TryGetValue(ActionValue, out value))
                    {
                        // a paused video keeps its camera
                        cameraStarted = value == Constants.MediaActionStart || value == Constants.MediaActionForceStart || value == Constants.MediaActionUnmute || value == Constants.MediaActionMute;
                        // Mute gives Paused but still counts as started. Start, force start and
                        // unmute give Active. Any other action, such as stop, gives Ended with
                        // cameraStarted false.
                        FollowVideoState(e.ConnectionId, value == Constants.MediaActionMute ? VideoControlModelState.Paused
                                                       : cameraStarted ? VideoControlModelState.Active : VideoControlModelState.Ended);
                    }
                    break;

                case Constants.VideoSignalingIdleEvent:
                    // Idle signaling always ends the call's video and the camera.
                    cameraStarted = false;
                    FollowVideoState(e.ConnectionId, VideoControlModelState.Ended);
                    break;

                case Constants.CameraSelectionChangeEvent:
                    if (e.Values.TryGetValue(PreferredCameraSetting, out value))
                    {
                        SelectedCameraDevice = value;
                    }
                    break;

                case Constants.VideoGetSettingsResponse:
                    // A reply with a failing status leaves the flag false, but its camera value is
                    // still applied.
                    receivedVideoGetSettingsResponse = !Failed(e);
                    if (e.Values.TryGetValue(PreferredCameraSetting, out value))
                    {
                        SelectedCameraDevice = value;
                    }
                    break;

                case Constants.VideoSetSettingsResponse:
                    if (Failed(e))
                    {
                        // The warning pops up over the main window once Initialize has run.
                        WarnCannotSaveSettings();
                    }
                    break;
            }
        }

        /// <summary>
        /// The video of the call follows the engine: the call's VideoControlModel (which the call control bar's video
        /// window gives the conversation) takes the state, and the bar, which follows the model, shows it.
        /// </summary>
        private void FollowVideoState(string connectionId, string state)
        {
            IConversationManager conversations = myBootstrapper.ConversationManager;
            // The event's connection id is the session id. If there is no conversation manager, no
            // id or no matching conversation, nothing is updated.
            IConversation con = (conversations == null || string.IsNullOrEmpty(connectionId)) ? null : conversations.findAssociatedConversationbySessionID(connectionId);
            if (con != null)
            {
                FollowVideoState(con, state);
            }
        }

        /// <summary>
        /// On the UI thread (the model is the window's), after the bar's own updates of the call's state
        /// </summary>
        private static void FollowVideoState(IConversation con, string state)
        {
            // The model is checked inside the action because it is read only when the action runs,
            // possibly later on the dispatcher.
            Action follow = () =>
            {
                if (con.VideoControlViewModel != null)
                {
                    // the call control bar follows its model's state (and keeps a full screen video where it is)
                    con.VideoControlViewModel.State = state;
                }
            };
            // Without a WPF Application the update runs at once on the caller's thread.
            if (Application.Current != null)
            {
                // BeginInvoke queues the update behind work already queued on the dispatcher and
                // returns without waiting.
                Application.Current.Dispatcher.BeginInvoke(follow);
            }
            else
            {
                follow();
            }
        }

        private static bool Failed(Video.VideoEventArgs e)
        {
            string status;
            // A missing status counts as success. For example, "0" is success and "3" is a
            // failure.
            return e.Values.TryGetValue(StatusCodeValue, out status) && status != "0";
        }

        public void HandleServiceProviderOutofService()
        {
            // Only the camera flag is reset; the camera list and the calls' states stay as they
            // are.
            cameraStarted = false;
        }

        public void HandleServiceProviderRestore()
        {
            // The camera list comes back later as a camera info response.
            RequestGetVideoCameraInfo();
        }

        public void HandleVideoStateChange(bool videoEnabled)
        {
            VideoEnabled = videoEnabled;
            // The persona menu is updated only after Initialize has set the configuration manager.
            if (myConfigurationDataManager != null)
            {
                myConfigurationDataManager.UpdateVideoPersonaMenu(videoEnabled);
            }
        }

        #endregion

        #region Requests to the provider

        /// <summary>
        /// The provider in use, looked up when needed (the preferred device manager switches it).
        /// </summary>
        private IProvider ActiveProvider
        {
            // Read on every access, so each request below looks up the provider twice, once for
            // the null check and once for the call.
            get { return myBootstrapper.PreferredDeviceManager == null ? null : myBootstrapper.PreferredDeviceManager.ActiveProvider; }
        }

        public void SendSetVideoWindowControlRequest(string localVideoHandle, string remoteVideoHandle)
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.SendVideoWindowControlRequest(localVideoHandle, remoteVideoHandle);
            }
        }

        public void StartVideoSession(string conId)
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.StartVideo(conId);
            }
        }

        public void StopVideoSession(string conId)
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.StopVideo(conId);
            }
            // The camera is marked stopped at once, even with no provider and before any response.
            cameraStarted = false;
        }

        public void MuteVideoSession(string conId)
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.PauseVideo(conId);
            }
        }

        public void ResumeVideoSession(string conId)
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.ResumeVideo(conId);
            }
        }

        public bool RequestGetVideoCameraInfo()
        {
            // True only if a provider exists and accepted the request; the cameras arrive in the
            // later response event.
            return ActiveProvider != null && ActiveProvider.GetVideoCameraInfo();
        }

        /// <summary>
        /// Asks the provider for its video settings: all of them, or only the camera in use.
        /// </summary>
        public bool RequestGetVideoSettings(bool fullQuery)
        {
            if (ActiveProvider == null)
            {
                return false;
            }
            // The preferred camera is always asked for. A full query adds three more settings, for
            // four names in all.
            List<string> settings = new List<string>();
            settings.Add(PreferredCameraSetting);
            if (fullQuery)
            {
                settings.Add(Constants.USERVIDEOENABLED);
                settings.Add("VideoAutoStart");
                settings.Add("UserSessionMaxBitRate");
            }
            // Reset before sending, so ReceivedVideoGetSettingsResponse reads false until this
            // request's reply is handled.
            receivedVideoGetSettingsResponse = false;
            return ActiveProvider.GetSettingsRequestVideo(settings);
        }

        public bool RequestSetVideoSettings(StringStringDictionary settings)
        {
            // False if there is no provider; the outcome arrives later as a set-settings response,
            // and a failure warns the user.
            return ActiveProvider != null && ActiveProvider.SetSettingsRequestVideo(settings);
        }

        #endregion

        #region Warnings

        private void Warn(string textId)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Warning " + textId);
            // The warning is always logged, but shown only once Initialize has set both managers.
            if (myPopupManager != null && myLanguageManager != null)
            {
                myPopupManager.ShowWarningMsg(Application.Current != null ? Application.Current.MainWindow : null, myLanguageManager.GetDisplayText(textId));
            }
        }

        public void WarnCannotRetrieveSettings()
        {
            Warn("String_VideoCannotRetrieveSettings");
        }

        public void WarnCannotSaveSettings()
        {
            Warn("String_VideoCannotSaveSettings");
        }

        public void WarnNoVideoLicense()
        {
            Warn("String_VideoUnavailable");
        }

        /// <summary>
        /// Saves the user's video choice; a change takes effect after the provider restarts, which the user is told.
        /// </summary>
        public bool CheckWarnRestartRequired(bool userEnableVideo)
        {
            // Returns false when not initialized or the choice is unchanged. Otherwise it stores
            // the choice, warns that a restart is needed and returns true, which VideoSetting
            // keeps as ProviderRestartRequired.
            if (myConfigurationDataManager == null || myConfigurationDataManager.IsUserVideoEnabled == userEnableVideo)
            {
                return false;
            }
            myConfigurationDataManager.IsUserVideoEnabled = userEnableVideo;
            Warn("String_VideoRestartRequired");
            return true;
        }

        public void SetAndWarnCameraMissing(bool specifiedCameraPresent)
        {
            // Both sets and clears the problem flag, but warns only when the camera is missing.
            cameraProblem = !specifiedCameraPresent;
            if (!specifiedCameraPresent)
            {
                Warn("String_VideoNoCamera");
            }
        }

        #endregion

        #region State

        public bool CameraStarted
        {
            get { return cameraStarted; }
        }

        public bool CameraProblem
        {
            get { return cameraProblem; }
        }

        public int DefaultPIPLocation
        {
            // Reads and writes go straight to the configuration manager, so Initialize must have
            // run.
            get { return myConfigurationDataManager.PIPLocation; }
            set { myConfigurationDataManager.PIPLocation = value; }
        }

        public int DefaultPIPRatio
        {
            get { return myConfigurationDataManager.PIPRatio; }
            set { myConfigurationDataManager.PIPRatio = value; }
        }

        public bool VideoEnabled
        {
            get { return videoEnabled; }
            set { videoEnabled = value; }
        }

        public bool InAVideoCall
        {
            // Write-only; stores the value without reading it back.
            set { inAVideoCall = value; }
        }

        public bool ReceivedVideoGetSettingsResponse
        {
            get { return receivedVideoGetSettingsResponse; }
        }

        public Dictionary<string, string> CameraDeviceDictionary
        {
            get { return cameraDeviceDictionary; }
        }

        public string SelectedCameraDevice { get; set; }

        public VideoWindowForm DefaultVideoWindowForm
        {
            get { return myConfigurationDataManager.DefaultVideoWindowForm; }
        }

        public bool DefaultVideoWindowFormChanged { get; set; }

        /// <summary>
        /// Video can be used: enabled, and a camera is there.
        /// </summary>
        public bool VideoEnabledCheck
        {
            // All three conditions must hold. For example, after Disable the dictionary is empty,
            // so this is false even with video enabled and no problem.
            get { return videoEnabled && !cameraProblem && cameraDeviceDictionary.Count > 0; }
        }

        #endregion
    }

    #endregion
}
