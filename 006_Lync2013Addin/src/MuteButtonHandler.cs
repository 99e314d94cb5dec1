/*
 * Handles the mute button in the phone popup's bottom row. Its image and tooltip follow the
 * MutedCall flag on the phone button handler. Clicking only ever sets that flag and hides the
 * popup. Once the call is muted, Enabled no longer touches the button; MuteEnabled sets both its
 * enabled state and its look.
 */
using System.Windows.Input;
using Framework;

namespace Lync2013Addin{
    public class MuteButtonHandler : CCBButtonHandler{
        PhoneControlHandler pcHandler;

        public MuteButtonHandler(IBootstrapper bootstrapper, PhoneControlHandler pc) : base(bootstrapper){
            pcHandler = pc;
            MyCCBar = pc.CCBar;
            Init();
        }

        public override void Init(){
            base.Init();

            MyButton.Margin = new System.Windows.Thickness(11, 5, 5, 10);
            MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_Mute");

            // The handler is built when the popup is first created, so its starting image reflects
            // whatever mute state the call already has.
            if(pcHandler.MyPhoneButtonHandler.MutedCall){
                MyButton.Content = myImageStore.CCBMuteActiveImage;
            } 
            else{
                MyButton.Content = myImageStore.CCBMuteIdleImage;
            }
        }

        public override void CleanUp(){
            MyButton.Content = null;

            pcHandler = null;
            base.CleanUp();
        }

        #region Handlers
        /// <summary>
        /// The popup is hidden before the flag is set. This handler has no path that clears
        /// MutedCall.
        /// </summary>
        protected override void HandleClick(object sender, System.Windows.RoutedEventArgs e){
            pcHandler.Hide();
            pcHandler.MyPhoneButtonHandler.MutedCall = true;
        }

        public void MuteEnabled(bool muteActive){
            if(muteActive){
                this.MyButton.IsEnabled = false;
                this.MyButton.Content = myImageStore.CCBMuteActiveImage;
                this.MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_MutedCall");
            } 
            else{
                this.MyButton.IsEnabled = true;
                this.MyButton.Content = myImageStore.CCBMuteIdleImage;
                this.MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_Mute");
            }
        }

        public void Enabled(bool act){
            // Skipped while muted, so hold changes cannot re-enable a button that MuteEnabled
            // disabled.
            if(MyButton != null && !pcHandler.MyPhoneButtonHandler.MutedCall){
                MyButton.IsEnabled = act;
            }
        }

        /// <summary>
        /// Picks between the muted and unmuted hover images and refreshes the tooltip to match the
        /// current state.
        /// </summary>
        protected override void HandleMouseEnter(object sender, MouseEventArgs e){
            if(pcHandler.MyPhoneButtonHandler.MutedCall){
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_MutedCall");
                MyButton.Content = myImageStore.CCBMuteActiveMOImage;
            } 
            else{
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_Mute");
                MyButton.Content = myImageStore.CCBMuteMOImage;
            }
        }

        /// <summary>
        /// Restores the non-hover image for the current mute state.
        /// </summary>
        protected override void HandleMouseLeave(object sender, MouseEventArgs e){
            if(pcHandler.MyPhoneButtonHandler.MutedCall){
                MyButton.Content = myImageStore.CCBMuteActiveImage;
            } 
            else{
                MyButton.Content = myImageStore.CCBMuteIdleImage;
            }
        }
        #endregion
    }
}
