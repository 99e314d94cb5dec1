/*
 * Manages the docked popup window that opens from the video button. Show builds the window and its
 * three child handlers once: a device tab with a camera list, a pause button and an end button. On
 * every call, Show toggles the two buttons by the current video state, reloads the camera list and
 * repositions the window. UpdateActive re-runs Show only when the window is visible, so state
 * changes reach an open popup. CleanUp disposes the children and the window and clears every
 * reference, after which Show and CCBar cannot be used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Framework;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Lync.Controls;

namespace Lync2013Addin
{
    // lync desktop controller specific- handles video button
    public class VideoControlHandler
    {
        private LyncImageStore myImageStore;

        /// <summary>
        /// Stays null until the first Show and is reused by each later Show.
        /// </summary>
        private DockWindow videoControlWindow;

        public VideoButtonHandler MyVideoButtonHandler;
        private VideoTabButtonHandler videoTabButtonHandler;
        private VideoPauseButtonHandler pauseButHandler;
        private EndVideoButtonHandler endButHandler;
        /// <summary>
        /// EndVideoButtonHandler reads this property in its constructor, so it must be set before
        /// Show first runs.
        /// </summary>
        public CCBarHandler MyCCBarHandler { get; set; }

        public VideoControlHandler(VideoButtonHandler videoButtonHandler, CCBarHandler ccbH)
        {
            MyVideoButtonHandler = videoButtonHandler;
            // The bootstrapper's image store must be a LyncImageStore, otherwise this cast throws
            // InvalidCastException.
            myImageStore = (LyncImageStore)MyVideoButtonHandler.MyBootStrapper.ImageStore;;

            MyCCBarHandler = ccbH;
        }

        public LyncCallControlBar CCBar
        {
            get { return MyVideoButtonHandler.MyCCBar; }
        }
        public UIElement Show()
        {
            if (videoControlWindow == null)
            {
                videoControlWindow = new DockWindow();
                // FindResource throws if the bar cannot resolve the LyncImageButton template.
                videoControlWindow.WindowCloseButton.Template = (ControlTemplate)MyVideoButtonHandler.MyCCBar.FindResource("LyncImageButton");
                videoControlWindow.WindowCloseButton.Width = 12;
                videoControlWindow.WindowCloseButton.Height = 12;
                videoControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseIdleImage;

                videoControlWindow.WindowCloseButton.MouseEnter += HandleVideoCloseEnter;
                videoControlWindow.WindowCloseButton.MouseLeave += HandleVideoCloseLeave;
                videoControlWindow.WindowCloseButton.Click += HandleVideoCloseClick;
                // Any mouse exit hides this window; unlike the collaboration popup, no child popup
                // is checked first.
                videoControlWindow.MouseLeave += VideoPopup_Closed;

                videoControlWindow.Width = 270;
                videoControlWindow.Height = 250;
                // The tab handler's constructor loads the camera list, which reads VideoActive
                // through this instance's MyVideoButtonHandler.
                videoTabButtonHandler = new VideoTabButtonHandler(MyVideoButtonHandler.MyBootStrapper, this);
                videoControlWindow.AddObjectToTopPanel(videoTabButtonHandler.MyButton);
                videoControlWindow.AddObjectToCenterPanel(videoTabButtonHandler.ControlWidget);
                pauseButHandler = new VideoPauseButtonHandler(MyVideoButtonHandler.MyBootStrapper, this);
                videoControlWindow.AddObjectToBottomPanel(pauseButHandler.MyButton);
                endButHandler = new EndVideoButtonHandler(MyVideoButtonHandler.MyBootStrapper, this);
                videoControlWindow.AddObjectToBottomPanel(endButHandler.MyButton);
            }
            // With video active, pause and end are shown and SetState syncs the pause button; with
            // no video, both are collapsed so the panel holds no buttons.
            if (MyVideoButtonHandler.VideoActive)
            {//set the control to ON state if video is active already
                pauseButHandler.MyButton.Visibility = Visibility.Visible;
                pauseButHandler.SetState();
                endButHandler.MyButton.Visibility = Visibility.Visible;
            }
            else
            {
                pauseButHandler.MyButton.Visibility = Visibility.Collapsed;
                endButHandler.MyButton.Visibility = Visibility.Collapsed;
            }
            // Reloaded on each Show so the camera list and its enabled state match the current
            // video state.
            videoTabButtonHandler.loadData();

            // Owner and position are set on every call, not just when the window is created.
            videoControlWindow.Owner = MyVideoButtonHandler.MyCCBar;
            videoControlWindow.setWindowPos(MyVideoButtonHandler.MyButton, new System.Windows.Point(3, 4));
            videoControlWindow.Show();
            return videoControlWindow;
        }

        public void CleanUp()
        {
            // Each child is cleaned up and then nulled, so calling CleanUp again skips it.
            if (videoTabButtonHandler != null)
            {
                videoTabButtonHandler.CleanUp();
                videoTabButtonHandler = null;
            }
            if (pauseButHandler != null)
            {
                pauseButHandler.CleanUp();
                pauseButHandler = null;
            }
            if (endButHandler != null)
            {
                endButHandler.CleanUp();
                endButHandler = null;
            }
            if (videoControlWindow != null)
            {
                videoControlWindow.WindowCloseButton.MouseEnter -= HandleVideoCloseEnter;
                videoControlWindow.WindowCloseButton.MouseLeave -= HandleVideoCloseLeave;
                videoControlWindow.WindowCloseButton.Click -= HandleVideoCloseClick;
                videoControlWindow.MouseLeave -= VideoPopup_Closed;

                videoControlWindow.CleanUp();
                videoControlWindow = null;
            }
            myImageStore = null;
            MyVideoButtonHandler = null;
            MyCCBarHandler = null;
        }

        public void UpdateActive()
        {
            // A hidden or never-created window is left alone; only a visible one is hidden and
            // shown again to refresh button visibility and the camera list.
            if (videoControlWindow != null && videoControlWindow.IsVisible == true)
            {
                Hide();
                Show();
            }
        }

        public void Hide()
        {
            if (videoControlWindow != null)
            {
                videoControlWindow.Hide();
            }
        }

        private void VideoPopup_Closed(object sender, EventArgs e)
        {
            Hide();
        }
        private void HandleVideoCloseClick(object sender, RoutedEventArgs e)
        {
            // Shows the pressed image before hiding; the hover handlers later restore the other
            // images.
            videoControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseMDImage;
            videoControlWindow.Hide();
        }
        private void HandleVideoCloseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            videoControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseMOImage;
        }
        private void HandleVideoCloseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            videoControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseIdleImage;
        }
    }
}
