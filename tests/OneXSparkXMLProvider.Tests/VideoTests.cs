using System;
using System.Threading;
using Framework;
using Xunit;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// The one-X provider's video requests reaching the engine stand-in, and its answers reaching the add-in's VideoManager.
    /// (What VideoManager hands on to the call's VideoControlModel (its Paused, Active and Ended) is WPF-bound: followed in the code.)
    /// </summary>
    public class VideoTests : ProviderTestBase
    {
        private readonly VideoManager video;

        public VideoTests()
        {
            // Built after the base constructor, so the provider already exists. The provider gets
            // the video handler before Enable.
            video = new VideoManager(bootstrapper);
            video.Initialize();
            provider.SetVideoEventHandler(video);
            Assert.True(provider.Enable());
        }

        /// <summary>
        /// Polls up to 100 times at 50 ms, about 5 s, and returns the condition's final value, so a
        /// timeout shows up as a false assert.
        /// </summary>
        private static bool WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }

        [Fact]
        public void VideoStartPauseResumeStop_OnACall_ComeBackAsTheCameraState()
        {
            provider.MakeCall(Tel.MyNumber, new TelString("5551234"));
            // The call's session id comes from the first connected event of any session; WaitFor
            // returns null on timeout.
            string id = calls.WaitFor(null, "connected").SessionID;

            provider.StartVideo(id);
            Assert.True(WaitUntil(() => video.CameraStarted));
            provider.PauseVideo(id);
            // a paused video keeps its camera (the camera info is answered after the pause)
            Assert.True(provider.GetVideoCameraInfo());
            Assert.True(WaitUntil(() => video.CameraDeviceDictionary.Count == 1));
            Assert.True(video.CameraStarted);
            provider.ResumeVideo(id);
            Assert.True(WaitUntil(() => video.CameraStarted));
            provider.StopVideo(id);
            Assert.True(WaitUntil(() => !video.CameraStarted));
            Assert.False(video.CameraProblem);

            // no video left to pause: the engine refuses
            provider.PauseVideo(id);
            Assert.True(WaitUntil(() => video.CameraProblem));
        }

        [Fact]
        public void FarEndHangUp_DuringVideo_EndsTheVideo()
        {
            provider.MakeCall(Tel.MyNumber, new TelString("5551234"));
            string id = calls.WaitFor(null, "connected").SessionID;
            provider.StartVideo(id);
            Assert.True(WaitUntil(() => video.CameraStarted));

            // the engine reports the video's end before the call's
            Engine.RemoteHangUp(int.Parse(id));
            Assert.NotNull(calls.WaitFor(id, "disconnected"));
            // Checked without waiting, because the video's end has already reached VideoManager by
            // the time the disconnected event arrives.
            Assert.False(video.CameraStarted);
        }

        [Fact]
        public void VideoCall_GetsVideoOnceConnected()
        {
            provider.MakeCall(Tel.MyNumber, new TelString("5551234"), true);
            Assert.NotNull(calls.WaitFor(null, "connected"));
            Assert.True(WaitUntil(() => video.CameraStarted));
        }

        [Fact]
        public void CameraInfoAndVideoSettings_ReachTheVideoManager()
        {
            Assert.True(provider.GetVideoCameraInfo());
            Assert.True(WaitUntil(() => video.CameraDeviceDictionary.Count == 1));
            Assert.Equal("Integrated Camera", video.SelectedCameraDevice);

            Assert.True(provider.GetSettingsRequestVideo(new[] { VideoManager.PreferredCameraSetting }));
            Assert.True(WaitUntil(() => video.ReceivedVideoGetSettingsResponse));
            // The in-progress flag is checked only after the response has arrived.
            Assert.False(provider.IsGetSettingsRequestVideoInProgress);
        }
    }
}
