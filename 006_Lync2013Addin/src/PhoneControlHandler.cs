/*
 * Builds and drives the phone popup, a DockWindow anchored to the phone button. Its top row holds
 * buttons that swap the center panel between the dial pad and audio widgets; its bottom row holds
 * mute, hold and speaker mute. The window is created on the first Show and reused afterwards;
 * later calls only refresh visibility, hold, mute and support state. The dial pad, audio and hold
 * handlers exist from construction. The mute and speaker mute handlers are created with the
 * window, so code that touches them checks for a built window or a non-null handler. CleanUp
 * unhooks events and releases everything in reverse.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework;

namespace Lync2013Addin{
    public class PhoneControlHandler{
        #region Private Members
        private LyncImageStore myImageStore;
        private DockWindow phoneControlWindow;
        private DialPadButtonHandler dpButtonHandler;
        private AudioButtonHandler audioButtonHandler;
        private MuteButtonHandler muteButHandler;
        private HoldButtonHandler holdButHandler;
        private SpeakerMuteButtonHandler speakerMuteButHandler;
        /// <summary>
        /// The widget whose panel is in the center; only it is marked active. Null until Show
        /// builds the window.
        /// </summary>
        private IPhoneControlWidget activePhoneWidget;
        #endregion

        #region Public Members
        public PhoneButtonHandler MyPhoneButtonHandler;
        public CCBarHandler MyCCBarHandler { get; set; }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// MyPhoneButtonHandler must be assigned before the handlers are constructed, because their
        /// constructors read CCBar, which goes through it.
        /// </summary>
        public PhoneControlHandler(PhoneButtonHandler phoneButtonHandler, CCBarHandler ccbH){
            MyPhoneButtonHandler = phoneButtonHandler;
            myImageStore = (LyncImageStore)MyPhoneButtonHandler.MyBootStrapper.ImageStore;
            MyCCBarHandler = ccbH;
        
            dpButtonHandler = new DialPadButtonHandler(MyPhoneButtonHandler.MyBootStrapper, this);
            audioButtonHandler = new AudioButtonHandler(MyPhoneButtonHandler.MyBootStrapper, this);
            holdButHandler = new HoldButtonHandler(MyPhoneButtonHandler.MyBootStrapper, this);
        }

        /// <summary>
        /// The mute and speaker handlers and the window are checked for null because they exist
        /// only if Show was called at least once.
        /// </summary>
        public void CleanUp(){

            audioButtonHandler.CleanUp();
            audioButtonHandler = null;

            dpButtonHandler.CleanUp();
            dpButtonHandler = null;

            holdButHandler.CleanUp();
            holdButHandler = null;

            if(muteButHandler != null){
                muteButHandler.CleanUp();
                muteButHandler = null;
            }

            if(speakerMuteButHandler != null){
                speakerMuteButHandler.CleanUp();
                speakerMuteButHandler = null;
            }

            if(phoneControlWindow != null){
                phoneControlWindow.MouseLeave -= PhonePopup_Closed;

                if(phoneControlWindow.WindowCloseButton != null){
                    phoneControlWindow.WindowCloseButton.MouseEnter -= HandlePhoneCloseEnter;
                    phoneControlWindow.WindowCloseButton.MouseLeave -= HandlePhoneCloseLeave;
                    phoneControlWindow.WindowCloseButton.Click -= HandlePhoneCloseClick;
                }
                phoneControlWindow.CleanUp();
                phoneControlWindow = null;
            }

            MyPhoneButtonHandler = null;
            MyCCBarHandler = null;
            myImageStore = null;
        }
        #endregion

        #region Public Methods

        public LyncCallControlBar CCBar{
            get { return MyPhoneButtonHandler.MyCCBar; }
        }

        public DialPadManager CallDialPadManager{
            get { return dpButtonHandler.MyDialPadManager; }
        }
        
        public UIElement Show(){
            #region DockWindow Creation
            // Everything in this block runs once; later calls skip straight to the state refresh
            // below.
            if(phoneControlWindow == null){
                phoneControlWindow = new DockWindow();
                phoneControlWindow.WindowCloseButton.Template = (ControlTemplate)MyPhoneButtonHandler.MyCCBar.FindResource("LyncImageButton");
                phoneControlWindow.WindowCloseButton.Width = 12;
                phoneControlWindow.WindowCloseButton.Height = 12;
                phoneControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseIdleImage;
                phoneControlWindow.WindowCloseButton.MouseEnter += new MouseEventHandler(HandlePhoneCloseEnter);
                phoneControlWindow.WindowCloseButton.MouseLeave += new MouseEventHandler(HandlePhoneCloseLeave);
                phoneControlWindow.WindowCloseButton.Click += new RoutedEventHandler(HandlePhoneCloseClick);
                phoneControlWindow.MouseLeave += new MouseEventHandler(PhonePopup_Closed);
                phoneControlWindow.Width = 280;
                phoneControlWindow.Height = 360;
                #endregion

                #region Add Control Widget Buttons
                // The dial pad becomes the default widget only when DTMF is enabled; otherwise the
                // audio widget fills the center panel.
                activePhoneWidget = null;

                if(MyPhoneButtonHandler.MyCCBar.enableDTMF()){
                    phoneControlWindow.AddObjectToTopPanel(dpButtonHandler.MyButton);
                    activePhoneWidget = dpButtonHandler;
                    phoneControlWindow.AddObjectToCenterPanel(dpButtonHandler.ControlWidget);
                    dpButtonHandler.MyButton.Click += new RoutedEventHandler(HandlePhoneControlButtonClick);
                }

                phoneControlWindow.AddObjectToTopPanel(audioButtonHandler.MyButton);
                audioButtonHandler.MyButton.Click += new RoutedEventHandler(HandlePhoneControlButtonClick);

                if(activePhoneWidget == null){
                    activePhoneWidget = audioButtonHandler;
                    phoneControlWindow.AddObjectToCenterPanel(audioButtonHandler.ControlWidget);
                }

                #endregion

                #region Add Bottom Buttons
                muteButHandler = new MuteButtonHandler(MyPhoneButtonHandler.MyBootStrapper, this);
                phoneControlWindow.AddObjectToBottomPanel(muteButHandler.MyButton);

                // The hold button is placed only when the conversation has a "hold" connection URI
                // and the function is enabled. holdButHandler still exists either way, and
                // HoldEnabled still calls its SetState.
                if(MyPhoneButtonHandler.MyCCBar.MyConversation.HasConnectionURI("hold") && SupportedFunctionsManager.isThisFuctionEnabled("hold")){
                    phoneControlWindow.AddObjectToBottomPanel(holdButHandler.MyButton);
                }

                speakerMuteButHandler = new SpeakerMuteButtonHandler(MyPhoneButtonHandler.MyBootStrapper, this);
                phoneControlWindow.AddObjectToBottomPanel(speakerMuteButHandler.MyButton);
                #endregion
            }

            #region Setting AudioDevice Button Visibility
            // Checked on every Show because the active provider can change between openings.
            // Hidden keeps the buttons' layout space, unlike the Collapsed used for the mute
            // button below.
            if(this.MyPhoneButtonHandler.MyBootStrapper.PreferredDeviceManager.GetDeviceTypeByActiveProvider().Equals("computer")){
                audioButtonHandler.MyButton.Visibility = Visibility.Visible;
                speakerMuteButHandler.MyButton.Visibility = Visibility.Visible;
            } 
            else{
                audioButtonHandler.MyButton.Visibility = Visibility.Hidden;
                speakerMuteButHandler.MyButton.Visibility = Visibility.Hidden;
            }
            #endregion


            phoneControlWindow.Owner = MyPhoneButtonHandler.MyCCBar;
            // Positions the popup relative to the phone button at offset (3, -4).
            phoneControlWindow.setWindowPos(MyPhoneButtonHandler.MyButton, new Point(3, -4));

            if(activePhoneWidget != null){
                activePhoneWidget.SetActive(true);
            }

            // Refreshes mute state first so IsMuteSupported reflects the current call.
            MyPhoneButtonHandler.UpdateMuteState();
            if(MyPhoneButtonHandler.IsMuteSupported){
                muteButHandler.MyButton.Visibility = Visibility.Visible;
            } 
            else{
                muteButHandler.MyButton.Visibility = Visibility.Collapsed;
            }

            speakerMuteButHandler.SetState();

            // Passing true while the bar is held disables the other controls and updates the hold
            // button.
            HoldEnabled((MyCCBarHandler.MyState == CCBarHandler.State.HELD));
            // A telecommuter provider on a SIP endpoint marks both the dial pad and the audio
            // widget as unsupported, which also disables them.
            if(MyPhoneButtonHandler.MyBootStrapper.PreferredDeviceManager.PreferredProviderType.Equals(ProviderType.GetProviderType("telecommuter")) 
               && MyPhoneButtonHandler.MyBootStrapper.ConfigurationDataManager.IsSIPEndPoint){
                dpButtonHandler.SetSupported(false);
                audioButtonHandler.SetSupported(false);

            } else{
                dpButtonHandler.SetSupported(true);
                audioButtonHandler.SetSupported(true);
            }

            phoneControlWindow.Show();
            dpButtonHandler.SetFocus();
            return phoneControlWindow;
        }

        public void SetUnHold(){
            holdButHandler.SetUnHold();
        }

        public void SetPCSpeakerUnMute(){
            speakerMuteButHandler.SetSpeakerUnMute();
        }

        /// <summary>
        /// Does nothing if the window was never built.
        /// </summary>
        public void Hide(){
            if(phoneControlWindow != null){
                phoneControlWindow.Hide();
            }
        }

        /// <summary>
        /// Wired to the window's MouseLeave, so the popup hides as soon as the pointer leaves it.
        /// </summary>
        private void PhonePopup_Closed(Object sender, EventArgs e){
            phoneControlWindow.Hide();
        }

        /// <summary>
        /// A no-op before the first Show, since the mute and speaker handlers are null until then.
        /// A held call (true) disables the dial pad, audio, mute and speaker buttons.
        /// </summary>
        public void HoldEnabled(bool active){
            if(phoneControlWindow != null){
                dpButtonHandler.Enabled(!active);
                audioButtonHandler.Enabled(!active);
                muteButHandler.Enabled(!active);
                speakerMuteButHandler.Enabled(!active);
                holdButHandler.SetState();
            }
        }

        public void MuteEnabled(bool muteActive){
            if(muteButHandler != null){
                muteButHandler.MuteEnabled(muteActive);
            }
        }
        #endregion

        #region Handlers
        /// <summary>
        /// The sender is matched by reference against the two top buttons; any other sender just
        /// reactivates the previous widget.
        /// </summary>
        private void HandlePhoneControlButtonClick(Object sender, RoutedEventArgs e){
            if(activePhoneWidget != null){
                activePhoneWidget.SetActive(false);
            }

            if(sender == dpButtonHandler.MyButton){
                phoneControlWindow.AddObjectToCenterPanel(dpButtonHandler.ControlWidget);
                activePhoneWidget = dpButtonHandler;
            } 
            else if(sender == audioButtonHandler.MyButton){
                phoneControlWindow.AddObjectToCenterPanel(audioButtonHandler.ControlWidget);
                activePhoneWidget = audioButtonHandler;
            }

            if(activePhoneWidget != null){
                activePhoneWidget.SetActive(true);
            }
        }

        /// <summary>
        /// The pressed image stays on the close button until the next mouse enter or leave replaces
        /// it.
        /// </summary>
        private void HandlePhoneCloseClick(Object sender, RoutedEventArgs e){
            phoneControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseMDImage;
            phoneControlWindow.Hide();
        }

        private void HandlePhoneCloseEnter(Object sender, MouseEventArgs e){
            phoneControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseMOImage;
        }

        private void HandlePhoneCloseLeave(Object sender, MouseEventArgs e){
            phoneControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseIdleImage;
        }
        #endregion

    }
}
