/*
 * Drives the ellipsis options button on the call control bar, which opens a popup menu offering
 * call extend, call transfer and conference actions for the bar's conversation. UpdateState sets
 * the active flag from the three feature checks and calls SetImageVisibility, which runs
 * BuildOptionMenu in count-only mode to decide whether the button shows. A click on an active
 * button runs BuildOptionMenu again in build mode, fills the popup grid and opens the popup. The
 * menu item handlers close the popup and call the conversation manager, and Popup_Closed restores
 * the button. The popup, the active flag and the element list are shared across these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;

using Framework;
using LyncAddin;
using static LyncAddin.NativeAPI;

namespace Lync2013Addin
{
    public class OptionButtonHandler : CCBButtonHandler
    {
        /// <summary>
        /// True when at least one of conference, transfer or extend is enabled and the bar is not
        /// in a remote state; HandleClick does nothing while it is false, and the mouse-over image
        /// depends on it.
        /// </summary>
        private bool active = false;
        /// <summary>
        /// Looked up from the bar on each click; the menu item handlers and Popup_Closed use it,
        /// and they are only reachable from the popup a click has opened.
        /// </summary>
        private Popup optionPopup;

        /// <summary>
        /// Top-level menu entries collected by BuildOptionMenu; replaced with a fresh list on every
        /// call, including count-only calls.
        /// </summary>
        private List<UIElement> uiElements;

        public OptionButtonHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar, CCBarHandler ccBarHandler)
            : base(bootstrapper, ccBar, ccBarHandler)
        {
        }

        public override void Init()
        {
            base.Init();
            MyButton.Content = myImageStore.CCBEllipsesIdleImage;
            // Starts hidden; UpdateState decides later whether it shows.
            MyButton.Visibility = Visibility.Collapsed;
        }

        public override void CleanUp()
        {
            // Content is cleared before the base cleanup runs.
            MyButton.Content = null;
            base.CleanUp();
        }

        protected override void HandleClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clicks are ignored while no option feature is enabled or the bar is in a remote
            // state.
            if (active)
            {
                optionPopup = (Popup)MyCCBar.FindName("CCBarOptionsPopup");
                optionPopup.PlacementTarget = MyButton;
                optionPopup.Placement = PlacementMode.Top;
                // Popup_Closed removes this handler again, so subscribing on each click does not
                // stack handlers; removing with a new delegate works because delegates compare
                // equal by target and method.
                optionPopup.Closed += new EventHandler(Popup_Closed);
                Border tBorder = (Border)MyCCBar.FindName("CCBarOptionsPopupBorder");

                int numOptions = BuildOptionMenu(true);

                // The popup only opens when at least one option was counted.
                optionPopup.IsOpen = numOptions > 0;

                MyButton.Content = myImageStore.CCBEllipsesActiveMOImage;
                // Disabled while the popup is open; Popup_Closed re-enables it and restores the
                // idle image.
                MyButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Returns an empty Image when no bitmap is given, so the menu item still receives an Image
        /// object; otherwise the image is capped at 22 pixels high with a 3 pixel right margin.
        /// </summary>
        private Image BuildMenuImage(BitmapImage bImage)
        {
            Image img = new Image();
            if (bImage != null)
            {
                img.Source = bImage;
                img.MaxHeight = 22;
                img.Margin = new Thickness(0, 0, 3, 0);
                img.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
            return img;
        }

        /// <summary>
        /// Counts the available options and, when buildMenus is true, also builds the menu entries
        /// and loads them into the popup grid; with false it is the counting pass used by
        /// SetImageVisibility. Extend counts one, single-action conference counts one, and the
        /// transfer or conference submenus count one per eligible other conversation.
        /// </summary>
        private int BuildOptionMenu(bool buildMenus)
        {
            int numOptions = 0;

            uiElements = new List<UIElement>();

            if (this.ExtendEnabled)
            {
                // Extend is counted whenever the preferred device type is not "telecommuter", but
                // its menu item is only added while the conversation state is "connected"; this
                // item is built in counting mode too.
                if (!(MyBootStrapper.PreferredDeviceManager.ActiveProvider.DeviceType.Equals("telecommuter")))
                {
                    if (MyCCBar.MyConversation.State == "connected")
                    {
                        MenuItem rm = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_ExtendCallLabel"), BuildMenuImage(myImageStore.ExtendCallImage));
                        rm.Click += new RoutedEventHandler(this.HandleExtendMenuClick);
                        uiElements.Add(rm);
                    }
                    numOptions++;
                }
            }

            if (this.CallTransferEnabled)
            {
                MenuItem tm = null;
                if (buildMenus)
                {
                    tm = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_TransferMenuLabel"), BuildMenuImage(myImageStore.TransferCallImage));
                    tm.Template = (ControlTemplate)MyCCBar.FindResource("LyncMenuItem");
                    uiElements.Add(tm);
                }
                // Passing null in counting mode makes BuildTransferMenuItems only count; with no
                // other eligible conversation the transfer entry is still added but adds zero.
                numOptions += this.BuildTransferMenuItems(tm);
            }

            if (this.ConferenceCallEnabled)
            {
                ConferenceButtonType cbtype = MyBootStrapper.ConversationManager.DisplayConferenceButton(MyCCBar.MyConversation);

                // None adds nothing, SingleAction adds one leaf item that joins a conference on
                // this conversation alone, and any other value adds a submenu listing other
                // conversations to merge with.
                switch (cbtype)
                {
                    case ConferenceButtonType.None:
                        break;
                    case ConferenceButtonType.SingleAction:
                        if (buildMenus)
                        {
                            MenuItem cm = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_ConferenceToolTip"), BuildMenuImage(myImageStore.ConferenceImage));
                            cm.Template = (ControlTemplate)MyCCBar.FindResource("LyncLeafMenuItem");
                            cm.Click += new RoutedEventHandler(this.Conference_MouseLeftButtonDown);
                            uiElements.Add(cm);
                        }
                        numOptions++;
                        break;
                    default:
                        MenuItem cmi = null;
                        if (buildMenus)
                        {
                            cmi = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_ConferenceMenuLabel"), BuildMenuImage(myImageStore.ConferenceImage));
                            cmi.Template = (ControlTemplate)MyCCBar.FindResource("LyncMenuItem");
                            uiElements.Add(cmi);
                        }
                        numOptions += this.BuildConferenceMenuItems(cmi);
                        break;
                }
            }

            if (buildMenus)
            {
                // The grid is emptied and rebuilt each time so entries from the previous opening
                // do not remain; each element gets its own row in list order, e.g. extend,
                // transfer and conference land in rows 0, 1 and 2.
                Grid grid = (Grid)MyCCBar.FindName("CCBarOptionsPopupGrid");
                int s = 0;
                grid.Children.Clear();
                grid.RowDefinitions.Clear();
                // add options to the buttons
                foreach (UIElement uie in uiElements)
                {
                    RowDefinition r = new RowDefinition();
                    grid.RowDefinitions.Add(r);
                    Grid.SetRow(uie, s++);
                    grid.Children.Add(uie);
                }
            }
            return numOptions;
        }

        private void Conference_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // A disabled WPF MenuItem raises no further Click, so the join is requested once for
            // this menu item.
            MenuItem m = (MenuItem)sender;
            m.IsEnabled = false;
            // Dropped IM sessions are notified before the join.
            this.CheckForDroppedIMSessions();
            MyBootStrapper.ConversationManager.JoinConference(MyCCBar.MyConversation);
        }

        private void HandleExtendMenuClick(object sender, RoutedEventArgs e)
        {
            optionPopup.IsOpen = false;
            // While the preferred device is switching modes the extend is not started; the control
            // pane shows a retry message instead.
            if (MyBootStrapper.PreferredDeviceManager.SwitchModeInProgress)
            {
                MyCCBar.updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
            }
            else
            {
                MyBootStrapper.ConversationManager.ExtendCall(MyCCBar.MyConversation);
                MyCCBar.EnableVideoControlPane(true);
                MyCCBar.UpdateExtendCallInProgress();
            }
        }

        private int BuildTransferMenuItems(MenuItem menu)
        {
            // Eligible targets are the manager's conversations except this bar's own and remote
            // sessions; e.g. four conversations, one being this call and one remote, yield two.
            IList<IConversation> convList = MyBootStrapper.ConversationManager.GetConversationsForServices();
            int numItems = 0;
            foreach (IConversation conv in convList)
            {
                if (conv == MyCCBar.MyConversation || conv.IsRemoteSession)
                    continue;
                if (menu != null)
                {
                    // The item is labelled with the first participant's name; First throws if a
                    // conversation has no participants. The click handler later reads the
                    // conversation back from the item's Tag.
                    IContact contact = conv.Participants.Values.First();
                    MenuItem am = WidgetUtilities.BuildMenuItem(contact.Name, conv);
                    am.Click += new RoutedEventHandler(this.HandleTransferMenuClick);
                    menu.Items.Add(am);
                }
                numItems++;
            }
            return numItems;
        }

        private void HandleTransferMenuClick(object sender, RoutedEventArgs e)
        {
            this.optionPopup.IsOpen = false;
            // The target conversation comes from the Tag of the clicked submenu item.
            IConversation conv = (IConversation)((MenuItem)e.Source).Tag;

            if (MyBootStrapper.PreferredDeviceManager.SwitchModeInProgress)
            {
                MyCCBar.updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
                return;
            }
            // Transfers this bar's call to the selected conversation.
            MyBootStrapper.ConversationManager.TransferCall(MyCCBar.MyConversation, conv);
        }

        private int BuildConferenceMenuItems(MenuItem menu)
        {
            int numItems = 0;
            // Uses the same eligibility rule as BuildTransferMenuItems, so the transfer and
            // conference submenus list the same conversations.
            IList<IConversation> convList = MyBootStrapper.ConversationManager.GetConversationsForServices();
            foreach (IConversation conv in convList)
            {
                if (conv == MyCCBar.MyConversation || conv.IsRemoteSession)
                {
                    continue;
                }

                if (menu != null)
                {
                    IContact contact = conv.Participants.Values.First();
                    MenuItem cm = WidgetUtilities.BuildMenuItem(contact.Name, conv);

                    cm.Click += new RoutedEventHandler(this.HandleConferenceMenuClick);
                    menu.Items.Add(cm);
                }
                numItems++;
            }
            return numItems;
        }

        private void HandleConferenceMenuClick(object sender, RoutedEventArgs e)
        {
            this.optionPopup.IsOpen = false;
            IConversation conv = (IConversation)((MenuItem)e.Source).Tag;

            if (MyBootStrapper.PreferredDeviceManager.SwitchModeInProgress)
            {
                MyCCBar.updateControlPaneToIdleWithRetryInfo("String_SwitchingModeMakeCallLater", true);
                return;
            }

            //Stop Video if it is going on...
            //To make conference no media issue, we need to stop video...
            if (MyCCBar.MyVideoWindow != null && MyCCBar.MyVideoWindow.VideoControlViewModel != null)
            {
                // Video is stopped only when it has not already ended, a video manager exists and
                // the endpoint is not SIP; the video area is collapsed whenever the window and its
                // view model exist.
                if (!VideoControlModelState.IsVideoEnded(MyCCBar.MyVideoWindow.VideoControlViewModel.State)
                    && MyBootStrapper.VideoManager != null && !MyBootStrapper.ConfigurationDataManager.IsSIPEndPoint)
                {
                    MyCCBar.MyVideoWindow.VideoControlViewModel.StopVideoSession();
                }
                MyCCBar.CollapseVideoPortion(true);
            }

            this.CheckForDroppedIMSessions();

            // Merges the selected conversation into a conference with this bar's conversation.
            MyBootStrapper.ConversationManager.JoinConference(MyCCBar.MyConversation, conv);

        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            // Recomputes visibility after the popup closes, then restores the idle image and
            // re-enables the button.
            this.SetImageVisibility();
            MyButton.Content = myImageStore.CCBEllipsesIdleImage;
            MyButton.IsEnabled = true;
            // Pairs with the subscription made on every click.
            this.optionPopup.Closed -= new EventHandler(Popup_Closed);
        }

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

        protected override void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBEllipsesIdleImage;
            // Leaving the button also re-runs the counting pass, so visibility follows the current
            // options.
            this.SetImageVisibility();
        }

        private void SetImageVisibility()
        {
            // Counting pass only; the popup grid is left untouched.
            int numOptions = BuildOptionMenu(false);

            //If there is no option menu, we should not show the option button.
            if (active
                 && myCCBHandler.MyState != CCBarHandler.State.HELD
                 && myCCBHandler.MyState != CCBarHandler.State.IDLE
                 && numOptions > 0)
            {
                // A SIP endpoint in the CALLING state hides the button even when options exist;
                // e.g. HELD always hides it, CALLING hides it only for a SIP endpoint.
                if (MyBootStrapper.ConfigurationDataManager.IsSIPEndPoint
                         && myCCBHandler.MyState == CCBarHandler.State.CALLING)
                {
                    MyButton.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                //Set visible
                MyButton.Visibility = System.Windows.Visibility.Visible;
                return;
            }
            MyButton.Visibility = Visibility.Collapsed;
        }

        public override void UpdateState()
        {
            // The first pass sets visibility before the remote check.
            active = ConferenceCallEnabled || this.CallTransferEnabled || this.ExtendEnabled;

            SetImageVisibility();

            // In a remote state the button is forced hidden and inactive, overriding the
            // visibility just set.
            if (myCCBHandler.IsRemoteState())
            {
                active = false;
                MyButton.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            active = ConferenceCallEnabled || CallTransferEnabled || ExtendEnabled;
            SetImageVisibility();
        }

        private bool ConferenceCallEnabled
        {
            get
            {
                ConferenceButtonType cb = MyBootStrapper.ConversationManager.DisplayConferenceButton(MyCCBar.MyConversation);
                // Any button type other than None enables conference options.
                return cb == ConferenceButtonType.None ? false : true;
            }
        }

        private bool CallTransferEnabled
        {
            get
            {
                return MyBootStrapper.ConversationManager.DisplayTransferButton(MyCCBar.MyConversation);
            }
        }

        private bool ExtendEnabled
        {
            get
            {
                return MyBootStrapper.ConversationManager.ExtendCallFeatureIsEnabled();
            }
        }

        private void CheckForDroppedIMSessions()
        {
            // Each dropped session is sent the localized restore text through its native
            // conversation, then the list is cleared so a later join does not resend it; every
            // entry must be a LyncAddinConversation or the cast throws.
            List<IConversation> convList = MyBootStrapper.ConversationManager.DroppedIMsessions;

            if (convList.Count > 0)
            {
                foreach (IConversation conv in convList)
                {
                    ConversationUtils.SendIMMessage(((LyncAddinConversation)conv).NativeConversation, MyBootStrapper.LanguageManager.GetDisplayText("String_RestoreIM"));
                }
                MyBootStrapper.ConversationManager.DroppedIMsessions.Clear();
            }
        }
    }
}
