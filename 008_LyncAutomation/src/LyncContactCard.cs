using System;
using System.Collections.Generic;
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
    /// It shows the entries the contact card handler built for the selected contact (its numbers, the video call on the work
    /// number, the bridged lines); clicking one calls the contact.
    /// </summary>
    public class LyncContactCard : Window
    {
        private const string LOGTAG = "LyncContactCard: ";

        /// <summary>
        /// The name of a number entry that calls with video ends with this, after the number type
        /// </summary>
        private const string VideoSuffix = "video";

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
        /// <param name="entries">The entries of the card: number menu items named after their number type, and buttons whose
        /// context menu holds the bridged lines' menu items (each with its line as data context)</param>
        public LyncContactCard(ContactDictionary contacts, IClientManager clientManager, IBootstrapper bootstrapper, Win32Point pos, IEnumerable<FrameworkElement> entries)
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
            }
            foreach (FrameworkElement entry in entries)
            {
                numbers.Children.Add(entry);
                ContextMenu bridgedLines = entry.ContextMenu;
                if (bridgedLines != null)
                {
                    // a context menu is not in the card's tree: its clicks are taken there
                    bridgedLines.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(Entry_Click));
                }
            }
            numbers.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(Entry_Click));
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
        /// The template of the card's number entries: the icon and the text of the entry on one row
        /// </summary>
        public static ControlTemplate CreateMenuItemTemplate()
        {
            ControlTemplate template = new ControlTemplate(typeof(MenuItem));
            FrameworkElementFactory row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            row.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            FrameworkElementFactory icon = new FrameworkElementFactory(typeof(ContentPresenter));
            icon.SetValue(ContentPresenter.ContentSourceProperty, "Icon");
            icon.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 2, 4, 2));
            row.AppendChild(icon);
            FrameworkElementFactory header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            header.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            row.AppendChild(header);
            template.VisualTree = row;
            return template;
        }

        /// <summary>
        /// A number entry calls the contact on the number type it is named after (with video for "Workvideo"); a bridged
        /// line's entry selects its line and calls the contact on its first number
        /// </summary>
        private void Entry_Click(object sender, RoutedEventArgs e)
        {
            MenuItem entry = e.OriginalSource as MenuItem;
            if (entry == null || myContacts.Count == 0)
            {
                return;
            }
            e.Handled = true;
            Line line = entry.DataContext as Line;
            bool video = entry.Name.EndsWith(VideoSuffix);
            string phoneType = video ? entry.Name.Substring(0, entry.Name.Length - VideoSuffix.Length) : entry.Name;
            if (line != null)
            {
                myBootstrapper.LineManager.SetSelectedLine(line);
                phoneType = myContacts.Values.First().GetDeviceTypeByHierarchy();
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "call on " + phoneType + (video ? " with video" : string.Empty));
            myBootstrapper.ConversationManager.MakeCallFromContactCard(myContacts, phoneType, video, "");
            CloseWindow();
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
