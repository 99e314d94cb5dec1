using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// The video area of a call, a borderless window kept under the call control bar: it holds the call's video control
    /// (VideoUserControl, through the call's VideoControlModel) and a line of text while there is no video. Whenever the call's
    /// video control is loaded, the window hands its video surfaces to the engine (IVideoManager.SendSetVideoWindowControlRequest).
    /// </summary>
    public class LyncVideoWindow : Window
    {
        private const string LOGTAG = "LyncVideoWindow: ";

        private Grid videoGrid;
        private TextBlock videoWindowText;
        private IVideoManager myVideoManager;

        /// <summary>
        /// Creates the video window of a call and its video model
        /// </summary>
        public LyncVideoWindow(IVideoManager videoManager, IConversation conversation, ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, IConversationManager conversationManager)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Create video window");

            VideoControlViewModel = new VideoControlModel(videoManager, conversation, languageManager, configurationDataManager, conversationManager);
            myVideoManager = videoManager;
            VideoControlViewModel.VideoControl.Loaded += VideoUserControl_Loaded;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Background = Brushes.Black;

            videoGrid = new Grid();
            videoWindowText = new TextBlock();
            videoWindowText.Foreground = Brushes.White;
            videoWindowText.HorizontalAlignment = HorizontalAlignment.Center;
            videoWindowText.VerticalAlignment = VerticalAlignment.Center;
            videoWindowText.FontFamily = GUIConstants.FontFamily;
            videoWindowText.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("VideoMessage") { Source = VideoControlViewModel });
            videoGrid.Children.Add(videoWindowText);
            Content = videoGrid;
        }

        /// <summary>
        /// The video model of the call
        /// </summary>
        public VideoControlModel VideoControlViewModel { get; private set; }

        /// <summary>
        /// Whether the text line (no video yet) shows
        /// </summary>
        public Visibility VideoWindowTextVisibility
        {
            get { return videoWindowText.Visibility; }
            set { videoWindowText.Visibility = value; }
        }

        /// <summary>
        /// Puts the call's video control into the window
        /// </summary>
        public void AddVideoUserControl()
        {
            VideoControlViewModel.RetrieveVideoControl();
            VideoUserControl control = VideoControlViewModel.VideoControl;
            if (control != null && !videoGrid.Children.Contains(control))
            {
                control.Reset();
                control.DataContext = VideoControlViewModel;
                videoGrid.Children.Add(control);
            }
        }

        /// <summary>
        /// Takes the video control out of the window
        /// </summary>
        public void RemoveVideoUserControl()
        {
            VideoUserControl control = VideoControlViewModel.VideoControl;
            if (control != null && videoGrid.Children.Contains(control))
            {
                videoGrid.Children.Remove(control);
            }
        }

        /// <summary>
        /// The call's video control is loaded, here or in the full screen window: its surfaces go to the engine
        /// </summary>
        private void VideoUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            VideoUserControl control = (VideoUserControl)sender;
            // the control is shared by the calls: the call it shows sends
            if (control.DataContext == VideoControlViewModel)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Video control loaded, sending its video windows");
                control.SendVideoWindowControlRequest(myVideoManager);
            }
        }

        /// <summary>
        /// The window closes: it no longer follows the shared video control
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            VideoControlViewModel.VideoControl.Loaded -= VideoUserControl_Loaded;
            base.OnClosed(e);
        }

        public void SetVideoWindowSize(double height, double width)
        {
            if (height > 0)
            {
                Height = height;
            }
            if (width > 0)
            {
                Width = width;
            }
        }

        public void SetVideoControlSizeWhenResizingConversation(double height, double width)
        {
            VideoControlViewModel.SetVideoControlSize(height, width);
        }

        public void SetVideoWindowLocation(double left, double top)
        {
            Left = left;
            Top = top;
        }
    }
}
