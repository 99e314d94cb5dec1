using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using Framework;

namespace LyncAutomation
{
    /// <summary>
    /// The contact card shown next to the contact call button of the Lync main window.
    /// It lists the phone numbers of the selected contact; clicking one calls the contact on that number.
    /// </summary>
    public class LyncContactCard : Window
    {
        private const string LOGTAG = "LyncContactCard: ";

        /// <summary>
        /// A point in screen pixels, relative to the Lync main window.
        /// </summary>
        public struct Win32Point
        {
            public int X;
            public int Y;
        }

        private ContactDictionary myContacts;
        private IClientManager myClientManager;
        private IBootstrapper myBootstrapper;
        private Win32Point myPosition;

        /// <summary>
        /// Builds the card for the contact(s) and shows it at the given position.
        /// </summary>
        /// <param name="contacts">The contact whose numbers are listed, keyed by its URI</param>
        /// <param name="clientManager">The Lync client, whose main window the position is relative to</param>
        /// <param name="bootstrapper">The bootstrapper giving the conversation, language and contact button managers</param>
        /// <param name="pos">Position of the card in pixels, relative to the Lync main window</param>
        public LyncContactCard(ContactDictionary contacts, IClientManager clientManager, IBootstrapper bootstrapper, Win32Point pos)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "created.");
            myContacts = contacts;
            myClientManager = clientManager;
            myBootstrapper = bootstrapper;
            myPosition = pos;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            SizeToContent = SizeToContent.WidthAndHeight;
            Background = Brushes.White;
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);

            StackPanel numbers = new StackPanel() { Margin = new Thickness(5) };
            foreach (IContact con in myContacts.Values)
            {
                numbers.Children.Add(new TextBlock() { Text = con.Name, FontFamily = GUIConstants.FontFamily, FontWeight = FontWeights.Bold, Margin = new Thickness(5) });
                AddNumber(numbers, "Work", "String_WorkTag", con.WorkTelUri);
                AddNumber(numbers, "Mobile", "String_MobileTag", con.MobileTelUri);
                AddNumber(numbers, "Home", "String_HomeTag", con.HomeTelUri);
                AddNumber(numbers, "Other", "String_OtherTag", con.OtherTelUri);
            }
            Content = numbers;

            MouseLeave += new MouseEventHandler(LyncContactCard_MouseLeave);
            SourceInitialized += new EventHandler(LyncContactCard_SourceInitialized);
            Closed += new EventHandler(LyncContactCard_Closed);
            Show();
        }

        /// <summary>
        /// Is the card showing the given contact
        /// </summary>
        public bool IsShowing(IContact con)
        {
            return IsVisible && con != null && myContacts.Values.Any(c => Equals(c.SipUri, con.SipUri));
        }

        /// <summary>
        /// Closes the card
        /// </summary>
        public void CloseWindow()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CloseWindow");
            Close();
        }

        /// <summary>
        /// Adds a button for one phone number of the contact; the button calls the contact on it.
        /// </summary>
        private void AddNumber(StackPanel numbers, string phoneType, string labelKey, Tel number)
        {
            if (AddinURI.IsNullOrEmpty(number))
            {
                return;
            }

            Button numberButton = new Button()
            {
                Content = myBootstrapper.LanguageManager.GetDisplayText(labelKey) + " " + number.DisplayNumber,
                FontFamily = GUIConstants.FontFamily,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                Background = Brushes.White,
                BorderThickness = new Thickness(0),
                Padding = new Thickness(5),
            };
            numberButton.Click += (sender, e) =>
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "call on " + phoneType);
                myBootstrapper.ConversationManager.MakeCallFromContactCard(myContacts, phoneType, false, "");
                CloseWindow();
            };
            numbers.Children.Add(numberButton);
        }

        private void LyncContactCard_SourceInitialized(object sender, EventArgs e)
        {
            Matrix fromDevice = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
            Left = (myClientManager.ClientWindowLeft + myPosition.X) * fromDevice.M11;
            Top = (myClientManager.ClientWindowTop + myPosition.Y) * fromDevice.M22;
        }

        private void LyncContactCard_MouseLeave(object sender, MouseEventArgs e)
        {
            if (myBootstrapper.ContactButtonHandler == null || !myBootstrapper.ContactButtonHandler.IsActive)
            {
                CloseWindow();
            }
        }

        private void LyncContactCard_Closed(object sender, EventArgs e)
        {
            if (myBootstrapper.ContactButtonHandler != null)
            {
                myBootstrapper.ContactButtonHandler.ContactCardClosed();
            }
        }
    }
}
