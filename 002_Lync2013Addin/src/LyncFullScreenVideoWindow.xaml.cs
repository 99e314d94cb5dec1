using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using interop.UIAutomationCore;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using Framework;
using System.Diagnostics;
using System.Windows.Threading;
using CallaLia;

namespace Lync2013Addin
{
    /// <summary>
    /// Interaction logic for LyncFullScreenVideoWindow.xaml
    /// </summary>
    public partial class LyncFullScreenVideoWindow : System.Windows.Window
    {
        private const string LOGTAG = "LyncFullScreenVideoWindow: ";
        private IConversation associatedConversation;
        private IConversationManager conversationManager;
        private ILanguageManager languageManager;
        private IConfigurationDataManager myConfigurationDataManager;
        private VideoUserControlDecorator videoUserControlDecorator;
        private VideoUndockedControl videoControlBar;
        private NortaTo remotePanel, localPanel, pausePicBox;
        private DispatcherTimer fullScreenUITimer;
        private DateTime timerStopTime;
        private Point mousePoint = new Point(-999, -999);

        public LyncFullScreenVideoWindow(IConversationManager convManager, IConversation con, ILanguageManager myLanguageManager, IConfigurationDataManager configDataManager)
        {
            // Write Log
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Create window");

            conversationManager = convManager;
            associatedConversation = con;
            languageManager = myLanguageManager;
            myConfigurationDataManager = configDataManager;
            InitializeComponent();
        }

        private void LyncFullScreenVideoWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Set variables that require fullscreen UI to be loaded first
            FullScreenButton.ToolTip = languageManager.GetDisplayText("String_ExitFullScreen");
            CloseButton.ToolTip = languageManager.GetDisplayText("String_CloseVideo");
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ExitFullScreenMode();
                if (associatedConversation != null)
                {
                    associatedConversation.VideoControlViewModel.UndockVideoDisplay();
                }
                CleanUpAndClose();
            }
        }

        public void EnterFullScreenMode()
        {
            InitializeFullScreenSettings();   
            AddUserControl();
            HideControlBar(); 
            try
            {
                if (associatedConversation.Participants.Count == 1) // PtoPCall case
                {
                    Title = associatedConversation.Participants.Values.First().Name;
                    RemotePartyName.Text = Title;
                }
            }
            catch (NullReferenceException)
            {
                if (associatedConversation != null && associatedConversation.Called != null)
                {
                    Title = associatedConversation.Called.ToString();
                }
                else
                {
                    Title = "Unknown";
                }
                RemotePartyName.Text = Title;
            }
        }
        
        private void InitializeFullScreenSettings()
        {
            timerStopTime = DateTime.Now;
            fullScreenUITimer = new DispatcherTimer();
            fullScreenUITimer.Interval = new TimeSpan(0, 0, 10);
            fullScreenUITimer.Tick += FullScreenUITimer_Tick;
            if (null != associatedConversation)
            {
                //Get the remotePanel & localPanel from the existing video control for the conversation. 
                remotePanel = (NortaTo)associatedConversation.VideoControlViewModel.VideoControl.FindName("remotePanel");
                localPanel = (NortaTo)associatedConversation.VideoControlViewModel.VideoControl.FindName("localPanel");
                // Get the Pause Image Box control from the existing video control for the conversation.
                pausePicBox = (NortaTo)associatedConversation.VideoControlViewModel.VideoControl.FindName("RemoteVideoPauseImageLocation");
                // Add bottom bar uc and set events
                videoControlBar = (VideoUndockedControl)associatedConversation.CallControlBar.LoadVideoCallControl();
                // Show collapse arrow button
                Button collapse = (Button)videoControlBar.VCBarStackLeft.Children[2];
                collapse.Visibility = Visibility.Visible;
                videoControlBar.MouseEnter += VideoControlBar_MouseEnter;
                MouseMove += LyncFullScreenVideoWindow_MouseMove;
                MouseDown += LyncFullScreenVideoWindow_MouseDown;
                Grid.SetRow(videoControlBar, 2);
                wGrid.Children.Add(videoControlBar);
                // Capture key events for esc key to restore video when fullscreen
                Focusable = true;
                Topmost = true;
            }
        }

        public void AddUserControl()
        {
            if (null != associatedConversation)
            {
                VideoUserControl videoUserControl = associatedConversation.VideoControlViewModel.VideoControl;
                videoUserControl.DataContext = associatedConversation.VideoControlViewModel;
                // Only add if not already added
                if (2 == wGrid.Children.Count && null == videoUserControl.Parent)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Add video user control");
                    Grid.SetRow(videoUserControl, 1);
                    wGrid.Children.Add(videoUserControl);
                }
                if (videoUserControlDecorator == null)
                {
                    videoUserControlDecorator = new VideoUserControlDecorator(associatedConversation.VideoControlViewModel, languageManager, conversationManager, myConfigurationDataManager);
                    videoUserControlDecorator.InitDecorator();
                }
            }
        }
        public void RemoveUserControl()
        {
            if (3 == wGrid.Children.Count && null != associatedConversation)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Remove video user control");
                if (null != associatedConversation.VideoControlViewModel.VideoControl)
                {
                    Grid.SetRow(associatedConversation.VideoControlViewModel.VideoControl, 1);
                    wGrid.Children.Remove(associatedConversation.VideoControlViewModel.VideoControl);
                }
                if (null != videoControlBar)
                {
                    Grid.SetRow(videoControlBar, 2);
                    wGrid.Children.Remove(videoControlBar);
                }
            }
            if (videoUserControlDecorator != null)
            {
                videoUserControlDecorator.Cleanup();
                videoUserControlDecorator = null;
            }

        }
        
        public void ExitFullScreenMode()
        {
            RemoveUserControl();                
        }

        private void ExitFullScreen_Click(object sender, RoutedEventArgs e)
        {
            ExitFullScreenMode();
            if (associatedConversation != null)
            {
                associatedConversation.VideoControlViewModel.FullScreenVideoDisplay();
            }
            CleanUpAndClose();
        }

        private void CloseFullScreen_Click(object sender, RoutedEventArgs e)
        {
            if (null != associatedConversation)
            {
                associatedConversation.VideoControlViewModel.UserClickVideoStartStop(true);
                associatedConversation.CallControlBar.ResetDefaultVideoDisplayState();
            }
            ExitFullScreenMode();
            CleanUpAndClose();
        }

        public void CleanUpAndClose()
        {
            // Write Log
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Close window");

            RemoveUserControl();
            wGrid.Children.Clear();
            fullScreenUITimer.Stop();
            MouseMove -= LyncFullScreenVideoWindow_MouseMove;
            MouseDown -= LyncFullScreenVideoWindow_MouseDown;
            Close();
            if (associatedConversation != null)
            {
                associatedConversation.CallControlBar.FullScreenVideo = false;
                if (associatedConversation.IsClientConversationWindowInMinMaxState())
                {
                    associatedConversation.RestoreClientConversationWindowState();
                }
            }
        }

        private void FullScreenUITimer_Tick(Object sender, EventArgs e)
        {
            HideControlBar();
            fullScreenUITimer.Stop();
            timerStopTime = DateTime.Now;
        }

        private void HideControlBar()
        {
            if (associatedConversation != null)
            {
                associatedConversation.VideoControlViewModel.SetVideoControlSize(SystemParameters.PrimaryScreenHeight, SystemParameters.PrimaryScreenWidth);
                associatedConversation.VideoControlViewModel.VideoControl.Margin = new Thickness(5, 0, 0, 0);
                VideoTitleBar.Visibility = Visibility.Collapsed;
                videoControlBar.Visibility = Visibility.Collapsed;
                titlebarGrid.Height = new GridLength(0);
                videoControlGrid.Height = new GridLength(0);
            }

        }

        private void ShowControlBar()
        {
            titlebarGrid.Height = new GridLength(25);
            videoControlGrid.Height = new GridLength(55);
            VideoTitleBar.Visibility = Visibility.Visible;
            videoControlBar.Visibility = Visibility.Visible;
            if (associatedConversation != null)
            {
                associatedConversation.VideoControlViewModel.SetVideoControlSize(SystemParameters.PrimaryScreenHeight - titlebarGrid.Height.Value - videoControlGrid.Height.Value, SystemParameters.PrimaryScreenWidth - 10);
                associatedConversation.VideoControlViewModel.VideoControl.Margin = new Thickness(5, 0, 0, 0);
            }
        }

        private void VideoControlBar_MouseEnter(object sender, MouseEventArgs e)
        {
            if (fullScreenUITimer.IsEnabled)
            {
                fullScreenUITimer.Stop();
            }
            if (Topmost == true)
            {
                Topmost = false;
            }
        }
        
        private void ToggleVideoControls()
        {
            DateTime current = DateTime.Now;
            TimeSpan diff = (current - timerStopTime);
            if (fullScreenUITimer.IsEnabled == false && diff.TotalSeconds > 1)
            {
                ShowControlBar();
                fullScreenUITimer.Start();
            }
        }

        private void LyncFullScreenVideoWindow_MouseMove(object sender, MouseEventArgs e)
        {
            if (mousePoint.X == -999)
            {
                mousePoint.X = e.GetPosition(this).X;
                mousePoint.Y = e.GetPosition(this).Y;
                ToggleVideoControls();
            }
            else
            {
                if (e.GetPosition(this).X == mousePoint.X && e.GetPosition(this).Y == mousePoint.Y)
                {
                    // Do nothing, just stationary mouse
                }
                else
                {
                    mousePoint.X = e.GetPosition(this).X;
                    mousePoint.Y = e.GetPosition(this).Y;
                    ToggleVideoControls();
                }
            }
        }

        private void LyncFullScreenVideoWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ToggleVideoControls();
            }
        }
    }

    public enum CCBarTabState
    {
        Unknown,
        NonTabbed,
        Host,
        Tabbed
    }

    public interface IPhoneControlWidget
    {
        void Enabled(bool act);
        void SetActive(bool act);
    }
}

#if UIAUTOMATIONCORE_COPY // repeats 007 COMInterop.cs, the one copy of the interop that is built
namespace interop.UIAutomationCore
{
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("D22108AA-8AC5-49A5-837B-37BBB3D7591E")]
    [TypeIdentifier()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUIAutomationElement
    {
        
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)]
        int[] GetRuntimeId();
        
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement FindFirst([In()] TreeScope scope, [In()] [MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition);
        
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElementArray FindAll([In()] TreeScope scope, [In()] [MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition);
        
        string CurrentName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [ComImport()]
    [Guid("14314595-B4BC-4055-95F2-58F2E42C9855")]
    [TypeIdentifier()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUIAutomationElementArray
    {
        
        int Length
        {
            get;
        }
        
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetElement([In()] int index);
    }

    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.AutomationElementMode")]
    public enum AutomationElementMode
    {
        AutomationElementMode_None = 0,
        AutomationElementMode_Full = 1,
    }

    [ComImport()]
    [Guid("B32A92B5-BC25-4078-9C08-D7EE95C48E03")]
    [TypeIdentifier()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUIAutomationCacheRequest
    {
        
        void AddProperty([In()] int propertyId);
        
        TreeScope TreeScope
        {
            get;
            [param: In()]
            set;
        }
        
        AutomationElementMode AutomationElementMode
        {
            get;
            [param: In()]
            set;
        }
    }

    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.TreeScope")]
    public enum TreeScope
    {
        TreeScope_Element = 1,
        TreeScope_Children = 2,
        TreeScope_Descendants = 4,
        TreeScope_Parent = 8,
        TreeScope_Ancestors = 16,
        TreeScope_Subtree = 7,
    }
}
#endif
