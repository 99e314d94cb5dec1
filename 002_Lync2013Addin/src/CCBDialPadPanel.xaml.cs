/*
 * Wires the twelve dial-pad buttons of a WPF user control to one click handler. The handler turns
 * the pressed button into its key character and raises NumberClick with it. Subscribers receive
 * the control itself as sender and a one-character string such as "5", "*" or "#". Enabled
 * switches all twelve keys and the number text box together, and dims the pad when it disables
 * them.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Lync2013Addin
{
    /// <summary>
    /// Interaction logic for CCBDialPadPanel.xaml
    /// </summary>
    public partial class CCBDialPadPanel : UserControl
    {
        /// <summary>
        /// Carries the pressed key as a plain string instead of an EventArgs object, so handlers
        /// read the character straight from the second argument.
        /// </summary>
        public delegate void NumberKeyEventHandler(object sender, string e);
        public event NumberKeyEventHandler NumberClick;

        public CCBDialPadPanel()
        {
            this.InitializeComponent();

            // All twelve keys share KeyPadClick, which tells them apart by comparing the sender
            // with each key field. A key added to the XAML needs both a subscription here and a
            // matching branch there.
            Key1.Click += KeyPadClick;
            Key2.Click += KeyPadClick;
            Key3.Click += KeyPadClick;
            Key4.Click += KeyPadClick;
            Key5.Click += KeyPadClick;
            Key6.Click += KeyPadClick;
            Key7.Click += KeyPadClick;
            Key8.Click += KeyPadClick;
            Key9.Click += KeyPadClick;
            Key0.Click += KeyPadClick;
            KeyAsterisk.Click += KeyPadClick;
            KeyPound.Click += KeyPadClick;
        }

        /// <summary>
        /// NumPad key click handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KeyPadClick(Object sender, RoutedEventArgs e)
        {
            // Stays empty if the sender matches none of the keys. NumberClick is still raised in
            // that case, with an empty string.
            string keyPadCharacter = string.Empty;

            if (sender == Key1)
            {
                keyPadCharacter = "1";
            }
            else if (sender == Key2)
            {
                keyPadCharacter = "2";
            }
            else if (sender == Key3)
            {
                keyPadCharacter = "3";
            }
            else if (sender == Key4)
            {
                keyPadCharacter = "4";
            }
            else if (sender == Key5)
            {
                keyPadCharacter = "5";
            }
            else if (sender == Key6)
            {
                keyPadCharacter = "6";
            }
            else if (sender == Key7)
            {
                keyPadCharacter = "7";
            }
            else if (sender == Key8)
            {
                keyPadCharacter = "8";
            }
            else if (sender == Key9)
            {
                keyPadCharacter = "9";
            }
            else if (sender == Key0)
            {
                keyPadCharacter = "0";
            }
            else if (sender == KeyAsterisk)
            {
                keyPadCharacter = "*";
            }
            else if (sender == KeyPound)
            {
                keyPadCharacter = "#";
            }

            // The null check skips raising the event when no handler has subscribed.
            if (NumberClick != null)
                NumberClick(this, keyPadCharacter);

        }

        public void Enabled(bool act)
        {
            Key1.IsEnabled = act;
            Key2.IsEnabled = act;
            Key3.IsEnabled = act;
            Key4.IsEnabled = act;
            Key5.IsEnabled = act;
            Key6.IsEnabled = act;
            Key7.IsEnabled = act;
            Key8.IsEnabled = act;
            Key9.IsEnabled = act;
            Key0.IsEnabled = act;
            KeyPound.IsEnabled = act;
            KeyAsterisk.IsEnabled = act;
            NumberText.IsEnabled = act;
            // The pad is drawn at full opacity when enabled and at 0.25 when disabled, so it looks
            // greyed out while its keys cannot be clicked.
            if (act == true)
            {
                DialPad.Opacity = 1.0;
            }
            else
            {
                DialPad.Opacity = 0.25;
            }
        }

        /// <summary>
        /// Returning null means WPF creates no automation peer for this control, so UI Automation
        /// clients get no peer object for the dial pad.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return null;
        }

    }
}
