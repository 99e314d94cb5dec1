/*
 * Manages one 36-pixel call button that floats over a contact row in the add-in window.
 * ShowContactCallButton converts the row's screen rectangle into canvas coordinates and shows the
 * button with a tooltip. Hovering opens the contact card beside the button, and clicking calls the
 * selected contact and closes the card. The event handlers and methods return early while the
 * button reference is null, so Init has to run first; CleanUp detaches the three handlers and
 * clears the references. Showing, repositioning and hiding share the selected contact, the last
 * row rectangle and the offsets saved when the button was shown.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Framework;
using Framework.Contracts;
using LyncAddin;
using LyncAddin.LyncContactCard;
using static LyncAddin.NativeAPI;

namespace Lync2013Addin
{
    public class ContactButtonHandler : IContactButtonHandler
    {
        IBootstrapper myBootStrapper;
        IContact selectedContact;
        Button myContactButton;
        /// <summary>
        /// Left position computed in ShowContactCallButton, kept so ResetContactCallButtonPos can
        /// shift the button when the window width changes.
        /// </summary>
        double contactNumberDirectButtonShowLeftOffset;
        /// <summary>
        /// Window width when the button was shown; the difference from the current width is added
        /// to the saved left offset.
        /// </summary>
        double contactButtonCanvasShowWidth;

        Window myWindow;

        /// <summary>
        /// Row rectangle the button is currently shown for; ShowContactCallButton compares against
        /// it to skip repeated positioning, and CurrentPosition returns it.
        /// </summary>
        Rect currentContactPos = default(Rect);
        /// <summary>
        /// Kept in a field so that CleanUp passes the same delegate instance to RemoveHandler.
        /// </summary>
        MouseButtonEventHandler contactMouseDownHandler;

        public ContactButtonHandler(IBootstrapper bootstrapper)
        {
            myBootStrapper = bootstrapper;
        }

        public void Init(Window addinWin, Button contactButton)
        {
            myWindow = addinWin;
            myContactButton = contactButton;

            myContactButton.Template = (ControlTemplate)myWindow.FindResource("LyncImageButton");
            myContactButton.Width = 36;
            myContactButton.Height = 36;
            myContactButton.Content = myBootStrapper.ImageStore.ContactIdleImage;
            myContactButton.Click += HandleContactClick;
            myContactButton.MouseEnter += HandleContactMouseEnter;
            this.contactMouseDownHandler = new MouseButtonEventHandler(HandleContactMouseDown);
            // Registered with handledEventsToo set to true because a WPF Button marks mouse-down
            // as handled during its click processing, so a plain subscription would not receive it
            // and the pressed image would never appear.
            myContactButton.AddHandler(UIElement.MouseDownEvent, this.contactMouseDownHandler, true);
        }

        public void CleanUp()
        {
            if (myContactButton != null)
            {
                myContactButton.Content = null;
                myContactButton.Click -= HandleContactClick;
                myContactButton.MouseEnter -= HandleContactMouseEnter;
                myContactButton.RemoveHandler(UIElement.MouseDownEvent, this.contactMouseDownHandler);
                this.contactMouseDownHandler = null;
            }

            myContactButton = null;
            myWindow = null;
        }

        /// <summary>
        /// Callback when the button is clicked.
        /// </summary>
        private void HandleContactClick(object sender, RoutedEventArgs e)
        {
            if (myContactButton == null)
                return;

            // When no URI is returned, no call is made, but the button is still hidden below.
            AddinURI addinURI = ((LyncAddinContactManager)myBootStrapper.ContactManager).GetContactURI(selectedContact);
            if (addinURI != null)
            {
                ContactDictionary contactDict = new ContactDictionary();
                contactDict.Add(addinURI, selectedContact);
                // Uses the work number when the contact has one, otherwise the number kind
                // labelled Other.
                string tel = "Work";
                if (selectedContact.WorkTelUri == null)
                    tel = "Other";
                myBootStrapper.ConversationManager.MakeCallFromContactCard(contactDict, tel, false, "");

                ((LyncAddinContactManager)myBootStrapper.ContactManager).CloseContactCard();
            }

            HideContactCallButton();
        }

        private void HandleContactMouseEnter(object sender, MouseEventArgs e)
        {
            if (myContactButton == null)
                return;

            myContactButton.Content = myBootStrapper.ImageStore.ContactMOImage;
            if (!((LyncAddinContactManager)myBootStrapper.ContactManager).IsContactCardVisible(selectedContact))
            {
                // Scales canvas coordinates by the presentation matrix and adds the unscaled
                // button width to the left edge. Example: with M11 of 1.5, a canvas left of 100
                // and a 36-wide button give X = 100 * 1.5 + 36 = 186. Y adds the dragging-area
                // height before scaling.
                Matrix matrix = Utilities.GetPresentationMatrix(myWindow);

                Win32Point p = new Win32Point();
                p.X = (int)((double)Canvas.GetLeft(myContactButton) * matrix.M11 + myContactButton.ActualWidth);
                p.Y = (int)((((double)Canvas.GetTop(myContactButton) + ((LyncUserOptionsPane)myWindow).DraggingAreaHeight)) * matrix.M22 );
                ((LyncAddinContactManager)myBootStrapper.ContactManager).showContactCard(p, selectedContact);
            }
        }

        private void HandleContactMouseDown(object sender, MouseEventArgs e)
        {
            if (myContactButton == null)
                return;

            myContactButton.Content = myBootStrapper.ImageStore.ContactMDImage;
        }

        public void HideContactCallButton()
        {
            if (myContactButton == null)
                return;
            // The button stays visible while the selected contact's card is open;
            // ContactCardClosed hides it later.
            if (!((LyncAddinContactManager)myBootStrapper.ContactManager).IsContactCardVisible(selectedContact))
            {
                myContactButton.Visibility = Visibility.Hidden;
            }
        }

        public void ShowContactCallButton(Rect contactPos, Rect listPos, IContact contact)
        {
            if (myContactButton == null)
                return;

            // Returns early for the same row when the button is already visible, so repeated calls
            // do not close and reopen the card.
            if (currentContactPos.Equals(contactPos) && myContactButton.Visibility == Visibility.Visible)
            {
                return;
            }
            // Hides the button for the previous contact (unless that contact's card is open) and
            // closes any card before the selected contact changes.
            HideContactCallButton();
            currentContactPos = contactPos;
            ((LyncAddinContactManager)myBootStrapper.ContactManager).CloseContactCard();
            selectedContact = contact;
            if (selectedContact != null)
            {
                // Divides by the matrix scale to turn pixels into window-relative units. Example:
                // scale 1, window Left 0, drag area 20, row Left 10, Top 100, Width 200, Height
                // 40. Then conTop = (40 - 36) / 2 + 100 = 102, the top offset is 102 - 20 - 5 =
                // 77, and left = 10 - 5 + 164 - 4 = 165. This centres the button vertically at the
                // row's right end.
                Matrix matrix = Utilities.GetPresentationMatrix(myWindow);
                double yOrg = myWindow.Top + ((LyncUserOptionsPane)myWindow).DraggingAreaHeight;
                double conTop = ((contactPos.Height / matrix.M22 - 36) / 2 + contactPos.Top / matrix.M22);
                double conTopOffSet = conTop - yOrg - 5;
                double conLeft = contactPos.Left / matrix.M11 - myWindow.Left - 5 + (contactPos.Width / matrix.M11 - 36) - 4;
                contactNumberDirectButtonShowLeftOffset = conLeft;
                contactButtonCanvasShowWidth = myWindow.Width;
                string TooltipValue = myBootStrapper.LanguageManager.GetDisplayText("String_Call") + " " + selectedContact.Name;

                Tel testTel = selectedContact.WorkTelUri;
                if (testTel != null)
                {
                    // With the iporest provider the tooltip keeps the call text and appends the
                    // dialable number. With any other provider it is replaced by the work number's
                    // display form. Without a work number it stays as the call text.
                    if (myBootStrapper.PreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("iporest")))
                    {
                        TooltipValue = TooltipValue + " @ " + testTel.IPODialableNumber;
                    }
                    else
                    {
                        TooltipValue = testTel.DisplayNumber;
                    }
                }
                ToolTip toolTip = new ToolTip();
                toolTip.Content = TooltipValue;
                toolTip.Placement = PlacementMode.Right;

                myContactButton.ToolTip = toolTip;
                myContactButton.Content = myBootStrapper.ImageStore.ContactIdleImage;
                Canvas.SetLeft(myContactButton, conLeft);
                Canvas.SetTop(myContactButton, conTopOffSet);
                myWindow.Topmost = true;
                myContactButton.Visibility = Visibility.Visible;
            }
        }

        public void ResetContactCallButtonPos()
        {
            if (myContactButton == null)
                return;

            if (myContactButton.Visibility == Visibility.Visible)
            {
                // Example: shown at width 300 with left 165, then widened to 350, the button moves
                // to 165 + 50 = 215, keeping its distance from the right edge.
                double addinWidth = myWindow.Width - contactButtonCanvasShowWidth;

                double btnLeft = contactNumberDirectButtonShowLeftOffset + (addinWidth);
                Canvas.SetLeft(myContactButton, btnLeft);
            }
        }

        public void ContactCardClosed()
        {
            if (myContactButton == null)
                return;

            myContactButton.Visibility = Visibility.Hidden;
        }

        // Is the button being currently interacted with
        public bool IsActive
        {
            // Reads the button directly, so it requires Init to have run and CleanUp not to have
            // run yet.
            get
            {
                return myContactButton.IsMouseOver;
            }
        }

        public bool IsShowing
        {
            get
            {
                if (myContactButton == null)
                    return false;

                return myContactButton.Visibility == Visibility.Visible;
            }
        }
        public Rect CurrentPosition
        {
            get
            {
                // Returns an empty Rect while the button is hidden, even though the last row
                // rectangle is still stored.
                if (this.IsShowing)
                    return currentContactPos;
                else
                    return default(Rect);
            }
        }
    }
}
