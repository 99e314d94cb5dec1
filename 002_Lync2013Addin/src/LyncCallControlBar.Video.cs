using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Framework;
using Galdevia.UCA.Logger;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// The full screen video of the Lync 2013 bar: when the call's video model turns to full screen (its DisplayForm, e.g. the
    /// configured DefaultVideoWindowForm, or its FullScreenVideoDisplay toggle) and the video runs, the call's video control
    /// leaves the bar's video window for a LyncFullScreenVideoWindow, with the bar's video call control at its bottom; when it
    /// turns back, or the video ends, the window closes and the video goes back under the bar.
    /// </summary>
    public partial class LyncCallControlBar
    {
        #region Video

        private LyncFullScreenVideoWindow fullScreenVideoWindow;
        private VideoUndockedControl videoCallControl;

        /// <summary>
        /// The bar's video call control, the bottom bar of the full screen window: the bar's undocked phone and video buttons,
        /// an arrow (shown in full screen) that takes the video back to the bar, and the undocked collaboration and option buttons
        /// </summary>
        public override object LoadVideoCallControl()
        {
            // the buttons are the bar's: they leave the control of the last full screen window
            if (videoCallControl != null)
            {
                videoCallControl.VCBarStackLeft.Children.Clear();
                videoCallControl.VCBarStackRight.Children.Clear();
            }
            videoCallControl = new VideoUndockedControl();
            videoCallControl.VCBarStackLeft.Children.Add(MyCCBarHandler.PhoneHandlerUndock.MyButton);
            videoCallControl.VCBarStackLeft.Children.Add(MyCCBarHandler.VideoHandlerUndock.MyButton);

            Button collapse = new Button();
            collapse.Template = (ControlTemplate)FindResource("LyncImageButton");
            collapse.Content = new Image() { Source = MyBootstrapper.ImageStore.ArrowImage, MaxWidth = 24 };
            collapse.ToolTip = MyLanguageManager.GetDisplayText("String_ExitFullScreen");
            collapse.Visibility = Visibility.Collapsed;
            collapse.Click += VideoCollapseButton_Click;
            videoCallControl.VCBarStackLeft.Children.Add(collapse);

            videoCallControl.VCBarStackRight.Children.Add(MyCCBarHandler.CollabHandlerUndock.MyButton);
            videoCallControl.VCBarStackRight.Children.Add(MyCCBarHandler.OptionHandlerUndock.MyButton);
            return videoCallControl;
        }

        /// <summary>
        /// Shows the video as its model says: full screen while the model's form is FullScreen, the platform offers full screen
        /// video and the video runs; else under the bar (and the full screen window closes, also once the bar dropped its video);
        /// the bar's video buttons are active while the video runs or is paused
        /// </summary>
        public override void UpdateVideoWindowMode()
        {
            VideoControlModel model = MyVideoWindow == null ? null : MyVideoWindow.VideoControlViewModel;
            bool videoOn = model != null && (VideoControlModelState.IsVideoActive(model.State) || VideoControlModelState.IsVideoPaused(model.State));
            bool fullScreen = videoOn && model.DisplayForm == VideoWindowForm.FullScreen
                && MyBootstrapper.ConfigurationDataManager.IsFullScreenVideoSupported;
            if (IsLoaded && model != null)
            {
                // the video buttons of the loaded bar follow its model too (a video that ended another way leaves them idle)
                MyCCBarHandler.HandleVideoActive(videoOn);
            }

            if (fullScreen && fullScreenVideoWindow == null && IsLoaded)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Full screen video");
                FullScreenVideo = true;
                MyVideoWindow.RemoveVideoUserControl();
                MyVideoWindow.Hide();
                fullScreenVideoWindow = new LyncFullScreenVideoWindow(MyBootstrapper.ConversationManager, MyConversation, MyLanguageManager, MyBootstrapper.ConfigurationDataManager);
                fullScreenVideoWindow.Closed += FullScreenVideoWindow_Closed;
                fullScreenVideoWindow.EnterFullScreenMode();
                fullScreenVideoWindow.Show();
                fullScreenVideoWindow.Activate();
                ILyncAddinConversation conversation = MyConversation as ILyncAddinConversation;
                if (conversation != null)
                {
                    conversation.MinimizeConversationForFullScreen();
                }
            }
            else if (!fullScreen && fullScreenVideoWindow != null)
            {
                fullScreenVideoWindow.ExitFullScreenMode();
                fullScreenVideoWindow.CleanUpAndClose();
            }
        }

        /// <summary>
        /// The full screen window closed: unless the user closed the video there (the window reset the bar's video display
        /// state) or the bar is closed, the video goes back under the bar
        /// </summary>
        private void FullScreenVideoWindow_Closed(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Full screen video closed");
            fullScreenVideoWindow.Closed -= FullScreenVideoWindow_Closed;
            fullScreenVideoWindow = null;
            if (FullScreenVideo)
            {
                FullScreenVideo = false;
                if (!IsCallControlBarClosed)
                {
                    UpdateVideoDisplay();
                }
            }
        }

        /// <summary>
        /// The arrow of the full screen window's video call control: the video leaves full screen
        /// </summary>
        private void VideoCollapseButton_Click(object sender, RoutedEventArgs e)
        {
            if (MyVideoWindow != null)
            {
                MyVideoWindow.VideoControlViewModel.FullScreenVideoDisplay();
            }
        }

        #endregion
    }
}
