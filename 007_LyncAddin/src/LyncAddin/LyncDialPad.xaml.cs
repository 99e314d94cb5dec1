/*
 * Code-behind for a WPF dial pad control. The constructor takes a configuration manager and an
 * image store from the bootstrapper and gives every key image its idle picture. Mouse handlers
 * switch a key's image between idle, rollover and pressed states by matching the sending Button's
 * Name. Only a mouse release passes the key's character on to the DialPadManager. Text box key
 * events and the close request go to the same manager, so MyDialPadMgr must be assigned before any
 * of these events fire, or the call on the null field throws a NullReferenceException.
 */
using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Framework;
using LyncAddin.Properties;


namespace LyncAddin
{
    /// <summary>
    /// Interaction logic for LyncDialPad.xaml
    /// </summary>
    public partial class LyncDialPad
    {
        /// <summary>
        /// Receives key characters, raw text box key events and close requests. It stays null until
        /// the MyDialPadMgr setter runs, because the constructor never assigns it.
        /// </summary>
        private DialPadManager myDialPadMgr;
        /// <summary>
        /// Read in the constructor only, to test the theme flag.
        /// </summary>
        private IConfigurationDataManager myConfigurationDataManager;
        /// <summary>
        /// Supplies the idle, rollover and pressed image for every key. It is assigned once in the
        /// constructor and read by all four mouse handlers.
        /// </summary>
        private IImageStore myImageStore;

        public LyncDialPad(IBootstrapper bootstrapper)
        {
            InitializeComponent();
            // Limits the text box that shows the dialed characters to a single line.
            this.DialPadTextBox.MaxLines = 1;
            myConfigurationDataManager = bootstrapper.ConfigurationDataManager;
            if (myConfigurationDataManager.IsGaldeviaDefaultThemeEnabled)
            {
                myImageStore = bootstrapper.ImageStore;
            }
            else
            {
                myImageStore = bootstrapper.ImageStore;
            }
            // Sets the starting idle images. The same idle properties are restored later by
            // button_MouseLeave. The close key gets its image only here, and no handler in this
            // class changes it afterwards.
            this.Button1.Source = myImageStore.DialPadKey1Image;
            this.Button2.Source = myImageStore.DialPadKey2Image;
            this.Button3.Source = myImageStore.DialPadKey3Image;
            this.Button4.Source = myImageStore.DialPadKey4Image;
            this.Button5.Source = myImageStore.DialPadKey5Image;
            this.Button6.Source = myImageStore.DialPadKey6Image;
            this.Button7.Source = myImageStore.DialPadKey7Image;
            this.Button8.Source = myImageStore.DialPadKey8Image;
            this.Button9.Source = myImageStore.DialPadKey9Image;
            this.B0.Source = myImageStore.DialPadKey0Image;
            this.ButtonStar.Source = myImageStore.DialPadKeyStarImage;
            this.ButtonSharp.Source = myImageStore.DialPadKeySharpImage;
            this.ButtonCloseDialPad.Source = myImageStore.DialPadKeyCloseImage;

        }
        /// <summary>
        /// Outside code must set this before the user can press a key, type in the text box or
        /// close the pad.
        /// </summary>
        public DialPadManager MyDialPadMgr
        {
            set { myDialPadMgr = value; }
            get { return myDialPadMgr; }
        }

        /// <summary>
        /// Gives callers outside the control direct access to the text box itself, not a copy of
        /// its text.
        /// </summary>
        public System.Windows.Controls.TextBox GetDialPadTextBox
        {
            get { return DialPadTextBox; }
        }

        /// <summary>
        /// Passes the close request to the manager, which decides how the pad is closed.
        /// </summary>
        private void CloseDialPad(object sender, RoutedEventArgs e)
        {
            myDialPadMgr.CloseDialPad();
        }

        /// <summary>
        /// Passes the raw key event to the manager unchanged; this class does no key filtering of
        /// its own.
        /// </summary>
        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            myDialPadMgr.TextBox_KeyDown(e);
        }

        /// <summary>
        /// Like the KeyDown handler, passes the event to the manager untouched.
        /// </summary>
        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            myDialPadMgr.TextBox_KeyUp(e);
        }

        /// <summary>
        /// Restores a key's idle image when the pointer leaves it, whether it was showing the
        /// rollover or the pressed image. This undoes what button_IsMouseOver and button_IsPressed
        /// set.
        /// </summary>
        private void button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The hard cast throws InvalidCastException if this handler is ever attached to
            // something other than a Button.
            Button btn = (Button)sender;
            // The case labels match the Button names ("KeyButton1" and so on), not the image
            // element names such as Button1. A button whose name matches no case is ignored
            // silently, so renaming a button requires editing all four switches.
            switch (btn.Name)
            {
                case "KeyButton1":
                    this.Button1.Source = myImageStore.DialPadKey1Image;
                    break;
                case "KeyButton2":
                    this.Button2.Source = myImageStore.DialPadKey2Image;
                    break;
                case "KeyButton3":
                    this.Button3.Source = myImageStore.DialPadKey3Image;
                    break;
                case "KeyButton4":
                    this.Button4.Source = myImageStore.DialPadKey4Image;
                    break;
                case "KeyButton5":
                    this.Button5.Source = myImageStore.DialPadKey5Image;
                    break;
                case "KeyButton6":
                    this.Button6.Source = myImageStore.DialPadKey6Image;
                    break;
                case "KeyButton7":
                    this.Button7.Source = myImageStore.DialPadKey7Image;
                    break;
                case "KeyButton8":
                    this.Button8.Source = myImageStore.DialPadKey8Image;
                    break;
                case "KeyButton9":
                    this.Button9.Source = myImageStore.DialPadKey9Image;
                    break;
                case "KeyButtonZero":
                    this.B0.Source = myImageStore.DialPadKey0Image;
                    break;
                case "KeyButtonStar":
                    this.ButtonStar.Source = myImageStore.DialPadKeyStarImage;
                    break;
                case "KeyButtonSharp":
                    this.ButtonSharp.Source = myImageStore.DialPadKeySharpImage;
                    break;

            }
        }

        /// <summary>
        /// A key's character is sent only on mouse release. For example, pressing KeyButton5 shows
        /// the pressed image through button_IsPressed. Releasing it switches to the rollover image,
        /// since the pointer is still over the key, and then calls ClickDialPadKey("5").
        /// </summary>
        private void button_IsReleased(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Button btn = (Button)sender;

            // The order in each case is image first, then the manager call. The visual state
            // therefore updates even if the manager call throws.
            switch (btn.Name)
            {
                case "KeyButton1":
                    this.Button1.Source = myImageStore.DialPadKey1RolloverImage;
                    // ClickDialPadKey always receives a one-character string: "0" to "9", "*" or
                    // "#".
                    myDialPadMgr.ClickDialPadKey("1");
                    break;
                case "KeyButton2":
                    this.Button2.Source = myImageStore.DialPadKey2RolloverImage;
                    myDialPadMgr.ClickDialPadKey("2");
                    break;
                case "KeyButton3":
                    this.Button3.Source = myImageStore.DialPadKey3RolloverImage;
                    myDialPadMgr.ClickDialPadKey("3");
                    break;
                case "KeyButton4":
                    this.Button4.Source = myImageStore.DialPadKey4RolloverImage;
                    myDialPadMgr.ClickDialPadKey("4");
                    break;
                case "KeyButton5":
                    this.Button5.Source = myImageStore.DialPadKey5RolloverImage;
                    myDialPadMgr.ClickDialPadKey("5");
                    break;
                case "KeyButton6":
                    this.Button6.Source = myImageStore.DialPadKey6RolloverImage;
                    myDialPadMgr.ClickDialPadKey("6");
                    break;
                case "KeyButton7":
                    this.Button7.Source = myImageStore.DialPadKey7RolloverImage;
                    myDialPadMgr.ClickDialPadKey("7");
                    break;
                case "KeyButton8":
                    this.Button8.Source = myImageStore.DialPadKey8RolloverImage;
                    myDialPadMgr.ClickDialPadKey("8");
                    break;
                case "KeyButton9":
                    this.Button9.Source = myImageStore.DialPadKey9RolloverImage;
                    myDialPadMgr.ClickDialPadKey("9");
                    break;
                // The zero key's Button is named KeyButtonZero, not KeyButton0. Its image element
                // is B0.
                case "KeyButtonZero":
                    this.B0.Source = myImageStore.DialPadKey0RolloverImage;
                    myDialPadMgr.ClickDialPadKey("0");
                    break;
                case "KeyButtonStar":
                    this.ButtonStar.Source = myImageStore.DialPadKeyStarRolloverImage;
                    myDialPadMgr.ClickDialPadKey("*");
                    break;
                case "KeyButtonSharp":
                    this.ButtonSharp.Source = myImageStore.DialPadKeySharpRolloverImage;
                    myDialPadMgr.ClickDialPadKey("#");
                    break;

            }
        }
        /// <summary>
        /// Only changes the key's image to its pressed picture. No character is sent until the
        /// release.
        /// </summary>
        private void button_IsPressed(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            Button btn = (Button)sender;
            // Uses the same name-to-image mapping as the other handlers, but picks the Press image
            // properties.
            switch (btn.Name)
            {
                case "KeyButton1":
                    this.Button1.Source = myImageStore.DialPadKey1PressImage;
                    break;
                case "KeyButton2":
                    this.Button2.Source = myImageStore.DialPadKey2PressImage;
                    break;
                case "KeyButton3":
                    this.Button3.Source = myImageStore.DialPadKey3PressImage;
                    break;
                case "KeyButton4":
                    this.Button4.Source = myImageStore.DialPadKey4PressImage;
                    break;
                case "KeyButton5":
                    this.Button5.Source = myImageStore.DialPadKey5PressImage;
                    break;
                case "KeyButton6":
                    this.Button6.Source = myImageStore.DialPadKey6PressImage;
                    break;
                case "KeyButton7":
                    this.Button7.Source = myImageStore.DialPadKey7PressImage;
                    break;
                case "KeyButton8":
                    this.Button8.Source = myImageStore.DialPadKey8PressImage;
                    break;
                case "KeyButton9":
                    this.Button9.Source = myImageStore.DialPadKey9PressImage;
                    break;
                case "KeyButtonZero":
                    this.B0.Source = myImageStore.DialPadKey0PressImage;
                    break;
                case "KeyButtonStar":
                    this.ButtonStar.Source = myImageStore.DialPadKeyStarPressImage;
                    break;
                case "KeyButtonSharp":
                    this.ButtonSharp.Source = myImageStore.DialPadKeySharpPressImage;
                    break;

            }
        }
        /// <summary>
        /// Shows the rollover image while the pointer is over a key. This is the same image that
        /// button_IsReleased sets, so after a click the key looks the same as when it is only
        /// hovered.
        /// </summary>
        private void button_IsMouseOver(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button btn = (Button)sender;
            // Any unmatched name leaves the images unchanged, as in the other three switches.
            switch (btn.Name)
            {
                case "KeyButton1":
                    this.Button1.Source = myImageStore.DialPadKey1RolloverImage;
                    break;
                case "KeyButton2":
                    this.Button2.Source = myImageStore.DialPadKey2RolloverImage;
                    break;
                case "KeyButton3":
                    this.Button3.Source = myImageStore.DialPadKey3RolloverImage;
                    break;
                case "KeyButton4":
                    this.Button4.Source = myImageStore.DialPadKey4RolloverImage;
                    break;
                case "KeyButton5":
                    this.Button5.Source = myImageStore.DialPadKey5RolloverImage;
                    break;
                case "KeyButton6":
                    this.Button6.Source = myImageStore.DialPadKey6RolloverImage;
                    break;
                case "KeyButton7":
                    this.Button7.Source = myImageStore.DialPadKey7RolloverImage;
                    break;
                case "KeyButton8":
                    this.Button8.Source = myImageStore.DialPadKey8RolloverImage;
                    break;
                case "KeyButton9":
                    this.Button9.Source = myImageStore.DialPadKey9RolloverImage;
                    break;
                case "KeyButtonZero":
                    this.B0.Source = myImageStore.DialPadKey0RolloverImage;
                    break;
                case "KeyButtonStar":
                    this.ButtonStar.Source = myImageStore.DialPadKeyStarRolloverImage;
                    break;
                case "KeyButtonSharp":
                    this.ButtonSharp.Source = myImageStore.DialPadKeySharpRolloverImage;
                    break;

            }
        }
    }
}
