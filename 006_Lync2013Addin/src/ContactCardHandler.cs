/*
 * Holds two WPF helpers for the call control UI. ContactCardHandler builds the contact card's
 * phone menu: an optional video section for the work number, then items for the work, mobile, home
 * and other numbers, each showing an italic localized label above the dialable number.
 * OptionButtonHandler drives the bar's options button: UpdateState works out whether transfer or
 * conference is allowed, SetImageVisibility uses a count-only pass of BuildOptionMenu to show or
 * hide the button, and a click runs the building pass to fill the popup grid. The menu item
 * handlers close the popup, stop if a device switch is in progress, and otherwise call the
 * conversation manager to transfer, extend or conference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using LyncAddin.NativeAPI;
using LyncAddin.NativeAPI.Wrappers;
using Framework;

namespace Lync2013Addin
{
    #region contact card class

    // adds client dependant elements to the contact card menu
    public class ContactCardHandler : LyncAddin.ContactCardHandler
	{
        /// <summary>
        /// Font size of the first line in each phone item, the localized label.
        /// </summary>
        private const double ItalicFont = 9;
        /// <summary>
        /// Font size of the second line in each phone item, the dialable number.
        /// </summary>
        private const double RegularFont = 11;
        public ContactCardHandler(IBootstrapper bootstrapper) : base(bootstrapper) { }

        public override List<FrameworkElement> BuildContactList(IContact con, ControlTemplate menuTemplate)
        {
            List<FrameworkElement> list = new List<FrameworkElement>();

            // The video section appears only when video is enabled and the contact has a work
            // number: a heading, the work video item, a separator, then a voice heading over the
            // plain number items.
            if(myVideoManager.VideoEnabled && con.WorkTelUri != null)
            {
                AddMenuText(list, myLanguageManager.GetDisplayText("String_VoiceVideo"));
                MenuItem videomenuItem = createPhoneNumberMenuItem("Workvideo",con.WorkTelUri,menuTemplate);
                if(videomenuItem != null)
                {
                    list.Add(videomenuItem);
                }
                AddMenuSeparator(list);
                AddMenuText(list,myLanguageManager.GetDisplayText("String_VoiceCall"));
            }
            //Add menu items in the order of
            //Work ->Mobile ->Home ->Other
            MenuItem menuItem = createPhoneNumberMenuItem("Work",con.WorkTelUri,menuTemplate);
            if (menuItem != null)
            {
                list.Add(menuItem);
            }

            menuItem = createPhoneNumberMenuItem("Mobile",con.MobileTelUri,menuTemplate);
            if (menuItem != null)
            {
                list.Add(menuItem);
            }

            menuItem = createPhoneNumberMenuItem("Home",con.HomeTelUri,menuTemplate);
            if (menuItem != null)
            {
                list.Add(menuItem);
            }

            menuItem = createPhoneNumberMenuItem("Other",con.OtherTelUri,menuTemplate);
            if (menuItem != null)
            {
                list.Add(menuItem);
            }

            return list;
        }

        private MenuItem createPhoneNumberMenuItem(string type,Framework.Tel number,ControlTemplate menuTemplate)
        {
            // An empty number yields no item, and the caller skips null, so missing numbers leave
            // no gap in the menu.
            if (AddinURI.IsNullOrEmpty( number))
                return null;

            string prefix;
            Image image;
            if(type.Equals("Work"))
            {
                // The localized tag has ": " removed, so a tag such as "Mobile: " becomes "Mobile"
                // and can sit alone on the label line.
                prefix = myLanguageManager.GetDisplayText("String_WorkTag").Replace(": ", string.Empty);
                image = ImageToDisplay("Work");
            }
            else if(type.Equals("Home"))
            {
                prefix = myLanguageManager.GetDisplayText("String_HomeTag").Replace(": ", string.Empty);
                image = ImageToDisplay("Home");
            }
            else if(type.Equals("Mobile"))
            {
                prefix = myLanguageManager.GetDisplayText("String_MobileTag").Replace(": ", string.Empty);
                image = ImageToDisplay("Mobile");
            }
            else if(type.Equals("Other"))
            {
                prefix = myLanguageManager.GetDisplayText("String_OtherTag").Replace(": ", string.Empty);
                image = ImageToDisplay("Other");
            }
            else if(type.Equals("Workvideo"))
            {
                // The video item reuses the work tag; only its image and Name tell it apart from
                // the plain work item.
                prefix = myLanguageManager.GetDisplayText("String_WorkTag").Replace(": ", string.Empty);
                image = ImageToDisplay("Workvideo");
            }
            else
            {
                // An unrecognised type string produces no item, the same as an empty number.
                return null;
            }

            TextBlock tb = new TextBlock();
            string dialableNumber = null;
            // The provider type decides which form of the number is shown: IPODialableNumber for
            // the "iporest" provider, DiallableNumber for any other.
            if(myPreferredDeviceManager.GetPreferredProvider().GetProviderType().Equals(ProviderType.GetProviderType("iporest")))
            {
                dialableNumber = number.IPODialableNumber;
            }
            else
            {
                dialableNumber = number.DiallableNumber;
            }
            // The label run ends in a newline, so the TextBlock shows the label on one line and
            // the number below it.
            tb.Inlines.Add(new Run()
                                {
                                    FontFamily = GUIConstants.FontFamily,
                                    FontStyle= System.Windows.FontStyles.Italic,
                                    FontSize = ItalicFont,
                                    Text = prefix + "\n", 
                                    Foreground = myCCDecorator.GetItalicForeGroundColorBrush
                                }
                           );
            tb.Inlines.Add(new Run()
                                {
                                    FontFamily = GUIConstants.FontFamily,
                                    FontStyle= System.Windows.FontStyles.Normal,
                                    FontSize = RegularFont,
                                    Text = dialableNumber, 
                                    Foreground = myCCDecorator.GetForeGroundColorBrush
                                }
                           );		

            tb.VerticalAlignment = VerticalAlignment.Center; 
            tb.HorizontalAlignment = HorizontalAlignment.Left;

			// Name carries the type string, for example "Workvideo" or "Home".
			MenuItem mi = new MenuItem
            {
                Template = menuTemplate,
                Header = tb,
                Icon = image,
                Name = type
            };
			
            return mi;
        }
    }

    #endregion contact card class

    #region Lync2010 Option button handler class 

    // handles the options button of the CCBar, offering transfer, extend and conference menus
    public class OptionButtonHandler : CCBButtonHandler
    {
        #region Members

        /// <summary>
        /// Set by UpdateState to whether conference or transfer is allowed; it gates the click, the
        /// hover image and the button's visibility.
        /// </summary>
        private bool active = false;
        /// <summary>
        /// Looked up on each click, before BuildOptionMenu(true), the only place the menu click
        /// handlers are attached, so those handlers always find it set.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup optionPopup;
        /// <summary>
        /// Rebuilt on every BuildOptionMenu call; holds the top-level popup entries in display
        /// order.
        /// </summary>
        private List<UIElement> uiElements;

        #endregion Members

        #region Constructor

        public OptionButtonHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar, CCBarHandler ccBarHandler) : base(bootstrapper, ccBar, ccBarHandler) { }

        #endregion Constructor

        #region Methods

        public override void Init()
        {
            base.Init();
            MyButton.Content = myImageStore.CCBEllipsesIdleImage;
            // The button starts hidden; SetImageVisibility shows it once UpdateState finds
            // something to offer.
            MyButton.Visibility = Visibility.Collapsed;
        }

        // cleanup the button
        public override void CleanUp()
        {
            MyButton.Content = null;
            base.CleanUp();
        }

        /// <summary>
        /// Options button click event handler
        /// </summary>
        /// <param name="sender"></param>
        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            if (active)
            {
                optionPopup = (System.Windows.Controls.Primitives.Popup)MyCCBar.FindName("CCBarOptionsPopup");
                optionPopup.PlacementTarget = MyButton;
                optionPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                // Subscribed on each open and removed again in Popup_Closed, so one handler is
                // attached per open popup.
                optionPopup.Closed += new EventHandler(Popup_Closed);
                System.Windows.Controls.Border optionPopupBdr = (System.Windows.Controls.Border)MyCCBar.FindName("CCBarOptionsPopupBorder");
                // The popup opens only when the building pass produced at least one item.
                optionPopup.IsOpen = BuildOptionMenu(true) > 0;
                MyButton.Content = myImageStore.CCBEllipsesActiveMOImage;
                // The button stays disabled while the popup is open; Popup_Closed enables it
                // again.
                MyButton.IsEnabled = false;
            }
        }

        // creates the image shown beside a menu item
        private Image BuildMenuImage(System.Windows.Media.Imaging.BitmapImage bImage)
        {
            Image i = new Image();
            
            // With no bitmap an empty Image is returned, so callers always get an icon object.
            if (bImage != null)
            {
                i.Source = bImage;
                i.MaxHeight = 22;
                // move it over a tad so it lines up with M and not Ma
                i.Margin = new System.Windows.Thickness(0, 0, 3, 0);
                i.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            return i;
        }


        /// <summary>
        /// Works in two modes. With buildMenus false it only counts the entries that would be
        /// offered, leaving the menu items null; with true it also builds them and puts them in the
        /// popup grid. Example: with three service conversations, one of them this bar's, and
        /// transfer, extend and conference all enabled (conference not Join), it counts 2 transfer
        /// items, 1 extend item and 2 conference items, returning 5.
        /// </summary>
        private int BuildOptionMenu(bool buildMenus)
        {
            int itemCount = 0;

            uiElements = new List<UIElement>();

            #region Transfer menu
            // TRANSFER
            if (CallTransferEnabled)
            {
                MenuItem transferMenuTop = null;

                if (buildMenus)
                {
                    // add the top level menu
                    transferMenuTop = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_TransferMenuLabel"),BuildMenuImage(myImageStore.TransferCallImage));
                    transferMenuTop.Template = (ControlTemplate)MyCCBar.FindResource("LyncMenuItem");
                    uiElements.Add(transferMenuTop);
                }

                // add transfer possibilities
                itemCount += BuildTransferMenuItems(transferMenuTop);

                #region Extend menu
                //extend call
                if (MyBootStrapper.ConfigurationDataManager.AdminEnableExtendCall)
                {
                    if (buildMenus)
                    {
                        // add option to new party
                        MenuItem extendItem = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_ExtendCallLabel"), null);
                        extendItem.Click += new RoutedEventHandler(HandleExtendMenuClick);
                        transferMenuTop.Items.Add(extendItem);
                    }
                    itemCount++;
                }
                #endregion
            }

            #endregion

            #region Conference menu

            // CONFERENCE
            if (ConferenceCallEnabled)
            {
                ConferenceButtonType conferenceMenuType = MyBootStrapper.ConversationManager.DisplayConferenceButton(MyCCBar.MyConversation);

                // Any value other than Join or Disabled builds a submenu listing other
                // conversations; Join offers a single leaf item; Disabled adds nothing.
                switch (conferenceMenuType)
                {
                    default:
                        {
                            MenuItem conferenceMenuTop = null;

                            if (buildMenus)
                            {
                                conferenceMenuTop = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_ConferenceMenuLabel"), BuildMenuImage(myImageStore.ConferenceImage));
                                conferenceMenuTop.Template = (ControlTemplate)MyCCBar.FindResource("LyncMenuItem");
                                uiElements.Add(conferenceMenuTop);
                            }
                            itemCount += BuildConferenceMenuItems(conferenceMenuTop);
                            break;
                        }
                    case ConferenceButtonType.Join:
                        {
                            if (buildMenus)
                            {
                                // add leaf level button to direct join only one conversation
                                MenuItem conferenceItem = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_ConferenceToolTip"), BuildMenuImage(myImageStore.ConferenceImage));
                                conferenceItem.Template = (ControlTemplate)MyCCBar.FindResource("LyncLeafMenuItem");
                                conferenceItem.Click +=new RoutedEventHandler(Conference_MouseLeftButtonDown);
                                uiElements.Add(conferenceItem);
                            }
                            itemCount++;

                            break;
                        }
                    case ConferenceButtonType.Disabled:
                        break;
                }
            }
            #endregion

            #region Create grid entries

            if (buildMenus)
            {
                // add the elements into the menu
                Grid ccbOptionsGrid = (Grid)MyCCBar.FindName("CCBarOptionsPopupGrid");
                int row = 0;

                // Children are cleared before re-adding, and each element gets a new row in
                // insertion order: transfer first, then conference.
                ccbOptionsGrid.Children.Clear();

                foreach (UIElement ele in uiElements)
                {
                    RowDefinition rd = new RowDefinition();
                    ccbOptionsGrid.RowDefinitions.Add(rd);
                    Grid.SetRow(ele, row++);
                    ccbOptionsGrid.Children.Add(ele);
                }
            }
        #endregion

            return itemCount;
        }

        // join a conference directly
        private void Conference_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            MenuItem source = (MenuItem)sender;
            // Disabling the item keeps a second click from requesting the join again.
            source.IsEnabled = false;
            // Dropped IM sessions are restored before the conference is joined.
            CheckForDroppedIMSessions();
            MyBootStrapper.ConversationManager.JoinConference(MyCCBar.MyConversation);
        }

        // extend an existing call
        private void HandleExtendMenuClick(object sender, RoutedEventArgs e)
        {
            // The popup closes first, even when the device-switch check below stops the action.
            optionPopup.IsOpen = false;

            // Check for Switching Mode (To SoftPhone/Desk Phone) event in progress and update the CCbar to default state.
            if (MyBootStrapper.PreferredDeviceManager.SwitchModeInProgress)
            {
                MyCCBar.updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater");
                return;
            }

            MyBootStrapper.ConversationManager.ExtendCall(MyCCBar.MyConversation);
        }

        // populate the transfer menu items
        private int BuildTransferMenuItems(MenuItem menu)
        {
            IList<IConversation> convs = MyBootStrapper.ConversationManager.GetConversationsForServices();
            int itemCount = 0;

            foreach (IConversation conv in convs)
            {
                // don't include the conversation from which we select Transfer
                if (conv != MyCCBar.MyConversation)
                {
                    if (menu != null)
                    {
                        // The item is labelled with the first participant's name, and the click
                        // handler reads the conversation back from the item's Tag.
                        IContact con = (IContact)conv.Participants.Values.First();
                        MenuItem item = WidgetUtilities.BuildMenuItem(con.Name, conv);
                        item.Click += new RoutedEventHandler(HandleTransferMenuClick);
                        menu.Items.Add(item);
                    }
                    itemCount++;
                }
            }

            return itemCount;
        }

        // handle transfer call menu item click
        private void HandleTransferMenuClick(object sender, RoutedEventArgs e)
        {
            // close the popup
            optionPopup.IsOpen = false;

            // The clicked item is taken from e.Source and its Tag gives the target conversation
            // for the transfer.
            MenuItem menuItem = (MenuItem)e.Source;
            IConversation conv = (IConversation)menuItem.Tag;
          
            // Check for Switching Mode (To SoftPhone/Desk Phone) event in progress and update the CCbar to default state.
            if (MyBootStrapper.PreferredDeviceManager.SwitchModeInProgress)
            {
                MyCCBar.updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater");
                return;
            }

            MyBootStrapper.ConversationManager.TransferCall(MyCCBar.MyConversation, conv);
        }

        // populate the conference menu items
        private int BuildConferenceMenuItems(MenuItem menu)
        {
            int cnt = 0;

            IList<IConversation> convs = MyBootStrapper.ConversationManager.GetConversationsForServices();
            foreach (IConversation conv in convs)
            {
                // don't include the active conversation in the potential conference list
                if (conv != MyCCBar.MyConversation)
                {
                    if (menu != null)
                    {
                        IContact con = (IContact)conv.Participants.Values.First();
                        MenuItem item = WidgetUtilities.BuildMenuItem(con.Name, conv);
                        item.Click += new RoutedEventHandler(HandleConferenceMenuClick);
                        menu.Items.Add(item);
                    }
                    cnt++;
                }
            }

            return cnt;
        }

        // handle conference menu item click
        private void HandleConferenceMenuClick(object sender, RoutedEventArgs e)
        {
            // close the popup
            optionPopup.IsOpen = false;

            MenuItem menuItem = (MenuItem)e.Source;
            IConversation conv = (IConversation)menuItem.Tag;

            // Check for Switching Mode (To SoftPhone/Desk Phone) event in progress and update the CCbar to default state.
            if (MyBootStrapper.PreferredDeviceManager.SwitchModeInProgress)
            {
                MyCCBar.updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater");
                return;
            }
            
            // when video's up and you want to start a conference from the video window
            // it really must be a fresh conference and we can't barge in for the video over the new conference call
            if (MyCCBar.MyVideoWindow != null && MyCCBar.MyVideoWindow.VideoControlViewModel != null)
            {
                // The video session is stopped only if it has not ended, a video manager exists
                // and the client is not a SIP endpoint; the video portion is collapsed whenever a
                // video window and view model exist.
                if((!VideoControlModelState.IsVideoEnded(MyCCBar.MyVideoWindow.VideoControlViewModel.State)) && (MyBootStrapper.VideoManager != null) && (!MyBootStrapper.ConfigurationDataManager.IsSIPEndPoint))
                {
                    MyCCBar.MyVideoWindow.VideoControlViewModel.StopVideoSession();
                }
                MyCCBar.CollapseVideoPortion(true);
            }
            CheckForDroppedIMSessions();
            MyBootStrapper.ConversationManager.JoinConference(MyCCBar.MyConversation,conv);
        }

        // user dismissed the popup so reset their ccbar control
        private void Popup_Closed(object sender, EventArgs e)
        {
            // Visibility is recomputed here because the call state may have changed while the
            // popup was open.
            SetImageVisibility();
            MyButton.Content = myImageStore.CCBEllipsesIdleImage;
            MyButton.IsEnabled = true;
            optionPopup.Closed -= new EventHandler(Popup_Closed);
        }

        // mouse is over the button
        protected override void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (active)
            {
                MyButton.Content = myImageStore.CCBEllipsesActiveMOImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBEllipsesMOImage;
            }
        }

        // mouse left the button
        protected override void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBEllipsesIdleImage;
            SetImageVisibility();
        }

        private void SetImageVisibility()
        {
            int itemCount = BuildOptionMenu(false);

            // Shown only when active, the state is neither HELD nor IDLE and at least one entry
            // would be offered.
            if (active && myCCBHandler.MyState != CCBarHandler.State.HELD && myCCBHandler.MyState != CCBarHandler.State.IDLE && itemCount > 0 )
            {
                // Add additional state check for SIP endpoint since
                // Conference call buttons are visible in Calling state too. 
                if (!MyBootStrapper.ConfigurationDataManager.IsSIPEndPoint
                    || myCCBHandler.MyState != CCBarHandler.State.CALLING)
                    MyButton.Visibility = Visibility.Visible;
                else
                    MyButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                MyButton.Visibility = Visibility.Collapsed;
            }
        }

        public override void UpdateState()
        {
            // Must run before SetImageVisibility, which reads active.
            active = ConferenceCallEnabled || CallTransferEnabled;
            SetImageVisibility();
        }

        private bool ConferenceCallEnabled
        {
            get { return (MyBootStrapper.ConversationManager.DisplayConferenceButton(MyCCBar.MyConversation) != ConferenceButtonType.Disabled); }
        }

        private bool CallTransferEnabled
        {
            // True when the manager offers transfer for this conversation or when extend call is
            // enabled by the administrator.
            get { return (MyBootStrapper.ConversationManager.DisplayTransferButton(MyCCBar.MyConversation) || MyBootStrapper.ConfigurationDataManager.AdminEnableExtendCall); }
        }

        // check if any dropped IM sessions and restore them
        private void CheckForDroppedIMSessions()
        {
            List<IConversation> IMsessions = MyBootStrapper.ConversationManager.DroppedIMsessions;
            if (IMsessions.Count > 0)
            {
                foreach (IConversation conversation in IMsessions)
                {
                    // Each dropped session is sent the localized restore message through its
                    // native conversation; the cast assumes each entry is a LyncAddinConversation.
                    ConversationUtils.SendIMMessage(((LyncAddinConversation)conversation).NativeConversation, MyBootStrapper.LanguageManager.GetDisplayText("String_RestoreIM"));
                }

                // The manager's list is cleared after sending, so each session is sent the message
                // once.
                MyBootStrapper.ConversationManager.DroppedIMsessions.Clear();
            }

        }
        #endregion
    };
    #endregion

}
