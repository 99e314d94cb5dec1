/*
 * A call control bar button that opens a popup with three menu items. Each item posts bridge
 * details, read from static DockCollabButtonHandler fields, as an instant message into the bar's
 * selected conversation. The popup and its grid belong to the CollabControlHandler's collab panel;
 * each click takes them over, rebuilds the grid rows and subscribes to Closed. Every menu handler
 * closes the popup and calls CleanupPopUp, which restores the idle image and detaches the Closed
 * handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Lync.Model.Conversation;
using Framework;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Text;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using System.Diagnostics;
using LyncAddin.NativeAPI;


namespace Lync2013Addin
{
    public class SendCollabDetailsButtonHandler : CCBButtonHandler
    {
        private CollabControlHandler ccHandler;
        /// <summary>
        /// Set on each click to the panel's shared SendDetailsPopup; it is null before the first
        /// click and after CleanUp.
        /// </summary>
        private Popup dlPopup;

        public SendCollabDetailsButtonHandler(IBootstrapper bootstrapper, CollabControlHandler cc)
            : base(bootstrapper)
        {
            ccHandler = cc;
            MyCCBar = cc.CCBar;
            // Init runs after MyCCBar is assigned, because it reads MyCCBar.MyLanguageManager for
            // the tooltip.
            Init();
        }

        public override void Init()
        {
            base.Init();
            MyButton.Height = 20;
            MyButton.Width = 35;
            MyButton.Margin = new Thickness(11, 5, 12, 10);
            MyButton.Content = myImageStore.CCBSendDetailsIdleImage;
            MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_SharemyBridge");
            MyButton.Visibility = Visibility.Visible;
        }

        public override void CleanUp()
        {
            // CleanupPopUp dereferences dlPopup, so it is called only while the popup exists and
            // is open.
            if (IsPopupOpen)
            {
                CleanupPopUp();
            }
            dlPopup = null;
            ccHandler = null;
            base.CleanUp();
        }

        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBSendDetailsMOImage;
        }

        protected override void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBSendDetailsIdleImage;
        }

        public Boolean IsPopupOpen
        {
            get {
                return ((dlPopup != null) && dlPopup.IsOpen);
            }
        }

        private void PopupClosed(Object sender, EventArgs e)
        {
            CleanupPopUp();
        }

        /// <summary>
        /// Can run twice per menu click: setting IsOpen to false raises Closed, which calls this,
        /// and then the handler calls it again. The second -= has no effect.
        /// </summary>
        private void CleanupPopUp()
        {
            MyButton.Content = myImageStore.CCBSendDetailsIdleImage;
            dlPopup.Closed -= PopupClosed;
        }
        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            MyButton.Content = myImageStore.CCBSendDetailsMDImage;
            dlPopup = ccHandler.dcw.collabPanel.SendDetailsPopup;
            dlPopup.PlacementTarget = MyButton;
            dlPopup.HorizontalOffset = 25;
            dlPopup.VerticalOffset = 5;
            // Subscribed before opening so that any later close restores the idle image.
            // CleanupPopUp removes it again, so handlers do not pile up across clicks.
            dlPopup.Closed += PopupClosed;
            dlPopup.IsOpen = true;
            Grid collabPopupGrid = ccHandler.dcw.collabPanel.SendDetailsPopupGrid;
            List<UIElement> children = new List<UIElement>();
            MenuItem item;
            item = BuildSendAllDetailsMenu();
            children.Add(item);
            item = BuildSendDialInDetailsMenu();
            children.Add(item);
            item = BuildSendCollaborationDetailsMenu();
            children.Add(item);
            int row = 0;
            RowDefinition rowDef;
            // The panel grid is shared, so old rows and items are cleared first; otherwise each
            // click would add three more items.
            collabPopupGrid.RowDefinitions.Clear();
            collabPopupGrid.Children.Clear();
            foreach (UIElement child in children)
            {
                rowDef = new RowDefinition();
                collabPopupGrid.RowDefinitions.Add(rowDef);
                // Places the items in rows 0, 1 and 2 in the order all details, dial-in details,
                // collaboration details.
                Grid.SetRow(child, row++);
                collabPopupGrid.Children.Add(child);
            }
            MyButton.Content = myImageStore.CCBSendDetailsMDImage;
        }
        /// <summary>
        /// Returns an empty Image when bImage is null, so a missing icon leaves a blank slot
        /// instead of failing.
        /// </summary>
        private Image BuildMenuImage(BitmapImage bImage)
        {
            Image image = new Image();
            if (bImage != null)
            {
                image.Source = bImage;
                image.MaxHeight = 12;
                image.Width = 19;
                image.Margin = new Thickness(0, 0, 1, 0);
                image.HorizontalAlignment = HorizontalAlignment.Left;
            }
            return image;

        }
        private MenuItem BuildSendAllDetailsMenu()
        {
            MenuItem allDetailsMenuItem = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_SendAllDetails"), BuildMenuImage( myImageStore.CCBCollabAirplaneMenu));
            allDetailsMenuItem.Click += new RoutedEventHandler(SendAllDetails_Click);
            return allDetailsMenuItem;
        }

        private MenuItem BuildSendDialInDetailsMenu()
        {
            MenuItem dialInDetailsMenuItem = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_SendDialInDetails"), BuildMenuImage(myImageStore.CCBCollabPhoneMenu));
            dialInDetailsMenuItem.Click += new RoutedEventHandler(SendDialInDetails_Click);
            return dialInDetailsMenuItem;
        }

        private MenuItem BuildSendCollaborationDetailsMenu()
        {
            MenuItem collabDetailsMenuItem = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_SendCollaborationDetails"), BuildMenuImage( myImageStore.CCBCollabMenu));
            collabDetailsMenuItem.Click += new RoutedEventHandler(SendCollaborationDetails_Click);
            return collabDetailsMenuItem;
        }

        /// <summary>
        /// With bridge "B", number "N" and passcode "P", this sends "B: N, P", plus the participant
        /// URL on a new line when one is set.
        /// </summary>
        private void SendAllDetails_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DockCollabButtonHandler.SelectedBridge).Append(": ");
            sb.Append(DockCollabButtonHandler.SelectedBridgeNumber).Append(", ").Append(DockCollabButtonHandler.SelectedParticipantPasscode);
            if (!String.IsNullOrEmpty(DockCollabButtonHandler.SelectedParticipantURL))
            {
                sb.AppendLine().Append(DockCollabButtonHandler.SelectedParticipantURL);
            }
            if (MyCCBar != null)
            {
                var cvsn = MyCCBar.GetSelectedConversation();
                if (cvsn != null)
                {
                    if (cvsn.NativeConversation != null)
                    {
                        ConversationUtils.SendIMMessage(cvsn.NativeConversation, sb.ToString());    //bridge phone numbers and PIN
                    }
                }
            }
            // The popup is closed and cleaned up even when no conversation was selected and
            // nothing was sent.
            dlPopup.IsOpen = false;
            CleanupPopUp();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "SendCollabDetailsButtonHandler: SendAllDetails_Click() " + DockCollabButtonHandler.SelectedBridge);
        }

        private void SendDialInDetails_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            // Unlike the all-details message, there is no space after the colon and no URL, so the
            // same values give "B:N, P".
            sb.Append(DockCollabButtonHandler.SelectedBridge).Append(":").Append(DockCollabButtonHandler.SelectedBridgeNumber).Append(", ").Append(DockCollabButtonHandler.SelectedParticipantPasscode);
            if (MyCCBar != null)
            {
                var cvsn = MyCCBar.GetSelectedConversation();
                if (cvsn != null)
                {
                    if (cvsn.NativeConversation != null)
                    {
                        ConversationUtils.SendIMMessage(cvsn.NativeConversation, sb.ToString());    //bridge phone numbers and PIN
                    }
                }
            }
            dlPopup.IsOpen = false;
            CleanupPopUp();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "SendCollabDetailsButtonHandler: SendDialInDetails_Click() " + DockCollabButtonHandler.SelectedBridge);
        }

        private void SendCollaborationDetails_Click(object sender, RoutedEventArgs e)
        {
            // Sends only the participant URL. When the URL is empty nothing is sent or logged, but
            // the popup is still closed.
            if (MyCCBar != null && !String.IsNullOrEmpty(DockCollabButtonHandler.SelectedParticipantURL))
            {
                var cvsn = MyCCBar.GetSelectedConversation();
                if (cvsn != null)
                {
                    if (cvsn.NativeConversation != null)
                    {
                        ConversationUtils.SendIMMessage(cvsn.NativeConversation, DockCollabButtonHandler.SelectedParticipantURL);    //bridge conference URL
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "SendCollabDetailsButtonHandler: SendCollaborationDetails_Click() " + DockCollabButtonHandler.SelectedParticipantURL);
                    }
                }
            }
            dlPopup.IsOpen = false;
            CleanupPopUp();
        }
    }
}
