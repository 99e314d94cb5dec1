/*
 * Rebuilds the call control canvas of a call window for each call state and reacts to clicks and
 * hovers on its buttons. HandleMakingCallState shows a calling message with an end-call button.
 * UpdateMidCallButtonsInConnectedState clears the pane and lays buttons out left to right, adding
 * each helper's returned width plus fixed gaps to a running x position. The created buttons are
 * kept in fields so the hover handlers can swap their Image content. Click handlers return early
 * while isProcessingState() is true (the conference handler has no such check) and otherwise pass
 * the action to the conversation or the conversation manager. findConversationContactForCallButton
 * picks the single remote contact for the call button.
 */
using System;
using System.Windows.Input;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Threading;
using interop.UIAutomationCore;
using Microsoft.Win32;
using Framework;
using System.Linq;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    public partial class LyncCallControlBar : Window, ICallControlBar
    {
        /// <summary>
        /// Clears the pane and shows the call-setup view: a wrapped status text on the left and an
        /// end-call button anchored from the right edge. Each call creates a new
        /// callSetupEndCallButton, and the hover handlers below act on whichever button the field
        /// holds at that moment.
        /// </summary>
        public void HandleMakingCallState(string contactName, ConversationStateReasonText reason)
        {
            // Clearing first means repeated state changes replace the earlier controls instead of
            // stacking new ones on top of them.
            CallControlPane.Children.Clear();
            TextBlock displayText = new TextBlock();
            displayText.Loaded += new RoutedEventHandler(this.TextBox_Loaded);

            // The null check comes before Equals, so a null reason gets the plain calling text.
            // Only a reason equal to the "busy" reason text shows the busy-connecting message.
            if (reason != null && reason.Equals(ConversationStateReasonText.GetReasonText("busy")))
            {
                displayText.Text = myLanguageManager.GetDisplayText("String_CallBusyConnecting");
            }
            else
            {
                // The localized calling string is followed by a literal "...", for example
                // "Calling...".
                StringBuilder sb = new StringBuilder();
                sb.Append(myLanguageManager.GetDisplayText("String_Calling"));
                sb.Append("...");
                displayText.Text = sb.ToString(); 
            }

            displayText.FontSize = 11;
            displayText.FontStyle = GUIConstants.FontStyle;
            displayText.FontFamily = GUIConstants.FontFamily;
            displayText.Background = System.Windows.Media.Brushes.Transparent;
            displayText.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            displayText.TextAlignment = System.Windows.TextAlignment.Left;
            displayText.TextWrapping = System.Windows.TextWrapping.Wrap;
            displayText.MaxWidth = 260; //Give a max width for text ot get wrapped
            // The text is placed from the left edge and the button from the right edge, so the two
            // are positioned independently of each other.
            Canvas.SetLeft(displayText, 20);
            CallControlPane.Children.Add(displayText);

            // The button is stored in the field because CallSetupEndcall_MouseEnter and
            // CallSetupEndcall_MouseLeave swap its content.
            callSetupEndCallButton = new Button();
            callSetupEndCallButton.Template = (ControlTemplate)(this.FindResource("MidCallButton"));
            Image endCallIcon = new Image();
            // The "as" cast yields null if the store returns something that is not a BitmapSource,
            // and the icon then shows nothing.
            endCallIcon.Source = myImageStore.EndCallImage as BitmapSource;
            endCallIcon.MaxWidth = 22;
            callSetupEndCallButton.Content = endCallIcon; 
            CallControlPane.Children.Add(callSetupEndCallButton);
            Canvas.SetRight(callSetupEndCallButton, 10);
            
            // PreviewMouseLeftButtonDown is a tunnelling event, so it fires before the button
            // handles the press itself. It uses the same end-call handler as the connected-state
            // button.
            callSetupEndCallButton.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.endCall_PreviewMouseLeftButtonDown);
            callSetupEndCallButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.CallSetupEndcall_MouseEnter);
            callSetupEndCallButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.CallSetupEndcall_MouseLeave);
            ToolTip toolTip1 = new ToolTip();
            toolTip1.Content = myLanguageManager.GetDisplayText("String_EndToolTip");
            UpdateToolTipPositionInXP(toolTip1, CCBarBorder);
            callSetupEndCallButton.ToolTip = toolTip1;

            // When the call was started as a video call from a persona, the video bar is also
            // moved to its initiating state.
            if (myConversation.VideoCallFromPersona)
            {
                UpdateVideoBarToInitiatingState();
            }
            // Restores the client conversation window when it reports being minimized or
            // maximized.
            if (myConversation.IsClientConversationWindowInMinMaxState())
            {
                myConversation.RestoreClientConversationWindowState();
            }     

        }

        /// <summary>
        /// Builds a new 22 px Image each time instead of changing the Source. The fixed MaxWidth
        /// keeps the icon the same size in every hover state.
        /// </summary>
        void CallSetupEndcall_MouseEnter(object sender, EventArgs e)
        {
            Image endCallIcon = new Image();
            endCallIcon.Source = myImageStore.EndCallImageMouseOver as BitmapSource;
            endCallIcon.MaxWidth = 22;
            callSetupEndCallButton.Content = endCallIcon;
        }
        /// <summary>
        /// Puts back the normal end-call image that HandleMakingCallState set.
        /// </summary>
        void CallSetupEndcall_MouseLeave(object sender, EventArgs e)
        {
            Image endCallIcon = new Image();
            endCallIcon.Source = myImageStore.EndCallImage as BitmapSource;
            endCallIcon.MaxWidth = 22;
            callSetupEndCallButton.Content = endCallIcon;
        }
        /// <summary>
        /// Updates the call control pane to the connected state.
        /// </summary>
        public void updateCallControlPaneToConnected()
        {
            // Only delegates, so both public names produce the same connected-state layout.
            UpdateMidCallButtonsInConnectedState();
        }

        /// <summary>
        /// Updates the mid call buttons in connected state.
        /// </summary>
        public void UpdateMidCallButtonsInConnectedState()
        {
            // Clearing first removes every earlier control, including the reused multi-buttons.
            // Panel.Children.Add rejects an element that still has a logical parent, so
            // CreateTransferCallIcon and the MultiChoice branch depend on this clear.
            CallControlPane.Children.Clear();
            
            // positionIndex is the canvas left coordinate for the next button. Each Create helper
            // returns a width (22 for image buttons), and the caller adds a gap. Example: end call
            // at 0 gives 0+22+4=26; hold at 26 gives 26+22+5=53; a SingleAction conference with no
            // transfer sits at 53 and leaves 53+22+5=80.
            double positionIndex = 0;
            // Set only when the transfer button is added. It tells the conference switch that a
            // trailing 5 px gap is already in place.
            Boolean isSpacingAdjustmentRequired = false;

            // We can always add the End Call button, so put that first for the moment
            positionIndex += CreateEndCallIcon(positionIndex) + 4;

            // Hold is added only when the conversation has a "hold" connection URI and the
            // function is also enabled. Speaker volume and mute use the same two-step check.
            if (myConversation.HasConnectionURI("hold"))
            {
                if (SupportedFunctionsManager.isThisFuctionEnabled("hold"))
                {
                    positionIndex += CreateHoldCallIcon(positionIndex) + 5;
                }
            }
        
            // We can only allow the Call Transfer button if we have a call
            // to another Contact
            if (myConversationManager.DisplayTransferButton((IConversation)myConversation))
            {
                // Transfer gets 5 px before it and 5 px after it. Together with hold's trailing 5
                // this gives a 10 px gap in front of it.
                positionIndex += 5;
                positionIndex += CreateTransferCallIcon(positionIndex) + 5;
                isSpacingAdjustmentRequired = true;
            }

            // We can only allow the Conference Call button if we have a call
            // to another Contact
            ConferenceButtonType confType = myConversationManager.DisplayConferenceButton((IConversation)myConversation);
            // SingleAction pulls back 4 px when transfer was added, then adds its width plus 5.
            // None adds nothing. Any other value, including MultiChoice, adds 5 only if transfer
            // was not added, then adds the button width and subtracts 4.
            switch (confType)
            {
                case ConferenceButtonType.SingleAction:
                    {
                        if (isSpacingAdjustmentRequired)
                        {
                            // Example: transfer placed at 58 with width w leaves 58+w+5=63+w.
                            // Subtracting 4 puts the conference button at 59+w, which is 1 px
                            // after the transfer button's width.
                            positionIndex = positionIndex - 4; // Reduce some of the spaces previously added
                        }
                        
                        // Then add the button
                        positionIndex += CreateConferenceCallIcon(confType, positionIndex);
                        // This is the trailing gap after the single-action button.
                        positionIndex += 5;
                        break;
                    }
                case ConferenceButtonType.None:
                    {
                        // Do nothing
                        break;
                    }
                default:
                    {
                        if (!isSpacingAdjustmentRequired)
                        {
                            positionIndex += 5; // Create some spacing from last button
                        }

                        // Then add the button
                        positionIndex += CreateConferenceCallIcon(confType, positionIndex);
                        // The next element therefore starts at the multi-button's left position
                        // plus its Width, minus 4.
                        positionIndex = positionIndex - 4;
                        break;
                    }
            }
           

            // We need to list the other conversation controls leading towards
            // the End Call if nothing is stopping us
            if (enableDTMF() && (!MyConversation.IsRemoteSession))
            {
                // The dial pad is shown only when enableDTMF() returns true and the session is not
                // remote.
                positionIndex += CreateDialpadIcon(positionIndex) + 5;
            }
            // This 5 px is added whether or not the dial pad was placed, so the separator always
            // sits after a gap.
            positionIndex += 5;         


            // The separator's returned width moves the audio controls to the right of it.
            positionIndex += CreateVerticalBar(positionIndex);
           
            if (myConversation.HasConnectionURI("speakervolumecontrol"))
            {
                if (SupportedFunctionsManager.isThisFuctionEnabled("speakervolumecontrol")) 
                {
                    // Speaker control also needs non-null current audio settings. It adds 4 px
                    // before the button and its width minus 2 after.
                    if (mySettingsManager.GetCurrentAudioSettings() != null)
                    {
                        positionIndex += 4;
                        positionIndex += CreateSpeakerControlButton(positionIndex) - 2;
                    }
                }
            }

            if (myConversation.HasConnectionURI("Mute"))
            {
                if (SupportedFunctionsManager.isThisFuctionEnabled("Mute"))
                {
                    positionIndex += CreateMuteIcon(positionIndex) + 4;
                }
            }

            // The video button gets the final position, and its return value is not used, so it is
            // the last item in the left-to-right flow.
            CreateCCBarVideoButton(positionIndex);
             // If required, create Conversation Duration timer
            if (myConfigurationDataManager.DurationTimersEnabled)
            {
                // The timer is positioned from the right and bottom edges, so it does not depend
                // on positionIndex.
                CreateConversationTimer();
            }

        }


        /// <summary>
        /// Create the Transfer Call icon, a drop-down element hiding the functions for:
        /// Consultation
        /// Counsultation Transfer
        /// Direct Transfer
        /// </summary>
        /// <param name="leftPosition">Left position.</param>
        private double CreateTransferCallIcon(double leftPosition)
        {
            // MultiTransferButton is an existing field that is added again on every rebuild, not a
            // new control. This relies on the pane having been cleared first.
            CallControlPane.Children.Add(MultiTransferButton);
            Canvas.SetLeft(MultiTransferButton, leftPosition);

            // Add a tool-tip
            ToolTip toolTip = new ToolTip();
            toolTip.Content = myLanguageManager.GetDisplayText("String_TransferToolTip");
            UpdateToolTipPositionInXP(toolTip, CCBarBorder);
            MultiTransferButton.ToolTip = toolTip;
            MultiTransferButton.Visibility = Visibility.Visible;

            // Returns the button's Width property, unlike the image buttons, which return their 22
            // px image width.
            return MultiTransferButton.Width;
        }

        /// <summary>
        /// While the transfer list popup is open or transferPreview is set, leaving the button
        /// keeps the pressed images. Otherwise the normal images come back.
        /// </summary>
        void Transfer_MouseLeave(object sender, EventArgs e)
        {
            if (transferListPopup.IsOpen || transferPreview)
            {
                transferCall.Source = (BitmapSource)myImageStore.TransferCallImageMouseDown;
                transferCallChevron.Source = (BitmapSource)myImageStore.ChevronImageMouseDown;
                return;
            }

            transferCall.Source = (BitmapSource)myImageStore.TransferCallImage;
            transferCallChevron.Source = (BitmapSource)myImageStore.ChevronImage;
        }
        /// <summary>
        /// Uses the same rule as leaving: an open popup or transferPreview keeps the pressed look,
        /// and otherwise the hover images are shown.
        /// </summary>
        void Transfer_MouseEnter(object sender, EventArgs e)
        {
            if (transferListPopup.IsOpen || transferPreview)
            {
                transferCall.Source = (BitmapSource)myImageStore.TransferCallImageMouseDown;
                transferCallChevron.Source = (BitmapSource)myImageStore.ChevronImageMouseDown;
                return;
            }
            transferCall.Source = (BitmapSource)myImageStore.TransferCallImageMouseOver;
            transferCallChevron.Source = (BitmapSource)myImageStore.ChevronImageMouseOver;
        }

        /// <summary>
        /// Ignored while the bar is processing. Otherwise both the icon and its chevron switch to
        /// the pressed images.
        /// </summary>
        void Transfer_MouseDown(object sender, EventArgs e)
        {
            if (this.isProcessingState())
            {
                return;
            }
            transferCall.Source = (BitmapSource)myImageStore.TransferCallImageMouseDown;
            transferCallChevron.Source = (BitmapSource)myImageStore.ChevronImageMouseDown;
        }

        /// <summary>
        /// The unhold button shares the hold hover image.
        /// </summary>
        void UnHold_MouseEnter(object sender, EventArgs e)
        {
            Image unHoldIconMessage = new Image();
            unHoldIconMessage.Source = myImageStore.HoldCallImageMouseOver as BitmapSource;
            unHoldIconMessage.MaxWidth = 22;
            unHoldButton.Content = unHoldIconMessage;
        }

        /// <summary>
        /// Leaving shows HoldCallImageON, so the button keeps showing the held state.
        /// </summary>
        void UnHold_MouseLeave(object sender, EventArgs e)
        {
            Image holdIcon = new Image();
            holdIcon.Source = myImageStore.HoldCallImageON as BitmapSource;
            holdIcon.MaxWidth = 22;
            unHoldButton.Content = holdIcon;
        }

        /// <summary>
        /// Hold hover swaps in a new 22 px image. Leaving puts back the plain hold image.
        /// </summary>
        void Hold_MouseEnter(object sender, EventArgs e)
        {
            Image holdButtonImage = new Image();      
            holdButtonImage.Source = myImageStore.HoldCallImageMouseOver as BitmapSource;
            holdButtonImage.MaxWidth = 22;

            holdButton.Content = holdButtonImage;
        }

        void Hold_MouseLeave(object sender, EventArgs e)
        {
            Image holdButtonImage = new Image();
            holdButtonImage.Source = myImageStore.HoldCallImage as BitmapSource;
            holdButtonImage.MaxWidth = 22;
            holdButton.Content = holdButtonImage;
        }

        /// <summary>
        /// Create the Conference Call icon.
        /// </summary>
        private double CreateConferenceCallIcon(ConferenceButtonType confButton, double leftPosition)
        {
            // MultiChoice reuses the MultiConferenceButton field. SingleAction delegates to the
            // overload that creates a new confButton. Any other value adds nothing and returns
            // width 0.
            switch (confButton)
            {
                case ConferenceButtonType.MultiChoice:
                    {
                        CallControlPane.Children.Add(MultiConferenceButton);
                        Canvas.SetLeft(MultiConferenceButton, leftPosition);

                        // Add a tool-tip
                        ToolTip toolTip = new ToolTip();
                        toolTip.Content = myLanguageManager.GetDisplayText("String_ConferenceChoiceToolTip");
                        UpdateToolTipPositionInXP(toolTip, CCBarBorder);
                        MultiConferenceButton.ToolTip = toolTip;
                        MultiConferenceButton.Visibility = Visibility.Visible;

                        // Like transfer, this returns the button's Width rather than an image
                        // width.
                        return MultiConferenceButton.Width;
                    }
                case ConferenceButtonType.SingleAction:
                    {
                        return CreateConferenceCallIcon(leftPosition);
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Mirrors Transfer_MouseLeave: while the conference popup is open or conferencePreview is
        /// set, the pressed images stay.
        /// </summary>
        void Conference_MouseLeave(object sender, EventArgs e)
        {
            if (conferenceListPopup.IsOpen || conferencePreview)
            {
                conferenceCall.Source = (BitmapSource)myImageStore.ConferenceImageMouseDown;
                conferenceCallChevron.Source = (BitmapSource)myImageStore.ChevronImageMouseDown;
                return;
            }

            conferenceCall.Source = (BitmapSource)myImageStore.ConferenceImage;
            conferenceCallChevron.Source = (BitmapSource)myImageStore.ChevronImage;
        }

        /// <summary>
        /// An open popup or conferencePreview keeps the pressed images, and otherwise the hover
        /// images are shown.
        /// </summary>
        void Conference_MouseEnter(object sender, EventArgs e)
        {
            if (conferenceListPopup.IsOpen || conferencePreview)
            {
                conferenceCall.Source = (BitmapSource)myImageStore.ConferenceImageMouseDown;
                conferenceCallChevron.Source = (BitmapSource)myImageStore.ChevronImageMouseDown;
                return;
            }

            conferenceCall.Source = (BitmapSource)myImageStore.ConferenceImageMouseOver;
            conferenceCallChevron.Source = (BitmapSource)myImageStore.ChevronImageMouseOver;
        }

        /// <summary>
        /// Ignored while the bar is processing, the same as transfer.
        /// </summary>
        void Conference_MouseDown(object sender, EventArgs e)
        {
            if (this.isProcessingState())
            {
                return;
            }
            conferenceCall.Source = (BitmapSource)myImageStore.ConferenceImageMouseDown;
            conferenceCallChevron.Source = (BitmapSource)myImageStore.ChevronImageMouseDown;
        }

        /// <summary>
        /// Create the Conversation Duration timer.
        /// </summary>
        private void CreateConversationTimer()
        {
            // The text block comes from the timer utility, which is given the configured duration
            // timer. It is anchored 6 px from the right and 9 px from the bottom.
            TextBlock timerTextBox = myTimerUtility.CreateConversationTimer(myConfigurationDataManager.DurationTimer);
            timerTextBox.Background = System.Windows.Media.Brushes.Transparent;
            timerTextBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            timerTextBox.TextAlignment = System.Windows.TextAlignment.Center;
            Canvas.SetRight(timerTextBox, 6);
            Canvas.SetBottom(timerTextBox, 9);

            CallControlPane.Children.Add(timerTextBox);
        }
 
        /// <summary>
        /// Create the End Call  button and icon.
        /// </summary>
        private double CreateEndCallIcon(double leftPosition)
        {
            // Add the icon itself
            endcallButton = new Button();
            endcallButton.Name = "EndCall";
            // All image buttons share the "MidCallButton" template resource. FindResource throws
            // if the resource cannot be found.
            endcallButton.Template = (ControlTemplate)(this.FindResource("MidCallButton"));
            Image endCallIcon = new Image();
            endCallIcon.Source = myImageStore.EndCallImage as BitmapSource;
            endCallIcon.MaxWidth = 22;
            endcallButton.Content = endCallIcon;
            CallControlPane.Children.Add(endcallButton);
            Canvas.SetLeft(endcallButton, leftPosition);

            // Uses the same end-call handler as the call-setup button.
            endcallButton.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.endCall_PreviewMouseLeftButtonDown);
            endcallButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.Endcall_MouseEnter);
            endcallButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.Endcall_MouseLeave);

            // Add a tool-tip
            ToolTip toolTip = new ToolTip();
            toolTip.Content = myLanguageManager.GetDisplayText("String_EndToolTip");
            UpdateToolTipPositionInXP(toolTip, CCBarBorder);
            endcallButton.ToolTip = toolTip;

            // Return the indent caused by this icon
            return endCallIcon.MaxWidth;
        }

        /// <summary>
        /// Hover swaps in a new image on endcallButton, the connected-state button, not the
        /// call-setup one.
        /// </summary>
        void Endcall_MouseEnter(object sender, EventArgs e)
        {
            Image endCallIcon = new Image();
            endCallIcon.Source = myImageStore.EndCallImageMouseOver as BitmapSource;
            endCallIcon.MaxWidth = 22;
            endcallButton.Content = endCallIcon;
        }

        /// <summary>
        /// Puts back the normal end-call image.
        /// </summary>
        void Endcall_MouseLeave(object sender, EventArgs e)
        {
            Image endCallIcon = new Image();
            endCallIcon.Source = myImageStore.EndCallImage as BitmapSource;
            endCallIcon.MaxWidth = 22;
            endcallButton.Content = endCallIcon;
        }

        /// <summary>
        /// Create the Hold Call button and icon.
        /// </summary>
        private double CreateHoldCallIcon(double leftPosition)
        {
            // Add the icon itself
            holdButton = new Button();
            holdButton.Name = "HoldCall";
            holdButton.Template = (ControlTemplate)(this.FindResource("MidCallButton"));
            Image holdButtonImage = new Image();
            holdButtonImage.Source = myImageStore.HoldCallImage as BitmapSource;
            holdButtonImage.MaxWidth = 22;
            holdButton.Content = holdButtonImage;
            CallControlPane.Children.Add(holdButton);
            // The hold button is placed at the position the caller has accumulated so far.
            Canvas.SetLeft(holdButton, leftPosition);
            
            // Pressing goes to holdCall_PreviewMouseLeftButtonDown, which is debounced by
            // holdUnholdTimer.
            holdButton.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.holdCall_PreviewMouseLeftButtonDown);
            holdButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.Hold_MouseEnter);
            holdButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.Hold_MouseLeave);

            // Add a tool-tip
            ToolTip toolTip = new ToolTip();
            toolTip.Content = myLanguageManager.GetDisplayText("String_HoldToolTip");
            UpdateToolTipPositionInXP(toolTip, CCBarBorder);
            holdButton.ToolTip = toolTip;

            // Return the indent caused by this icon
            return holdButtonImage.MaxWidth;
        }

        /// <summary>
        /// Create the Conference Call icon.
        /// </summary>
        private double CreateConferenceCallIcon(double leftPosition)
        {
            // Add the icon itself
            confButton = new Button();
            confButton.Name = "ConferenceCall";
            confButton.Template = (ControlTemplate)(this.FindResource("MidCallButton"));
            Image conferenceCallImage = new Image();
            conferenceCallImage.Source = myImageStore.ConferenceImage as BitmapSource;
            conferenceCallImage.MaxWidth = 22;
            confButton.Content = conferenceCallImage;
            CallControlPane.Children.Add(confButton);
            Canvas.SetLeft(confButton, leftPosition);
            
            // Unlike the other buttons, the click handler here does not check isProcessingState.
            confButton.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.conference_MouseLeftButtonDown);
            confButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.Conf_MouseEnter);
            confButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.Conf_MouseLeave);
            
            // Add a tool-tip
            ToolTip toolTip = new ToolTip();
            toolTip.Content = myLanguageManager.GetDisplayText("String_ConferenceToolTip");
            UpdateToolTipPositionInXP(toolTip, CCBarBorder);
            confButton.ToolTip = toolTip;

            // Return the indent caused by this icon
            return conferenceCallImage.MaxWidth;
        }

        /// <summary>
        /// Hover swaps the conference image on the current confButton.
        /// </summary>
        void Conf_MouseEnter(object sender, EventArgs e)
        {
            Image conferenceCallImage = new Image();
            conferenceCallImage.Source = myImageStore.ConferenceImageMouseOver as BitmapSource;
            conferenceCallImage.MaxWidth = 22;
            confButton.Content = conferenceCallImage;
        }

        /// <summary>
        /// Leaving puts back the plain conference image.
        /// </summary>
        void Conf_MouseLeave(object sender, EventArgs e)
        {
            Image conferenceCallImage = new Image();
            conferenceCallImage.Source = myImageStore.ConferenceImage as BitmapSource;
            conferenceCallImage.MaxWidth = 22;
            confButton.Content = conferenceCallImage;
        }

        /// <summary>
        /// Create the Dialpad button and icon.
        /// </summary>
        private double CreateDialpadIcon(double leftPosition)
        {
            // Add the icon itself
            dialpadButton = new Button();
            dialpadButton.Name = "DTMFButton";
            dialpadButton.Template = (ControlTemplate)(this.FindResource("MidCallButton"));
            Image dialpadImage = new Image();
            dialpadImage.Source = myImageStore.DialPadImage as BitmapSource;
            dialpadImage.MaxWidth = 22;
            dialpadButton.Content = dialpadImage;
            CallControlPane.Children.Add(dialpadButton);
            Canvas.SetLeft(dialpadButton, leftPosition);
            
            // Pressing shows the pressed image and opens the dial pad through
            // dtmfDialPad_PreviewMouseLeftButtonDown.
            dialpadButton.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.dtmfDialPad_PreviewMouseLeftButtonDown);
            dialpadButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.Dialpad_MouseEnter);
            dialpadButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.Dialpad_MouseLeave);
                        
            // Add a tool-tip
            ToolTip toolTip = new ToolTip();
            toolTip.Content = myLanguageManager.GetDisplayText("String_DialPadToolTip");
            UpdateToolTipPositionInXP(toolTip, CCBarBorder);
            dialpadButton.ToolTip = toolTip;

            // Return the indent caused by this icon
            return dialpadImage.MaxWidth;
        }

        /// <summary>
        /// Hover always shows the mouse-over image, even while the dial pad is open.
        /// </summary>
        void Dialpad_MouseEnter(object sender, EventArgs e)
        {
            Image dialpadImage = new Image();
            dialpadImage.MaxWidth = 22;
            dialpadImage.Source = myImageStore.DialPadImageMouseOver as BitmapSource;
            dialpadButton.Content = dialpadImage;
        }

        void Dialpad_MouseLeave(object sender, EventArgs e)
        {
            Image dialpadImage = new Image();
            dialpadImage.MaxWidth = 22;
            // When the dial pad is visible, leaving keeps the pressed image so the button still
            // shows it as open. dialpadButtonImageRevert records which of the two images was left
            // showing.
            if (myDialPadManager.IsDialPadAvailableAndVisible())
            {
                dialpadButtonImageRevert = true;
                dialpadImage.Source = myImageStore.DialPadImageMouseDown as BitmapSource;
            }
            else
            {
                dialpadButtonImageRevert = false;
                dialpadImage.Source = myImageStore.DialPadImage as BitmapSource;
            }
            dialpadButton.Content = dialpadImage;
        }


        /// <summary>
        /// Repaints the dialpad icon.
        /// </summary>
        public void RepaintDialpadIcon()
        {
            // Resets the flag and the normal image. It dereferences dialpadButton, so
            // CreateDialpadIcon must already have run.
            dialpadButtonImageRevert = false;
            Image dialpadImage = new Image();
            dialpadImage.MaxWidth = 22;
            dialpadImage.Source = myImageStore.DialPadImage as BitmapSource;
            dialpadButton.Content = dialpadImage;
        }

        /// <summary>
        /// Create the Mute button and icon.
        /// </summary>
        private double CreateMuteIcon(double leftPosition)
        {
            // Set the audio state for tooltip
            string stringResourceKey = "String_Mute";

            // Add the icon itself
            muteButton = new Button();
            muteButton.Name = "MuteButton";
            muteButton.Template = (ControlTemplate)(this.FindResource("MidCallButton"));
            Image muteImage = new Image();
            
            // The muted state is read once here, for both the image and the tooltip key. The
            // tooltip is not updated by the hover handlers, so it keeps the text chosen at
            // creation until the pane is rebuilt.
            if (myAudioManager.AudioMuted)
            {
                // We need to change the tooltip for an UnMute operation
                stringResourceKey = "String_Unmute";
                muteImage.Source = myImageStore.UnmuteImageON as BitmapSource;
            }
            else
            {
                muteImage.Source = myImageStore.MuteImage as BitmapSource;
            }
            muteImage.MaxWidth = 22;
            muteButton.Content = muteImage;
            CallControlPane.Children.Add(muteButton);
            Canvas.SetLeft(muteButton, leftPosition);
            
            muteButton.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.mute_PreviewMouseLeftButtonDown);
            muteButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.Mute_MouseEnter);
            muteButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.Mute_MouseLeave);
            
            // Add a tool-tip
            ToolTip toolTip = new ToolTip();
            toolTip.Content = myLanguageManager.GetDisplayText(stringResourceKey);
            UpdateToolTipPositionInXP(toolTip, CCBarBorder);
            muteButton.ToolTip = toolTip;

            // Return the indent caused by this icon
            return muteImage.MaxWidth;
        }

        /// <summary>
        /// Reads AudioMuted again on each hover, so the image follows the current state even after
        /// the button was built.
        /// </summary>
        void Mute_MouseEnter(object sender, EventArgs e)
        {
            Image muteImage = new Image();
            muteImage.MaxWidth = 22;
            if (myAudioManager.AudioMuted)
            {
                muteImage.Source = myImageStore.UnmuteImageMouseOver as BitmapSource;
            }
            else
            {
                muteImage.Source = myImageStore.MuteImageMouseOver as BitmapSource;
            }
            muteButton.Content = muteImage;
        }

        /// <summary>
        /// Falls back to the state's resting image: UnmuteImageON while muted, MuteImage otherwise.
        /// </summary>
        void Mute_MouseLeave(object sender, EventArgs e)
        {
            Image muteImage = new Image();
            muteImage.MaxWidth = 22;
            if (myAudioManager.AudioMuted)
            {
                muteImage.Source = myImageStore.UnmuteImageON as BitmapSource;
            }
            else
            {
                muteImage.Source = myImageStore.MuteImage as BitmapSource;
            }
            muteButton.Content = muteImage;
        }
        
        /// <summary>
        /// Updates the icons to represent which services are enabled or not
        /// </summary>
        public void UpdateServicesIcons()
        {
            // Rebuilds the buttons only when the window is loaded and the conversation state is
            // exactly "connected". A remote session gets the remote-call layout instead.
            try
            {
                if (this.IsLoaded && myConversation.State == "connected")
                {
                    // Stops the duration timer before the rebuild. The rebuild adds a new timer
                    // text block when duration timers are enabled.
                    myTimerUtility.StopConversationDurationTimer();

                    Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                    // When called from a non-UI thread, the rebuild is queued with BeginInvoke and
                    // the method returns before it runs. An exception thrown inside that delegate
                    // is therefore not caught by this try block.
                    if (!dispatcher.CheckAccess()) 
                    {
                        // the dispatcher is invoked in context of non UI thread. we need to use BeginInvoke.
                        dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
                        {
                            if (myConversation.IsRemoteSession)
                            {
                                UpdateCallControlPaneToRemoteCall(false);
                            }
                            else
                            {
                                UpdateMidCallButtonsInConnectedState();
                            }
                        }));
                    }
                    else
                    {
                        if (myConversation.IsRemoteSession)
                        {
                            UpdateCallControlPaneToRemoteCall(false);
                        }
                        else
                        {
                            UpdateMidCallButtonsInConnectedState();
                        }
                    }
                }
            }
            
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown. Any other exception is logged at Verbose level
                // and swallowed.
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, e, LOGTAG + "CallControlBar-UpdateServicesIcons Exception: ");
                return;
            }
        }

        // Needed for interface, but updated internally
        public void holdDurationTimer_Tick() { }

        private void resume_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // While holdUnholdTimer is enabled, further hold and resume clicks are ignored. Both
            // handlers share this timer, so a hold also blocks an immediate resume.
            if (holdUnholdTimer.Enabled || this.isProcessingState())
            {
                return;
            }
            holdUnholdTimer.Start();
            // Sends the "unholding" event for this conversation's session ID to the conversation's
            // own call event handling.
            myConversation.HandleCallEvent(new CallEventArgs(null, null, null, null, myConversation.SessionID, "unholding"));
        }

        private void holdCall_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (holdUnholdTimer.Enabled || this.isProcessingState())
            {
                return;
            }
            holdUnholdTimer.Start();
            // Sends the matching "holding" event once the timer has started.
            myConversation.HandleCallEvent(new CallEventArgs(null, null, null, null, myConversation.SessionID, "holding"));
        }

        private void conference_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The button is disabled first, then dropped IM sessions are checked, and only then is
            // the join requested.
            confButton.IsEnabled = false; //Making Conference Button Disable to avoid Multiple Clicks on Conference button
            CheckForDroppedIMSessions();
            myConversationManager.JoinConference(myConversation);
        }

        private void dtmfDialPad_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.isProcessingState())
            {
                return;
            }
            // Shows the pressed image before presenting the dial pad. Dialpad_MouseLeave keeps
            // that image while the pad stays visible.
            Image dialpadButtonImage = new Image();
            dialpadButtonImage.Source = myImageStore.DialPadImageMouseDown as BitmapSource;
            dialpadButtonImage.MaxWidth = 22;
            dialpadButton.Content = dialpadButtonImage;
            myDialPadManager.PresentDialPad();
        }

        public void endCall_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.isProcessingState())
            {
                return;
            }
            // Stops the duration timer, asks the manager to end the call, and only then records
            // that the call ended on this side.
            myTimerUtility.StopConversationDurationTimer();            
            myConversationManager.EndCall(myConversation);
            callTerminatedOnOurSide = true;
            // For EC500 calls the pane is also set to idle here, right away.
            if (myConversation.IsThisCallEC500)
            {
                updateControlPaneToIdle();
            }
        }

        /// <summary>
		/// Hide the call control pop ups if they were open.
		/// </summary>
        private void HideCallControlPopUps()
        {
            // Only the volume control popup is checked and closed.
            if(volumeControlPopup.IsOpen)
            {
                volumeControlPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Find contact for usage by the call button
        /// </summary>
        /// <returns></returns>
        public IContact findConversationContactForCallButton() 
        {
            // Starts from the first conversation participant. Returns a contact only when the Lync
            // participant list holds exactly one entry. Prefers the conversation participant when
            // its SIP URI or a telephone URI matches, and otherwise falls back to that single SIP
            // participant.
            IContact contactFound = null;
            // Only NullReferenceException is caught, so an InvalidCastException from the manager
            // cast below, or any other exception, passes to the caller.
            try
            {
                // Try using Primary URI
                if (myConversation.Participants != null && myConversation.Participants.Count > 0)
                {
                    // With several participants, First() takes whichever entry the dictionary
                    // yields first.
                    contactFound = myConversation.Participants.Values.First();
                }
                // Collect all participants specialized for Lync
                ContactDictionary sipParticipants = ((LyncAddinConversationManager)myConversationManager).GetParticipants(myConversation.NativeConversation);
                
                // If we have no participants or more then 2 - can't return anything
                if (sipParticipants == null || sipParticipants.Count == 0 || sipParticipants.Count >= 2)
                {
                    // An empty, null or multi-party list gives null, so the call button has no
                    // single contact to use.
                    return null;
                }

                // If only one participant, then set the call button to call them and save the contact
                if (contactFound == null)
                {
                    // Without a conversation participant, the single SIP participant is stored for
                    // the call button and returned. Only these fallback paths store the contact;
                    // the paths that return contactFound do not.
                    myConversation.UpdateContactForCallButton(sipParticipants.Values.First());
                    return sipParticipants.Values.First();
                }

                // loop thru this contact, compare it to each of the remote ones
                if (contactFound.SipUri != null && sipParticipants.ContainsKey(contactFound.SipUri))
                {
                    // A SIP URI key match keeps the conversation's own contact.
                    return contactFound;
                }

                // Compares work numbers and then other numbers. A match requires both values to be
                // non-empty and equal.
                foreach (IContact remoteContact in sipParticipants.Values)
                {
                    // If the Work Number of the current contact matches the Conversation's Work Number
                    if ( !AddinURI.IsNullOrEmpty(remoteContact.WorkTelUri) && !AddinURI.IsNullOrEmpty(contactFound.WorkTelUri)
                        && remoteContact.WorkTelUri.Equals(contactFound.WorkTelUri))
                    {
                        return contactFound;
                    }
                    // If the Other Number of the current contact matches the Conversation's Other Number
                    else if ( !AddinURI.IsNullOrEmpty(remoteContact.OtherTelUri) && !AddinURI.IsNullOrEmpty(contactFound.OtherTelUri)
                                && remoteContact.OtherTelUri.Equals(contactFound.OtherTelUri))
                    {
                        return contactFound;
                    }
                }

                // When the conversation contact has no work number, it falls back to the SIP
                // participant.
                if (AddinURI.IsNullOrEmpty(contactFound.WorkTelUri))
                {
                    myConversation.UpdateContactForCallButton(sipParticipants.Values.First());
                    return sipParticipants.Values.First();
                }
                // At this point contactFound's work number is known to be non-empty, so only the
                // remote side is checked for emptiness.
                foreach (IContact remoteContact in sipParticipants.Values)
                {
                    // If the Work Number of the current contact matches the Conversation's Work Number
                    if (!AddinURI.IsNullOrEmpty(remoteContact.WorkTelUri) && remoteContact.WorkTelUri.Equals(contactFound.WorkTelUri))
                    {
                        return contactFound;
                    }
                }
                // With no match found, the SIP participant is stored and returned.
                myConversation.UpdateContactForCallButton(sipParticipants.Values.First());
                return sipParticipants.Values.First();
            }
            catch (NullReferenceException nre)
            {
                // Logs the full exception text at Verbose level and returns null.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + nre.ToString());
                return null;
            }
        }
    }
}
