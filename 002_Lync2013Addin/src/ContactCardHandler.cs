using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Lync2013Addin
{
    public class ContactCardHandler : LyncAddin.ContactCardHandler
    {
        #region fields
        private const double ItalicFont = 9.0;
        private const double RegularFont = 11.0;
        private DispatcherTimer stayOpenTimer;
        private bool isBridgeContactHighlighted;
        #endregion fields

        #region constructor
        public ContactCardHandler(IBootstrapper bootstrapper)
            : base(bootstrapper)
        {
        }
        #endregion constructor

        #region public methods
         /// <summary>
        /// Builds a contact menu for contacts
        /// </summary>
        /// <param name="con">The user whose contact info needs to be formatted in the contact list.</param>
        /// <param name="menuTemplate">The format of the menu.</param>
        /// <returns>The menu item contructed by this override.</returns>
        public override System.Collections.Generic.List<FrameworkElement> BuildContactList(IContact con, ControlTemplate menuTemplate)
        {
            List<FrameworkElement> menuItems = new List<FrameworkElement>();

            if (myVideoManager.VideoEnabled && con.WorkTelUri != null)
            {
                AddMenuText(menuItems, myLanguageManager.GetDisplayText(("String_VoiceVideo")));
                MenuItem menuVideo = createPhoneNumberMenuItem("Workvideo", con.WorkTelUri, menuTemplate);
                if (menuVideo != null)
                {
                    menuItems.Add(menuVideo);
                }

                AddMenuSeparator(menuItems);
                AddMenuText(menuItems, myLanguageManager.GetDisplayText(("String_VoiceCall")));
            }

            MenuItem menuItemWork = createPhoneNumberMenuItem("Work", con.WorkTelUri, menuTemplate);
            if (menuItemWork != null)
            {
                menuItems.Add(menuItemWork);
            }

            MenuItem menuItemMobile = createPhoneNumberMenuItem("Mobile", con.MobileTelUri, menuTemplate);
            if (menuItemMobile != null)
            {
                menuItems.Add(menuItemMobile);
            }

            MenuItem menuItemHome = createPhoneNumberMenuItem("Home", con.HomeTelUri, menuTemplate);
            if (menuItemHome != null)
            {
                menuItems.Add(menuItemHome);
            }

            MenuItem menuItemOther = createPhoneNumberMenuItem("Other", con.OtherTelUri, menuTemplate);
            if (menuItemOther != null)
            {
                menuItems.Add(menuItemOther);
            }

            return menuItems;
        }

        /// <summary>
        ///  Builds a contact menu for conference bridge contacts
        /// </summary>
        /// <param name="bridgeLineSet">The conference bridge contact lines.</param>
        /// <returns>The menu item contructed by this override.</returns>
        public override System.Collections.Generic.List<FrameworkElement> BuildBridgeContactList(List<Line> bridgeLineSet)
        {
            List<FrameworkElement> menuItems = new List<FrameworkElement>();

            Button disclosureButton = createDisclosureButton();
            MenuItem menuItem;

            foreach (Line line in bridgeLineSet)
            {
                menuItem = createBridgePhoneNumberMenuItem(line);
                disclosureButton.ContextMenu.Items.Add(menuItem);
            }

            menuItems.Add(disclosureButton);
            return menuItems;
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Builds a contact list item for a conference bridge line.
        /// The built list item contains formatted text for a menu item in the header; it is disabled
        /// and shown in italics when the line is in use, and carries the line as its data context.
        /// </summary>
        /// <param name="line">The line used to build a list item for the contact list.</param>
        /// <returns>The list item built from the contact.</returns>
        private MenuItem createBridgePhoneNumberMenuItem(Line line)
        {
            string text = myLanguageManager.GetDisplayText("String_MakeCallAs");

            if (line.Contact != null && line.Contact.Name != null)
            {
                text += line.Contact.Name;
            }
            else
            {
                text += line.LineLabel;
            }

            TextBlock tb = new TextBlock();
            tb.FontFamily = GUIConstants.FontFamily;
            tb.Height = 25;
            tb.MinWidth = 160;
            tb.FontStyle = FontStyles.Normal;
            tb.FontSize = 12;
            tb.Text = text;
            tb.TextAlignment = TextAlignment.Center;
            tb.Foreground = myCCDecorator.GetForeGroundColorBrush;
            tb.Background = myCCDecorator.GetBackgroundColorBrush;
            tb.VerticalAlignment = VerticalAlignment.Center;
            // -30 on the left side, -50 on the right side to get rid of the left and right column in the context menu.
            tb.Margin = new Thickness(-30, -10, -50, -10);
            tb.Padding = new Thickness(5);
            tb.MouseEnter += new MouseEventHandler(visibleNumber_MouseEnter);
            tb.MouseLeave += new MouseEventHandler(visibleNumber_MouseLeave);

            MenuItem menuItem2 = new MenuItem();
            menuItem2.Header = tb;
            menuItem2.VerticalAlignment = VerticalAlignment.Center;

            if (line.InUse)
            {
                menuItem2.IsEnabled = false;
                tb.FontStyle = FontStyles.Italic;
                tb.Foreground = myCCDecorator.GetItalicForeGroundColorBrush;
            }

            menuItem2.DataContext = line;
            return menuItem2;
        }

        /// <summary>
        /// Builds a contact list item for a phone number.
        /// The built list item contains formatted text for a menu item in the header; it also contains an
        /// icon that represents the menu item, a template for the menu's behavior, and a name that represents
        /// the context type of the menu item.
        /// </summary>
        /// <param name="type">The type of the phone number.</param>
        /// <param name="number">The phone number.</param>
        /// <param name="menuTemplate">The format of the menu.</param>
        /// <returns>The list item built from the phone number, or null if there is none.</returns>
        private MenuItem createPhoneNumberMenuItem(string type, Tel number, ControlTemplate menuTemplate)
        {
            if (AddinURI.IsNullOrEmpty(number))
            {
                return null;
            }

            string headerText;
            Image icon;
            if (type.Equals("Work")) // "Work"
            {
                headerText = myLanguageManager.GetDisplayText("String_WorkTag").Replace(": ", string.Empty);
                icon = ImageToDisplay("Work");

            }
            else if (type.Equals("Home")) // "Home"
            {
                headerText = myLanguageManager.GetDisplayText("String_HomeTag").Replace(": ", string.Empty);
                icon = ImageToDisplay("Home");
            }
            else if (type.Equals("Mobile")) // "Mobile"
            {
                headerText = myLanguageManager.GetDisplayText("String_MobileTag").Replace(": ", string.Empty);
                icon = ImageToDisplay("Mobile");
            }
            else if (type.Equals("Other")) // "Other"
            {
                headerText = myLanguageManager.GetDisplayText("String_OtherTag").Replace(": ", string.Empty);
                icon = ImageToDisplay("Other");
            }
            else if (type.Equals("Workvideo"))
            {
                headerText = myLanguageManager.GetDisplayText("String_WorkTag").Replace(": ", string.Empty);
                icon = ImageToDisplay("Workvideo");

            }
            else
            {
                return null;
            }

            TextBlock tb = new TextBlock();
            string phoneNumber = null;
            if (myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("iporest")))
            {
                phoneNumber = number.IPODialableNumber; // OneX Portal provider
            }
            else
            {
                phoneNumber = number.DisplayNumber; // Lync provider
            }
            tb.Inlines.Add(new Run() {
                FontFamily = GUIConstants.FontFamily,
                FontStyle = FontStyles.Italic,
                FontSize = ItalicFont,
                Text = headerText + "\n",
                Foreground = myCCDecorator.GetItalicForeGroundColorBrush
            });
            tb.Inlines.Add(new Run()
            {
                FontFamily = GUIConstants.FontFamily,
                FontStyle = FontStyles.Normal,
                FontSize = RegularFont,
                Text = phoneNumber,
                Foreground = myCCDecorator.GetForeGroundColorBrush
            });
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.HorizontalAlignment = HorizontalAlignment.Left;
 
            MenuItem menuItem = new MenuItem()
            {
                Template = menuTemplate,
                Header = tb,
                Icon = icon,
                Name = type,
            };

            return menuItem;
        }
        
        /// <summary>
        /// Builds the disclosure button of a bridge contact's menu. The disclosure button is
        /// the button that, when moused-over, opens the menu of bridge contacts.
        /// </summary>
        /// <returns>The disclosure button.</returns>
        private Button createDisclosureButton()
        {
            Button b = new Button();
            b.Height = 30;
            b.Width = 30;
            b.Foreground = myCCDecorator.GetForeGroundColorBrush;
            b.Background = myCCDecorator.GetBackgroundColorBrush;
            b.VerticalAlignment = VerticalAlignment.Center;
            b.BorderBrush = myCCDecorator.GetBackgroundColorBrush;

            b.MouseEnter += new MouseEventHandler(DisclosureButton_MouseEnter);

            // Creates the disclosure context menu
            b.ContextMenu = new ContextMenu();

            // Sets the icon
            Image icon = new Image();
            icon.Source = myImageStore.DisclosureImage;
            b.Content = icon;
            return b;
        }

        /// <summary>
        /// If the disclosure button is moused-over, then the bridge contact menu is opened,
        /// the icon changes to an open disclosure image, and a timer starts that ticks every
        /// second to see if a bridge contact is still being moused-over.
        /// </summary>
        /// <param name="sender">The disclosure button.</param>
        /// <param name="e">The mouse event arguments.</param>
        private void DisclosureButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;

            if (button.ContextMenu.IsVisible)
            {
                return;
            }

            Point point = button.PointToScreen(new Point(0, 0));
            button.ContextMenu.Placement = PlacementMode.Absolute;
            button.ContextMenu.HorizontalOffset = point.X + button.Width;
            button.ContextMenu.VerticalOffset = point.Y;

            // Changes the icon to an open disclosure
            Image icon = new Image();
            icon.Source = myImageStore.DisclosureImageSelected;
            button.Content = icon;

            button.ContextMenu.IsOpen = true;

            stayOpenTimer = new DispatcherTimer(DispatcherPriority.Render);
            stayOpenTimer.Tag = button.ContextMenu;
            stayOpenTimer.Tick += new EventHandler(stayOpenTimer_Tick);
            stayOpenTimer.Interval = new TimeSpan(0, 0, 1);
            stayOpenTimer.Start();
        }

        /// <summary>
        /// Called once per second to see if a bridge contact is being moused-over.
        /// </summary>
        /// <param name="sender">The DispatchTimer.</param>
        /// <param name="e">The Event Arguments.</param>
        private void stayOpenTimer_Tick(object sender, EventArgs e)
        {
            // Stays open while a bridge contact is highlighted
            if (isBridgeContactHighlighted)
            {
                return;
            }

            ContextMenu contextMenu = (ContextMenu)((DispatcherTimer)sender).Tag;
            contextMenu.IsOpen = false;

            stopStayOpenTimer();
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        private void stopStayOpenTimer()
        {
            try
            {
                if (stayOpenTimer != null && stayOpenTimer.IsEnabled)
                {
                    stayOpenTimer.Stop();
                    stayOpenTimer = null;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    "ContactCardHandler.stopStayOpenTimerAndClose Exception " + e.StackTrace);
            }
        }

        /// <summary>
        /// Changes the background of a bridge contact to indicate that the contact
        /// is not currently highlighted.
        /// </summary>
        /// <param name="sender">The TextBlock contianing the bridge contact.</param>
        /// <param name="e">The mouse event arguments.</param>
        private void visibleNumber_MouseLeave(object sender, MouseEventArgs e)
        {
            isBridgeContactHighlighted = false;
            TextBlock tb = (TextBlock)e.Source;
            tb.Background = myCCDecorator.GetBackgroundColorBrush;
        }

        /// <summary>
        /// Changes the background of a contact context menu to indicate that the contact
        /// is currently highlighted.
        /// </summary>
        /// <param name="sender">The TextBlock contianing the bridge contact.</param>
        /// <param name="e">The mouse event arguments.</param>
        private void visibleNumber_MouseEnter(object sender, MouseEventArgs e)
        {
            isBridgeContactHighlighted = true;
            TextBlock tb = (TextBlock)e.Source;
            tb.Background = myCCDecorator.GetHighLightColorBrush;
        }

        #endregion private methods
    }
}
