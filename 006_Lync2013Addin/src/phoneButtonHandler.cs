/*
 * Drives the phone button on the call control bar, whose behaviour depends on the shared
 * CCBarHandler state. When idle, hovering opens a phone list popup after a delay and clicking
 * calls the bar's conversation contact. When connected, clicking toggles mute or un-mutes the PC
 * speaker, and hovering opens the phone control panel owned by PhoneControlHandler. When held,
 * clicking unholds. The DelayedControl times popups by calling back into ShowControl and
 * HideControl through IDelayControl. MuteStatus is kept in step with the audio manager and decides
 * which in-call image is shown.
 */
using Framework;

using System;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows;


using LyncAddin;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using System.Windows.Automation;

namespace Lync2013Addin
{
    public class PhoneButtonHandler : CCBButtonHandler, IDelayControl
    {
        public enum MuteState
        {
            UNSUPPORTED,
            MUTED,
            NOT_MUTED
        };
        /// <summary>
        /// UNSUPPORTED means the conversation lacks a "Mute" connection URI or the mute function is
        /// disabled. In that case clicks while connected do not toggle mute.
        /// </summary>
        public MuteState MuteStatus; 

        private PhoneControlHandler myPhoneControlHandler; 

        private DelayedControl delayPopupShow;

        public PhoneButtonHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar, CCBarHandler ccBarHandler)
               : base(bootstrapper, ccBar, ccBarHandler)
        {
        }

        /// <summary>
        /// Creates the PhoneControlHandler that owns the in-call panel and sets the initial mute
        /// state and image. The popup's MouseLeave is hooked so leaving the popup hides it. A
        /// DelayedControl is created with the configured show and hide delays, this object as its
        /// callback target and the button as its anchor.
        /// </summary>
        public override void Init()
        {
            base.Init();

            myPhoneControlHandler = new PhoneControlHandler(this, myCCBHandler);
            MyButton.Content = myImageStore.CCBPhoneIdleImage;
            UpdateMuteState();
            MyButton.ToolTip = MyCCBar.PhoneButtonToolTip;

            MyCCBar.PhoneListPopup.MouseLeave += new MouseEventHandler(PhoneListPopup_Closed);

            this.delayPopupShow = new DelayedControl(MyBootStrapper.ConfigurationDataManager.PopUpShowDelay,
                                                MyBootStrapper.ConfigurationDataManager.PopUpHideDelay, 
                                                this, MyButton);

        }
        /// <summary>
        /// Releases in reverse order of Init: stops the delay timer, unhooks the popup handler,
        /// cleans up the control handler, then runs the base cleanup. Null checks make a repeated
        /// call harmless.
        /// </summary>
        public override void CleanUp()
        {
            if (this.delayPopupShow != null)
            {
                this.delayPopupShow.CleanUp();
                this.delayPopupShow = null;
            }

            if (MyCCBar != null &&
                MyCCBar.PhoneListPopup != null)
            {
                MyCCBar.PhoneListPopup.MouseLeave -= new MouseEventHandler(PhoneListPopup_Closed);
            }

            if (myPhoneControlHandler != null)
            {
                myPhoneControlHandler.CleanUp();
                myPhoneControlHandler = null;
            }

            base.CleanUp();
        }

        public Framework.DialPadManager CallDialPadManager
        {
            get
            {
                return myPhoneControlHandler.CallDialPadManager;
            }
        }
        /// <summary>
        /// When mute is available, MuteStatus copies the audio manager's muted flag. The image is
        /// refreshed only in IDLE or CONNECTED, and other states keep their current image.
        /// </summary>
        public void UpdateMuteState()
        {
            if (MyCCBar.MyConversation.HasConnectionURI("Mute") &&
                SupportedFunctionsManager.isThisFuctionEnabled("Mute"))
            {
                if (MyBootStrapper.AudioManager.AudioMuted)
                {
                    MuteStatus = MuteState.MUTED;
                }
                else
                {
                    MuteStatus = MuteState.NOT_MUTED;
                }

                if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
                {
                    MyButton.Content = myImageStore.CCBPhoneIdleImage;
                }
                else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
                {
                    SetPhoneMouseInCallImage();
                }
            }
            else
            {
                MuteStatus = MuteState.UNSUPPORTED;
            }
        }
        private void PhoneListPopup_Closed(object sender, EventArgs e)
        {
            HideControl();
        }

        /// <summary>
        /// In IDLE, calls the bar's conversation contact, using the "Work" number unless the
        /// contact has no work tel URI, in which case "Other" is used. The popup is then closed.
        /// The bar moves to CALLING only if its conversation is the selected one; otherwise only
        /// the button is refreshed. In HELD, the button is disabled until the unhold is processed.
        /// In CONNECTED, a muted PC speaker is un-muted first; otherwise mute is toggled if
        /// supported.
        /// </summary>
        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
            {
                IContact contactCard = MyCCBar.findConversationContactForCallButton();
                if (contactCard != null)
                {
                    ContactDictionary to = new ContactDictionary();
                    to.Add(contactCard.SipUri, contactCard);
                    string telType = "Work";
                    if (contactCard.WorkTelUri == null)
                    {
                        telType = "Other";
                    }

                    MyBootStrapper.ConversationManager.MakeCallFromContactCard(to, telType, false, "");

                    MyCCBar.PhoneListPopup.IsOpen = false;

                    LyncAddinConversation conv = MyCCBar.GetSelectedConversation();
                    if (conv == MyCCBar.MyConversation)
                    {
                        myCCBHandler.UpdateState(CCBarHandler.State.CALLING);
                    }
                    else
                    {
                        UpdateState();
                    }

                }
            }
            else if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                if(myPhoneControlHandler.CCBar.isProcessingState())
                {
                    return;
                }
                MyButton.IsEnabled = false;
                myPhoneControlHandler.SetUnHold();
            }
            else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
            {
                var audioMgr = MyBootStrapper.AudioManager;

                if (audioMgr.SpeakerMuteOnPC)
                {
                    myPhoneControlHandler.SetPCSpeakerUnMute();
                    SetPhoneMouseEnteredInCallImage();
                    Hide();
                }
                else
                {

                    if (MuteStatus != MuteState.UNSUPPORTED)
                    {
                        this.MutedCall = true;
                        Hide();
                    }
                }
            }
        }

        public override void Hide()
        {
            if (myPhoneControlHandler != null)
            {
                myPhoneControlHandler.Hide();
            }
        }

        /// <summary>
        /// The setter ignores the assigned value and flips the state from the audio manager's muted
        /// flag: if audio is muted it becomes NOT_MUTED, otherwise MUTED. It then forwards the
        /// bar's own mute handler with null arguments and refreshes the hover image.
        /// </summary>
        public bool MutedCall
        {
            get
            {
                return (MuteStatus == MuteState.MUTED);
            }
            set
            {
                if (MyBootStrapper.AudioManager.AudioMuted)
                {
                    MuteStatus = MuteState.NOT_MUTED;
                    myPhoneControlHandler.MuteEnabled(false);
                }
                else
                {
                    MuteStatus = MuteState.MUTED;
                    myPhoneControlHandler.MuteEnabled(true);
                }
                MyCCBar.mute_PreviewMouseLeftButtonDown(null, null);
                SetPhoneMouseEnteredInCallImage();
            }
        }
        /// <summary>
        /// Image precedence is: a muted PC speaker first, then microphone mute, then the plain
        /// active image. SetPhoneMouseInCallImage below uses the same order for the non-hover
        /// images.
        /// </summary>
        public void SetPhoneMouseEnteredInCallImage()
        {
            var audioMgr = MyBootStrapper.AudioManager;
            if (audioMgr.SpeakerMuteOnPC)
            {
                MyButton.Content = myImageStore.CCBPhoneSpeakerMuteActiveMOImage;
            }
            else if (MuteStatus == MuteState.MUTED)
            {
                MyButton.Content = myImageStore.CCBPhoneMuteMOImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBPhoneActiveMOImage;
            }
        }
        void SetPhoneMouseInCallImage()
        {
            var audioMgr = MyBootStrapper.AudioManager;
            if (audioMgr.SpeakerMuteOnPC)
            {
                MyButton.Content = myImageStore.CCBPhoneSpeakerMuteActiveImage;
            }
            else if (MuteStatus == MuteState.MUTED)
            {
                MyButton.Content = myImageStore.CCBPhoneMuteImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBPhoneActiveImage;
            }
        }

        /// <summary>
        /// In IDLE, the bar's multi-call handler is invoked with null arguments. The phone list
        /// popup is then anchored above the button, 15 pixels to the right, before the delayed show
        /// starts. In CONNECTED, the delayed show opens the control panel instead. In HELD, only
        /// the image changes and no popup is scheduled.
        /// </summary>
        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
            {
                MyButton.Content = myImageStore.CCBPhoneMOImage;
                MyCCBar.MultiCallButton_PreviewMouseLeftButtonDown(null, null);

                MyCCBar.PhoneListPopup.PlacementTarget = MyButton;
                MyCCBar.PhoneListPopup.Placement = PlacementMode.Top;
                MyCCBar.PhoneListPopup.HorizontalOffset = 15;

                this.delayPopupShow.StartDelayedShow();
            }
            else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
            {
                this.delayPopupShow.StartDelayedShow();
                SetPhoneMouseEnteredInCallImage();
            }
            else if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyButton.Content = myImageStore.CCBPhoneHoldMOImage;
            }
        }

        /// <summary>
        /// Called back by DelayedControl. Returns null if the button has been cleaned up. Other
        /// popups are hidden first so only one is open. In IDLE the phone list popup is opened and
        /// returned; in any other state the control handler's panel is shown and returned.
        /// </summary>
        public UIElement ShowControl()
        {
            if (myCCBHandler == null ||
                this.MyCCBar == null)
            {
                return null;
            }
            myCCBHandler.HideOtherPopups(this);
            if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
            {
                MyCCBar.PhoneListPopup.IsOpen = true;
                return MyCCBar.PhoneListPopup;
            }
            else
            {
                return myPhoneControlHandler.Show();
            }
        }
        /// <summary>
        /// Closes the phone list popup if open, restoring the idle image. It then always hides the
        /// in-call control panel.
        /// </summary>
        public void HideControl()
        {
            if (this.MyCCBar == null)
            {
                return;
            }
            if (this.MyCCBar.PhoneListPopup.IsOpen)
            {
                this.MyCCBar.PhoneListPopup.IsOpen = false;
                MyButton.Content = myImageStore.CCBPhoneIdleImage;
            }
            Hide(); 
        }
        /// <summary>
        /// While the popup is open the image is left as is; the popup's own MouseLeave closes it
        /// and resets the image through HideControl.
        /// </summary>
        protected override void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            if (MyCCBar.PhoneListPopup.IsOpen)
            {
                return;
            }
            if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
            {
                MyButton.Content = myImageStore.CCBPhoneIdleImage;
            }
            else if ((myCCBHandler.MyState == CCBarHandler.State.CONNECTED) ||
                     (myCCBHandler.MyState == CCBarHandler.State.CALLING))
            {
                SetPhoneMouseInCallImage();
            }
            else if (myCCBHandler.MyState == CCBarHandler.State.HELD)
            {
                MyButton.Content = myImageStore.CCBPhoneHoldImage;
            }
        }
        /// <summary>
        /// CALLING and CONNECTED share the in-call image and disable hold on the control panel.
        /// HELD enables it. Any other state leaves the button unchanged.
        /// </summary>
        public override void UpdateState()
        {
            if (myCCBHandler == null)
            {
                return;
            }
            switch (myCCBHandler.MyState)
            {
                case CCBarHandler.State.IDLE:
                    MyButton.Content = myImageStore.CCBPhoneIdleImage;
                    MyButton.ToolTip = MyCCBar.PhoneButtonToolTip;
                    break;
                case CCBarHandler.State.CALLING:
                case CCBarHandler.State.CONNECTED:
                    MyButton.IsEnabled = true;
                    SetPhoneMouseInCallImage();
                    myPhoneControlHandler.HoldEnabled(false);
                    break;
                case CCBarHandler.State.HELD:
                    MyButton.Content = myImageStore.CCBPhoneHoldImage;
                    myPhoneControlHandler.HoldEnabled(true);
                    break;
                default:
                    break;
            }
        }
    }
}
