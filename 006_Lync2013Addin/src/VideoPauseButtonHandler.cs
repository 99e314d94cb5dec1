/*
 * A call control bar button that pauses or resumes the local video. Its image and tooltip follow
 * VideoControlViewModel.LocalVideoMuted on the bar's video window. A click hides the video control
 * popup, sets the image from the current mute state, notifies the bar handler's video handler and
 * then calls UserClickVideoControl on the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Microsoft.Lync.Model.Conversation.AudioVideo;
using LyncAddin.NativeAPI;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Input;
using Framework;
using LyncAddinVideoWindow;
using LyncAddin;
using Microsoft.Lync.Model.Extensibility;
using System.Windows.Controls.Primitives;
using Microsoft.Lync.Controls;

namespace Lync2013Addin
{
    public class VideoPauseButtonHandler : CCBButtonHandler
    {
        private VideoControlHandler vcHandler;

        public VideoPauseButtonHandler(IBootstrapper bootstrapper, VideoControlHandler vc): base(bootstrapper)
        {
            vcHandler = vc;

            MyCCBar = vc.CCBar;
            // HandleClick uses myCCBHandler to reach VideoHandler, so it has to be set before any
            // click.
            this.myCCBHandler = vc.MyCCBarHandler;
            Init();
        }

        public override void Init()
        {
            base.Init();
            this.MyButton.Width = 39;
            this.MyButton.Height = 39;
            MyButton.Margin = new Thickness(14, 0, 5, 10);
            this.MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_PausemyVideo");
            this.MyButton.Content = myImageStore.CCBVideoPopPauseIdleImage;
        }

        public override void CleanUp()
        {
            vcHandler = null;
            base.CleanUp();
        }
        /// <summary>
        /// Sets the image from the current mute state: the active image when local video is muted,
        /// the idle image otherwise.
        /// </summary>
        public void SetState()
        {
            if (MyCCBar.MyVideoWindow.VideoControlViewModel.LocalVideoMuted)
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseIdleImage;
            }
        }

        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            // The popup is hidden before anything else, so a click always dismisses it, even when
            // there is no video window.
            vcHandler.Hide();
            if (MyCCBar.MyVideoWindow != null)
            {
                // The mute state is read before UserClickVideoControl runs, so the image shown
                // reflects the state before this click is applied.
                if (MyCCBar.MyVideoWindow.VideoControlViewModel.LocalVideoMuted)
                {
                    MyButton.Content = myImageStore.CCBVideoPopPauseActiveImage;
                }
                else
                {
                    MyButton.Content = myImageStore.CCBVideoPopPauseIdleImage;
                }
                myCCBHandler.VideoHandler.HandleLocalVideoMuteChanged();
                if (MyCCBar.MyVideoWindow.VideoControlViewModel != null)
                {
                    MyCCBar.MyVideoWindow.VideoControlViewModel.UserClickVideoControl();
                }
            }
        }
        /// <summary>
        /// While muted, mouse-over shows the resume tooltip and the active mouse-over image;
        /// otherwise it shows the pause tooltip and image.
        /// </summary>
        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            if (MyCCBar.MyVideoWindow.VideoControlViewModel.LocalVideoMuted)
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseActiveMOImage;
                this.MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_ResumemyVideo");
            }
            else
            {
                MyButton.Content = myImageStore.CCBVideoPopPauseMOImage;
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_PausemyVideo");
            }
        }

       

        /// <summary>
        /// Restores the non-hover image that matches the current mute state.
        /// </summary>
        protected override void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            if (MyCCBar.MyVideoWindow.VideoControlViewModel.LocalVideoMuted)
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
