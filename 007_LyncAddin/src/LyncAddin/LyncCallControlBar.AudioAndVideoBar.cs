/*
 * Runs the call control bar's templated buttons, its single incoming toast window, its speaker,
 * mute and volume controls, and its video message bar. The Initialized handlers build each
 * button's template early so that named images inside it can be found. Hover and press handlers
 * then swap those images between normal, mouse-over and mouse-down versions from myImageStore. The
 * toast methods create, move and close the one LyncIncomingToast held in incomingPop, stacking it
 * up from the bottom-right corner of the work area by a height factor. The Create* methods add an
 * element to a canvas at a given x and return the width used, so the caller can advance x. The
 * video bar methods clear VideoControlPane, rebuild it for the current video state and share
 * videoWarningWithCCBarButton with CreateCCBarVideoButton.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Imaging;

using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;
using LyncAutomation;
using LyncClientAutomation;
using System.Windows.Input;
using System.Linq;
using System.Windows.Media;

namespace LyncAddin
{
    public partial class LyncCallControlBar : Window, ICallControlBar
    {
        #region Transfer Initialized
        /// <summary>
        /// ApplyTemplate builds the control template now, because FindName on the template returns
        /// nothing until the template has been applied. The button is hidden only when the template
        /// applies; if it fails, only a log entry is written.
        /// </summary>
        private void MultiTransferButton_Initialized(object sender, EventArgs e)
        {
            Boolean result = MultiTransferButton.ApplyTemplate();
            if (result)
            {
                // Both parts of the split button, the main image and the chevron, get the same
                // three handlers, so entering, leaving or pressing either part drives one shared
                // look.
                transferCall = (Image)MultiTransferButton.Template.FindName("imgTransferCall", MultiTransferButton);
                transferCallChevron = (Image)MultiTransferButton.Template.FindName("imgTransChevron", MultiTransferButton);
                // Hidden, unlike Collapsed, keeps the button's layout space, so the controls next
                // to it don't move when it is shown later.
                MultiTransferButton.Visibility = Visibility.Hidden;

                if (transferCall != null)
                {

                    transferCall.Source = myImageStore.TransferCallImage;
                    transferCall.MouseLeave += new System.Windows.Input.MouseEventHandler(Transfer_MouseLeave);
                    transferCall.MouseEnter += new System.Windows.Input.MouseEventHandler(Transfer_MouseEnter);
                    transferCall.MouseDown += new System.Windows.Input.MouseButtonEventHandler(Transfer_MouseDown);

                    transferCallChevron.Source = myImageStore.ChevronImage;
                    transferCallChevron.MouseLeave += new System.Windows.Input.MouseEventHandler(Transfer_MouseLeave);
                    transferCallChevron.MouseEnter += new System.Windows.Input.MouseEventHandler(Transfer_MouseEnter);
                    transferCallChevron.MouseDown += new System.Windows.Input.MouseButtonEventHandler(Transfer_MouseDown);
                }
            }
            else
            {
                // On failure no images are assigned and no handlers are attached, so the button
                // keeps whatever its template shows by default.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar:  MultiTransferButton ApplyTemplate() failed. ");
            }           
        }

        /// <summary>
        /// Follows the same pattern as the transfer button, using the green chevron. Unlike the
        /// transfer button, its visibility is left unchanged here.
        /// </summary>
        private void MultiCallButton_Initialized(object sender, EventArgs e)
        {
            Boolean result = MultiCallButton.ApplyTemplate();
            if (result)
            {
                multiCall = (Image)MultiCallButton.Template.FindName("imgMakeCall", MultiCallButton);
                multiCallChevron = (Image)MultiCallButton.Template.FindName("imgMakeCallChevron", MultiCallButton);
                if (multiCall != null)
                {
                    multiCall.Source = myImageStore.MakeCallImage;
                    multiCall.MouseLeave += new System.Windows.Input.MouseEventHandler(MultiCall_MouseLeave);
                    multiCall.MouseEnter += new System.Windows.Input.MouseEventHandler(MultiCall_MouseEnter);
                    multiCall.MouseDown += new System.Windows.Input.MouseButtonEventHandler(MultiCall_MouseDown);

                    multiCallChevron.Source = myImageStore.ChevronGreenImage;
                    multiCallChevron.MouseLeave += new System.Windows.Input.MouseEventHandler(MultiCall_MouseLeave);
                    multiCallChevron.MouseEnter += new System.Windows.Input.MouseEventHandler(MultiCall_MouseEnter);
                    multiCallChevron.MouseDown += new System.Windows.Input.MouseButtonEventHandler(MultiCall_MouseDown);
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar:  MultiCallButton ApplyTemplate() failed. ");
            }            
        }

        /// <summary>
        /// While the phone number list popup is open, leaving keeps the pressed images, so the
        /// button still looks held down while its list is showing. Otherwise the normal images come
        /// back.
        /// </summary>
        private void MultiCall_MouseLeave(object sender, EventArgs e)
        {
            if (phoneNumberListPopup.IsOpen)
            {
                multiCall.Source = myImageStore.MakeCallImageMouseDown;
                multiCallChevron.Source = myImageStore.ChevronGreenImageMouseDown;
            }
            else
            {

                multiCall.Source = myImageStore.MakeCallImage;
                multiCallChevron.Source = myImageStore.ChevronGreenImage;
            }
        }

        /// <summary>
        /// Entering shows the pressed images while conferenceListPopup is open, and the mouse-over
        /// images otherwise.
        /// </summary>
        private void MultiCall_MouseEnter(object sender, EventArgs e)
        {
            if (conferenceListPopup.IsOpen)
            {
                multiCall.Source = myImageStore.MakeCallImageMouseDown;
                multiCallChevron.Source = myImageStore.ChevronGreenImageMouseDown;
            }
            else
            {

                multiCall.Source = myImageStore.MakeCallImageMouseOver;
                multiCallChevron.Source = myImageStore.ChevronGreenImageMouseOver;

            }
        }

        /// <summary>
        /// This handler only swaps in the pressed images. It starts no call action itself.
        /// </summary>
        private void MultiCall_MouseDown(object sender, EventArgs e)
        {
            multiCall.Source = myImageStore.MakeCallImageMouseDown;
            multiCallChevron.Source = myImageStore.ChevronGreenImageMouseDown;
        }
        #endregion Transfer Initialized

        /*  BEGIN Methods for IncomingToast window */

        /// <summary>
        /// method for creating a Popup window
        /// </summary>
        public void createPopUp(string contactName, int heightFactor)
        {
            // Only one toast exists at a time. Any current toast is fully closed through HidePopUp
            // before the new one is built.
            if (incomingPop != null)
            {
                HidePopUp();
            }

            // The new toast gets this bar's conversation and its shared managers, so its buttons
            // act on the same call.
            incomingPop = new LyncIncomingToast(contactName, myConversation, myConversationManager, myCommunicator, myConfigurationDataManager, myPreferredDeviceManager, myLanguageManager, myImageStore, myIncomingToastHandler);
            // Manual placement makes WPF use the Left and Top values set below instead of its own
            // startup position.
            incomingPop.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

            // The toast sits 10 px in from the right edge. With a work area 1920 wide and a toast
            // 300 wide, left = 1920 - 300 - 10 = 1610. This needs the toast to have an explicit
            // Width.
            double left;
            //bottom of taskbar is fixed at 0,0. Width increases with monitor to left
            left = SystemParameters.WorkArea.Width - incomingPop.Width - 10;

            //top of taskbar is fixed at 0,0. Height increases with monitor to left
            double top;
            // heightFactor picks a stacking slot counted up from the bottom. With a work area 1040
            // high and a toast 100 high, factor 1 gives top = 1040 - 110 = 930 and factor 2 gives
            // 820, so each slot is one toast height plus the 10 px gap higher.
            top = SystemParameters.WorkArea.Height - (((incomingPop.Height + 10)) * (heightFactor));  //10 pixel gap

            incomingPop.Left = left;
            incomingPop.Top = top;

            // Showing happens after Left and Top are set, so the toast first appears at its final
            // place.
            incomingPop.Show();

            // use this to restore focus after the popup comes to top of the screen
            myConversation.RestoreFocus();

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar: CallControlBar.createPopUp present toast");
        }

        /// <summary>
        /// update the popup with outgoing phone number
        /// </summary>
        /// <param name="contactName"></param>
        public void UpdatePopup(string contactName)
        {
            // If no toast exists, the call on the null incomingPop throws a
            // NullReferenceException. It is caught and logged, so calling before createPopUp or
            // after HidePopUp changes nothing on screen.
            try
            {
                incomingPop.UpdateCallingName(contactName);
            }
            catch (NullReferenceException exception)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exception, "LyncCallControlBar: UpdatePopup Exception: ");
            }
        }

        /// <summary>
        /// method for replacing the Popup window at lower Y level
        /// </summary>
        /// <param name="heightFactor"></param>
        public void ReplacePopUp(int heightFactor)
        {
            // Only a visible toast is moved; a hidden one keeps its place. incomingPop must not be
            // null here, because, unlike HidePopUp, this method does not check for null.
            if (incomingPop.Visibility.Equals(Visibility.Visible))
            {
                // The toast is hidden, repositioned with the same formula as createPopUp, then
                // shown again. Changing heightFactor from 2 to 1 moves it down by one toast height
                // plus 10 px.
                incomingPop.Hide();

                double left;
                //bottom of taskbar is fixed at 0,0. Width increases with monitor to left
                left = SystemParameters.WorkArea.Width - incomingPop.Width - 10;

                //top of taskbar is fixed at 0,0. Height increases with monitor to left
                double top;
                top = SystemParameters.WorkArea.Height - (((incomingPop.Height + 10)) * (heightFactor)); // 10 pixel gap

                incomingPop.Left = left;
                incomingPop.Top = top;

                incomingPop.Show();
            }
        }

        /// <summary>
        /// method for hiding the Popup window
        /// </summary>
        public void HidePopUp()
        {
            // Does nothing when no toast exists, so it may be called more than once.
            if (incomingPop != null)
            {
                try
                {
                    // Topmost is cleared before hiding, so the window no longer stays above other
                    // windows while it is shutting down.
                    incomingPop.Topmost = false;
                    try
                    {
                        // An InvalidOperationException from Hide is swallowed, so ResetFields and
                        // Close still run.
                        incomingPop.Hide();
                    }
                    catch (InvalidOperationException)
                    {
                        // no need to log this exception. Ignore it.
                    }
                    incomingPop.ResetFields();
                    incomingPop.Close();
                    // Clearing the field lets the next createPopUp build a fresh toast and makes
                    // later HidePopUp calls do nothing. If an earlier step throws, the field keeps
                    // the old toast and the error is only logged.
                    incomingPop = null;
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar: HidePopup toast closed");
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown rather than logged, because the process can't be
                    // expected to carry on. Every other exception is logged at Verbose and
                    // swallowed, a pattern repeated in this class.
                    throw;
                }
                catch (Exception exception)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exception, "LyncCallControlBar: HidePopUp Exception: ");
                }
            }
        }

        /// <summary>
        /// this should not be needed in Lync because we do not have an IGNORE state
        /// method for soft hiding the Popup window
        /// </summary>
        public void HandleIgnorePopUp()
        {
            // Leaves the toast open but clears Topmost, so other windows can cover it. When no
            // toast exists, this only logs.
            if (incomingPop != null)
            {
                incomingPop.Topmost = false;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar: IncomingToast popUp was not closed due to Ignore state");
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar: IncomingToast popUp is null");
            }
        }

        /// <summary>
        /// method for hiding the Popup window
        /// </summary>
        public void HidePopUpAndDispose()
        {
            // The toast is closed first. The bar itself is disposed only when the conversation's
            // client window is already gone, so an open conversation keeps its bar.
            HidePopUp();
            if (myConversation.ClientConversationWindowIsNull)
            {
                dispose();
                // the conversation's next call gets a new bar
                GetSelectedConversation().CallControlBar = null;
            }
        }

        /*  END Methods for IncomingToast window */

        #region mute
        
        public void mute_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicks are ignored while isProcessingState returns true, so a toggle can't start
            // during a state change.
            if (isProcessingState())
                return;

            // Each click flips the current AudioMuted state. For a remote VDI client the remote
            // client is muted or unmuted; otherwise the local microphone is.
            if (myPreferredDeviceManager.ActiveProvider.IsRemoteClientVDI)
            {
                if (myAudioManager.AudioMuted)
                    myAudioManager.UnMuteRemoteClient();
                else
                    myAudioManager.MuteRemoteClient();
            }
            else
            {
                if (myAudioManager.AudioMuted)
                    myAudioManager.UnmuteMicrophone();
                else
                    myAudioManager.MuteMicrophone();
            }
        }    

        #endregion
        
        #region speaker

        /// <summary>
        /// Adds a separator image 3 px above the bottom of CallControlPane at leftPosition. It
        /// returns a fixed 2 as the width for the caller to advance by, whatever the image's real
        /// width is.
        /// </summary>
        private double CreateVerticalBar(double leftPosition)
        {
            Image myLine = new Image();
            myLine.Source = myImageStore.VerticalBarImage;
            CallControlPane.Children.Add(myLine);
            Canvas.SetLeft(myLine, leftPosition);
            Canvas.SetBottom(myLine, 3);
            return 2;
        }

        /// <summary>
        /// Adding SpeakerVolumeControlButtonGroup to the canvas requires that it has no parent yet,
        /// so the pane must have been cleared of it before this is called again. The returned width
        /// is the sum of the two buttons' widths, for example 30 + 20 = 50.
        /// </summary>
        private double CreateSpeakerControlButton(double leftPosition)
        {
            //adds the VolumeControlButton and speakerMuteButton to the SpeakerVolumeControlButtonGroup omitted speakerMuteButton since if we are showing the
            //speaker and mute control for Lync then speaker should be checked and enabled so we remove the previous two lines and build this accordingly instead.
            myAudioControlsHelper.BuildSpeakerControlButton(speakerMuteButton, VolumeControlButton);

            //adds the SpeakerVolumeControlButtonGroup to the grid
            CallControlPane.Children.Add(SpeakerVolumeControlButtonGroup);
            int count = CallControlPane.Children.Count;

            Canvas.SetLeft(SpeakerVolumeControlButtonGroup, leftPosition);

            return speakerMuteButton.Width + VolumeControlButton.Width;
        }

        /// <summary>
        /// Always re-enables the speaker mute button. It rebuilds the group's buttons only when the
        /// group is on the pane; before the bar is laid out, it just re-enables the button.
        /// </summary>
        public void UpdateSpeakerControlButton()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar: CallControlBar-UpdateSpeakerControlButton start");

            if (speakerMuteButton.IsEnabled == false)
                speakerMuteButton.IsEnabled = true;

            if (CallControlPane.Children.Contains(SpeakerVolumeControlButtonGroup))
            {
                myAudioControlsHelper.BuildSpeakerControlButton(speakerMuteButton, VolumeControlButton);
                
            }
        }

        /// <summary>
        /// The same processing guard as mute applies, and the actual speaker toggle is left to
        /// myAudioControlsHelper.
        /// </summary>
        private void speakerMuteButton_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (isProcessingState())
                return;

            myAudioControlsHelper.speakerMuteButton_Click(sender, e);
        }

        /// <summary>
        /// Update the mute icon.
        /// </summary>
        public void UpdateMuteIcon()
        {
            // Refreshes only when the window is loaded and the conversation state is exactly the
            // string "connected". The comparison is case-sensitive, so any other state leaves the
            // icons as they are.
            try
            {
                if (this.IsLoaded == true && myConversation.State == "connected")
                {
                    UpdateMidCallButtonsInConnectedState();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exception, "LyncCallControlBar: CallControlBar-UpdateMuteIcon Exception: ");
            }
        }

        #endregion speaker

        #region speaker and volume Initialized
        /// <summary>
        /// The template is applied early here only so that its parts exist before use. A failure is
        /// logged and nothing else changes.
        /// </summary>
        private void speakerMuteButton_Initialized(object sender, EventArgs e)
        {
            Boolean result = speakerMuteButton.ApplyTemplate();
            if (!result)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar:  speakerMuteButton ApplyTemplate() failed. ");
            }
        }

        private void volumeControlButton_Initialized(object sender, EventArgs e)
        {
            Boolean result = VolumeControlButton.ApplyTemplate();
            if (!result)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar:  volumeControlButton ApplyTemplate() failed. ");
            }
        }
        #endregion speaker and volume Initialized

        #region volume

        /// <summary>
        /// The slider change is passed unchanged to the helper, which owns the device volume logic.
        /// </summary>
        void PlayBackDeviceVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            myAudioControlsHelper.PlayBackDeviceVolume_ValueChanged(sender, e);
        }

        #endregion volume

        #region volumePopup events

        /// <summary>
        /// Ignored while processing. The helper is told the popup is open; the popup itself opens
        /// through VolumeControlButton_Checked.
        /// </summary>
        private void VolumeControlButton_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (isProcessingState())
                return;

            if (myAudioControlsHelper != null)
            {
                myAudioControlsHelper.volumeControlPopup(true);
            }

        }

        /// <summary>
        /// The flag records that this handler did the hiding, so the Closed handler re-shows only a
        /// window hidden here, and a video window the user had already hidden stays hidden.
        /// </summary>
        private void volumeControlPopup_Opened(object sender, EventArgs e)
        {
            // NES-61729
            // avoid UI over the volume slider
            try
            {
                if (myVideoWindow != null && myVideoWindow.IsVisible == true)
                {
                    myVideoWindow.Hide();
                    videoWindowHideActivated = true;
                }

                // The helper gets the slider to set up its value for the current device, and then
                // the popup state is set to open.
                myAudioControlsHelper.volumeControlPopup_Opened(sender, e, PlayBackDeviceVolumeSlider);
                myAudioControlsHelper.volumeControlPopup(true);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exception, "LyncCallControlBar: .volumeControlPopup_Opened Exception : ");
            }
        }

        /// <summary>
        /// Tells the helper the popup is closed. The video window is shown again only if the Opened
        /// handler hid it, and the flag is cleared so each hide is matched by one show.
        /// </summary>
        private void volumeControlPopup_Closed(object sender, EventArgs e)
        {
            // unselects for operational case where the volume popup is unselected by mouse click elsewhere in title bar
            VolumeControlButton.IsChecked = false;
            if (myAudioControlsHelper != null)
            {
                myAudioControlsHelper.volumeControlPopup(false);
            }

            if (myVideoWindow != null && videoWindowHideActivated == true)
            {
                myVideoWindow.Show();
                videoWindowHideActivated = false;
            }
        }

        /// <summary>
        /// Checking the button opens the popup. No handler here closes it on uncheck; instead the
        /// Closed handler unchecks the button.
        /// </summary>
        private void VolumeControlButton_Checked(object sender, RoutedEventArgs e)
        { //fixes a mixed bug with unchecking the button on caputure of the second mouse click.
            volumeControlPopup.IsOpen = true;
        }

        /// <summary>
        /// The slider is handed to the helper once it has loaded, so the helper can set it up with
        /// a live control.
        /// </summary>
        private void PlayBackDeviceVolumeSlider_Loaded(object sender, RoutedEventArgs e)
        {
            myAudioControlsHelper.PlayBackDeviceVolumeSlider_Loaded(sender, e, PlayBackDeviceVolumeSlider);
        }

        #endregion volume popUp

        #region private variables

        /// <summary>
        /// volatile makes each read see the latest write made from any thread, without a lock.
        /// </summary>
        private volatile bool isConnectionProcessing = false;

        /// <summary>
        /// True only between the volume popup hiding the video window and its Closed handler
        /// showing it again.
        /// </summary>
        private bool videoWindowHideActivated = false;

        #endregion private variables

        #region EC500

        /// <summary>
        /// Gives read-only access to the EC500 manager that this bar holds.
        /// </summary>
        public IEC500Manager EC500Manager
        {
            get { return myEC500Manager; }
        }

        #endregion EC500

        #region Video

        #region Create Video Button

        /// <summary>
        /// Returns the video manager's VideoEnabled flag. When it is true, the first call builds
        /// the video window, shares its view model with the conversation, subscribes to property
        /// changes and creates the tooltip and spinner. Later calls ask the view model to retrieve
        /// video control when NeedResetVideoControl is set. That flag is cleared on every enabled
        /// call, so each reset request is served once. When video is disabled, nothing is touched
        /// and the flag stays set.
        /// </summary>
        public bool VideoEnabled()
        {
            bool isEnabled = myVideoManager.VideoEnabled;
            if (isEnabled == true)
            {
                if (myVideoWindow == null)
                {
                    myVideoWindow = new LyncVideoWindow(myVideoManager, myConversation, myLanguageManager, myConfigurationDataManager, myConversationManager);
                    // The conversation holds the same view model instance as the window, so the
                    // two see one video state.
                    myConversation.VideoControlViewModel = myVideoWindow.VideoControlViewModel;
                    myVideoWindow.VideoControlViewModel.PropertyChanged += VideoControlViewModel_PropertyChanged;

                    myCCBarVideoButtonToolTip = new CCBarVideoButtonToolTip(myVideoWindow.VideoControlViewModel, CCBarVideoButton);
                    InitializeVideoSpinner();
                }
                else if (myVideoWindow != null && myVideoWindow.VideoControlViewModel != null && NeedResetVideoControl == true)
                {
                    myVideoWindow.VideoControlViewModel.RetrieveVideoControl();
                }
                NeedResetVideoControl = false;                   
            }
            return isEnabled;
        }

        /// <summary>
        /// The spinner is 24 x 24 and starts collapsed. Its Loaded and Unloaded handlers are
        /// attached here, before it is first added to a pane.
        /// </summary>
        private void InitializeVideoSpinner()
        {
            VideoSpinner = new Spinner();
            VideoSpinner.Width = 24;
            VideoSpinner.Height = 24;
            VideoSpinner.Visibility = Visibility.Collapsed;

            VideoSpinner.Loaded += new RoutedEventHandler(VideoSpinner_Loaded);
            VideoSpinner.Unloaded += new RoutedEventHandler(VideoSpinner_Unloaded);
        }

        /// <summary>
        /// Returns the width used on the bar. It returns 0 when this conversation is the active
        /// conference or video is disabled, so the caller's x position doesn't move.
        /// </summary>
        private double CreateCCBarVideoButton(double xPosition)
        {
            double ccBarVideoWidth = 0.0;
            // Disable video on control bar in conference
            IConference conference = myConversationManager.ActiveConference;
            if (conference != null && conference.IsConferenceConversation(myConversation.SessionID))
            {
                return ccBarVideoWidth;
            }

            // VideoEnabled may create myVideoWindow, so the window is non-null inside this branch.
            if (VideoEnabled() == true) 
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar:  CreateCCBarVideoButton. Current video state " + myVideoWindow.VideoControlViewModel.State);
                CallControlPane.Children.Add(CCBarVideoButton);                
                // images
                Canvas.SetLeft(CCBarVideoButton, xPosition);
                BitmapImage ccbarButtonImage = null;
                // The states "available" and "ended" enable the button with the active image. Any
                // other state disables it and shows the "maybe" image.
                if (myVideoWindow.VideoControlViewModel.State.Equals("available") ||
                    myVideoWindow.VideoControlViewModel.State.Equals("ended"))
                {
                    CCBarVideoButton.IsEnabled = true;
                    ccbarButtonImage = myImageStore.VideoActiveImage;
                }
                else
                {
                    CCBarVideoButton.IsEnabled = false;
                    ccbarButtonImage = myImageStore.VideoMaybeImage;
                }
                Image image = new Image();
                image.Source = ccbarButtonImage;
                image.MaxWidth = 22;
                CCBarVideoButton.Content = image;
                // The hover handlers rebuild the button's image from the current state each time,
                // so the image follows state changes.
                CCBarVideoButton.MouseEnter += new System.Windows.Input.MouseEventHandler(CCBarVideoButton_MouseEnter);
                CCBarVideoButton.MouseLeave += new System.Windows.Input.MouseEventHandler(CCBarVideoButton_MouseLeave);

                // make the button visible when the message is updated to a message with the close button
                if (this.videoWarningWithCCBarButton == true && VideoControlPaneGrid.Height.Value != 0.0)
                {
                    CCBarVideoButton.Visibility = Visibility.Visible;
                }
                // camera not available
                else if (myVideoManager.CameraStarted == false && VideoControlPaneGrid.Height.Value != 0.0)
                {
                    CCBarVideoButton.Visibility = Visibility.Collapsed;
                }
                // vbar already slided
                else if (myVideoManager.CameraStarted == true && VideoControlPaneGrid.Height.Value != 0.0)
                {
                    // hold, video ended, close vbar
                    if (VideoControlPaneGrid.Height.Value != 0.0 && VideoControlModelState.IsVideoEnded(myVideoWindow.VideoControlViewModel.State) &&
                        myVideoWindow.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        CCBarVideoButton.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        CCBarVideoButton.Visibility = Visibility.Collapsed;
                    }
                }

                // make the button visible when vbar is not available during the connected state
                else
                {
                    CCBarVideoButton.Visibility = Visibility.Visible;
                }


                // attach the tooltip
                if (CCBarVideoButton.ToolTip == null)
                {
                    ToolTipService.SetPlacementTarget(CCBarVideoButton, CCBarVideoButton);
                    ToolTipService.SetPlacement(CCBarVideoButton, System.Windows.Controls.Primitives.PlacementMode.Top);
                    CCBarVideoButton.ToolTip = myCCBarVideoButtonToolTip;
                }

                // The width is returned even when the button ends up collapsed, so its space on
                // the bar stays reserved.
                ccBarVideoWidth = CCBarVideoButton.Width;
            }            

            return ccBarVideoWidth;
        }


        /// <summary>
        /// A new Image is made on each hover. The mouse-over variant is picked by the same state
        /// rule as CreateCCBarVideoButton.
        /// </summary>
        void CCBarVideoButton_MouseEnter(object sender, EventArgs e)
        {
            // rollover
            Image image = new Image();
            image.MaxWidth = 22;
            if (myVideoWindow.VideoControlViewModel.State.Equals("available") ||
                myVideoWindow.VideoControlViewModel.State.Equals("ended"))
            {
                image.Source = myImageStore.VideoActiveImageMouseOver;
            }
            else
            {
                image.Source = myImageStore.VideoMaybeImageMouseOver;
            }
            CCBarVideoButton.Content = image;  
        }

        /// <summary>
        /// Restores the non-hover image for the current state, matching what CreateCCBarVideoButton
        /// would show.
        /// </summary>
        void CCBarVideoButton_MouseLeave(object sender, EventArgs e)
        {
            // rollover
            Image image = new Image();
            image.MaxWidth = 22;
            if (myVideoWindow.VideoControlViewModel.State.Equals("available") ||
                myVideoWindow.VideoControlViewModel.State.Equals("ended"))
            {
                image.Source = myImageStore.VideoActiveImage;
            }
            else
            {
                image.Source = myImageStore.VideoMaybeImage;
            }
            CCBarVideoButton.Content = image;  
        }

        #endregion Create Video Button

        /// <summary>
        /// Does nothing before the video window exists. Otherwise it rebuilds the pane with an
        /// "initiating" message and the spinner.
        /// </summary>
        private void UpdateVideoBarToInitiatingState()
        {            
            if (myVideoWindow != null)
            {
                // Remove the all containers
                VideoControlPane.Children.Clear();
                double videoBarLeft = 4;
                double videoBarRight = 0;

                // The right-hand reserve is the close icon plus the spinner plus 4. If
                // AddVideoCloseIcon returns 20 and the spinner measures 24, the reserve is 48, and
                // a pane 300 wide gives the message 300 - 4 - 48 = 248. A collapsed or not yet
                // measured spinner has ActualWidth 0, in which case only the close icon is
                // reserved.
                videoBarRight += AddVideoCloseIcon() + VideoSpinner.ActualWidth + 4;                

                // create initiating message
                TextBlock initMessage = CreateVideoBarMessage("String_VideoInitiating", VideoControlPane.ActualWidth - videoBarLeft - videoBarRight);
                // The Tag marks this message, so VideoInfoMessage_Loaded places the spinner just
                // after the text.
                initMessage.Tag = VideoSpinner;          
                Canvas.SetLeft(initMessage, videoBarLeft);
                VideoControlPane.Children.Add(initMessage);

                // Only the spinner's top is set here. Its left depends on the message's measured
                // width, which is known only after the message has loaded.
                Canvas.SetTop(VideoSpinner, 3);
                VideoControlPane.Children.Add(VideoSpinner);

                UpdateWindowHeightIfLoaded();
            }
        }

        public void UpdateVideoBarToNoVideoState()
        {
            // Acts only while the bar is open, with a height above 0. Passing false means no CCBar
            // video button is requested for this message.
            if (VideoControlPaneGrid.Height.Value > 0)
            {
                UpdateVideoBarWithImageAndMessage(myImageStore.VideoWarningImage, "String_VideoUnavailable", false);

                if (MyConversation != null)
                {
                    // The timer is reset before it is started, so the message's display time
                    // begins again on each call.
                    MyConversation.VideoControlViewModel.ResetVideoMessageTimer();
                    MyConversation.VideoControlViewModel.StartVideoMessageTimer();
                }
            }
        }

        private void UpdateVideoBarToRemoteStopState()
        {
            // Shows the remote stop notice and then clears RemoteStop, so the notice appears once
            // for each time the flag is set. myVideoWindow must exist here.
            UpdateVideoBarWithImageAndMessage(myImageStore.VideoInformationImage, "String_VideoRemoteStop");
            myVideoWindow.VideoControlViewModel.RemoteStop = false;
        }

        // update Video Bar with warning image, video messag and disable video icon
        public void UpdateVideoBarWithVideoControlsNoCamera()
        {
            // Uses the default needCCBarButton value of true, so the CCBar video button stays
            // available while this message shows.
            UpdateVideoBarWithImageAndMessage(myImageStore.VideoWarningImage, "String_VideoNoCamera");
        }

        /// <summary>
        /// Does nothing before the video window exists. The icon goes at x 4 and the text at 4 + 24
        /// + 4 = 32. With a close icon of width 20, the right reserve is 24, so a pane 300 wide
        /// gives the text a maximum width of 300 - 32 - 24 = 244.
        /// </summary>
        private void UpdateVideoBarWithImageAndMessage(BitmapImage bitMap, string stringName, bool needCCBarButton = true)
        {
            if (myVideoWindow != null)
            {
                // Remove the all containers
                VideoControlPane.Children.Clear();                   

                double videoBarLeft = 4;
                double videoBarRight = 0;

                // create message icon
                Image messageIcon = new Image();
                messageIcon.Source = bitMap;
                messageIcon.Width = 24;
                messageIcon.Height = 24;
                // visible and top for window state change test cases (Visible is not reset for some reason)
                messageIcon.Visibility = Visibility.Visible;
                Canvas.SetTop(messageIcon, 3);
                Canvas.SetLeft(messageIcon, videoBarLeft);
                 VideoControlPane.Children.Add(messageIcon);

                 videoBarLeft += messageIcon.Width + 4;
                 videoBarRight += AddVideoCloseIcon() + 4;                 

                // create message
                // range check is needed for window state change test cases
                TextBlock initMessage = CreateVideoBarMessage(stringName, VideoControlPane.ActualWidth - videoBarLeft - videoBarRight);
                Canvas.SetLeft(initMessage, videoBarLeft);
                 VideoControlPane.Children.Add(initMessage);

                 // Records whether the CCBar video button should show while this message is up.
                 // CreateCCBarVideoButton reads this flag, and the "available" layout clears it.
                 this.videoWarningWithCCBarButton = needCCBarButton;

                UpdateWindowHeightIfLoaded();
            }
        }
        /// <summary>
        /// The text is localized and wraps at the usable width. Vertical centering is done later in
        /// the Loaded handler, because the text's height is not known before layout.
        /// </summary>
        private TextBlock CreateVideoBarMessage(string stringName, double useableWidth)
        {
            TextBlock infoMessage = new TextBlock();
            infoMessage.Loaded += new RoutedEventHandler(VideoInfoMessage_Loaded);
            infoMessage.Text = myLanguageManager.GetDisplayText(stringName);
            infoMessage.TextWrapping = System.Windows.TextWrapping.Wrap;            
            infoMessage.MaxWidth = useableWidth;
            infoMessage.FontSize = 11;
            infoMessage.FontStyle = Framework.GUIConstants.FontStyle;
            infoMessage.FontFamily = Framework.GUIConstants.FontFamily;
            infoMessage.Background = Brushes.Transparent;
            infoMessage.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            infoMessage.TextAlignment = System.Windows.TextAlignment.Left;

            return infoMessage;
        }

        private void VideoInfoMessage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBlock infoMessage = (TextBlock)sender;
                // The free height is split evenly and rounded up. A pane 30 high and text 15 high
                // give ceil(7.5) = 8 for both the top and bottom margins.
                double margin = Math.Ceiling((VideoControlPane.ActualHeight - infoMessage.ActualHeight) / 2);
                infoMessage.Margin = new Thickness(0, margin, 0, margin);

                // NES-60761 for the window state changes tests, UI can be lost
                // so place the VideoSpinner right after the message
                if (infoMessage.Tag != null)
                {
                    // The spinner is placed 4 px after the end of the measured text, using the
                    // left that was set before the message was added.
                    Canvas.SetLeft(VideoSpinner, Canvas.GetLeft(infoMessage) + infoMessage.ActualWidth + 4);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exception, "LyncCallControlBar: VideoInfoMessage_Loaded Exception :");
            }
        }

        /// <summary>
        /// Always clears the pane first. With no video window or view model, the pane is left
        /// empty.
        /// </summary>
        public void UpdateVideoBarWithVideoControlsAvailable()
        {
            // Remove the all containers
            VideoControlPane.Children.Clear();

            double videoBarRight = 0;

            // create close icon
            if (myVideoWindow != null && myVideoWindow.VideoControlViewModel != null)
            {

                // For active or paused video, the pause/resume button is placed at x 0, since
                // videoBarRight is still 0 when it is passed.
                if (VideoControlModelState.IsVideoActive(myVideoWindow.VideoControlViewModel.State) ||
                    VideoControlModelState.IsVideoPaused(myVideoWindow.VideoControlViewModel.State))
                {
                    videoBarRight += CreateVideoPauseResumeIcon(videoBarRight) + 4;
                }

                // The close icon is added for the exact states "active", "paused" and "ended"; for
                // other states there is no close icon.
                if (myVideoWindow.VideoControlViewModel.State.Equals("active") ||
                    myVideoWindow.VideoControlViewModel.State.Equals("paused") ||
                    myVideoWindow.VideoControlViewModel.State.Equals("ended"))
                {
                    AddVideoCloseIcon();
                }              

                // Add branding logo icon on video bar no matter what is the state
                CreateBrandingLogoIcon();
                // Clearing the flag means no warning message is showing any longer, so
                // CreateCCBarVideoButton uses its other visibility cases.
                videoWarningWithCCBarButton = false;
            }
        }

        private double GetHorizontalBrangingLogoPosition(Image logo)
        {
            // Centers the logo inside the window's borders. For example, with a window 400 wide,
            // borders of 1 on each side and a logo 100 wide, (400 - 1 - 1 - 100) / 2 = 149.
            return (this.Width - CCBarBorder.BorderThickness.Left - CCBarBorder.BorderThickness.Right - logo.ActualWidth) / 2;
        }

        private double GetVerticalBrandingLogoPosition(Image logo)
        {
            // Uses the pane's Height, not ActualHeight, so the pane needs an explicit height. For
            // a pane 30 high and a logo 20 high, (30 - 20) / 2 + 2 = 7.
            return (VideoControlPane.Height - logo.ActualHeight) / 2 + 2;
        }

        private void CreateBrandingLogoIcon()
        {
            // A new logo image is made on each call. Its position is set only once it has loaded,
            // because its ActualWidth and ActualHeight are 0 before layout.
            brandingLogo = new Image();
            brandingLogo.Source = myImageStore.GaldeviaLogImage;
            VideoControlPane.Children.Add(brandingLogo);
            brandingLogo.Loaded += new RoutedEventHandler(BrandingLogo_Loaded);
        }

        private void BrandingLogo_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateBrandingLogoPosition();
        }

        private void UpdateBrandingLogoPosition()
        {
            // The logo is positioned only if it is still in the pane, since a later Clear can
            // remove it before its Loaded event fires.
            if (VideoControlPane.Children.Contains(brandingLogo))
            {
                double horizontalPosition = GetHorizontalBrangingLogoPosition(brandingLogo);
                double verticalPosition = GetVerticalBrandingLogoPosition(brandingLogo);

                Canvas.SetLeft(brandingLogo, horizontalPosition);
                Canvas.SetTop(brandingLogo, verticalPosition);
            }
        }

        private void addVideoPauseResumeButtonContent()
        {
            ToolTip tooltip = new ToolTip();
            
            BitmapImage videoControlImage = null;

            // Only the "paused" state shows the resume tooltip and the ON image. Every other state
            // shows pause.
            if (myVideoWindow.VideoControlViewModel.State.Equals("paused"))
            {
                tooltip.Content = myLanguageManager.GetDisplayText("String_VideoResume");
                videoControlImage = myImageStore.VideoMuteImageON;
            }
            else
            {
                tooltip.Content = myLanguageManager.GetDisplayText("String_VideoPause");
                videoControlImage = myImageStore.VideoMuteImage;
            }

            Image videoControlImageMute = new Image();
            videoControlImageMute.Source = videoControlImage;
            videoControlImageMute.MaxWidth = 24;
            VideoControlButton.Content = videoControlImageMute;
            VideoControlButton.Visibility = Visibility.Visible;

            // The tooltip opens to the left of the button, offset 4 px down.
            tooltip.PlacementTarget = VideoControlButton;
            tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;
            tooltip.VerticalOffset = 4;
            VideoControlButton.ToolTip = tooltip;
            VideoControlButton.MouseEnter += new System.Windows.Input.MouseEventHandler(VideoMute_MouseEnter);
            VideoControlButton.MouseLeave += new System.Windows.Input.MouseEventHandler(VideoMute_MouseLeave);

        }
        /// <summary>
        /// Hovering always shows the same mouse-over image, whatever the pause state.
        /// </summary>
        void VideoMute_MouseEnter(object sender, EventArgs e)
        {
            // rollover
            Image image = new Image();
            image.MaxWidth = 24;
            image.Source = myImageStore.VideoMuteImageMouseOver;
            VideoControlButton.Content = image;  
        }

        void VideoMute_MouseLeave(object sender, EventArgs e)
        {
            // rollover
            Image image = new Image();
            image.MaxWidth = 24;
            // On leave, the image is restored from the current state, so a pause or resume made
            // while hovering is reflected.
            if (myVideoWindow.VideoControlViewModel.State.Equals("paused"))
            {
                image.Source = myImageStore.VideoMuteImageON;
            }
            else
            {
                image.Source = myImageStore.VideoMuteImage;
            }
            VideoControlButton.Content = image; 
        }

        /// <summary>
        /// Adding VideoControlButton requires that it is not already in the pane; its caller clears
        /// the pane first. The returned button width tells the caller how far to move along the
        /// bar.
        /// </summary>
        private double CreateVideoPauseResumeIcon(double leftPosition)
        {
            // Create the pause/resume icon
            VideoControlPane.Children.Add(VideoControlButton);
            Canvas.SetLeft(VideoControlButton, leftPosition);
            addVideoPauseResumeButtonContent();

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncCallControlBar:  CreateVideoControlIcon. Adding button " + VideoControlButton.ToolTip.ToString() );
            return VideoControlButton.Width;
        }

        #endregion Video
    }
}
