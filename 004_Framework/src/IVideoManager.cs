/*
 * Defines three video contracts. IVideoManager handles video events and starts, stops, mutes or
 * resumes sessions by connection id. It also requests camera info and video settings, tracks
 * camera, settings and window defaults, and shows warnings. IVideoControlModel exposes two
 * read-only flags within the assembly. IVideoWindow exposes a VideoControlModel and adds or
 * removes the video user control.
 */
using System.Collections.Generic;

namespace Framework
{
    public interface IVideoManager : IManageable
    {
        void HandleSparkVideoEvent(Video.VideoEventArgs e);
        bool CameraStarted { get; }
        bool CameraProblem { get; }
        void SendSetVideoWindowControlRequest(string localVideoHandle, string remoteVideoHandle);
        void MuteVideoSession(string conId);
        void ResumeVideoSession(string conId);
        void StopVideoSession(string conId);
        void StartVideoSession(string conId);
        void HandleServiceProviderOutofService();
        void HandleServiceProviderRestore();
        void HandleVideoStateChange(bool videoEnabled);
        bool RequestGetVideoCameraInfo();
        /// <summary>
        /// fullQuery selects between two request forms, and the bool results of these requests sit
        /// beside ReceivedVideoGetSettingsResponse.
        /// </summary>
        bool RequestGetVideoSettings(bool fullQuery);
        int DefaultPIPLocation { get; set; }
        int DefaultPIPRatio { get; set; }
        bool RequestSetVideoSettings(StringStringDictionary settings);
        bool VideoEnabled { get; set; }
        void WarnCannotRetrieveSettings();
        void WarnCannotSaveSettings();
        bool CheckWarnRestartRequired(bool userEnableVideo);
        void SetAndWarnCameraMissing(bool specifiedCameraPresent);
        void WarnNoVideoLicense();
        /// <summary>
        /// InAVideoCall is write-only: the manager is told the call state but does not expose it.
        /// </summary>
        bool InAVideoCall { set; }
        bool ReceivedVideoGetSettingsResponse { get; }
        /// <summary>
        /// Cameras are kept as a string-to-string dictionary, and SelectedCameraDevice is read and
        /// written on its own.
        /// </summary>
        Dictionary<string,string> CameraDeviceDictionary { get;}
        string SelectedCameraDevice { get; set; }
        VideoWindowForm DefaultVideoWindowForm { get; }
        bool DefaultVideoWindowFormChanged { get; set; }
        bool VideoEnabledCheck { get; }
    }

    internal interface IVideoControlModel
    {
        bool VideoEnabled { get;}
        bool VideoAvailable { get; }
    }

    public interface IVideoWindow
    {
        VideoControlModel VideoControlViewModel { get; }
        void AddVideoUserControl();
        void RemoveVideoUserControl();
    }
}
