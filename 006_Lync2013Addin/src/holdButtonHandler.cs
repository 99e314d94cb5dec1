/*
 * Drives the hold button on the call control bar. It reads the call state from the shared
 * CCBarHandler and sends "holding" or "unholding" call events, carrying the conversation's session
 * ID, to the bar's conversation. SetState syncs the image and enabled flag with the current state.
 * HandleClick toggles hold. The mouse handlers swap hover images based on whether the call is
 * held.
 */
using Framework;

using System.Windows.Input;
using System.Windows;


using LyncAddin;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;


namespace Lync2013Addin
{
    public class HoldButtonHandler : CCBButtonHandler
    {
        PhoneControlHandler pcHandler;

        public HoldButtonHandler(IBootstrapper bootstrapper, PhoneControlHandler pc)
               : base(bootstrapper)
        {
            this.pcHandler = pc;
            MyCCBar = pc.CCBar;
            this. myCCBHandler = pc.MyCCBarHandler;
            Init();
        }

        public override void Init()
        {
            base.Init();
            MyButton.Margin = new Thickness(10, 5, 5, 10);
            MyButton.Content = myImageStore.CCBHoldIdleImage;
            MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_HoldCall");
        }
        public override void CleanUp()
        {
            this.MyButton.Content = null;
            this.pcHandler = null;
            base.CleanUp();
        }

        /// <summary>
        /// On a SIP endpoint during CALLING the button is only disabled, and its image is left
        /// unchanged. In every other case, the image reflects whether the call is HELD and the
        /// button is re-enabled.
        /// </summary>
        public void SetState()
        {
            if (MyBootStrapper.ConfigurationDataManager.IsSIPEndPoint && myCCBHandler.MyState == CCBarHandler.State.CALLING)
            {
                this.MyButton.IsEnabled = false;
                return;
            }

            if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyButton.Content = myImageStore.CCBHoldActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBHoldIdleImage;
            }
            this.MyButton.IsEnabled = true;
        }

        /// <summary>
        /// Sends an unhold event only when the state is HELD. In any other state the call does
        /// nothing.
        /// </summary>
        public void SetUnHold()
        {
            if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyCCBar.MyConversation.HandleCallEvent(new CallEventArgs((Tel)null, (string)null, (Tel)null,
                   (string)null, MyCCBar.MyConversation.SessionID, "unholding"));
            }
        }

        /// <summary>
        /// Clicks are ignored while the bar is processing a state change. The phone control panel
        /// is hidden first. The image is set at once, before the new call state arrives through
        /// UpdateState elsewhere: a held call gets the plain hover image while unholding, and any
        /// other state gets the active image while holding.
        /// </summary>
        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            if (MyCCBar.isProcessingState())
            {
                return;
            }
            pcHandler.Hide();
            if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyButton.Content = myImageStore.CCBHoldMOImage;
                MyCCBar.MyConversation.HandleCallEvent(new CallEventArgs((Tel)null, (string)null, (Tel)null,
                   (string)null, MyCCBar.MyConversation.SessionID, "unholding"));
            }
            else
            {
                MyButton.Content = myImageStore.CCBHoldActiveImage;
                MyCCBar.MyConversation.HandleCallEvent(new CallEventArgs((Tel)null, (string)null, (Tel)null,
                   (string)null, MyCCBar.MyConversation.SessionID, "holding"));
            }

        }

        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyButton.Content = myImageStore.CCBHoldActiveMOImage;
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_HeldCall");
            }
            else
            {
                MyButton.Content = myImageStore.CCBHoldMOImage;
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_HoldCall");
            }
        }
        protected override void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyButton.Content = myImageStore.CCBHoldActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBHoldIdleImage;
            }
        }

    }
}
