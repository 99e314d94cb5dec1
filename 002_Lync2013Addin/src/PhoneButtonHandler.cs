using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;
using System.Diagnostics;


namespace Lync2013Addin
{
   /// <summary>
   /// Handler for the phone (publilc) calling events
   /// </summary>
   public class PhoneButtonHandler : CCBButtonHandler, IDelayControl
   {
      private const string LOGTAG = "PhoneButtonHandler: ";
      private PhoneControlHandler myPhoneControlHandler = null;

      //Handle popup open/close behaviors
      DelayedControl delayPopupShow = null;

      public PhoneButtonHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar, CCBarHandler ccBarHandler) : base(bootstrapper, ccBar, ccBarHandler)
      {
      }

      /// <summary>
      /// Initialize the main window
      /// </summary>      
      public override void Init()
      {
         base.Init();
         myPhoneControlHandler = new PhoneControlHandler(this, myCCBHandler);

         MyButton.Content = myImageStore.CCBPhoneIdleImage;
         UpdateMuteState();
         MyButton.ToolTip = MyCCBar.PhoneButtonToolTip;

         // Add a mouse leave event handler for the listPopup
         MyCCBar.PhoneListPopup.MouseLeave += new MouseEventHandler(PhoneListPopup_Closed);

         //Initiate the popup timing control.           
         delayPopupShow = new DelayedControl(MyBootStrapper.ConfigurationDataManager.PopUpShowDelay, MyBootStrapper.ConfigurationDataManager.PopUpHideDelay, this, MyButton);
      } // Init

      /// <summary>
      /// Manages behavior of the phone calling popup
      /// </summary>
      public override void CleanUp()
      {
         if (delayPopupShow != null)
         {
            //We do not want the popup to remain up after a phone action has completed, so do a final clear of the popup.
            delayPopupShow.CleanUp();
            delayPopupShow = null;
         }

         if (MyCCBar != null && MyCCBar.PhoneListPopup != null)
         {
            MyCCBar.PhoneListPopup.MouseLeave -= new MouseEventHandler(PhoneListPopup_Closed);
         }

         if (myPhoneControlHandler != null)
         {
            myPhoneControlHandler.CleanUp();
            myPhoneControlHandler = null;
         }
         base.CleanUp();
      } // CleanUp

      public DialPadManager CallDialPadManager
      {
          get { return myPhoneControlHandler.CallDialPadManager; }
      }

      public bool IsMuteSupported
      {
            get
            {
                if (MyCCBar.MyConversation.HasConnectionURI("Mute") && SupportedFunctionsManager.isThisFuctionEnabled("Mute"))
                    return true;
                else
                    return false;
            }
      }

      /// <summary>Update the mute icon when mute is toggled via an alternative UI on the Lync client window </summary>
      /// <remarks>
      /// This method only updates the UCA call control bar's mute indicator when no call is in progress.
      /// If a call is active, the call control bar is automatically updated when a Mute command is sent to the AES.
      /// This method is needed to ensure that the the state of the CCBar's button is updated after an inactive 
      /// call begins or ends.
      /// </remarks>
      public void UpdateMuteState()
      {
         if (IsMuteSupported)
         {
            // Set the default image
            if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
            {
               MyButton.Content = myImageStore.CCBPhoneIdleImage;
            }
            else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
            {
               //update the phone icons
               SetPhoneMouseInCallImage();
            } 
         }
      } // UpdateMuteState

      private void PhoneListPopup_Closed(Object sender, EventArgs e)
      {
         HideControl();
      }

      protected override void HandleClick(Object sender, RoutedEventArgs e)
      {
         ILogger log = ServiceLocator.Current.GetInstance<ILogger>();
          log.Write(TraceEventType.Verbose, (LOGTAG + "HandleClick : the CCBar state is : --- " + myCCBHandler.MyState));
         if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
         {                       
             IContact caller = this.MyCCBar.findConversationContactForCallButton();
             if (caller != null)
             {
                 ContactDictionary contactList = new ContactDictionary();
                 String numberType = "Work";
                 if (caller.WorkTelUri == null) numberType = "Other";
                 contactList.Add(caller.SipUri, caller);
                 MyBootStrapper.ConversationManager.MakeCallFromContactCard(contactList, numberType, false, "");
                 MyCCBar.PhoneListPopup.IsOpen = false;
                 //we do not get a call-offering event when the same caller that is in a conference/holding calls again
                 //so we want to prevent the status of CCBar from being changed back to the "calling" state when the same call already exists
                 ILyncAddinConversation conversation = this.MyCCBar.GetSelectedConversation();
                 if (conversation == this.MyCCBar.MyConversation && ((IConversation)conversation).State != "ignored" && ((IConversation)conversation).State != "alerting")
                 {
                    myCCBHandler.UpdateState(CCBarHandler.State.CALLING);
                 }
                 else
                 {
                    this.UpdateState();
                 }
             }

         } // IDLE
         else if (myCCBHandler.MyState == CCBarHandler.State.HELD)
         {
            // Do not respond to rapid clicks
            if (myPhoneControlHandler.CCBar.isProcessingState()) return;

            //set btn unenabled until the EVNT_TRNSFRD message is recived from AES
            MyButton.IsEnabled = false;
            myPhoneControlHandler.SetUnHold();


         } // HELD
         else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
         {
            if (MyBootStrapper.AudioManager.SpeakerMuteOnPC)
            {
               //if the speaker is muted on the PC, the only 
               //thing the user should be able to do is unmute the pc speaker
               myPhoneControlHandler.SetPCSpeakerUnMute();

               // Set the correct image to indicate that audio has been unmuted
               SetPhoneMouseEnteredInCallImage();
               Hide();
            }
            else if(IsMuteSupported)
            {
               //Toggle the mute status after a click; 
               //MutedCall property manages the mute status and updates the mute button icon. 
               MutedCall = true;
               Hide();
            }
         } // CONNECTED
         else if (myCCBHandler.MyState == CCBarHandler.State.REMOTE)
         {
            // Do not respond to rapid clicks
            if (myPhoneControlHandler.CCBar.isProcessingState()) return;

            myCCBHandler.MyState = CCBarHandler.State.REMOTEHELD;
            myCCBHandler.UpdatePhoneState();
            MyCCBar.MyConversation.HandleCallEvent(new CallEventArgs(null, null, null, null, MyCCBar.MyConversation.SessionID, "joining"));
         }
        
      } // HandleClick

      public override void Hide()
      {
         if (myPhoneControlHandler != null)
         {
            myPhoneControlHandler.Hide();
         }
      }           

      public bool MutedCall
      {
         get
         {
            return MyBootStrapper.AudioManager.AudioMuted;
         }
         set
         {
            if (MyBootStrapper.AudioManager.AudioMuted)
            {
               myPhoneControlHandler.MuteEnabled(false);
            }
            else
            {
               myPhoneControlHandler.MuteEnabled(true);
            }

            MyCCBar.mute_PreviewMouseLeftButtonDown(null, null);

            // Set the correct image to indicate that audio has been muted
            SetPhoneMouseEnteredInCallImage();
         }
      }

      /// <summary>
      /// Change the phone's button image to the pressed "in call" image
      /// </summary>
      public void SetPhoneMouseEnteredInCallImage()
      {
         if (MyBootStrapper.AudioManager.SpeakerMuteOnPC)
         {
            MyButton.Content = myImageStore.CCBPhoneSpeakerMuteActiveMOImage;
         }
         else if (MyBootStrapper.AudioManager.AudioMuted)
         {
            MyButton.Content = myImageStore.CCBPhoneMuteMOImage;
         }
         else
         {
            MyButton.Content = myImageStore.CCBPhoneActiveMOImage;
         }
      }

      /// <summary>
      /// Change the phone's button image to the regular "in call" image
      /// </summary>
      private void SetPhoneMouseInCallImage()
      {
         if (MyBootStrapper.AudioManager.SpeakerMuteOnPC)
         {
            MyButton.Content = myImageStore.CCBPhoneSpeakerMuteActiveImage;
         }
         else if (MyBootStrapper.AudioManager.AudioMuted)
         {
            MyButton.Content = myImageStore.CCBPhoneMuteImage;
         }
         else
         {
            MyButton.Content = myImageStore.CCBPhoneActiveImage;
         }
      }
        
      /// <summary>
      /// Updates the button when the mouse enters the region of this button
      /// </summary>
      protected override void HandleMouseEnter(Object sender, MouseEventArgs e)
      {
            
         if ( myCCBHandler.MyState == CCBarHandler.State.IDLE )
         {
            //change the default image to the mouse over image and Display it.
            MyButton.Content = myImageStore.CCBPhoneMOImage;

            //this line will help to hide all untrusted popups when user hover mouse over it.
            MyCCBar.MultiCallButton_PreviewMouseLeftButtonDown(null, null);

            //Add binding here:
            MyCCBar.PhoneListPopup.PlacementTarget = MyButton;
            MyCCBar.PhoneListPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            MyCCBar.PhoneListPopup.HorizontalOffset = 15;

            //Use the Lync input Bar to show the popup control:
            delayPopupShow.StartDelayedShow();
         } // IDLE
         else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
         {
            //Show the dial pad
            delayPopupShow.StartDelayedShow();
            SetPhoneMouseEnteredInCallImage();
         } // CONNECTED
         else if (myCCBHandler.MyState == CCBarHandler.State.HELD)
         {
            MyButton.Content = myImageStore.CCBPhoneHoldMOImage;
         } // HELD
         else if (myCCBHandler.MyState == CCBarHandler.State.REMOTE)
         {
            MyButton.Content = myImageStore.CCBBridgeMouseOverImage;
         } // REMOTE
      } // HandleMouseEnter

      /// <summary>
      /// Show the control
      /// </summary>
      public UIElement ShowControl()
      {
         if (myCCBHandler == null || MyCCBar == null)
         {
            return null;
         }

         myCCBHandler.HideOtherPopups(this);

         if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
         {
            MyCCBar.PhoneListPopup.IsOpen = true;

            return MyCCBar.PhoneListPopup;
         } // IDLE

         return myPhoneControlHandler.Show();
      } // ShowControl


      /// <summary>
      /// Hide the control
      /// </summary>
      public void HideControl()
      {
         if (MyCCBar == null)
         {
            return;
         }

         if (MyCCBar.PhoneListPopup.IsOpen)
         {
             //set the idle state
             MyCCBar.PhoneListPopup.IsOpen = false;
             MyButton.Content = myImageStore.CCBPhoneIdleImage;
         }

         Hide();
      } // HideControl

      /// <summary>
      /// Updates the button when the mouse leaves the region of this button
      /// </summary>
      protected override void HandleMouseLeave(Object sender, MouseEventArgs e)
      {
         if (MyCCBar.PhoneListPopup.IsOpen)
         {
            return;
         }

         if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
         {
            MyButton.Content = myImageStore.CCBPhoneIdleImage;
         }
         else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED || myCCBHandler.MyState == CCBarHandler.State.CALLING)
         {
            SetPhoneMouseInCallImage();
         }
         else if (myCCBHandler.MyState == CCBarHandler.State.HELD)
         {
            MyButton.Content = myImageStore.CCBPhoneHoldImage;
         } // HELD
         else if(myCCBHandler.MyState == CCBarHandler.State.REMOTE)
         {
            MyButton.Content = myImageStore.CCBBridgeIdleImage;
         } // REMOTE
      } // HandleMouseLeave

      /// <summary>
      /// Update the button's apperance according to its current state
      /// </summary>
      public override void UpdateState()
      {
         if (myCCBHandler == null)
         {
            return;
         }

         ILogger log = ServiceLocator.Current.GetInstance<ILogger>();
         log.Write(TraceEventType.Verbose, (LOGTAG + "UpdateState : for state " + myCCBHandler.MyState));

         // Make sure the CCB is visible :
         MyButton.Visibility = Visibility.Visible;

         switch (myCCBHandler.MyState)
         {
            case CCBarHandler.State.IDLE:
               MyButton.Content = myImageStore.CCBPhoneIdleImage;
               MyButton.ToolTip = MyCCBar.PhoneButtonToolTip;
               break;
            case CCBarHandler.State.REMOTE:
               MyButton.Content = myImageStore.CCBBridgeIdleImage;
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
            case CCBarHandler.State.REMOTEHELD:
               MyButton.Content = myImageStore.CCBPhoneUnavailableImage;
               MyButton.ToolTip = MyCCBar.PhoneButtonToolTip;
               break;
            case CCBarHandler.State.REMOTEDISABLE:
               MyButton.Content = myImageStore.CCBPhoneUnavailableImage;
               break;
            default:
               break;
         }
         
      } // UpdateState


   } // end class PhoneButtonHandler
} // end namespace Lync2013Addin
