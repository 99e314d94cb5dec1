using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework;
using LyncAddin;
using LyncAddinControls;

namespace Lync2013Addin
{
    /// <summary>
    /// Defines the functionality of the dialpad button on the Call Control Bar
    /// </summary>
    public class DialPadButtonHandler : CCBButtonHandler, IPhoneControlWidget
    {
        private PhoneControlHandler pcHandler;
        bool active;
        private CCBDialPadPanel dp;
        private bool supported = true;

        public DialPadManager MyDialPadManager { get; set; }

        /// <summary>
        /// Constructor for the DialPad button handler in the Call Control bar.  This button handler shows and hides the 
        /// dialpad (CCB version).  When the button is clicked, the dialpad comes up and the call is placed on hold.  When the 
        /// button is unclicked, the call is brought off hold and the dialpad is hidden.  It also handles calls via to
        /// its dialpad manager when keys are clicked.
        /// </summary>
        /// <param name="bootstrapper">The enclosing addin bootstrapper</param>
        /// <param name="pc">The phone control handler which owns all these widgets</param>
        public DialPadButtonHandler(IBootstrapper bootstrapper, PhoneControlHandler pc)
            : base(bootstrapper)
        {
            pcHandler = pc;
            //this is needed since we may not have an actual Call Control Bar yet
            MyCCBar = pcHandler.CCBar;
            Init();
        }

        /// <summary>
        /// Initializes the dial pad control's images and gathers its locale specific strings
        /// </summary>
        public override void Init()
        {
            base.Init();
            MyButton.Width = 43;
            MyButton.Height = 43;
            MyButton.Margin = new Thickness(15, 0, 0, 0);
            MyButton.Content = myImageStore.CCBDialpadIdleImage;
            dp = new CCBDialPadPanel();
            dp.NumberClick += new CCBDialPadPanel.NumberKeyEventHandler(HandleDialPadClick);
            dp.Margin = new Thickness(0);
            dp.Key2Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadABC");
            dp.Key3Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadDEF");
            dp.Key4Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadGHI");
            dp.Key5Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadJKL");
            dp.Key6Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadMNO");
            dp.Key7Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadPQRS");
            dp.Key8Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadTUV");
            dp.Key9Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadWXYZ");
            /* Done as defalt visible of dial pad panel is hidden, and focus will never come on text box bearer control bar text box. */
            dp.NumberText.Focusable = true;
            MyDialPadManager = new DialPadManager(null, dp.NumberText, MyCCBar, MyCCBar.MyConversation, MyBootStrapper, MyBootStrapper.PreferredDeviceManager);
        }

        /// <summary>
        /// Removes the dialpad control and its unmanaged components.
        /// </summary>
        public override void CleanUp()
        {
            dp.NumberClick -= new CCBDialPadPanel.NumberKeyEventHandler(HandleDialPadClick);
            dp = null;
            MyButton.Content = null;
            MyDialPadManager.CloseDialPadPermanently();
            MyDialPadManager = null;
            pcHandler = null;
            base.CleanUp();
        }

        /// <summary>
        /// Gets the dialpad control
        /// </summary>
        public UserControl ControlWidget
        {
            get
            {
                return dp;
            }
        }

        /// <summary>
        /// Enables or disables the dial pad button and panel.
        /// </summary>
        /// <param name="act"></param>
        public void Enabled(bool act)
        {
            if (MyButton != null)
            {
                //If set not-supported , doe not make it enabled.
                if (supported)
                {
                    if (!act)
                    {
                        MyButton.Content = myImageStore.CCBDialpadIdleImage;
                    }
                    MyButton.IsEnabled = act;
                    dp.Enabled(act);
                }
            }
        }

        /// <summary>
        /// Sets the dialpad button to supported or not
        /// </summary>
        /// <param name="sup"></param>
        public void SetSupported(bool sup)
        {
            if (sup)
            {
                supported = true;
                Enabled(true);
                return;
            }

            Enabled(false);
            supported = false;
        }

        /// <summary>
        /// Sets the dialpad button to active or inactive
        /// </summary>
        /// <param name="act"></param>
        public void SetActive(bool act)
        {
            if (act)
            {
                MyButton.Content = myImageStore.CCBDialpadActiveImage;
                active = true;
                MyButton.IsEnabled = false;
            }
            else
            {
                MyButton.Content = myImageStore.CCBDialpadIdleImage;
                active = false;
                MyButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Delegates key press to the dialpad manager
        /// </summary>
        private void HandleDialPadClick(object sender, string key)
        {
            MyDialPadManager.ClickDialPadKey(key);
        }

        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            if (!active)
            {
                MyButton.Content = myImageStore.CCBDialpadMOImage;
            }
        }

        protected override void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            if (!active)
            {
                MyButton.Content = myImageStore.CCBDialpadIdleImage;
            }
        }
        /*Set focus of dial pad*/
        public void SetFocus()
        {
            this.dp.NumberText.Focus();
        }

    }
}
