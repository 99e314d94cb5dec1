/*
 * Drives the hold button of the call control bar. It picks the button image and tooltip from the
 * bar handler's current state and, on click, asks the conversation to hold or unhold the call. The
 * constructor copies the bar and bar handler from the given phone-control handler before calling
 * Init, so Init and the state-based handlers can read them. SetState refreshes the idle or active
 * image, and SetUnHold releases a held call without a click. CleanUp drops the image and handler
 * references before the base cleanup runs.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Practices.ServiceLocation;
using Framework;

namespace Lync2013Addin
{
    public class HoldButtonHandler : CCBButtonHandler
    {
        private PhoneControlHandler pcHandler;

        public HoldButtonHandler(IBootstrapper bootstrapper, PhoneControlHandler pc):base(bootstrapper)
        {
            pcHandler = pc;
            // MyCCBar and myCCBHandler must be set before Init, because Init reads MyCCBar's
            // language manager for the tooltip.
            MyCCBar = pc.CCBar;
            myCCBHandler = pc.MyCCBarHandler;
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
            MyButton.Content = null;
            pcHandler = null;
            base.CleanUp();
        }

        public void SetState()
        {
            // On a SIP endpoint the button is disabled while the state is CALLING, and the early
            // return leaves the image as it was; a later SetState call in another state enables it
            // again.
            if (MyBootStrapper.ConfigurationDataManager.IsSIPEndPoint && myCCBHandler.MyState == CCBarHandler.State.CALLING)
            {
                MyButton.IsEnabled = false;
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
            MyButton.IsEnabled = true;
        }

        public void SetUnHold()
        {
            // Does nothing unless the state is HELD; otherwise it sends the same "unholding" event
            // that a click on a held call sends.
            if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyCCBar.MyConversation.HandleCallEvent(new CallEventArgs(null, null, null, null, MyCCBar.MyConversation.SessionID, "unholding"));
            }
        }

        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while the bar is processing a state, so a quick second click
            // cannot send a second hold or unhold event.
            if (MyCCBar.isProcessingState())
                return;

            pcHandler.Hide();

            // HELD means this click unholds; every other state, CALLING included, sends "holding".
            // The image changes before the event is sent.
            if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyButton.Content = myImageStore.CCBHoldMOImage;
                MyCCBar.MyConversation.HandleCallEvent(new CallEventArgs(null, null, null, null, MyCCBar.MyConversation.SessionID, "unholding"));
            }
            else
            {
                MyButton.Content = myImageStore.CCBHoldActiveImage;
                MyCCBar.MyConversation.HandleCallEvent(new CallEventArgs(null, null, null, null, MyCCBar.MyConversation.SessionID, "holding"));
            }
        }

        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            // Hover shows the mouse-over variant of the image that matches the current state, and
            // the tooltip switches between the held and hold texts.
            if(myCCBHandler.MyState == CCBarHandler.State.HELD)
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
