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
    /// (VideoUserControl, through the call's VideoControlModel) and a line of text while there is no video.
    /// </summary>
    public class LyncVideoWindow : Window
    {
        private const string LOGTAG = "LyncVideoWindow: ";

        private Grid videoGrid;
        private TextBlock videoWindowText;

        /// <summary>
        /// Creates the video window of a call and its video model
        /// </summary>
        public LyncVideoWindow(IVideoManager videoManager, IConversation conversation, ILanguageManager languageManager, IConfigurationDataManager configurationDataManager, IConversationManager conversationManager)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Create video window");

            VideoControlViewModel = new VideoControlModel(videoManager, conversation, languageManager, configurationDataManager, conversationManager);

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
