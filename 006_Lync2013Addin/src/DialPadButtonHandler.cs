/*
 * Drives the dial pad button in the phone popup and owns the DialPadPanel shown when it is active.
 * Key presses on the panel go to a DialPadManager bound to the bar's conversation. The supported
 * flag gates Enabled, while the active flag keeps the active image in place during hover.
 * SetActive, called by the popup when switching center widgets, also disables the active button
 * and re-enables the idle one.
 */
using System.Windows.Input;
using Framework;

namespace Lync2013Addin{
    public class DialPadButtonHandler : CCBButtonHandler, IPhoneControlWidget{

        PhoneControlHandler pcHandler;
        private bool supported = true;
        private bool active;
        private DialPadPanel dp;

        public DialPadManager MyDialPadManager { get; set; }

        public DialPadButtonHandler(IBootstrapper bootstrapper, PhoneControlHandler pc)
            : base(bootstrapper){
            pcHandler = pc;
            MyCCBar = pcHandler.CCBar;
            // Init runs only after MyCCBar is set, because it builds the DialPadManager from
            // MyCCBar.MyConversation.
            Init();
        }

        override public void Init(){
            base.Init();

            MyButton.Width = 51;
            MyButton.Height = 51;
            MyButton.Margin = new System.Windows.Thickness(15, 0, 0, 0);
            MyButton.Content = myImageStore.CCBDailPadIdleImage;

            dp = new DialPadPanel();
            dp.NumberClick += HandleDialPadClick;
            dp.Margin = new System.Windows.Thickness(0);

            // Digit keys 2 to 9 get their letter captions from the language manager; keys 0, 1 and
            // the symbol keys are left as the panel defines them.
            dp.Key2Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadABC");
            dp.Key3Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadDEF");
            dp.Key4Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadGHI");
            dp.Key5Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadJKL");
            dp.Key6Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadMNO");
            dp.Key7Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadPQRS");
            dp.Key8Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadTUV");
            dp.Key9Text.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_KeyPadWXYZ");

            dp.NumberText.Focusable = true;
            MyDialPadManager = new DialPadManager(null, dp.NumberText, MyCCBar, MyCCBar.MyConversation, MyBootStrapper, MyBootStrapper.PreferredDeviceManager);
        }

        /// <summary>
        /// Unhooks the panel's key event before dropping it, then closes the dial pad through its
        /// manager, before the base clean up.
        /// </summary>
        override public void CleanUp(){
            dp.NumberClick -= HandleDialPadClick;
            dp = null;

            MyButton.Content = null;

            MyDialPadManager.CloseDialPadPermanently();
            MyDialPadManager = null;

            pcHandler = null;
            base.CleanUp();
        }

        public System.Windows.Controls.UserControl ControlWidget{
            get { return dp; }
        }

        /// <summary>
        /// Ignored while unsupported. Disabling resets the button to the idle image; enabling
        /// leaves the current image unchanged.
        /// </summary>
        public void Enabled(bool act){
            if(MyButton != null && supported){
                if(!act){
                    MyButton.Content = myImageStore.CCBDailPadIdleImage;
                }
                MyButton.IsEnabled = act;
                dp.Enabled(act);
            }

        }

        /// <summary>
        /// The ordering matters because Enabled ignores calls while supported is false: the flag is
        /// set before enabling, and cleared only after disabling.
        /// </summary>
        public void SetSupported(bool sup){
            if(sup){
                supported = true;
                Enabled(true);
            } 
            else{
                Enabled(false);
                supported = false;
            }
        }

        /// <summary>
        /// Unlike Enabled, this does not check supported, so it can re-enable the button even when
        /// the dial pad is unsupported.
        /// </summary>
        public void SetActive(bool act){
            if(act){
                MyButton.Content = myImageStore.CCBDailPadActiveImage;
                active = true;
                MyButton.IsEnabled = false;
            } 
            else{
                MyButton.Content = myImageStore.CCBDailPadIdleImage;
                active = false;
                MyButton.IsEnabled = true;
            }
        }

        #region Handlers
        private void HandleDialPadClick(object sender, string key){
            MyDialPadManager.ClickDialPadKey(key);
        }

        /// <summary>
        /// The hover image is skipped while active so the active image stays visible.
        /// </summary>
        protected override void HandleMouseEnter(object sender, MouseEventArgs e){
            if(!active){
                MyButton.Content = myImageStore.CCBDailPadMOImage;
            }
        }

        protected override void HandleMouseLeave(object sender, MouseEventArgs e){
            if(!active){
                MyButton.Content = myImageStore.CCBDailPadIdleImage;
            }
        }
        #endregion
        public void SetFocus(){
            dp.NumberText.Focus();
        }
    }
}
