/*
 * Keeps the call control bar window on screen, and turns changes in the conversation and in the
 * video model into screen updates. Those updates are posted to a dispatcher rather than run on the
 * caller's thread. Several small tooltip classes hold a reference and build their text in
 * ToString, so the text reflects the conversation state at the moment it is read. The bar builds
 * its visual tree in code and wires each control's handlers as it is created. Closing the bar is
 * cancelled unless isClosing is set; the conversation's client window is asked to close instead.
 */
using System;
using System.Windows.Threading;
using System.Windows.Interop;
using System.ComponentModel;
using System.Windows.Controls;
using Framework;
using System.Collections.Generic;
using NativeAPI;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using OneXAddinUtils;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Threading;
using Galdevia.UCA.Logger;
using System.Timers;
using interop.UIAutomationCore;
using LyncEventsListener;
using System.Runtime.Versioning;

namespace LyncAddin
{
    public partial class LyncCallControlBar : System.Windows.Window, Framework.ICallControlBar, IUIAutomationStructureChangedEventHandler
    {

        #region Constructors
        #endregion
        #region WindowChrome COM
        #region SYSTEM COMMAND OVERRIDES

        #endregion













        #endregion
        #region Private Methods

        #region Domain Logic Helpers
        #endregion
        #region Utility Methods
        /// <summary>
        /// Keeps this window inside the work area of the virtual screen
        /// </summary>
        private void PlaceWindowInWorkArea()
        {
            // The flag stays true while Top and Left are changed below, so anything that reads it
            // during those changes sees the move as in progress. It is cleared before the location
            // handler is called directly with null sender and args, so that handler must accept
            // nulls.
            DraggingConversationWindow = true;
            // Left, top and width come from the virtual screen, which spans every monitor, but the
            // height comes from SystemParameters.WorkArea, the primary monitor's work area.
            // Example: virtual left -1920, top 0, width 3840, work area height 1040 gives a
            // rectangle from x -1920 to 1920 and y 0 to 1040.
            Rect myRect = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop, SystemParameters.VirtualScreenWidth, SystemParameters.WorkArea.Height);
            if (this.Top < myRect.Top)
            {
                this.Top = myRect.Top;
            }
            else if (Top + this.Height > myRect.Bottom)
            {
                // Example: Top 1000 and Height 100 end at 1100, past a bottom of 1040, so Top
                // becomes 1040 - 100 = 940. Only one vertical clamp runs, and the top edge is
                // checked first.
                this.Top = myRect.Bottom - this.Height;
            }
            if (this.Left < myRect.Left)
            {
                this.Left = myRect.Left;
            } else if (this.Left + this.ActualWidth > myRect.Right)
            {
                // The horizontal check uses ActualWidth, the rendered width, while the vertical
                // check uses Height. Example: right edge 1920, Left 1800 and ActualWidth 300 end
                // at 2100, so Left becomes 1620.
                this.Left = myRect.Right - this.ActualWidth;
            }
            DraggingConversationWindow = false;
            CallControlBar_LocationChanged(null, null);
        }
        #endregion
        #endregion
        #region Events
        #region Utility Events

        public int UITheme { get; set; }

        public ILanguageManager MyLanguageManager
        {
        	get { return myLanguageManager; }
        }

        /// <summary>
        /// True only during PlaceWindowInWorkArea, which sets it and clears it itself.
        /// </summary>
        private bool DraggingConversationWindow = false;
        #endregion
        #region Notification Observer Events
        #region Conversation Updates
        /// <summary>
        /// Runs only when the conversation is not in an active call. More than one participant
        /// shows the idle pane with the multi-user message; one or none shows the plain idle pane.
        /// Both updates go through the application dispatcher at Send priority, so a caller on any
        /// thread never touches the controls directly.
        /// </summary>
        public void ParticipantsChanged()
        {
            if (!AddinConversationState.isInAnActiveCall(myConversation.State))
            {
                if (MyConversation.Participants.Count > 1)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        updateCallControlPaneToIdleWithInfo("String_CallToMultipleUser", true);
                    }), DispatcherPriority.Send);
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        updateControlPaneToIdle();
                    }), DispatcherPriority.Send);
                }
            }
        }
        #endregion
        #endregion

        #region Control Events
        #region Call Events
        #region Worker Methods

        #endregion
        #endregion
        #region Transfer Events







        #endregion
        #region Conference Events






        #endregion
        #region Hold/Unhold Management
        
        /// <summary>
        /// Is there an InProgress state conversation where the automation needs to hold | unhold conversation (which takes time to do)
        /// </summary>
        /// <returns>bool</returns>
        public bool isProcessingState()
        {
            // Returns true at the first conversation that is holding, unholding or joining. An
            // empty list, or none in those states, gives false.
            IList<IConversation> conversations = myConversationManager.GetConversationsForServices();
            foreach (IConversation conv in conversations)
            {
                if (AddinConversationState.isInAHoldingUnholdingState(conv.State) || AddinConversationState.isInAJoiningState(conv.State))
                {
                    return true;
                }
            }
            return false;
        }

        #region VOIP

        #endregion

        /// <summary>
        /// Used as a tooltip object; its text is recomputed from the model on each ToString call. A
        /// null model gives an empty string.
        /// </summary>
        private class CCBarVideoButtonToolTip
        {
            private VideoControlModel model;
            private UIElement videoButton;

            public CCBarVideoButtonToolTip(VideoControlModel model, UIElement videoButton)
            {
                this.model = model;
                this.videoButton = videoButton;
            }

            public override string ToString()
            {
                if (model == null)
                {
                    return string.Empty;
                }
                else
                {
                    return model.CCBarInactiveVideoButtonToolTip();
                }
            }
        }

        /// <summary>
        /// Picks the call button text each time it is read. A remote session that is not EC500 gets
        /// a join text: not supported under the "telecommuter" provider, a held variant when the
        /// state is "held", otherwise plain join. Otherwise no contact, or a contact with none of
        /// the work, home, mobile or other tel URIs, gives the no-call label. Any one tel URI gives
        /// the make-call tip.
        /// </summary>
        private class CallButtonToolTip
        {
            private LyncCallControlBar ccBar;

            public CallButtonToolTip(LyncCallControlBar ccBar)
            {
                this.ccBar = ccBar;
            }

            public override string ToString()
            {
                IContact contact = ccBar.findConversationContactForCallButton();
                if (ccBar.myConversation.IsRemoteSession && !ccBar.myConversation.IsThisCallEC500)
                {
                    if (ccBar.myPreferredDeviceManager.ActiveProvider.GetProviderType() == ProviderType.GetProviderType("telecommuter"))
                    {
                        return ccBar.myLanguageManager.GetDisplayText("String_JoinTheCallNotSupported");
                    }
                    if (ccBar.myConversation.State == "held")
                    {
                        return ccBar.myLanguageManager.GetDisplayText("String_RemotHeldForJoin");
                    }
                    return ccBar.myLanguageManager.GetDisplayText("String_JoinTheCall");
                }
                else if (contact == null)
                {
                    return ccBar.myLanguageManager.GetDisplayText("String_NoCall_CallButtonLabel");
                }
                else
                {
                    if (AddinURI.IsNullOrEmpty(contact.WorkTelUri) &&
                        AddinURI.IsNullOrEmpty(contact.HomeTelUri) &&
                        AddinURI.IsNullOrEmpty(contact.MobileTelUri) &&
                        AddinURI.IsNullOrEmpty(contact.OtherTelUri))
                    {
                        return ccBar.myLanguageManager.GetDisplayText("String_NoCall_CallButtonLabel");
                    }
                    else
                    {
                        return ccBar.myLanguageManager.GetDisplayText("String_MakeCallTip");
                    }
                }
            }

        }

        /// <summary>
        /// A null contact gives the video-not-available text. Any found contact gives the
        /// start-from-IM text, whatever numbers it has.
        /// </summary>
        private class VideoCallButtonToolTip
        {
            private LyncCallControlBar ccBar;

            public VideoCallButtonToolTip(LyncCallControlBar ccBar)
            {
                this.ccBar = ccBar;
            }

            public override string ToString()
            {
                IContact contact = ccBar.findConversationContactForCallButton();

                if (contact == null)
                {
                    return ccBar.myLanguageManager.GetDisplayText("String_VideoCallNotAvailable"); ;
                }
                return ccBar.myLanguageManager.GetDisplayText("String_VideoStartFromIM");
            }

        }

        #endregion
        #region IM Events

        /// <summary>
        /// Check if we have any dropped IM sessions clean them all up and log to the communication log
        /// </summary>
        private void CheckForDroppedIMSessions()
        {
            // Each dropped conversation is cast to LyncAddinConversation to reach its native
            // conversation; an entry of another type throws InvalidCastException. The restore
            // message is sent once into each conversation. The list is cleared afterwards, so a
            // later call does not send it again.
            List<IConversation> dropped = myConversationManager.DroppedIMsessions;
            if (dropped.Count > 0)
            {
                foreach (IConversation conv in dropped)
                {
                    NativeAPI.ConversationUtils.SendIMMessage(((LyncAddinConversation)conv).NativeConversation, myLanguageManager.GetDisplayText("String_RestoreIM"));
                }
                myConversationManager.DroppedIMsessions.Clear();
            }
        }

        /// <summary>
        /// A call is on in the conversation: the bar shows beside its window
        /// </summary>
        public virtual void CheckIMButtonAndShowCCBar()
        {
            // Shows the bar and nothing else here; it is virtual, so a subclass can add checks
            // before showing.
            ShowCallControlBarWindow();
        }
        public bool HideIMPane()
        {
            // Always reports that no IM pane was hidden and changes nothing.
            return false;
        }
        #endregion
        #region Notification Methods

        #endregion



        #endregion
        #endregion
      
        #region Video
        #region VideoMethods
        /// <summary>
        /// Restores the default video layout: not full screen, video docked.
        /// </summary>
        public void ResetDefaultVideoDisplayState()
        {
            fullScreenMode = false;
            dockedVideo = true;
        }
        #region IBF specific fix
        public void ResizeToMinHeight()
        {
        }

        /// <summary>
        /// Shows the video in the form its model says (VideoControlModel.DisplayForm): this bar shows it docked only; the bar of
        /// a Lync version with its own full screen window overrides this
        /// </summary>
        public virtual void UpdateVideoWindowMode()
        {
        }

        /// <summary>
        /// The call's video model changed its state or its form: the bar shows the video as it says (under the bar, unless it
        /// is full screen, and in the form it says)
        /// </summary>
        private void VideoControlViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the State and DisplayForm properties are acted on; any other property is
            // ignored. Work is posted to the window's Dispatcher, so the controls are updated on
            // the window's thread whatever thread raised the event. On State, the docked display
            // is refreshed only when not full screen and the window is not closed, but the window
            // mode is always updated.
            if (e.PropertyName == "State")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!fullScreenMode && !isClosed)
                    {
                        UpdateVideoDisplay();
                    }
                    UpdateVideoWindowMode();
                }));
            }
            else if (e.PropertyName == "DisplayForm")
            {
                Dispatcher.BeginInvoke(new Action(UpdateVideoWindowMode));
            }
        }

        /// <summary>
        /// The bootstrapper of the bar, for the windows of a Lync version's bar
        /// </summary>
        protected IBootstrapper MyBootstrapper
        {
            get { return myBootstrapper; }
        }

        public void UpdateVideoPauseResumeButton(bool enable) 
        {
            // VideoControlButton is null until InitializeComponent creates it, so this call is a
            // no-op before then.
            if (this.VideoControlButton != null)
            {
                this.VideoControlButton.IsEnabled = enable;
            }
        }

        #endregion
        #endregion
        #region Events

        #endregion
        /// <summary>
        /// Matches the layout of the Win32 FLASHWINFO structure used by FlashWindowEx, so the field
        /// order and types must stay as they are. cbSize must be set to the structure's size before
        /// it is passed.
        /// </summary>
        public struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }
        /// <summary>
        /// The values are the Win32 FLASHW_ flag values and can be combined with bitwise OR, as
        /// FLASHW_ALL shows for CAPTION and TRAY.
        /// </summary>
        public enum FlashMode
        {
            /// <summary>
            /// Stop flashing. The system restores the window to its original state.
            /// </summary>
            FLASHW_STOP = 0,
            /// <summary>
            /// Flash the window caption.
            /// </summary>
            FLASHW_CAPTION = 1,
            /// <summary>
            /// Flash the taskbar button.
            /// </summary>
            FLASHW_TRAY = 2,
            /// <summary>
            /// Flash both the window caption and taskbar button.
            /// This is equivalent to setting the FLASHW_CAPTION | FLASHW_TRAY flags.
            /// </summary>
            FLASHW_ALL = 3,
            /// <summary>
            /// Flash continuously, until the FLASHW_STOP flag is set.
            /// </summary>
            FLASHW_TIMER = 4,
            /// <summary>
            /// Flash continuously until the window comes to the foreground.
            /// </summary>
            FLASHW_TIMERNOFG = 12
        }
        #endregion
        #region Create Controls


        #region Methods

        public void SetCCBarAsOwner(System.Windows.Window wnd)
        {
            // In WPF an owned window stays above its owner and is minimized and closed along with
            // it, so wnd follows the bar.
            wnd.Owner = this;
        }



        public virtual object LoadVideoCallControl()
        {
            // The base bar has no video call control and returns null; a subclass overrides this
            // to supply one.
            return null;
        }

        /// <summary>
        /// Builds the visual tree of the bar and wires up its events.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            this.SourceInitialized += new EventHandler(CallControlBar_SourceInitialized);
            this.Loaded += new RoutedEventHandler(CallControlBar_Loaded);
            this.Closing += new CancelEventHandler(OnClosing);

            CallControlGrids = new Grid();
            DraggingGrid = new RowDefinition();
            NativeWindowHolder = new RowDefinition();
            CallControlPaneGrid = new RowDefinition();
            VideoControlPaneGrid = new RowDefinition();
            VideoGrid = new RowDefinition();
            CallControlGrids.RowDefinitions.Add(DraggingGrid);
            CallControlGrids.RowDefinitions.Add(NativeWindowHolder);
            CallControlGrids.RowDefinitions.Add(CallControlPaneGrid);
            CallControlGrids.RowDefinitions.Add(VideoControlPaneGrid);
            CallControlGrids.RowDefinitions.Add(VideoGrid);

            DraggingArea = new Grid();
            Grid.SetRow(DraggingArea, 0);
            CallControlGrids.Children.Add(DraggingArea);

            CCBarBorder = new Border();
            Grid.SetRow(CCBarBorder, 2);
            CCBarBorderOutline = new Border();
            CCBarBorder.Child = CCBarBorderOutline;
            CallControlPane = new Canvas();
            CCBarBorderOutline.Child = CallControlPane;
            CallControlGrids.Children.Add(CCBarBorder);

            MultiCallButton = new ToggleButton();
            MultiCallButton.Checked += new RoutedEventHandler(MultiCallButton_Checked);
            MultiCallButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(MultiCallButton_PreviewMouseLeftButtonDown);
            MultiCallButton.Initialized += new EventHandler(MultiCallButton_Initialized);
            CallControlPane.Children.Add(MultiCallButton);

            phoneNumberListPopup = new Popup();
            phoneNumberListPopup.PlacementTarget = MultiCallButton;
            phoneNumberListPopup.StaysOpen = false;
            phoneNumberListPopup.Closed += new EventHandler(phoneNumberListPopup_Closed);
            phoneNumberListPopupBorder = new Border();
            popupGrid = new Grid();
            phoneNumberListPopupBorder.Child = popupGrid;
            phoneNumberListPopup.Child = phoneNumberListPopupBorder;
            CallControlPane.Children.Add(phoneNumberListPopup);

            MultiTransferButton = new ToggleButton();
            MultiTransferButton.Checked += new RoutedEventHandler(MultiTransferButton_Checked);
            MultiTransferButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(MultiTransferButton_PreviewMouseLeftButtonDown);
            MultiTransferButton.PreviewMouseUp += new MouseButtonEventHandler(MultiTransferButton_PreviewMouseLeftButtonUp);
            MultiTransferButton.Initialized += new EventHandler(MultiTransferButton_Initialized);
            CallControlPane.Children.Add(MultiTransferButton);

            transferListPopup = new Popup();
            transferListPopup.PlacementTarget = MultiTransferButton;
            transferListPopup.StaysOpen = false;
            transferListPopup.Closed += new EventHandler(transferListPopup_Closed);
            transferListPopupBorder = new Border();
            transferPopupGrid = new Grid();
            transferListPopupBorder.Child = transferPopupGrid;
            transferListPopup.Child = transferListPopupBorder;
            CallControlPane.Children.Add(transferListPopup);

            MultiConferenceButton = new ToggleButton();
            MultiConferenceButton.Checked += new RoutedEventHandler(MultiConferenceButton_Checked);
            MultiConferenceButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(MultiConferenceButton_PreviewMouseLeftButtonDown);
            MultiConferenceButton.PreviewMouseUp += new MouseButtonEventHandler(MultiConferenceButton_PreviewMouseLeftButtonUp);
            MultiConferenceButton.Initialized += new EventHandler(MultiConferenceButton_Initialized);
            CallControlPane.Children.Add(MultiConferenceButton);

            conferenceListPopup = new Popup();
            conferenceListPopup.PlacementTarget = MultiConferenceButton;
            conferenceListPopup.StaysOpen = false;
            conferenceListPopup.Closed += new EventHandler(conferenceListPopup_Closed);
            conferenceListPopupBorder = new Border();
            conferencePopupGrid = new Grid();
            conferenceListPopupBorder.Child = conferencePopupGrid;
            conferenceListPopup.Child = conferenceListPopupBorder;
            CallControlPane.Children.Add(conferenceListPopup);

            SpeakerVolumeControlButtonGroup = new StackPanel();
            SpeakerVolumeControlButtonGroup.Orientation = Orientation.Horizontal;
            speakerMuteButton = new Button();
            speakerMuteButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(speakerMuteButton_PreviewMouseLeftButtonDown);
            speakerMuteButton.Initialized += new EventHandler(speakerMuteButton_Initialized);
            SpeakerVolumeControlButtonGroup.Children.Add(speakerMuteButton);
            VolumeControlButton = new ToggleButton();
            VolumeControlButton.Checked += new RoutedEventHandler(VolumeControlButton_Checked);
            VolumeControlButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(VolumeControlButton_PreviewMouseLeftButtonDown);
            VolumeControlButton.Initialized += new EventHandler(volumeControlButton_Initialized);
            SpeakerVolumeControlButtonGroup.Children.Add(VolumeControlButton);
            CallControlPane.Children.Add(SpeakerVolumeControlButtonGroup);

            CCBarVideoButton = new Button();
            CCBarVideoButton.Click += new RoutedEventHandler(CCBarVideoButton_Click);
            CallControlPane.Children.Add(CCBarVideoButton);

            VideoMakeCallButton = new Button();
            VideoMakeCallButton.Click += new RoutedEventHandler(VideoMakeCallButton_Click);
            CallControlPane.Children.Add(VideoMakeCallButton);

            volumeControlPopup = new Popup();
            volumeControlPopup.PlacementTarget = VolumeControlButton;
            volumeControlPopup.StaysOpen = false;
            volumeControlPopup.Opened += new EventHandler(volumeControlPopup_Opened);
            volumeControlPopup.Closed += new EventHandler(volumeControlPopup_Closed);
            VolumePopupGrid = new Grid();
            PlayBackDeviceVolumeSlider = new Slider();
            PlayBackDeviceVolumeSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(PlayBackDeviceVolume_ValueChanged);
            PlayBackDeviceVolumeSlider.Loaded += new RoutedEventHandler(PlayBackDeviceVolumeSlider_Loaded);
            VolumePopupGrid.Children.Add(PlayBackDeviceVolumeSlider);
            volumeControlPopup.Child = VolumePopupGrid;
            CallControlPane.Children.Add(volumeControlPopup);

            CCBarRectangle = new Rectangle();
            CallControlPane.Children.Add(CCBarRectangle);

            VideoControlPaneBorder = new Border();
            Grid.SetRow(VideoControlPaneBorder, 3);
            VideoControlPane = new Canvas();
            VideoControlPaneBorder.Child = VideoControlPane;
            CallControlGrids.Children.Add(VideoControlPaneBorder);

            VideoControlButton = new Button();
            VideoControlButton.Click += new RoutedEventHandler(VideoControlButton_Click);
            VideoControlButton.Initialized += new EventHandler(VideoControlButton_Initialized);
            VideoControlPane.Children.Add(VideoControlButton);

            VideoCloseButton = new Button();
            VideoCloseButton.Click += new RoutedEventHandler(VideoCloseButton_Click);
            VideoControlPane.Children.Add(VideoCloseButton);

            Rectangle resizeRight = new Rectangle();
            resizeRight.Fill = Brushes.Transparent;
            resizeRight.Width = 4;
            resizeRight.HorizontalAlignment = HorizontalAlignment.Right;
            resizeRight.Cursor = Cursors.SizeWE;
            Grid.SetRowSpan(resizeRight, 5);
            resizeRight.MouseLeftButtonDown += new MouseButtonEventHandler(window_initiateResizeWE);
            resizeRight.MouseLeftButtonUp += new MouseButtonEventHandler(window_endResize);
            resizeRight.MouseLeave += new MouseEventHandler(Rectangle_MouseLeave);
            resizeRight.MouseMove += new MouseEventHandler(window_Resize);
            CallControlGrids.Children.Add(resizeRight);

            Rectangle resizeLeft = new Rectangle();
            resizeLeft.Fill = Brushes.Transparent;
            resizeLeft.Width = 4;
            resizeLeft.HorizontalAlignment = HorizontalAlignment.Left;
            resizeLeft.Cursor = Cursors.SizeWE;
            Grid.SetRowSpan(resizeLeft, 5);
            resizeLeft.MouseLeftButtonDown += new MouseButtonEventHandler(Window_initiateResizeWELeft);
            resizeLeft.MouseLeftButtonUp += new MouseButtonEventHandler(window_endResize);
            resizeLeft.MouseLeave += new MouseEventHandler(Rectangle_MouseLeave);
            resizeLeft.MouseMove += new MouseEventHandler(window_Resize);
            CallControlGrids.Children.Add(resizeLeft);

            Rectangle resizeBottom = new Rectangle();
            resizeBottom.Fill = Brushes.Transparent;
            resizeBottom.Height = 4;
            resizeBottom.VerticalAlignment = VerticalAlignment.Bottom;
            resizeBottom.Cursor = Cursors.SizeNS;
            Grid.SetRowSpan(resizeBottom, 5);
            resizeBottom.MouseLeftButtonDown += new MouseButtonEventHandler(window_initiateResizeNS);
            resizeBottom.MouseLeftButtonUp += new MouseButtonEventHandler(window_endResize);
            resizeBottom.MouseMove += new MouseEventHandler(window_Resize);
            resizeBottom.MouseLeave += new MouseEventHandler(Rectangle_MouseLeave);
            CallControlGrids.Children.Add(resizeBottom);

            this.Content = CallControlGrids;
        }



       
        #endregion

        #region Timer Events

        #endregion



        #region automation related function
        #endregion


        #region CloseClientWindow Functions
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unless isClosing has been set, the close is cancelled and the conversation's client
            // window is asked to close instead. So the bar only closes for real once isClosing is
            // true.
            if (!isClosing)
            {
                this.MyConversation.CloseClientConversationWindow();
                e. Cancel = true;
            }
        }
   
        #endregion

        public void RetrieveLastClickedButton()
        {
        }

        private void holdUnholdTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            // Stops the timer in its own Elapsed handler, so each Start gives exactly one Elapsed.
            holdUnholdTimer.Stop();
        }

        #region "IUIAutomationStructureChangedEventHandler"
        #endregion
        #endregion
    }
}
