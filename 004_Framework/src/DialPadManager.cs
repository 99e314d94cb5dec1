using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// Drives a dial pad of a call: every key pressed (clicked or typed) is shown in the number box and sent
    /// as a DTMF tone on the call through the active provider. The dial pad is either its own window, shown under
    /// the call control bar, or (window null) a panel the caller places itself.
    /// </summary>
    public class DialPadManager
    {
        #region Private Members

        private const string LOGTAG = "DialPadManager: ";

        private Window dialPadWindow;

        private TextBox numberText;

        private ICallControlBar myCallControlBar;

        private IConversation myConversation;

        private IBootstrapper myBootstrapper;

        private PreferredDeviceManager myPreferredDeviceManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dialPadWindow">the dial pad window, or null for a dial pad panel</param>
        /// <param name="numberText">the box that shows the keys pressed</param>
        /// <param name="callControlBar">the call control bar of the call</param>
        /// <param name="conversation">the call the tones go to</param>
        /// <param name="bootstrapper">bootstrapper</param>
        /// <param name="preferredDeviceManager">gives the active provider</param>
        public DialPadManager(Window dialPadWindow, TextBox numberText, ICallControlBar callControlBar, IConversation conversation, IBootstrapper bootstrapper, PreferredDeviceManager preferredDeviceManager)
        {
            this.dialPadWindow = dialPadWindow;
            this.numberText = numberText;
            myCallControlBar = callControlBar;
            myConversation = conversation;
            myBootstrapper = bootstrapper;
            myPreferredDeviceManager = preferredDeviceManager;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A dial pad key was clicked: show it and send its tone
        /// </summary>
        /// <param name="key">"0".."9", "*" or "#"</param>
        public void ClickDialPadKey(string key)
        {
            if (numberText != null)
            {
                numberText.AppendText(key);
                numberText.CaretIndex = numberText.Text.Length;
            }
            SendTone(key);
        }

        /// <summary>
        /// A key was typed in the number box: digits, * and # are sent as tones, other keys are ignored
        /// </summary>
        public void TextBox_KeyDown(KeyEventArgs e)
        {
            string key = KeyToDtmf(e.Key, Keyboard.Modifiers);
            if (key != null)
            {
                ClickDialPadKey(key);
            }
            e.Handled = (e.Key != Key.Tab);
        }

        /// <summary>
        /// Keeps the caret at the end of the number box
        /// </summary>
        public void TextBox_KeyUp(KeyEventArgs e)
        {
            if (numberText != null)
            {
                numberText.CaretIndex = numberText.Text.Length;
            }
        }

        /// <summary>
        /// Shows the dial pad and puts the focus in the number box
        /// </summary>
        public void PresentDialPad()
        {
            if (dialPadWindow != null)
            {
                dialPadWindow.Show();
                dialPadWindow.Activate();
            }
            if (numberText != null)
            {
                numberText.Focus();
            }
        }

        /// <summary>
        /// Hides the dial pad window
        /// </summary>
        public void CloseDialPad()
        {
            if (dialPadWindow != null && dialPadWindow.IsVisible)
            {
                dialPadWindow.Hide();
            }
        }

        /// <summary>
        /// Closes the dial pad window for good (the call is over)
        /// </summary>
        public void CloseDialPadPermanently()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CloseDialPadPermanently");
            if (dialPadWindow != null)
            {
                dialPadWindow.Close();
                dialPadWindow = null;
            }
            numberText = null;
            myCallControlBar = null;
            myConversation = null;
        }

        /// <summary>
        /// Places the dial pad window right under the call control bar
        /// </summary>
        /// <param name="top">top of the bar</param>
        /// <param name="left">left of the bar</param>
        /// <param name="height">height of the bar</param>
        public void MoveDialPad(double top, double left, double height)
        {
            if (dialPadWindow != null)
            {
                dialPadWindow.Top = top + height;
                dialPadWindow.Left = left;
            }
        }

        /// <summary>
        /// Gets whether there is a dial pad window on screen
        /// </summary>
        public bool IsDialPadAvailableAndVisible()
        {
            return dialPadWindow != null && dialPadWindow.IsVisible;
        }

        /// <summary>
        /// The DTMF character of a key, or null when the key is none
        /// </summary>
        public static string KeyToDtmf(Key key, ModifierKeys modifiers)
        {
            bool shift = (modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
            if (key == Key.Multiply || (shift && key == Key.D8))
            {
                return "*";
            }
            if (shift && key == Key.D3)
            {
                return "#";
            }
            if (!shift && key >= Key.D0 && key <= Key.D9)
            {
                return (key - Key.D0).ToString();
            }
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return (key - Key.NumPad0).ToString();
            }
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sends one DTMF tone on the call
        /// </summary>
        private void SendTone(string key)
        {
            IProvider provider = myPreferredDeviceManager != null ? myPreferredDeviceManager.ActiveProvider : null;
            if (provider == null || myConversation == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "No provider or call, tone " + key + " not sent");
                return;
            }
            provider.SendDialpadRequest(myConversation.SessionID, key);
        }

        #endregion
    }
}
