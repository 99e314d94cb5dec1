/*
 * Drives a collaboration-bar button that opens a popup menu of conference actions, using the
 * bridge number, passcodes and URLs held in DockCollabButtonHandler's static properties.
 * HandleClick takes the popup and its grid from the CollabControlHandler's panel and fills one
 * grid row per menu item. The two dial-in entries appear only while the bar handler is IDLE; the
 * launch entry always appears. Each menu action closes the popup and calls CleanupPopUp, which
 * restores the idle image and detaches the Closed handler. Calls are placed by building a contact
 * from the bridge number that carries the host passcode as its DTMF string.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.ServiceLocation;
using Framework;
using LyncAddin;
using static LyncAddin.NativeAPI;

namespace Lync2013Addin
{
    public class DialLaunchButtonHandler : CCBButtonHandler
    {
        /// <summary>
        /// Supplies the collaboration bar, the panel holding the popup and grid, and the bar
        /// handler whose state decides which entries the menu has.
        /// </summary>
        private CollabControlHandler ccHandler;
        /// <summary>
        /// Taken from the panel on each click; it stays null until the first click, which
        /// IsPopupOpen checks for.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup dlPopup;

        public DialLaunchButtonHandler(IBootstrapper bootstrapper, CollabControlHandler cc)
            : base(bootstrapper)
        {
            ccHandler = cc;
            // Set before Init runs, because Init reads the language manager from MyCCBar for the
            // tooltip.
            MyCCBar = cc.CCBar;

            Init();
        }

        public override void Init()
        {
            base.Init();

            MyButton.Height = 20;
            MyButton.Width = 35;
            MyButton.Margin = new Thickness(11, 5, 7, 10);
            MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_InitiateCollaboration");
            MyButton.Content = myImageStore.CCBCollabDialLaunchIdleImage;
        }

        public override void CleanUp()
        {
            MyButton.Content = null;
            dlPopup = null;
            ccHandler = null;
            base.CleanUp();
        }

        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBCollabDialLaunchMOImage;
        }

        protected override void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBCollabDialLaunchIdleImage;
        }

        public bool IsPopupOpen
        {
            get
            {
                if (dlPopup != null)
                    return dlPopup.IsOpen;
                else
                    return false;
            }
        }

        private void PopupClosed(object sender, EventArgs e)
        {
            CleanupPopUp();
        }

        private void CleanupPopUp()
        {
            MyButton.Content = myImageStore.CCBCollabDialLaunchIdleImage;
            // Paired with the subscription made on each open in HandleClick, so that reopening the
            // popup does not add another PopupClosed handler.
            dlPopup.Closed -= PopupClosed;
        }

        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            MyButton.Content = myImageStore.CCBCollabDialLaunchMDImage;

            //  add the menu items and set the parent, show it then set the UI placement below
            dlPopup = ccHandler.dcw.collabPanel.DialLaunchPopup;
            dlPopup.PlacementTarget = MyButton;
            dlPopup.HorizontalOffset = 25;
            dlPopup.VerticalOffset = 5;
            dlPopup.Closed += PopupClosed;
            dlPopup.IsOpen = true;
            Grid myGrid = ccHandler.dcw.collabPanel.DialLaunchPopupGrid;

            List<UIElement> uiItems = new List<UIElement>();

            // Builds one row when the bar is not IDLE and three rows when it is.
            if (ccHandler.myCCBarHandler.MyState == CCBarHandler.State.IDLE)
            {
                MenuItem mi1 = BuildDialLaunchAndSendMenu();
                uiItems.Add(mi1);

                MenuItem mi2 = BuildDialToMyConferenceMenu();
                uiItems.Add(mi2);
            }

            MenuItem mi3 = BuildLaunchMyCollaborationMenu();
            uiItems.Add(mi3);

            // The grid is shared across opens, so its rows and children are cleared first. Each
            // item then gets its own new row, starting at row 0.
            int i = 0;
            myGrid.RowDefinitions.Clear();
            myGrid.Children.Clear();
            foreach (UIElement uiItem in uiItems)
            {
                RowDefinition rd = new RowDefinition();
                myGrid.RowDefinitions.Add(rd);
                Grid.SetRow(uiItem, i++);
                myGrid.Children.Add(uiItem);
            }
            MyButton.Content = myImageStore.CCBCollabDialLaunchMDImage;
        }

        private Image BuildMenuImage(BitmapImage bImage)
        {
            Image menuImage = new Image();
            // A null bitmap yields an empty, unsized Image, and the menu item is still built with
            // it.
            if (bImage != null)
            {
                menuImage.Source = bImage;
                menuImage.MaxHeight = 12;
                menuImage.Width = 19;
                menuImage.Margin = new Thickness(0, 0, 1, 0);
                menuImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
            return menuImage;
        }

        private MenuItem BuildDialLaunchAndSendMenu()
        {
            MenuItem mi1 = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_DialInLaunchSendDetails"), BuildMenuImage(myImageStore.CCBCollab3HeadedMenu));
            mi1.Click += DialLaunchAndSend_Click;
            return mi1;
        }

        private MenuItem BuildDialToMyConferenceMenu()
        {
            MenuItem mi2 = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_DialInToMyConference"), BuildMenuImage(myImageStore.CCBCollabPhoneMenu));
            mi2.Click += DialToMyConference_Click;
            return mi2;
        }

        private MenuItem BuildLaunchMyCollaborationMenu()
        {
            MenuItem mi3 = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_LaunchMyCollaboration"), BuildMenuImage(myImageStore.CCBCollabMenu));
            mi3.Click += LaunchMyCollaboration_Click;
            return mi3;
        }

        private void DialLaunchAndSend_Click(object sender, RoutedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, "DialLaunchButtonHandler: DialLaunchAndSend_Click():Calling MakeCall");
            // Dials the selected bridge first, then opens the host URL if one is set, then posts
            // the join details to the selected conversation.
            Makecall(DockCollabButtonHandler.SelectedBridgeNumber);

            if (!string.IsNullOrEmpty(DockCollabButtonHandler.SelectedHostURL))
            {
                // Process.Start opens the URL through the shell's default handler; the returned
                // Process, which can be null, is disposed at once.
                using (Process.Start(DockCollabButtonHandler.SelectedHostURL)) { }
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, "DialLaunchButtonHandler: DialLaunchAndSend_Click(): Launch URL " + DockCollabButtonHandler.SelectedHostURL);
            }

            if (!string.IsNullOrEmpty(DockCollabButtonHandler.SelectedParticipantURL))
            {
                // Builds a line of the form "bridge: number, participant passcode" followed by the
                // participant URL on the next line. It is sent only when a conversation with a
                // native object is selected.
                string collData = DockCollabButtonHandler.SelectedBridge + ": " + DockCollabButtonHandler.SelectedBridgeNumber + ", " + DockCollabButtonHandler.SelectedParticipantPasscode + Environment.NewLine + DockCollabButtonHandler.SelectedParticipantURL;
                if (MyCCBar != null)
                {
                    ILyncAddinConversation laConv = MyCCBar.GetSelectedConversation();
                    if (laConv != null && laConv.NativeConversation != null)
                    {
                        ConversationUtils.SendIMMessage(laConv.NativeConversation, collData);
                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, "DialLaunchButtonHandler: DialLaunchAndSend_Click: Send message for bridge " + DockCollabButtonHandler.SelectedBridge);
                    }
                }
            }

            dlPopup.IsOpen = false;
            CleanupPopUp();
        }

        private void DialToMyConference_Click(object sender, RoutedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, "DialLaunchButtonHandler: DialToMyConference_Click(): Calling Makecall ");
            Makecall(DockCollabButtonHandler.SelectedBridgeNumber);
            dlPopup.IsOpen = false;
            CleanupPopUp();
        }

        private void Makecall(string number)
        {
            // The bridge number is turned into a contact, and the host passcode is attached as
            // that contact's DTMF string.
            IContact dlContact = ((AddinContactManager)MyBootStrapper.ContactManager).BuildContactFromTel(new TelString(number));
            dlContact.DTMFString = DockCollabButtonHandler.SelectedHostPassCode;
            AddinURI addinURI = ((LyncAddinContactManager)MyBootStrapper.ContactManager).GetContactURI(dlContact);

            // When no URI can be derived for the built contact, nothing is dialled and nothing is
            // logged.
            if (addinURI != null)
            {
                ContactDictionary contactDict = new ContactDictionary();
                contactDict.Add(addinURI, dlContact);
                // Same selection as the contact-card call: Work when the built contact has a work
                // number, otherwise Other.
                string tel = "Work";
                if (dlContact.WorkTelUri == null)
                    tel = "Other";
                MyBootStrapper.ConversationManager.MakeCallFromContactCard(contactDict, tel, false, "");
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, "DialLaunchButtonHandler: Makecall() " + number);
            }
        }

        private void LaunchMyCollaboration_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(DockCollabButtonHandler.SelectedHostURL))
            {
                using (Process.Start(DockCollabButtonHandler.SelectedHostURL)) { }
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, "DialLaunchButtonHandler: LaunchMyCollaboration_Click() " + DockCollabButtonHandler.SelectedHostURL);
            }
            dlPopup.IsOpen = false;
            CleanupPopUp();
        }

    }

}
