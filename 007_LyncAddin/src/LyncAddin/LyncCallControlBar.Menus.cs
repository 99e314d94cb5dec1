/*
 * Builds and handles the popup menus and in-call pane layouts of the call control bar window. The
 * call button shows either a list of the contact's phone numbers or an EC500 take-control item,
 * and the transfer and conference buttons show lists of the user's other conversations. Each menu
 * is rebuilt by clearing a popup grid and adding one row per element, using a running row counter
 * that the Populate helpers and the callers share. Click handlers close their popup, stop if a
 * device mode switch is in progress, and otherwise pass the request to the conversation manager.
 * Other handlers rebuild the pane for held and remote states and reset button images when a popup
 * closes.
 */
using Galdevia.UCA.Logger;
using Framework;
using interop.UIAutomationCore;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using NativeAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace LyncAddin
{
    /// <summary>
    /// Interaction logic for LyncCallControlBar.xaml
    /// </summary>
    public partial class LyncCallControlBar : Window, ICallControlBar, IUIAutomationStructureChangedEventHandler
    {
        /// <summary>
        /// Adds a heading row such as "Numbers: Alice" above the number list and returns the next
        /// free row index. The heading appears only when the contact has a name, the conversation
        /// has more than two participants, and the contact's Other tel URI is not the same as its
        /// SIP URI. Every early exit returns menuCount unchanged, so the caller's row numbering
        /// stays the same.
        /// </summary>
        private int AddNumberMenuLabel(IContact contact, int menuCount)
        {
            // The null check runs before the native participant count is read, so a missing
            // contact never touches the conversation.
            if (contact == null)
            {
                return menuCount;
            }

            if ((NativeAPI.ConversationUtils.GetParticipantCount(myConversation.NativeConversation) <= 2))
            {
                return menuCount;
            }

            if (string.IsNullOrEmpty(contact.Name))
            {
                return menuCount;
            }

            if (!AddinURI.IsNullOrEmpty(contact.OtherTelUri))
            {
                if (contact.OtherTelUri.Equals(contact.SipUri))
                {
                    return menuCount;
                }
            }

            string numberListLabel = myLanguageManager.GetDisplayText("String_NumberListMsg");
            // Drops one trailing period so the colon and name can follow; for example "Numbers."
            // becomes "Numbers: Alice".
            if (numberListLabel.EndsWith("."))
            {
                numberListLabel = numberListLabel.Substring(0, numberListLabel.Length - 1);
            }

            numberListLabel = numberListLabel + ": " + contact.Name;

            // The pre-increment value is the row this label takes. The incremented value is
            // returned, so the first number item goes into the next row.
            PopulateGrid(BuildLabel("CallButtonLabel", numberListLabel, 25, 0), menuCount++);
            return menuCount;
        }

        /// <summary>
        /// Replaces the call button popup contents with a single take-control row. When the
        /// conversation is not flagged as EC500, the grid is left empty.
        /// </summary>
        private void BuildEC500Question()
        {
            int menuCount = 0;
            popupGrid.Children.Clear();
            // Row definitions must be cleared along with the children, or stale empty rows would
            // keep the popup at its old size.
            popupGrid.RowDefinitions.Clear();

            if (myConversation.IsThisCallEC500)
            {
                MenuItem mTakeControl = BuildEC500MenuItem(myLanguageManager.GetDisplayText("String_EC500TakeControl"), myConversation);
                PopulateGrid(mTakeControl, menuCount++);
            }
        }

        /// <summary>
        /// Fills the call button popup with the contact's numbers in a fixed order: Work, Mobile,
        /// Home, Other. Any type the contact lacks is skipped, so a contact with only a mobile
        /// number gets the optional heading followed by one Mobile row.
        /// </summary>
        private void BuildNumberMenu()
        {
            int menuCount = 0;
            popupGrid.Children.Clear();
            popupGrid.RowDefinitions.Clear();//Needed to correctly size the popup.

            IContact conversationContact = findConversationContactForCallButton();
            if (conversationContact != null)
            {
                // menuCount comes back as 1 when the heading was added, and as 0 otherwise.
                menuCount = AddNumberMenuLabel(conversationContact, menuCount);

                MenuItem mTel = BuildNumberMenuItem(conversationContact, "Work");
                if (mTel != null)
                {
                    PopulateGrid(mTel, menuCount++);
                }

                mTel = BuildNumberMenuItem(conversationContact, "Mobile");
                if (mTel != null)
                {
                    PopulateGrid(mTel, menuCount++);
                }

                mTel = BuildNumberMenuItem(conversationContact, "Home");
                if (mTel != null)
                {
                    PopulateGrid(mTel, menuCount++);
                }

                mTel = BuildNumberMenuItem(conversationContact, "Other");
                if (mTel != null)
                {
                    PopulateGrid(mTel, menuCount++);
                }
            }

            // The fallback "no call" label appears only when no row was added at all. If the
            // heading alone was added, this label does not appear. It uses a left margin of 10,
            // while the heading uses 0.
            if (menuCount == 0)
            {
                PopulateGrid(BuildLabel("CallButtonLabel", myLanguageManager.GetDisplayText("String_NoCall_CallButtonLabel"), 25, 10), menuCount++);
            }
        }
        
        /// <summary>
        /// Take the Conversation Manager (Manager) object's ConversationsInACall list and populate the Transfer Menu.  
        /// Do not include the conversation from which the transfer originated in the menu.
        /// </summary>
        private int BuildTransferMenu()
        {
            // Returns the number of rows added. This can be 0 when there is only one conversation
            // and extend call is disabled, in which case the popup opens empty.
            int menuCount = 0;
            transferPopupGrid.Children.Clear();
            transferPopupGrid.RowDefinitions.Clear();//Needed to correctly size the popup.
            
            // Use the consolidated conversation list instead of the calls list
            IList<IConversation> conversations = myConversationManager.GetConversationsForServices();
            // Go through the list, add the conversations we need.
            // Sets the title of the window in the call control bar
            if (conversations.Count > 1)
            {
                // The title row and the list are added only when at least one other conversation
                // exists besides this one.
                PopulateTransferGrid(BuildTransferMenuLabel(), menuCount++);

                foreach (IConversation conversation in conversations)
                {
                    // Don't add the conversation this bar lives in
                    if (conversation == this.myConversation)
                    {
                        continue;
                    }

                    //In reality there is only one remote party.  Unless the conference between the two remote parties is already formed.
                    IContact contact = conversation.Participants.Values.First();
                    MenuItem mTransfer = BuildTransferMenuItem(contact.Name, conversation);
                    if (mTransfer != null)
                    {
                        PopulateTransferGrid(mTransfer, menuCount++);
                    }
                }
            }

            // The extend call item is added last and does not depend on how many conversations
            // exist. It can therefore be the only row.
            if (myPreferredDeviceManager.ActiveProvider.IsSparkExtendCallButtonEnabled)
            {
                MenuItem extendCall = BuildExtendCallMenuItem(BuildExtendCallLabel());
                PopulateTransferGrid(extendCall, menuCount++);
            }
            return menuCount;
        }

        /// <summary>
        /// The Tag holds the label text, not a conversation, and extendCall_Click does not read it.
        /// The styling matches the transfer and conference items, so rows line up at 20 pixels high
        /// and at least 160 wide.
        /// </summary>
        public MenuItem BuildExtendCallMenuItem(String extendCallTarget)
        {
            MenuItem extendCall = new MenuItem();
            extendCall.Header = extendCallTarget;
            extendCall.FontSize = 11;
            extendCall.FontStyle = GUIConstants.FontStyle;
            extendCall.FontFamily = GUIConstants.FontFamily;
            extendCall.Tag = extendCallTarget;
            extendCall.Click += new RoutedEventHandler(extendCall_Click);
            extendCall.Height = 20;
            extendCall.MinWidth = 160;
            extendCall.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            extendCall.HorizontalAlignment = HorizontalAlignment.Stretch;
            return extendCall;
        }

        /// <summary>
        /// Take the Conversation Manager (Manager) object's ConversationsInACall list and populate the Conference Menu.  
        /// </summary>
        private int BuildConferenceMenu()
        {
            // Unlike the transfer menu, the title row is always added, so the return value is at
            // least 1 even when there are no other conversations.
            int menuCount = 0;
            conferencePopupGrid.Children.Clear();
            conferencePopupGrid.RowDefinitions.Clear();//Needed to correctly size the popup.

            PopulateConferenceGrid(BuildConferenceMenuLabel(), menuCount++);

            // Use the consolidated conversation list instead of the calls list
            IList<IConversation> conversations = myConversationManager.GetConversationsForServices();
            // The current conversation is skipped by reference, so each row stands for a different
            // call that this conversation could be merged with.
            foreach (IConversation conversation in conversations)
            {
                // Don't add the call the call bar lives in
                if (conversation == this.myConversation)
                {
                    continue;
                }

                // In reality there is only one remote party.  Unless the conference between the two remote parties is already formed.
                IContact contact = conversation.Participants.Values.First();
                MenuItem mConference = BuildConferenceMenuItem(contact.Name, conversation);
                if (mConference != null)
                {
                    PopulateConferenceGrid(mConference, menuCount++);
                }
            }

            return menuCount;
        }
        
        // Create a new row definition and add the element to the popup grid
        private void PopulateGrid(UIElement phoneNumber, int menuCount)
        {
            // Each call adds exactly one row definition, so the row count always equals the number
            // of children. The caller must pass indexes 0, 1, 2 and so on in order, or elements
            // would share a row or leave a gap.
            RowDefinition rd = new RowDefinition();
            popupGrid.RowDefinitions.Add(rd);
            Grid.SetRow(phoneNumber, menuCount);
            popupGrid.Children.Add(phoneNumber);
        }

        // Create a new row definition and add the element to the transfer popup grid
        private void PopulateTransferGrid(UIElement transferTarget, int menuCount)
        {
            // Follows the same one-row-per-element rule as PopulateGrid, applied to the transfer
            // grid.
            RowDefinition rd = new RowDefinition();
            transferPopupGrid.RowDefinitions.Add(rd);
            Grid.SetRow(transferTarget, menuCount);
            transferPopupGrid.Children.Add(transferTarget);
        }

        // Create a new row definition and add the element to the conference popup grid
        private void PopulateConferenceGrid(UIElement conferenceTarget, int menuCount)
        {
            // Follows the same one-row-per-element rule as PopulateGrid, applied to the conference
            // grid.
            RowDefinition rd = new RowDefinition();
            conferencePopupGrid.RowDefinitions.Add(rd);
            Grid.SetRow(conferenceTarget, menuCount);
            conferencePopupGrid.Children.Add(conferenceTarget);
        }

        /// <summary>
        /// Work
        /// Home
        /// Mobile
        /// Other
        /// </summary>
        private MenuItem BuildNumberMenuItem(IContact contact, string name)
        {
            // Returns null whenever there is nothing to show, and BuildNumberMenu skips that row.
            if (contact == null || name == null)
            {
                return null;
            }

            // A name that matches none of the four branches keeps Tel.EMPTY and the Other image.
            Image image = ImageToDisplay("Other");
            Tel telUri = Tel.EMPTY;
            string tooltip = string.Empty;
            try
            {
                if (name.Equals("Work"))
                {
                    telUri = contact.WorkTelUri;
                    // Removes the ": " separator from the localized tag so the tooltip reads as a
                    // plain word, for example "Work: " becomes "Work".
                    tooltip = myLanguageManager.GetDisplayText("String_WorkTag").Replace(": ", string.Empty);
                    image = ImageToDisplay("Work");
                }
                else if (name.Equals("Home"))
                {
                    telUri = contact.HomeTelUri;
                    tooltip = myLanguageManager.GetDisplayText("String_HomeTag").Replace(": ", string.Empty);
                    image = ImageToDisplay("Home");
                }
                else if (name.Equals("Mobile"))
                {
                    telUri = contact.MobileTelUri;
                    tooltip = myLanguageManager.GetDisplayText("String_MobileTag").Replace(": ", string.Empty);
                    image = ImageToDisplay("Mobile");
                }
                else if (name.Equals("Other"))
                {
                    telUri = contact.OtherTelUri;
                    tooltip = myLanguageManager.GetDisplayText("String_OtherTag").Replace(": ", string.Empty);
                    image = ImageToDisplay("Other");
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                return null;
            }

            // A contact with no number of this type gets no row.
            if (AddinURI.IsNullOrEmpty(telUri))
            {
                return null;
            }

            TextBlock txtNumber = new TextBlock();
            txtNumber.Text = telUri.DisplayNumber;
            txtNumber.FontSize = 11; 
            txtNumber.FontStyle = GUIConstants.FontStyle;
            txtNumber.FontFamily = GUIConstants.FontFamily;
            txtNumber.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            txtNumber.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            MenuItem mPhone = new MenuItem();
            mPhone.Header = txtNumber;
            mPhone.Icon = image;
            // The menu item's Name carries the phone type, and phone1_Click reads it back to
            // record which type was dialed.
            mPhone.Name = name;
            mPhone.ToolTip = tooltip;
            mPhone.Click += new RoutedEventHandler(phone1_Click);
            mPhone.MinWidth = 160;
            mPhone.Height = 25;
            return mPhone;
        }

        /// <summary>
        /// Picks the icon for a number type. An unknown type still returns a styled Image, but with
        /// no source.
        /// </summary>
        private Image ImageToDisplay(string imageTypeToUse)
        {
            Image image = new Image();
            if (imageTypeToUse.Equals("Work"))
            {
                image.Source = myImageStore.WorkImage;
            }
            else if (imageTypeToUse.Equals("Home"))
            {
                image.Source = myImageStore.HomeImage;
            }
            else if (imageTypeToUse.Equals("Mobile"))
            {
                image.Source = myImageStore.MobileImage;
            }
            else if (imageTypeToUse.Equals("Other"))
            {
                image.Source = myImageStore.OtherImage;
            }

            // The right margin of 3 keeps a gap between the icon and the number text.
            image.MaxHeight = 27;
            image.Margin = new Thickness(0, 0, 3, 0);
            image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            return image;
        }

        /// <summary>
        /// Shorthand that uses a height of 22 and a left margin of 10, as the transfer and
        /// conference titles do.
        /// </summary>
        private Label BuildLabel(string name, string msg)
        {
            return BuildLabel(name, msg, 22, 10);
        }

        /// <summary>
        /// Every label is at least 160 wide, the same as the menu items, so all rows in a popup
        /// share one column width.
        /// </summary>
        private Label BuildLabel(string name, string msg, double height, double leftMargin)
        {
            Label l = new Label
            {
                Content = msg,
                Name = name,
                Height = height,
                FontSize = 11,
                FontStyle = GUIConstants.FontStyle,
                FontFamily = GUIConstants.FontFamily,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                MinWidth = 160,
                Margin = new Thickness(leftMargin, 0, 0, 0)
            };
            return l;
        }

        /// <summary>
        /// Title row for the transfer popup. It is placed in row 0 only when other conversations
        /// exist.
        /// </summary>
        private Label BuildTransferMenuLabel()
        {
            return BuildLabel("transferMenu", myLanguageManager.GetDisplayText("String_TransferMenuLabel"));
        }

        /// <summary>
        /// Build the menu item for transferring calls
        /// </summary>
        public MenuItem BuildTransferMenuItem(string transferTarget, IConversation toConversation)
        {
            MenuItem transfer = new MenuItem();
            transfer.Header = transferTarget;
            transfer.FontSize = 11;
            transfer.FontStyle = GUIConstants.FontStyle;
            transfer.FontFamily = GUIConstants.FontFamily;
            transfer.Tag = toConversation;
            transfer.Click += new RoutedEventHandler(transfer_Click);
            transfer.Height = 20;
            transfer.MinWidth = 160;
            transfer.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            transfer.HorizontalAlignment = HorizontalAlignment.Stretch;
            return transfer;
        }

        /// <summary>
        /// The conversation is stored in Tag just as for transfer items. ec500_Click acts on this
        /// bar's own conversation instead.
        /// </summary>
        public MenuItem BuildEC500MenuItem(string EC500String, IConversation toConversation)
        {
            MenuItem ec500 = new MenuItem();
            ec500.Header = EC500String;
            ec500.FontSize = 11;
            ec500.FontStyle = GUIConstants.FontStyle;
            ec500.FontFamily = GUIConstants.FontFamily;
            ec500.Tag = toConversation;
            ec500.Click += new RoutedEventHandler(ec500_Click);
            ec500.Height = 20;
            ec500.MinWidth = 160;
            ec500.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            ec500.HorizontalAlignment = HorizontalAlignment.Stretch;
            return ec500;
        }

        private Label BuildConferenceMenuLabel()
        {
            Label conferenceLabel = BuildLabel("conferenceMenu", myLanguageManager.GetDisplayText("String_ConferenceMenuLabel"));
            
            // For the "ko" UI culture the label gets a MinHeight of 25. Because WPF gives
            // MinHeight priority over Height, this makes the label 25 pixels tall instead of the
            // 22 set by BuildLabel.
            if (myLanguageManager.CurrentUICultureName.Equals("ko"))
            {
                // make the text a little smaller so it fits
                conferenceLabel.FontSize = 12;
                conferenceLabel.MinHeight = 25;
            }

            return conferenceLabel;
        }

        /// <summary>
        /// The target conversation is stored in Tag, and conference_Click casts it back from there.
        /// </summary>
        public MenuItem BuildConferenceMenuItem(string conferenceTarget, IConversation toConversation)
        {
            MenuItem conference = new MenuItem();
            conference.Header = conferenceTarget;
            conference.FontSize = 11;
            conference.FontStyle = GUIConstants.FontStyle;
            conference.FontFamily = GUIConstants.FontFamily;
            conference.Tag = toConversation;
            conference.Click += new RoutedEventHandler(conference_Click);
            conference.Height = 20;
            conference.MinWidth = 160;
            conference.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            conference.HorizontalAlignment = HorizontalAlignment.Stretch;
            return conference;
        }

        /// <summary>
        /// Reports whether the given window currently has an enabled popup whose title contains
        /// "Send a File".
        /// </summary>
        private bool IsSendFileWindowOpened(IntPtr mocWind)
        {
            // Win32 GetWindow command that returns the enabled popup window owned by the given
            // window, if there is one.
            const uint GW_ENABLEDPOPUP = 6;

            try
            {
                IntPtr hWind = GetWindow(mocWind, GW_ENABLEDPOPUP);
                // A zero handle means there is no enabled popup, so the method falls through and
                // returns false.
                if (hWind.ToInt32() > 0)
                {
                    int len = GetWindowTextLength(hWind);
                    // The capacity is the title length plus one, to leave room for the terminating
                    // null that GetWindowText writes.
                    StringBuilder windTitle = new StringBuilder(len + 1);
                    GetWindowText(hWind, windTitle, windTitle.Capacity);

                    string wndTitle = windTitle.ToString();
                    if (!string.IsNullOrEmpty(wndTitle) && wndTitle.Contains("Send a File"))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch(OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Verbose, e, "LyncCallControlBar: GetWindowText exception: ");
                return false;
            }
        }
        #region Helper Functions
        /// <summary>
        /// This is a helper method to determine what to do when a call goes to Connected state while waiting for the user to accept a popup dialog.
        /// </summary>
        private void CheckForActiveConversationAfterPopupHasClosed()
        {
            if (myConversationManager.GetConversationsInACall().Contains(myConversation))
            {
                if (myConversation.State != "connected" && myConversation.State != "held")
                {
                    updateControlPaneToIdle();
                }
                else
                {
                    ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                    logger.Write(TraceEventType.Verbose, "LyncCallControlBar: Conversation session id " + myConversation.SessionID +
                        " transitioned to connected while waiting for user to accept a popup confirmation.");
                }
            }
            else
            {
                updateControlPaneToIdle();
            }
        }

        private String BuildExtendCallLabel()
        {
            return myLanguageManager.GetDisplayText("String_ExtendCallLabel");
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// When one of the menu items is clicked on.
        /// </summary>
        public void phone1_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes before any check, so the menu disappears even when the call is
            // refused.
            phoneNumberListPopup.IsOpen = false;
            myConversation.CalledPhoneType = ((MenuItem)e.Source).Name;

            // While the preferred device is switching modes, the pane goes idle with a message
            // asking the user to call again later, and no call is made.
            if (myPreferredDeviceManager.SwitchModeInProgress)
            {
                updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
                return;
            }

            // When the manager refuses to start this call, the pane is reconciled with whatever
            // state the conversation reached in the meantime.
            if (!myConversationManager.CanInitiateThisCall(myConversation))
            {
                CheckForActiveConversationAfterPopupHasClosed();
                return;
            }

            myConversationManager.MakeCall(myConversation);
        }

        /// <summary>
        /// Root level Transfer menu click event.
        /// </summary>
        public void transfer_Click(object sender, RoutedEventArgs e)
        {
            transferListPopup.IsOpen = false;
            // The target conversation comes from the Tag set in BuildTransferMenuItem.
            IConversation transferTarget = (IConversation)((MenuItem)e.Source).Tag;

            if (myPreferredDeviceManager.SwitchModeInProgress)
            {
                updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
                return;
            }
            myConversationManager.TransferCall(myConversation, transferTarget);
        }

        public void extendCall_Click(object sender, RoutedEventArgs e)
        {
            transferListPopup.IsOpen = false;

            if (myPreferredDeviceManager.SwitchModeInProgress)
            {
                updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
                return;
            }
            myConversationManager.ExtendCall(myConversation);
        }

        public void ec500_Click(object sender, RoutedEventArgs e)
        {
            // Closes the call button popup, because BuildEC500Question places this item in the
            // same grid as the number list.
            phoneNumberListPopup.IsOpen = false;
            if (myPreferredDeviceManager.SwitchModeInProgress)
            {
                updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
                return;
            }
            myConversationManager.takeControlOfEC500Call(myConversation);
        }

        public void UpdateExtendCallSuccess()
        {
        }

        public void UpdateExtendCallInProgress()
        {
        }

        public void UpdateExtendCallCancelled()
        {
        }

        public void UpdateExtendCallFailure()
        {
        }

        /// <summary>
        /// Root level conference menu click event.
        /// </summary>
        public void conference_Click(object sender, RoutedEventArgs e)
        {
            conferenceListPopup.IsOpen = false;
            // The conference target comes from the Tag set in BuildConferenceMenuItem.
            IConversation conferenceTarget = (IConversation)((MenuItem)e.Source).Tag;

            if (myPreferredDeviceManager.SwitchModeInProgress)
            {
                updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
                return;
            }

            // The video portion is collapsed whenever a video window and view model exist. The
            // video session is stopped only if it has not ended, a video manager exists, and the
            // endpoint is not SIP.
            if ((myVideoWindow != null) && (myVideoWindow.VideoControlViewModel != null))
            {
                if ((!VideoControlModelState.IsVideoEnded(myVideoWindow.VideoControlViewModel.State))
                    && (myVideoManager != null)
                    && (!myConfigurationDataManager.IsSIPEndPoint))
                {
                    myVideoWindow.VideoControlViewModel.StopVideoSession();
                }
                // Hide the Video Portion of the Call Control Bar
                CollapseVideoPortion(true);
            }

            // Dropped IM sessions are checked before the conference join is requested.
            CheckForDroppedIMSessions();
            myConversationManager.JoinConference(myConversation, conferenceTarget);
        }

        /// <summary>
        /// Runs only when settings and current audio settings are both available.
        /// </summary>
        public void timer_Tick()
        {
            if (mySettingsManager != null)
            {
                // check to see if the mute has been reset from the the PC Mic Mute Button
                if (mySettingsManager.GetCurrentAudioSettings() != null)
                {
                    // if speaker volume control is in callcontrolbar, speakermutebutton may be null 
                   if (CallControlPane.Children.Contains(SpeakerVolumeControlButtonGroup))
                   {
                       myAudioControlsHelper.CheckSpeakerMuteStatusOnPC(speakerMuteButton);
                   }
                }
            }
        }

        public void updateCallControlPaneToHeld()
        {
            HideCallControlPopUps();
            // The pane is always emptied. For a remote session nothing is added back, so the pane
            // stays blank while held.
            CallControlPane.Children.Clear();

            // Check if its a ripple call
            if (!MyConversation.IsRemoteSession)
            {
                //for the primary call
                myTimerUtility.StopConversationDurationTimer();
                // A new resume button replaces any previous one stored in unHoldButton each time
                // the pane switches to held.
                unHoldButton = new Button();
                unHoldButton.Name = "UnHoldCall";
                unHoldButton.Template = (ControlTemplate)FindResource("MidCallButton");

                Image resumeIconOn = new Image();
                resumeIconOn.Source = myImageStore.HoldCallImageON;
                resumeIconOn.MaxWidth = 22;
                unHoldButton.Content = resumeIconOn;

                CallControlPane.Children.Add(unHoldButton);
                Canvas.SetLeft(unHoldButton, 2);
                unHoldButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(resume_PreviewMouseLeftButtonDown);
                unHoldButton.MouseEnter += new MouseEventHandler(UnHold_MouseEnter);
                unHoldButton.MouseLeave += new MouseEventHandler(UnHold_MouseLeave);

                TextBlock textBlock = new TextBlock();
                // The margin is computed in the Loaded handler because the text block's actual
                // height is known only after it is rendered.
                textBlock.Loaded += new RoutedEventHandler(TextBox_Loaded);//this event loades not on Width and Height propertyChanged but on Render as #39878 
                textBlock.Text = myLanguageManager.GetDisplayText("String_Resume");
                textBlock.TextWrapping = TextWrapping.Wrap;
                textBlock.MaxWidth = 300;
                textBlock.FontSize = 11;
                textBlock.FontStyle = GUIConstants.FontStyle;
                textBlock.FontFamily = GUIConstants.FontFamily;
                textBlock.Background = Brushes.Transparent;
                textBlock.TextAlignment = TextAlignment.Left;
                Canvas.SetLeft(textBlock, 35);
                CallControlPane.Children.Add(textBlock);
                // Clicking the "Resume" text resumes the call the same way as clicking the button.
                textBlock.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(resume_PreviewMouseLeftButtonDown);

                // The held timer is positioned from the bottom-right, 20 pixels from the right
                // edge and 9 from the bottom, clear of the button and the text.
                if (myConfigurationDataManager.DurationTimersEnabled)
                {
                    TextBlock heldTimerTextBlock = myTimerUtility.BeginTimingConversationHeld(myConfigurationDataManager.DurationTimer);
                    heldTimerTextBlock.FontSize = 11;
                    heldTimerTextBlock.FontStyle = GUIConstants.FontStyle;
                    heldTimerTextBlock.FontFamily = GUIConstants.FontFamily;
                    heldTimerTextBlock.Background = Brushes.Transparent;
                    heldTimerTextBlock.VerticalAlignment = VerticalAlignment.Center;
                    heldTimerTextBlock.TextAlignment = TextAlignment.Left;
                    Canvas.SetRight(heldTimerTextBlock, 20);
                    Canvas.SetBottom(heldTimerTextBlock, 9);
                    CallControlPane.Children.Add(heldTimerTextBlock);
                }
            }
        }

        /// <summary>
        /// Resets the pane to just the call button, stops the call timers, closes the dial pad and
        /// collapses the video portion. It returns true in every case.
        /// </summary>
        public bool UpdateCallControlPaneToRemoteCall(bool IsDueToHeldEvent)
        {
            HideCallControlPopUps();
            CallControlPane.Children.Clear();

            CallControlPane.Children.Add(MultiCallButton);
            MultiCallButton.ToolTip = myCallButtonToolTip;
            myTimerUtility.StopCallTimers();
            myDialPadManager.CloseDialPad();
            CollapseVideoPortion(true);

            return true;
        }

        public void updateCallControlPaneToTransferInProgress()
        {
            //This method handles callControlBar updates when a transfer is in progress.
            //There are no special call control bar updates in Lync for this mid transfer state.
        }

        public void updateCallControlPaneToTransferFailed()
        {
            //This method handles callControlBar updates when a transfer failed.
            //There are no special call control bar updates in Lync for this transfer failed state.
        }

        /// <summary>
        /// Centers the text block vertically in the pane. For example, a 40-pixel pane and a
        /// 15-pixel text block give Ceiling(12.5) = 13 as both the top and bottom margin.
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBlock box = (TextBlock)sender;
                double margin = Math.Ceiling((CallControlPane.ActualHeight - box.ActualHeight) / 2);
                box.Margin = new Thickness(0, margin, 0, margin);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e2)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Verbose, e2, "LyncCallControlBar: TextBox_Loaded Exception :");
            }
        }

        /// <summary>
        /// Handler for the call button.
        /// When EC500 is on and applies to this call, offer to take control of the call.
        /// Otherwise handle the click as a regular call button click.
        /// </summary>
        public void MultiCallButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With EC500 on, a call already flagged as EC500 shows the take-control item instead
            // of the number list.
            if (myPreferredDeviceManager.ActiveProvider.SparkEC500State().Equals("on"))
            {
                if (myConversation.IsThisCallEC500)
                {
                    // we may need to re-layout the popup menu
                    BuildEC500Question();
                    return;
                }

                // For the two cm323 provider types, a remote session shows the EC500 choice when
                // more than one conversation is in a call. The flag is set first so that later
                // clicks go straight to the take-control item.
                if (myConfigurationDataManager.ActiveProviderType == ProviderType.GetProviderType("cm323")
                    || myConfigurationDataManager.ActiveProviderType == ProviderType.GetProviderType("cm323sc"))
                {
                    if (myConversation.IsRemoteSession)
                    {
                        if ((myConversationManager.GetConversationsInACall().Count > 1)
                        && (!myConversation.IsThisCallEC500))
                        {
                            // here we display the popup message which allows the user to choose EC500 or not
                            myConversation.IsThisCallEC500 = true;
                            BuildEC500Question();
                            return;
                        }
                    }
                    MultiCallButtonHandleClick();
                    return;
                }
            }
            // When EC500 is off, or the provider is not one of the two cm323 types, the click is
            // handled as a normal call button click.
            MultiCallButtonHandleClick();         
        }

        //fix OCPUI-142
        private void MultiCallButtonHandleClick()
        {
            // A remote session that is neither held nor on the telecommuter provider raises a
            // "joining" event, unless a state change is already being processed. A local session
            // gets the number menu. In every other case nothing happens.
            if (myConversation.IsRemoteSession)
            {
                if (myConversation.State != "held"
                    && myPreferredDeviceManager.ActiveProvider.GetProviderType() != ProviderType.GetProviderType("telecommuter"))
                {
                    if (isProcessingState())
                    {
                        return;
                    }
                    // Builds a "joining" event for this session with no other fields set, and
                    // passes it to the conversation's own event handling.
                    MyConversation.HandleCallEvent(new CallEventArgs(null, null, null, null, MyConversation.SessionID, "joining"));
                }
            }
            else
            {
                BuildNumberMenu();
            }
        }

        private void MultiTransferButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While a state change is in progress, the pressed-state flag is not set.
            if (isProcessingState())
            {
                return;
            }
            transferPreview = true;
        }

        private void MultiTransferButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            transferPreview = false;
            transferCall.Source = myImageStore.TransferCallImage;
            // Releasing the mouse restores the normal transfer images and clears the pressed-state
            // flag.
            transferCallChevron.Source = myImageStore.ChevronImage; ;
        }

        private void MultiConferenceButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isProcessingState())
            {
                return;
            }
            conferencePreview = true;
        }

        private void MultiConferenceButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            conferencePreview = false;
            conferenceCall.Source = myImageStore.ConferenceImage;
            conferenceCallChevron.Source = myImageStore.ChevronImage;
        }

        private void MultiCallButton_Checked(object sender, RoutedEventArgs e)
        {
            // The popup opens relative to the button, two pixels below its bottom edge. It shows
            // the contents that were built during the preview mouse-down.
            phoneNumberListPopup.Placement = PlacementMode.Relative;
            phoneNumberListPopup.VerticalOffset = MultiCallButton.ActualHeight + 2;
            phoneNumberListPopup.IsOpen = true;
        }

        private void MultiTransferButton_Checked(object sender, RoutedEventArgs e)
        {
            // The transfer list is rebuilt each time the button is checked, so it reflects the
            // conversations that exist at that moment.
            BuildTransferMenu();
            transferListPopup.Placement = PlacementMode.Relative;
            transferListPopup.VerticalOffset = MultiTransferButton.ActualHeight + 2;
            transferListPopup.IsOpen = true;
        }

        private void MultiConferenceButton_Checked(object sender, RoutedEventArgs e)
        {
            // Only the MultiChoice result rebuilds the list. For other results the popup opens
            // with the grid contents left from earlier.
            ConferenceButtonType conferenceButton = myConversationManager.DisplayConferenceButton(myConversation);
            switch (conferenceButton)
            {
                case ConferenceButtonType.MultiChoice:
                    BuildConferenceMenu();
                    break;
                default:
                    break;
            }
            conferenceListPopup.Placement = PlacementMode.Relative;
            conferenceListPopup.VerticalOffset = MultiConferenceButton.ActualHeight + 2;
            conferenceListPopup.IsOpen = true;
        }

        /// <summary>
        /// When the popup is closed change the visibility of the images on the call button.
        /// </summary>
        private void phoneNumberListPopup_Closed(object sender, EventArgs e)
        {
            // Restores the button images and unchecks the toggle so that the next click fires
            // Checked again and reopens the popup.
            multiCall.Source = myImageStore.MakeCallImage;
            multiCallChevron.Source = myImageStore.ChevronGreenImage;
            MultiCallButton.IsChecked = false;
        }

        /// <summary>
        /// When the popup is closed change the visibility of the images on the transfer button.
        /// </summary>
        private void transferListPopup_Closed(object sender, EventArgs e)
        {
            // Also clears the transfer pressed-state flag that was set on mouse-down.
            transferCall.Source = myImageStore.TransferCallImage;
            transferCallChevron.Source = myImageStore.ChevronImage;
            MultiTransferButton.IsChecked = false;
            transferPreview = false;
        }

        /// <summary>
        /// When the popup is closed change the visibility of the images on the conference button.
        /// </summary>
        private void conferenceListPopup_Closed(object sender, EventArgs e)
        {
            // Also clears the conference pressed-state flag that was set on mouse-down.
            conferenceCall.Source = myImageStore.ConferenceImage;
            conferenceCallChevron.Source = myImageStore.ChevronImage;
            MultiConferenceButton.IsChecked = false;
            conferencePreview = false;
        }

        public bool IsConversationChildWindowOpened()
        {
            return IsAnyChildWindowOpened();
        }

        private bool REST_DisableDTMF()
        {
            // True only for the rest provider when the EnableDTMF setting equals "false", compared
            // case-insensitively.
            return myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("rest")) && myConfigurationDataManager.EnableDTMF.ToLower().Equals("false");
        }
        
        public bool enableDTMF()
        {
            // DTMF is offered only when it is not turned off for the rest provider, the
            // conversation has a generate_dtmf connection URI, and that function is enabled.
            return !REST_DisableDTMF() && myConversation.HasConnectionURI("generate_dtmf") && SupportedFunctionsManager.isThisFuctionEnabled("generate_dtmf");
        }

        /// <summary>
        /// Initializes the images in the Template.
        /// </summary>
        private void MultiConferenceButton_Initialized(object sender, EventArgs e)
        {
            // The template is applied right away so its named images can be found during
            // initialization.
            bool isApplyTemplate = MultiConferenceButton.ApplyTemplate();
            if (isApplyTemplate)
            {
                conferenceCall = (Image)MultiConferenceButton.Template.FindName("imgConference", MultiConferenceButton);
                conferenceCallChevron = (Image)MultiConferenceButton.Template.FindName("imgConfChevron", MultiConferenceButton);

                // The conference button starts out hidden.
                MultiConferenceButton.Visibility = System.Windows.Visibility.Hidden;

                // The chevron image is assumed to be present whenever the main image is found.
                // Both images get the same mouse handlers, so either one responds as part of the
                // button.
                if (conferenceCall != null)
                {
                    conferenceCall.Source = myImageStore.ConferenceImage;
                    conferenceCall.MouseLeave += new MouseEventHandler(Conference_MouseLeave);
                    conferenceCall.MouseEnter += new MouseEventHandler(Conference_MouseEnter);
                    conferenceCall.MouseDown += new MouseButtonEventHandler(Conference_MouseDown);

                    conferenceCallChevron.Source = myImageStore.ChevronImage;
                    conferenceCallChevron.MouseLeave += new MouseEventHandler(Conference_MouseLeave);
                    conferenceCallChevron.MouseEnter += new MouseEventHandler(Conference_MouseEnter);
                    conferenceCallChevron.MouseDown += new MouseButtonEventHandler(Conference_MouseDown);
                }
            }
            else
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Verbose, "LyncCallControlBar:  MultiConferenceButton ApplyTemplate() failed. ");
            }
        }

        #endregion Event Handlers

    }

}
