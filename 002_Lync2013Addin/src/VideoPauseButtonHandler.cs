/*
 * Runs the pause/resume button on the video control bar; its image and tooltip show whether local
 * video is paused, read from the video window's view model state each time. The constructor takes
 * the bar and bar handler from the given VideoControlHandler before calling Init, since Init reads
 * the bar's language manager. A click hides that VideoControlHandler and hands the toggle to the
 * view model's UserClickVideoControl. SetState lets callers resync the image after the state
 * changes elsewhere.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Practices.Unity;
using Microsoft.Practices.ServiceLocation;

using Framework;
using LyncAddin;

namespace Lync2013Addin
{
    /// <summary>
    /// This handler is for the left bar video pause button
    /// </summary>
    public class VideoPauseButtonHandler : CCBButtonHandler
    {
        private VideoControlHandler vcHandler;

        /// <summary>
        /// False when there is no video window or view model, so the idle images are used then.
        /// </summary>
        private bool LocalVideoMuted
        {
            get { return MyCCBar.MyVideoWindow != null && MyCCBar.MyVideoWindow.VideoControlViewModel != null && VideoControlModelState.IsVideoPaused(MyCCBar.MyVideoWindow.VideoControlViewModel.State); }
        }

        public VideoPauseButtonHandler(IBootstrapper bootstrapper, VideoControlHandler vc)
            : base(bootstrapper)
        {
            vcHandler = vc;
            // These must be set before Init, which reads MyCCBar.
            MyCCBar = vc.CCBar;
            myCCBHandler = vc.MyCCBarHandler;
            this.Init();
        }

        public override void Init()
        {
            base.Init();
            // Fixed 39 by 39 button with its own margin, set after the base initialisation.
            MyButton.Width = 39;
            MyButton.Height = 39;
            MyButton.Margin = new Thickness(14, 0, 5, 10);
            MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_VideoPause");
            MyButton.Content = myImageStore.CCBVideoPopPauseIdleImage;
        }

        public override void CleanUp()
        {
            vcHandler = null;
            base.CleanUp();
        }

        public void SetState()
        {
            if (LocalVideoMuted)
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseIdleImage;
            }
        }

        protected override void HandleClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The image is picked from the state read before the toggle request, so it shows the
            // state prior to this click until SetState or a mouse event updates it.
            vcHandler.Hide();
            if (MyCCBar.MyVideoWindow != null)
            {
                if (LocalVideoMuted)
                {
                    MyButton.Content = myImageStore.CCBVideoPopPauseActiveImage;
                }
                else
                {
                    MyButton.Content = myImageStore.CCBVideoPopPauseIdleImage;
                }

                if (MyCCBar.MyVideoWindow.VideoControlViewModel != null)
                {
                    MyCCBar.MyVideoWindow.VideoControlViewModel.UserClickVideoControl();
                }
            }
        }

        protected override void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (LocalVideoMuted)
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseActiveMOImage;
                // The tooltip names the action a click would take: resume while paused, pause
                // otherwise.
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_VideoResume");
            }
            else
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseMOImage;
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_VideoPause");
            }
        }

        protected override void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (LocalVideoMuted)
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseIdleImage;
            }
        }
    }
}
