/*
 * Drives the video part of the call control bar window and the manual resizing of that window,
 * keeping a separate video frame window, the client conversation window and this bar lined up.
 * State strings from the video window's view model ("available", "paused", "ended", "unknown")
 * decide whether the video pane is expanded, collapsed, deferred or shown in a remote-stop state.
 * When the bar has not loaded yet, that work is deferred through the updateVideoOnceLoaded and
 * videoBarWaitToShow flags. Sizes flow from the bar's width, through the remote aspect ratio, into
 * VideoGrid and the video window, with the client conversation window's height scaled by the
 * presentation matrix to form the top of the layout. Resize rectangles set isResizing and
 * resizeType on mouse down, and later mouse events route points through HandleAddinWindowResizing
 * to one handler per direction, which resizes the client window first and then follows the size it
 * actually took.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Automation;

using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;

using Galdevia.UCA.PresenceNotificationService.Contract;
using Galdevia.UCA.PresenceNotificationService.Contract.LocalizationTypes;

using LyncAddin.Resources.DllImport;

using Framework;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using LyncAutomation;

using interop.UIAutomationCore;

namespace LyncAddin
{
    public partial class LyncCallControlBar : Window, ICallControlBar, IUIAutomationStructureChangedEventHandler
    {
        /// <summary>
        /// Made visible when its Loaded event fires and collapsed on Unloaded, so its visibility
        /// follows whether it is in the visual tree.
        /// </summary>
        private Spinner VideoSpinner;

        /// <summary>
        /// Refreshes the pause/resume content of the video control button only once the bar is
        /// loaded, the conversation state is "connected" and the button is already in the video
        /// pane. A disabled button is re-enabled at the same time so the user can toggle again.
        /// </summary>
        public void UpdateVideoPauseResumeIcon()
        {
           if (IsLoaded && myConversation.State == "connected")
           {
              if (VideoControlPane.Children.Contains(VideoControlButton))
              {
                 addVideoPauseResumeButtonContent();

                 if (!VideoControlButton.IsEnabled)
                 {
                    VideoControlButton.IsEnabled = true;
                 }
              }
           }
        }

        /// <summary>
        /// Adds the close button to the video pane and returns the width it takes: 24 when a video
        /// window exists and 0 otherwise, so callers can add it into their layout arithmetic. The
        /// tooltip text depends on whether the frame window is showing: a visible window means the
        /// button stops video, and a hidden one means it dismisses the video message.
        /// </summary>
        private double AddVideoCloseIcon()
        {
           double closeButtonWidth = 0;

           if (null != myVideoWindow)
           {
              ToolTip localTooltip = new ToolTip();
              BitmapImage closeBitMap = myImageStore.VideoCloseImage;

              if (myVideoWindow.IsVisible)
              {
                 localTooltip.Content = myLanguageManager.GetDisplayText("String_VideoStop");
              }
              else
              {
                 localTooltip.Content = myLanguageManager.GetDisplayText("String_VideoMsgDismiss");
              }

              Image closeImage = new Image();
              closeImage.Source = closeBitMap;
              // The 24-unit cap matches the closeButtonWidth returned below and the hover images
              // swapped in by the mouse handlers, so the button keeps one size in every state.
              closeImage.MaxWidth = 24;
              VideoCloseButton.Content = closeImage;
              VideoCloseButton.Visibility = System.Windows.Visibility.Visible;
              VideoCloseButton.MouseEnter += new MouseEventHandler(VideoCloseButton_MouseEnter);
              VideoCloseButton.MouseLeave += new MouseEventHandler(VideoCloseButton_MouseLeave);
              closeButtonWidth = 24;

              // Anchored 3 units from the right edge of the pane canvas.
              Canvas.SetRight(VideoCloseButton, 3);
              localTooltip.PlacementTarget = VideoCloseButton;

              // On XP the tooltip is pushed right by the button width plus the bar's right border,
              // e.g. 24 + 1 = 25 with a 1-unit border, so it opens beside the bar rather than over
              // the button.
              if (Utilities.CheckOSVersion().Equals("xp"))
              {
                  localTooltip.HorizontalOffset = closeButtonWidth + CCBarBorder.BorderThickness.Right;
              }

              localTooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
              localTooltip.VerticalOffset = 4;
              VideoCloseButton.ToolTip = localTooltip;

              // Once added, the button stays in the pane until CollapseVideoPortion clears the
              // pane's children.
              VideoControlPane.Children.Add(VideoCloseButton);

               ServiceLocator.Current.GetInstance<ILogger>().Write(
                  TraceEventType.Verbose, "LyncCallControlBar:  CreateVideoDeEscalationIcon. Adding De-escalate button. ");
           }

           return closeButtonWidth;
        }

        /// <summary>
        /// Hover swaps in the mouse-over close image, built as a new Image with the same 24-unit
        /// cap as the normal state.
        /// </summary>
        private void VideoCloseButton_MouseEnter(object sender, EventArgs e)
        {
            Image mouseOverCloseImage = new Image();
            mouseOverCloseImage.Source = myImageStore.VideoCloseImageMouseOver;
            mouseOverCloseImage.MaxWidth = 24;
            VideoCloseButton.Content = mouseOverCloseImage;
        }

        /// <summary>
        /// Puts back the normal close image when the pointer leaves.
        /// </summary>
        private void VideoCloseButton_MouseLeave(object sender, EventArgs e)
        {
            Image mouseLeaveCloseImage = new Image();
            mouseLeaveCloseImage.Source = myImageStore.VideoCloseImage;
            mouseLeaveCloseImage.MaxWidth = 24;
            VideoCloseButton.Content = mouseLeaveCloseImage;
        }

        /// <summary>
        /// Only ever makes the video button visible; nothing here hides it. It acts only while the
        /// conversation is "connected" and the button belongs to the call control pane.
        /// </summary>
        public void UpdateCCBarVideoButtonIcon()
        {
            if (myConversation.State == "connected")
            {
                if (CallControlPane.Children.Contains(CCBarVideoButton))
                {
                    CCBarVideoButton.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Re-enables the video button as a retry while negotiation is still at "unknown" and no
        /// renegotiation attempt has been made yet. In every other case the button's enabled state
        /// is left as it is.
        /// </summary>
        public void UpdateCCBarRenegotiateVideoButtonIcon()
        {
           if (null != CallControlPane)
           {
              if (CallControlPane.Children.Contains(CCBarVideoButton))
              {
                 if (null != myVideoWindow)
                 {

                    if (myVideoWindow.VideoControlViewModel.State.Equals("unknown")
                          && (videoRenegotiationAttemptPerformed == false))
                    {
                       CCBarVideoButton.IsEnabled = true;

                       ServiceLocator.Current.GetInstance<ILogger>().Write(
                          TraceEventType.Verbose, "LyncCallControlBar:  Negotiation has not completed yet, enabling the retry button. ");
                    }
                 }
              }
           }
        }

        /// <summary>
        /// Places the escalate-to-video button at the given left offset on the call control pane
        /// canvas and wires its hover images. These use a 22-unit cap rather than the 24 used by
        /// the close button. The tooltip is the shared myVideoCallButtonToolTip instance.
        /// </summary>
        private void CreateVideoMakeCallButton(double leftPosition)
        {
            CallControlPane.Children.Add(VideoMakeCallButton);
            Canvas.SetLeft(VideoMakeCallButton, leftPosition);

            BitmapImage controlToolImage = myImageStore.EscalateToVideoImage;
            Image initControlImage = new Image();
            initControlImage.Source = controlToolImage;
            initControlImage.MaxWidth = 22;
            VideoMakeCallButton.Content = initControlImage;
            VideoMakeCallButton.Visibility = System.Windows.Visibility.Visible;
            VideoMakeCallButton.MouseEnter += new MouseEventHandler(VideoMakeCallButton_MouseEnter);
            VideoMakeCallButton.MouseLeave += new MouseEventHandler(VideoMakeCallButton_MouseLeave);
            VideoMakeCallButton.ToolTip = myVideoCallButtonToolTip;

            ServiceLocator.Current.GetInstance<ILogger>().Write(
               TraceEventType.Verbose, "LyncCallControlBar:  CreateVideoMakeCallButton. Adding Video Make Call button. ");
        }

        /// <summary>
        /// Swaps to the hover image at the same 22-unit cap so the button keeps its size.
        /// </summary>
        private void VideoMakeCallButton_MouseEnter(object sender, EventArgs e)
        {
            Image videoMakeCallButtonMouseOverImage = new Image();
            videoMakeCallButtonMouseOverImage.MaxWidth = 22;
            videoMakeCallButtonMouseOverImage.Source = myImageStore.EscalateToVideoImageMouseOver;
            VideoMakeCallButton.Content = videoMakeCallButtonMouseOverImage;
        }

        /// <summary>
        /// Restores the normal escalate image when the pointer leaves.
        /// </summary>
        private void VideoMakeCallButton_MouseLeave(object sender, EventArgs e)
        {
            Image videoMakeCallButtonMouseLeaveImage = new Image();
            videoMakeCallButtonMouseLeaveImage.MaxWidth = 22;
            videoMakeCallButtonMouseLeaveImage.Source = myImageStore.EscalateToVideoImage;
            VideoMakeCallButton.Content = videoMakeCallButtonMouseLeaveImage;
        }

        /// <summary>
        /// FindName on a control template works only once the template's visual tree exists, so
        /// ApplyTemplate is forced during initialization before the named "videoControl" image is
        /// looked up and given the active video image.
        /// </summary>
        private void VideoControlButton_Initialized(object sender, EventArgs e)
        {
            bool templateApplied = VideoControlButton.ApplyTemplate();

            // ApplyTemplate returns true only when it built the visual tree on this call; any
            // other result is logged and the image is left as the template defines it.
            if (templateApplied == true)
            {
                Image newVideoControl = (Image)VideoControlButton.Template.FindName("videoControl", VideoControlButton);

                if (newVideoControl != null)
                {
                    newVideoControl.Source = myImageStore.VideoActiveImage;
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                   TraceEventType.Verbose, "LyncCallControlBar:  VideoControlButton ApplyTemplate() failed. ");
            }
        }

        /// <summary>
        /// Reconciles the bar with the video window's current state and then refreshes the mid-call
        /// buttons. Available-and-active or paused video opens the video area. Available but not
        /// active (remote hold) only expands the pane when a deferred show is pending. A pending
        /// control update re-adds the video control. An "ended" conversation video state on a
        /// non-SIP endpoint collapses without force, so a remote stop can still show its bar. Any
        /// other state is only logged.
        /// </summary>
        public void UpdateVideoDisplay()
        {
            if (null != myVideoWindow)
            {

                ServiceLocator.Current.GetInstance<ILogger>().Write(
                    TraceEventType.Verbose, "LyncCallControlBar:  UpdateVideoDisplay. Video state " + myVideoWindow.VideoControlViewModel.State);

                if (VideoControlModelState.IsVideoAvailable(myVideoWindow.VideoControlViewModel.State) ||
                    myVideoWindow.VideoControlViewModel.State.Equals("paused"))
                {
                    // Paused counts as active here, so a paused stream keeps its frame window and
                    // pane open.
                    if (VideoControlModelState.IsVideoActive(myVideoWindow.VideoControlViewModel.State) ||
                        myVideoWindow.VideoControlViewModel.State.Equals("paused"))
                    {
                        //if the window has been loaded
                        if (IsLoaded)
                        {
                            myVideoWindow.AddVideoUserControl();
                            myVideoWindow.VideoWindowTextVisibility = System.Windows.Visibility.Collapsed;
                            Matrix presentationAdjustMatrix = Utilities.GetPresentationMatrix(this);
                            // The pane grid is set to the pane border height plus the horizontal
                            // resize frame minus one, e.g. a 30-unit border and a 4-unit frame
                            // give 33. The hold branch below uses the same expansion.
                            VideoControlPaneGrid.Height = new GridLength(VideoControlPaneBorder.Height + (SystemParameters.ResizeFrameHorizontalBorderHeight - 1));
                            // The video area is now shown, so any deferred show request is
                            // satisfied.
                            videoBarWaitToShow = false;

                            //keep the video frame window hidden while the call control bar is hidden
                            if (Visibility == System.Windows.Visibility.Hidden)
                            {
                                myVideoWindow.Visibility = System.Windows.Visibility.Hidden;
                            }
                            else
                            {
                                
                                // Only a visible bar positions and shows the frame window; a
                                // hidden bar keeps it hidden so the two never appear apart.
                                SetVideoSizePosition();
                            }

                            // update the Video Control Pane based on the state of the video
                            if (myVideoManager.CameraStarted)
                            {
                                UpdateVideoBarWithVideoControlsAvailable();
                            }
                            else
                            {
                                UpdateVideoBarWithVideoControlsNoCamera();
                            }
                            ServiceLocator.Current.GetInstance<ILogger>().Write(
                                TraceEventType.Verbose, "LyncCallControlBar:  UpdateVideoDisplay open video window. Video state " + myVideoWindow.VideoControlViewModel.State);
                        }
                        else //call control bar has not been loaded yet, so cache the state, the update will be done when call control bar is loaded
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(
                                TraceEventType.Verbose, "LyncCallControlBar:  UpdateVideoDisplay unable to open video window due to call control bar not loaded, cache update till available. Video state " + myVideoWindow.VideoControlViewModel.State);
                            updateVideoOnceLoaded = true;
                        }
                    }
                    else //if remote session is on hold
                    {
                        // In the hold case a bar that has not loaded only records the request. A
                        // loaded bar expands the pane only when a show was both deferred
                        // (videoBarWaitToShow) and requested before load (updateVideoOnceLoaded).
                        // The frame window itself is not opened here.
                        if (!this.IsLoaded)
                        {
                            //call control bar has not been loaded yet, so cache the state, the update will be done when call control bar is loaded
                            updateVideoOnceLoaded = true;
                        }
                        else if (this.IsLoaded && videoBarWaitToShow && updateVideoOnceLoaded)
                        {
                            //expand the Video Control Pane
                            VideoControlPaneGrid.Height = new GridLength(VideoControlPaneBorder.Height + (SystemParameters.ResizeFrameHorizontalBorderHeight - 1));

                            //update the window height
                            UpdateWindowHeight();
                            // Clearing the wait flag keeps the next hold update from expanding the
                            // pane a second time.
                            videoBarWaitToShow = false;
                        }
                    }
                }
                else if (myVideoWindow.VideoControlViewModel.NeedUpdateVideoControl)
                {
                    // Re-adds the video control without opening the frame window or expanding the
                    // pane.
                    myVideoWindow.AddVideoUserControl();
                    ServiceLocator.Current.GetInstance<ILogger>().Write(
                        TraceEventType.Verbose, "LyncCallControlBar:  UpdateVideoDisplay add video control. Video state " + myVideoWindow.VideoControlViewModel.State);
                }
                else if (myConfigurationDataManager.IsSIPEndPoint == false && MyConversation.VideoControlViewModel.State == "ended")
                {
                    // The false argument lets CollapseVideoPortion keep a remote-stop bar instead
                    // of clearing the pane.
                    CollapseVideoPortion(false);
                    ServiceLocator.Current.GetInstance<ILogger>().Write(
                        TraceEventType.Verbose, "LyncCallControlBar:  UpdateVideoDisplay close video window. Video state " + myVideoWindow.VideoControlViewModel.State);
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(
                        TraceEventType.Verbose, "LyncCallControlBar:  UpdateVideoDisplay restrict collapsing of the video window. Video state " + myVideoWindow.VideoControlViewModel.State);
                }
                // NeedUpdateVideoControl is a one-shot request: it is cleared after whichever
                // branch ran, so it is acted on at most once.
                myVideoWindow.VideoControlViewModel.NeedUpdateVideoControl = false;
            }

            // Runs even when myVideoWindow is null and picks the local or the remote-session
            // button layout while the conversation is connected.
            if (myConversation.State == "connected")
            {
               if (myConversation.IsRemoteSession == false)
               {
                     UpdateMidCallButtonsInConnectedState();
               }
                else
                {
                    UpdateCallControlPaneToRemoteCall(false);
               }
            }
        }

        //the entire video bar window's size and postion should be determined within this method
        private void SetVideoSizePosition()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(
               TraceEventType.Verbose, "SetVideoSizePosition");

            // Size is updated before positioning, so the bar's height and MinHeight already
            // include the video area when the frame window is placed.
            UpdateVideoWindowSize();

            Matrix matrix = Utilities.GetPresentationMatrix(this);

            // Grip resizing is turned on only while video is showing; CollapseVideoPortion sets it
            // back to CanMinimize.
            ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;

            // cc bar relative
            if (CCBarRectangle.IsVisible)
            {
                // The frame window's top sits under everything above it: the client conversation
                // height divided by M22 (the inverse of the M11 multiplication used when resizing
                // that window), the frame border, the call control pane and the video pane border.
                // For example, M22 1.25, client height 500, frame 4, pane 40 and border 30 give
                // Top + 474. Left is inset by one vertical frame width.
                myVideoWindow.SetVideoWindowLocation(Left + SystemParameters.ResizeFrameVerticalBorderWidth,
                    Top + (myConversation.ClientConversationWindowHeight/matrix.M22) + SystemParameters.ResizeFrameHorizontalBorderHeight + CallControlPane.Height + VideoControlPaneBorder.Height);
            }
            else
            {
                myVideoWindow.SetVideoWindowLocation(Left + SystemParameters.ResizeFrameVerticalBorderWidth,
                    Top + (myConversation.ClientConversationWindowHeight/matrix.M22) + SystemParameters.ResizeFrameHorizontalBorderHeight + CallControlPane.Height + VideoControlPaneBorder.Height);
            }

            // A window that was never shown is not loaded, so the first time needs Show; after
            // that, setting Visibility reuses the existing window.
            if (myVideoWindow.IsLoaded == false)
            {
                 myVideoWindow.Show();
            }
            else
            {
                myVideoWindow.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Video height follows the bar's width: the inner width (ActualWidth minus a vertical
        /// resize frame on each side) divided by the conversation's remote aspect ratio, e.g. (408
        /// - 2*4) / (16/9) = 225. Returns 0 when there is no video window.
        /// </summary>
        private double CalculateDisiredVideoWindowHeight()
        {
            double desiredHeight = 0;
            if (null != myVideoWindow)
            {
                Matrix matrix = Utilities.GetPresentationMatrix(this);
                double desiredWidth = this.ActualWidth - 2 * SystemParameters.ResizeFrameVerticalBorderWidth;

                desiredHeight = desiredWidth / myConversation.VideoControlViewModel.RemoteAspectRatio;

            }
            return desiredHeight;
        }

        //close or collapse the control pane,
        public void CollapseVideoPortion(bool force=true)
        {
            if (null != myVideoWindow)
            {
                // Reset on every call that has a video window, whichever branch follows.
                videoWarningWithCCBarButton = false;

                if (VideoControlPaneGrid.Height.Value > 0)
                {
                    if ((myVideoWindow.VideoControlViewModel.RemoteStop == true) && !force)
                    {
                        UpdateVideoBarToRemoteStopState();
                    }
                    else
                    {
                        // Clearing the children removes buttons added earlier, such as the close
                        // button, so they must be added again the next time the pane expands.
                        VideoControlPaneGrid.Height = new GridLength(0);
                        VideoControlPane.Children.Clear();
                        videoBarWaitToShow = false;
                    }

                    // The frame window is hidden and its video control removed even in the
                    // remote-stop case, and VideoGrid shrinks to 0 so the bar loses the video
                    // height.
                    if ((myVideoWindow != null) && (myVideoWindow.Visibility != System.Windows.Visibility.Collapsed))
                    {
                        myVideoWindow.RemoveVideoUserControl();
                        myVideoWindow.Visibility = System.Windows.Visibility.Collapsed;
                        VideoGrid.Height = new GridLength(0);

                        //if video stopped, need to update videobar message accordingly
                        if (myVideoWindow.VideoControlViewModel.State.Equals("ended"))
                        {
                            // After an "ended" state the pane is filled with a stopped message
                            // instead of being left empty.
                            UpdateVideoBarWithImageAndMessage(myImageStore.VideoInformationImage, "String_VideoStopped", true);
                        }
                    }

                    // Window height is recomputed only once loaded; before that there is no layout
                    // to adjust.
                    if (this.IsLoaded)
                    {
                        UpdateWindowHeight();
                    }

                    // Turns the grip off again, the opposite of SetVideoSizePosition turning it
                    // on.
                    ResizeMode = System.Windows.ResizeMode.CanMinimize;

                    ServiceLocator.Current.GetInstance<ILogger>().Write(
                        TraceEventType.Verbose, "LyncCallControlBar:  Collapse video window and video bar.");
                }
                else
                {
                    //window initialized but still waiting to show video bar on hold screen, and NO intentional collapse
                    if ((this.IsLoaded == false) && (myVideoWindow.VideoControlViewModel.RemoteStop == true) && (force == false))
                    {
                        //window initialized but still waiting to show video bar on hold screen, and NO intentional collapse
                        videoBarWaitToShow = true;
                    }
                    else if ((this.IsLoaded == true) && (force == false) && (videoBarWaitToShow == true))
                    {
                        //window loaded but not shown yet because was on hold, and NO intentional collapse
                        if (myVideoWindow.VideoControlViewModel.RemoteStop == true)
                        {
                            UpdateVideoBarToRemoteStopState();
                        }

                        videoBarWaitToShow = false;
                    }
                    else //intentional collapse, do not show video bar on hold screen
                    {
                        videoBarWaitToShow = false;
                    }
                }
            }
        }

        /// <summary>
        /// Closes and drops the video window. Afterwards the video paths that test myVideoWindow
        /// for null skip their work until another window is assigned.
        /// </summary>
        public void CleanupVideoControlInErrorCases()
        {
           if (null != myVideoWindow)
           {
              myVideoWindow.RemoveVideoUserControl();
              myVideoWindow.Close();
              myVideoWindow = null;
           }
        }

        /// <summary>
        /// Sizes the video area from the bar's width and then grows the bar to hold it. Height is
        /// the scaled client height plus the pane offset plus the video grid height, e.g. 400 + 60
        /// + 225 = 685. Nothing happens unless the bar is loaded and not hidden. The first-pass
        /// width and height only serve to check that both are positive before the height is
        /// computed again.
        /// </summary>
        public void UpdateVideoWindowSize()
        {
            double desiredWidth = this.ActualWidth - 2 * SystemParameters.ResizeFrameVerticalBorderWidth;
            double desiredHeight = desiredWidth / myConversation.VideoControlViewModel.RemoteAspectRatio;

            if (this.IsLoaded && this.Visibility!= System.Windows.Visibility.Hidden)
            {
                Matrix matrix = Utilities.GetPresentationMatrix(this);

                if ((desiredHeight > 0) && (desiredWidth > 0) && (null != myVideoWindow))
                {
                    desiredHeight = CalculateDisiredVideoWindowHeight();

                    myVideoWindow.SetVideoWindowSize(desiredHeight, desiredWidth);
                    myVideoWindow.SetVideoControlSizeWhenResizingConversation(desiredHeight, desiredWidth);

                    // The bar's own video row gets the same height, so the Height sum below
                    // includes it.
                    VideoGrid.Height = new GridLength(desiredHeight);
                    windowHelper.SetPaneBorderHeight();

                    // MinHeight is set before Height, so the new minimum already holds when the
                    // height is assigned.
                    this.MinHeight = CalcualteMinWindowHeight();
                    this.Height = myConversation.ClientConversationWindowHeight / matrix.M22 + windowHelper.PaneOffset + VideoGrid.Height.Value;
                    windowHelper.UpdateBlurWindow();
                    // A taller window may now reach past the work area, so its position is checked
                    // after the resize.
                    ValidateWindowPosition();
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                     TraceEventType.Verbose, "LyncCallControlBar:  UpdateVideoWindowSize not processed due to the call control bar not currently loaded or in min/max size");
            }
        }

        /// <summary>
        /// Hands the pause/resume toggle to the view model; nothing happens without a video window
        /// and view model.
        /// </summary>
        private void VideoControlButton_Click(object sender, RoutedEventArgs e)
        {
            if (null != myVideoWindow)
            {
                if (null != myVideoWindow.VideoControlViewModel)
                {
                    myVideoWindow.VideoControlViewModel.UserClickVideoControl();
                }
            }
        }

        /// <summary>
        /// Starts video only from "available" or "ended". The button is disabled before the
        /// request, so further clicks are ignored until something, such as
        /// UpdateCCBarRenegotiateVideoButtonIcon, enables it again. The false argument differs from
        /// the true passed by the close button.
        /// </summary>
        public void CCBarVideoButton_Click(object sender, RoutedEventArgs e)
        {
            if (null != myVideoWindow)
            {
                if (null != myVideoWindow.VideoControlViewModel)
                {
                    if ((myVideoWindow.VideoControlViewModel.State.Equals("available")) ||
                        (myVideoWindow.VideoControlViewModel.State.Equals("ended")))
                    {
                        CCBarVideoButton.IsEnabled = false;
                        myVideoWindow.VideoControlViewModel.UserClickVideoStartStop(false);
                    }
                }
            }
        }

        /// <summary>
        /// Places a video call only when no device mode switch is in progress, the conversation
        /// manager allows this call, and the native conversation has exactly one participant. A
        /// switch in progress shows a retry message instead, and a refused call leads to a check
        /// for another active conversation. A null participant list or more than one participant
        /// falls through without any action.
        /// </summary>
        public void VideoMakeCallButton_Click(object sender, RoutedEventArgs e)
        {
            if (myPreferredDeviceManager.SwitchModeInProgress == true)
            {
                updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
            }
            else if (myConversationManager.CanInitiateThisCall(myConversation) == false)
            {
                CheckForActiveConversationAfterPopupHasClosed();
            }
            else
            {
                // The cast requires the manager to be a LyncAddinConversationManager; any other
                // implementation throws InvalidCastException here.
                LyncAddinConversationManager lyncAddinConversationManager = (LyncAddinConversationManager)myConversationManager;
                ContactDictionary participants = lyncAddinConversationManager.GetParticipants(myConversation.NativeConversation);
                if (participants != null && participants.Count==1)
                {
                    myConversationManager.MakeVideoCall(myConversation);
                }
            }
        }

        /// <summary>
        /// One button has two roles, matching its tooltip. With the frame window visible it stops
        /// video (true argument). Otherwise it collapses the video bar with force, makes the video
        /// button visible again and clears VideoCallFromPersona.
        /// </summary>
        private void VideoCloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (null != myVideoWindow)
            {
                if (null != myVideoWindow.VideoControlViewModel)
                {
                    // video frame window is visible, close video
                    if (myVideoWindow.IsVisible == true)
                    {
                        myVideoWindow.VideoControlViewModel.UserClickVideoStartStop(true);
                    }
                    else // video frame window is not visible/canceled, close the video bar
                    {
                        CollapseVideoPortion();
                        UpdateCCBarVideoButtonIcon();
                        myConversation.VideoCallFromPersona = false;
                    }
                }
            }
        }

        private void VideoSpinner_Loaded(object sender, RoutedEventArgs e)
        {
            VideoSpinner.Visibility = System.Windows.Visibility.Visible;
        }

        private void VideoSpinner_Unloaded(object sender, RoutedEventArgs e)
        {
            VideoSpinner.Visibility = System.Windows.Visibility.Collapsed;
        }

        ///Delay a while just to prevent occassionally the call control bar is popped up before the video control bar is popped up on conversation screen.
        ///Here the video warning message is kind of tied to the video bar. Need to ensure these two pop-up windows do not collide.
        ///
        public void ShowVideoWarningMsg(string msg)
        {
            // Waits on a pool thread rather than the UI thread, so the bar keeps responding. It
            // checks up to 25 times, 200 ms apart, at most about 5 seconds, and stops early once
            // the video window is visible. The message is shown either way once the wait ends.
            ThreadPool.QueueUserWorkItem(state =>
            {
            int tries = 0;
            int maxTries = 25;

            const int maxTriesSleepTimeInMilliSeconds = 200;

            // Post-increment compares 0 through 24, so the body runs 25 times. Each check goes
            // through Dispatcher.Invoke because the window belongs to the UI thread, and it blocks
            // this worker until the check returns.
            while (tries++ < maxTries) 
            {
                // stop waiting once the video window is visible
                if (Dispatcher.Invoke(() => null != myVideoWindow && myVideoWindow.Visibility == System.Windows.Visibility.Visible))
                {
                    break;
                }
                
                Thread.Sleep(maxTriesSleepTimeInMilliSeconds);
            }
                                                        
            // Queued with BeginInvoke at Send priority on the application dispatcher, so the
            // worker thread does not wait for the popup.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => { myPopupManager.ShowWarningMsg(this, msg); }));
            });
        }

        public void SetVideoActiveOnCCBar(bool active)
        {
        }

        #region border resizing

        /// <summary>
        /// Runs on mouse move over a resize rectangle. While a resize is active and the left button
        /// is held, the rectangle captures the mouse so moves beyond it keep arriving, and each
        /// position relative to this window is applied. Releasing the button ends the resize and
        /// the capture.
        /// </summary>
        private void window_Resize(object sender, MouseEventArgs e)
        {
            Rectangle rectangle = (Rectangle)sender;

            if (isResizing)
            {
                if (e.LeftButton == MouseButtonState.Released)
                {
                    isResizing = false;
                    rectangle.ReleaseMouseCapture();
                }
                else
                {
                    rectangle.CaptureMouse();
                    HandleAddinWindowResizing(e.GetPosition(this));
                }
            }
        }

        /// <summary>
        /// Mouse down on the right-edge rectangle starts a width resize; the size itself changes
        /// only in the later move and up events.
        /// </summary>
        private void window_initiateResizeWE(object sender, MouseButtonEventArgs e)
        {
            isResizing = true;
            resizeType = ResizeType.Width;
        }

        /// <summary>
        /// The left-edge rectangle uses WidthLeft, which moves the left side instead of the right.
        /// </summary>
        private void Window_initiateResizeWELeft(object sender, MouseButtonEventArgs e)
        {
            isResizing = true;
            resizeType = ResizeType.WidthLeft;
        }

        /// <summary>
        /// Mouse up applies the final position if a resize was active, then always ends the resize
        /// and releases capture.
        /// </summary>
        private void window_endResize(object sender, MouseButtonEventArgs e)
        {
            if (isResizing)
            {
                HandleAddinWindowResizing(e.GetPosition(this));
            }

            isResizing = false;

            Rectangle rectangle = (Rectangle)sender;
            rectangle.ReleaseMouseCapture();
        }

        /// <summary>
        /// Leaving the rectangle also ends the resize, after applying the last position.
        /// </summary>
        private void Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isResizing)
            {
                HandleAddinWindowResizing(e.GetPosition(this));
            }

            isResizing = false;

            Rectangle rectangle = (Rectangle)sender;
            rectangle.ReleaseMouseCapture();
        }

        /// <summary>
        /// Vertical resizing is allowed only while the frame window is visible. With no video
        /// window at all, isResizing keeps its previous value.
        /// </summary>
        private void window_initiateResizeNS(object sender, MouseButtonEventArgs e)
        {
            if (null != myVideoWindow)
            {
                if (myVideoWindow.IsVisible)
                {
                    isResizing = true;
                    resizeType = ResizeType.Height;
                }
                else
                {
                    isResizing = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Sends a point to the handler for the current resizeType. Does nothing once the client
        /// conversation window is gone, since every handler resizes or reads that window.
        /// isProcessingResizing drops any call that arrives while a previous one is still running.
        /// The Grip handler ignores the point.
        /// </summary>
        private void HandleAddinWindowResizing(Point point)
        {
            if (myConversation.NativeConversationWindow == null || !myConversation.IsClientConversationWindowStillExist())
            {
                return;
            }

            if (!isProcessingResizing)
            {
                isProcessingResizing = true;

                if (resizeType == ResizeType.Width)
                {
                    HandleAddinWindowResizingHorizontally(point);
                }
                else if (resizeType == ResizeType.WidthLeft)
                {
                    HandleAddinWindowResizingHorizontallyLeft(point);
                }
                else if (resizeType == ResizeType.Height)
                {
                    HandleAddinWindowResizingVertically(point);
                }
                else if (resizeType == ResizeType.Grip)
                {
                    HandleAddinWindowResizingGrip();
                }

                isProcessingResizing = false;
            }
        }

        /// <summary>
        /// Right-edge resize: the pointer's X plus 5 becomes the new width, which is converted to
        /// client pixels by M11 and applied to the client window first. If the client window ends
        /// up narrower than asked, Width and MaxWidth clamp to it; otherwise Width takes newWidth.
        /// E.g. X 595 and M11 1.25 give newWidth 600 and a request for 750; if the client reaches
        /// only 720, Width and MaxWidth become 576. Widths below MinWidth set Width to MinWidth
        /// without resizing the client window.
        /// </summary>
        private void HandleAddinWindowResizingHorizontally(Point point)
        {
            //the +5 is to hide the minor gap between the call control bar window and the resolize indicator window
            double newWidth = point.X + 5;

            Matrix matrix = Utilities.GetPresentationMatrix(this);

            // Non-positive widths, from the pointer crossing the left edge, are ignored entirely.
            if (newWidth > 0)
            {
                int newWidthAdjusted = (int)(newWidth * matrix.M11);

                if (newWidth >= MinWidth)
                {
                    myConversation.ResizeClientConversationWindow(newWidthAdjusted, myConversation.ClientConversationWindowHeight);

                    if (myConversation.ClientConversationWindowWidth < newWidthAdjusted)
                    {
                        Width = (myConversation.ClientConversationWindowWidth / matrix.M11);
                        MaxWidth = (myConversation.ClientConversationWindowWidth / matrix.M11);
                    }
                    else
                    {
                        Width = newWidth;
                    }
                }
                else
                {
                    Width = MinWidth;
                }

                // The dial pad follows the bar's new geometry; its vertical reference is Height
                // minus the pane offset plus the video pane grid height.
                myDialPadManager.MoveDialPad(Top, Left, Height - windowHelper.PaneOffset + VideoControlPaneGrid.Height.Value);

                if (null != myVideoWindow)
                {
                    if (myVideoWindow.IsVisible)
                    {
                        // The frame window's width tracks the bar width minus both frames, while
                        // its height stays at the current video grid height.
                        myVideoWindow.SetVideoWindowSize(VideoGrid.ActualHeight, Width - 2 * SystemParameters.ResizeFrameVerticalBorderWidth);
                        myVideoWindow.SetVideoControlSizeWhenResizingConversation(VideoGrid.ActualHeight, ((this.ActualWidth - (2 * SystemParameters.ResizeFrameVerticalBorderWidth))));

                        UpdateBrandingLogoPosition();
                    }
                }
                   windowHelper.UpdateBlurWindow();
            }
        }

        /// <summary>
        /// Left-edge resize. The pointer X is relative to this window, so dragging outward gives a
        /// negative newLeft and a larger newWidth. E.g. Width 500, X -45 and M11 1.0 give newLeft
        /// -50 and newWidth 550, so the client window moves left by 50 and widens by 50. The client
        /// window is moved and resized first, and the bar then copies its left and width, scaled
        /// back by M11.
        /// </summary>
        private void HandleAddinWindowResizingHorizontallyLeft(Point point)
        {
            Matrix matrix = Utilities.GetPresentationMatrix(this);

            //the -5 is to hide the minor gap between the call control bar window and the resolize indicator window
            double newLeft = point.X - 5;
            int newLeftAdjusted = (int)(newLeft * matrix.M11);

            double newWidth = Width - newLeft;

            // Taken before the move, so the right edge can be restored if the client window does
            // not take the full width.
            int currentRight = myConversation.ClientConversationWindowLeft + myConversation.ClientConversationWindowWidth;
            int newWidthAdjusted = myConversation.ClientConversationWindowWidth - newLeftAdjusted;

            if (newWidth >= MinWidth)
            {
                // At MaxWidth the client window could not grow further, so dragging outward is
                // ignored rather than shifting the window.
                if (Width == MaxWidth && newLeft < 0)   // don't shrink window
                {
                    return;
                }

                myConversation.MoveAndResizeClientConversationWindow(
                    myConversation.ClientConversationWindowLeft + newLeftAdjusted, myConversation.ClientConversationWindowTop,
                    newWidthAdjusted, myConversation.ClientConversationWindowHeight);

                // When the client window comes out narrower than requested, it is shifted so its
                // right edge returns to currentRight, and MaxWidth is capped at its width.
                if (myConversation.ClientConversationWindowWidth < newWidthAdjusted)
                {
                    myConversation.MoveClientConversationWindow(currentRight - myConversation.ClientConversationWindowWidth, 
                        myConversation.ClientConversationWindowTop);
                    MaxWidth = (myConversation.ClientConversationWindowWidth / matrix.M11);
                }

                Width = (myConversation.ClientConversationWindowWidth / matrix.M11);

                Left = myConversation.ClientConversationWindowLeft / matrix.M11;

                myDialPadManager.MoveDialPad(Top, Left, Height - windowHelper.PaneOffset + VideoControlPaneGrid.Height.Value);

                if (null != myVideoWindow)
                {
                    if (myVideoWindow.IsVisible)
                    {
                        // cc bar relative
                        if (CCBarRectangle.IsVisible)
                        {
                            myVideoWindow.SetVideoWindowLocation(Left + SystemParameters.ResizeFrameVerticalBorderWidth,
                                Top + (myConversation.ClientConversationWindowHeight / matrix.M22) + SystemParameters.ResizeFrameHorizontalBorderHeight + CallControlPane.Height + VideoControlPaneBorder.Height);
                        }
                        // always cc bar relative
                        else
                        {
                            myVideoWindow.SetVideoWindowLocation(Left + SystemParameters.ResizeFrameVerticalBorderWidth,
                                Top + (myConversation.ClientConversationWindowHeight / matrix.M22) + SystemParameters.ResizeFrameHorizontalBorderHeight + CallControlPane.Height + VideoControlPaneBorder.Height);
                        }

                        myVideoWindow.SetVideoWindowSize(VideoGrid.ActualHeight, Width - 2 * (SystemParameters.ResizeFrameVerticalBorderWidth));
                        myVideoWindow.SetVideoControlSizeWhenResizingConversation(VideoGrid.ActualHeight, ((this.ActualWidth - (2 * (SystemParameters.ResizeFrameVerticalBorderWidth)))));
                        UpdateBrandingLogoPosition();
                    }
                }
            }
            else
            {
                // Below MinWidth only the bar's width is clamped; the client window is not moved.
                Width = MinWidth;
            }
            windowHelper.UpdateBlurWindow();
        }

        /// <summary>
        /// Bottom-edge resize: the pointer's Y plus 5 becomes Height, raised to MinHeight if
        /// smaller, and the video grid gets what remains after the scaled client height and the
        /// pane offset. E.g. Height 700, client height 500 at M22 1.0 and PaneOffset 60 give a
        /// VideoGrid of 140. The frame window keeps the bar's inner width, so its shape follows the
        /// drag rather than the remote ratio.
        /// </summary>
        private void HandleAddinWindowResizingVertically(Point point)
        {
            //the + 5 is to hide the minor gap between the call control bar window and the resolize indicator window
            double newHeight = point.Y + 5;

            Matrix matrix = Utilities.GetPresentationMatrix(this);

            if (newHeight > 0)
            {
                if (newHeight >= MinHeight)
                {
                    Height = newHeight;
                }
                else
                {
                    Height = MinHeight;
                }

                VideoGrid.Height = new GridLength(Height - (myConversation.ClientConversationWindowHeight / matrix.M22) - windowHelper.PaneOffset);

                myDialPadManager.MoveDialPad(Top, Left, Height - windowHelper.PaneOffset + VideoControlPaneGrid.Height.Value);

                if (null != myVideoWindow)
                {
                    myVideoWindow.SetVideoWindowSize(VideoGrid.ActualHeight, Width - 2 * SystemParameters.ResizeFrameVerticalBorderWidth);
                    myVideoWindow.SetVideoControlSizeWhenResizingConversation(VideoGrid.ActualHeight, ((this.ActualWidth - (2 * SystemParameters.ResizeFrameVerticalBorderWidth))));
                }

                windowHelper.SetPaneBorderHeight();
                windowHelper.UpdateBlurWindow();
            }
        }

        /// <summary>
        /// Grip resize, run only while the frame window is visible. The bar's current Width is
        /// pushed to the client window, the video grid takes the remaining height, and Height is
        /// then computed again as the sum of scaled client height, pane offset and grid.
        /// </summary>
        private void HandleAddinWindowResizingGrip()
        {
            Matrix matrix = Utilities.GetPresentationMatrix(this);

            if (null != myVideoWindow)
            {
                if (myVideoWindow.IsVisible)
                {
                    myConversation.ResizeClientConversationWindow(
                        (int)(Width * matrix.M11), myConversation.ClientConversationWindowHeight);


                    VideoGrid.Height = new GridLength(Height - (myConversation.ClientConversationWindowHeight / matrix.M22) - windowHelper.PaneOffset);

                    myDialPadManager.MoveDialPad(Top, Left, Height - windowHelper.PaneOffset + VideoControlPaneGrid.Height.Value);

                    myVideoWindow.SetVideoWindowSize(VideoGrid.ActualHeight, Width - 2 * SystemParameters.ResizeFrameVerticalBorderWidth);
                    myVideoWindow.SetVideoControlSizeWhenResizingConversation(VideoGrid.ActualHeight, ((this.ActualWidth - (2 * SystemParameters.ResizeFrameVerticalBorderWidth))));

                    windowHelper.SetPaneBorderHeight();
                    Height = myConversation.ClientConversationWindowHeight / matrix.M22 + windowHelper.PaneOffset + VideoGrid.Height.Value;
                    windowHelper.UpdateBlurWindow();

                    UpdateBrandingLogoPosition();
                }
            }
        }

        /// <summary>
        /// Lowest bar height that still holds the video. It takes the height a MinWidth-wide video
        /// needs at the remote aspect ratio, lowers it to the current grid height when that is
        /// smaller and positive, then adds the pane offset and scaled client height. E.g. MinWidth
        /// 408, frames 4 and ratio 16/9 give 225; a 180 grid gives 180; with offset 60 and client
        /// 400 the result is 640. Without a visible frame window only the offset and client height
        /// count, and with no video window the result is 0.
        /// </summary>
        private double CalcualteMinWindowHeight()
        {
            double minHeight=0;
            Matrix matrix = Utilities.GetPresentationMatrix(this);

            if (null != myVideoWindow)
            {
                if (myVideoWindow.IsVisible)
                {
                    double desiredHeight = 0;
                    desiredHeight = (MinWidth - 2 * SystemParameters.ResizeFrameVerticalBorderWidth) / myVideoWindow.VideoControlViewModel.RemoteAspectRatio;
                    if ((VideoGrid.Height.Value > 0) && (VideoGrid.Height.Value < desiredHeight))
                    {
                        desiredHeight = VideoGrid.Height.Value;
                    }

                    minHeight = desiredHeight + windowHelper.PaneOffset + myConversation.ClientConversationWindowHeight / matrix.M22;
                }
                else
                {
                    minHeight = windowHelper.PaneOffset + myConversation.ClientConversationWindowHeight / matrix.M22;
                }
            }
            return minHeight;
        }

        // When moving the window around, the window can end up with it's client area, as reported by Windows, outside any of the monitors.
        // The window's WPF title bar will extend partially onto a monitor, allowing the user to move the window back onto the primary 
        // monitor via dragging. Even so, there may be expectations by users of other apps that the window position is restored
        // when maximized, so we perform this check and move to the primary monitor if none of the monitors are showing the window's
        // top left corner.
        private void ValidateWindowPosition()
        {
            // Only check validity if Normal WindowState
            if ((WindowState == WindowState.Normal) == false)
            {
                return;
            }

            // A window already inside the work-area rectangle stays where it is; otherwise
            // PlaceWindowInWorkArea moves it.
            if (true == IsWindowInWorkArea())
            {
                return;
            }

            // If the window is getting too small to resize the contents fit better to a single monitor,
            // should check for that size here, but it would be a different occurance handled differently.
            PlaceWindowInWorkArea();
        }

        /// <summary>
        /// The rectangle spans the virtual screen horizontally but takes its height from the
        /// primary monitor's work area rather than the whole virtual screen. Each edge test
        /// compares against the raw Top/Left or Height/Width values, e.g. Top 100 with Height 980
        /// exceeds a 1040 work-area height. The right-edge test uses ActualWidth while the
        /// bottom-edge test uses Height.
        /// </summary>
        private bool IsWindowInWorkArea()
        {
            Rect workingArea = new Rect(
                SystemParameters.VirtualScreenLeft,
                SystemParameters.VirtualScreenTop,
                SystemParameters.VirtualScreenWidth,
                SystemParameters.WorkArea.Height);

            if (Top < workingArea.Top)
            {
                return false;
            }

            if ((Top + Height) > workingArea.Height)
            {
                return false;
            }

            if (Left < workingArea.Left)
            {
                return false;
            }

            if ((Left + ActualWidth) > workingArea.Width)
            {
                return false;
            }

            return true;
        }

    } 
}
