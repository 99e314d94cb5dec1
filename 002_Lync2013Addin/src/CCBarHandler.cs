/*
 * Builds and drives a call control bar: the constructor caches managers from the bootstrapper and
 * creates two sets of button handlers, docked and undocked, each given the same bar and this
 * instance. InitBar must run before SetMessage, Update or UpdateState, because it creates the
 * message and timer text blocks they use, then places only the docked-set buttons on the bar.
 * After that, call state, participant count, network, mute and video events arrive here and are
 * forwarded to the handlers, while MyState records the current call state. CleanUp clears the bar
 * reference, after which most public methods return without doing anything.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

using Galdevia.UCA.Logger;
using Galdevia.UCA.PresenceNotificationService.Contract;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;

using LyncAddin;
using Framework;

namespace Lync2013Addin
{
    public class CCBarHandler
    {
        private const string LOGTAG = "CCBarHandler: ";
        private IBootstrapper myBootStrapper;
        private LyncNetworkStateManager myNetworkStateManager;
        private PreferredDeviceManager myPreferredDeviceManager;
        /// <summary>
        /// Cleared by CleanUp; the null checks on this field are what turn most public methods into
        /// no-ops once the bar is gone.
        /// </summary>
        private LyncCallControlBar myCCBar;
        /// <summary>
        /// Created in InitBar and shown on the left bar; SetMessage and ResizeCheck write to it, so
        /// calling them before InitBar fails on a null reference.
        /// </summary>
        private TextBlock messageText;

        //Normal Mode
        PhoneButtonHandler phonehandler;
        VideoButtonHandler videoHandler;
        CollabButtonHandler collabHandler;
        OptionButtonHandler optionHandler;
        EndCallButtonHandler endCallHandler;

        //Undocked Mode
        PhoneButtonHandler phonehandlerUndock;
        VideoButtonHandler videoHandlerUndock;
        CollabButtonHandler collabHandlerUndock;
        OptionButtonHandler optionHandlerUndock;
        EndCallButtonHandler endCallHandlerUndock;
        //IM Handler
        IMButtonHandler imHandlerUndock;

        /// <summary>
        /// Created in InitBar and collapsed there; UpdateState clears its text and shows it when a
        /// call starts or connects, and hides it again for idle and remote states.
        /// </summary>
        public TextBlock TimerText { get; set; }
        private ILanguageManager myLanguageManager;

        public enum State
        {
            IDLE,
            CALLING,
            CONNECTED,
            HELD,
            REMOTE,
            REMOTEHELD,
            REMOTEDISABLE
        };
        /// <summary>
        /// Starts as IDLE in the constructor; UpdateState changes button visibility and refreshes
        /// the handlers only when the requested state differs from this value.
        /// </summary>
        public State MyState { get; set; }

        public PhoneButtonHandler phoneHandler { get { return phonehandler; } }
        public PhoneButtonHandler PhoneHandlerUndock { get { return phonehandlerUndock; } }
        public VideoButtonHandler VideoHandler { get { return videoHandler; } }
        public VideoButtonHandler VideoHandlerUndock { get { return videoHandlerUndock; } }
        public IMButtonHandler ImHandlerUndock { get { return imHandlerUndock; } }
        public CollabButtonHandler CollabHandlerUndock { get { return collabHandlerUndock; } }
        public OptionButtonHandler OptionHandlerUndock { get { return optionHandlerUndock; } }

        /// <summary>
        /// Managers are read once here, so later changes on the bootstrapper are not seen by this
        /// instance; each handler receives the bootstrapper, the bar and this handler.
        /// </summary>
        public CCBarHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar)
        {
            this.myBootStrapper = bootstrapper;
            this.myNetworkStateManager = bootstrapper.NetworkStateManager;
            this.myPreferredDeviceManager = bootstrapper.PreferredDeviceManager;
            this.myLanguageManager = bootstrapper.LanguageManager;

            this.myCCBar = ccBar;
            MyState = State.IDLE;

            //Normal Mode
            phonehandler = new PhoneButtonHandler(this.myBootStrapper, this.myCCBar, this);
            videoHandler = new VideoButtonHandler(this.myBootStrapper, this.myCCBar, this);
            collabHandler = new CollabButtonHandler(this.myBootStrapper, this.myCCBar, this);
            optionHandler = new OptionButtonHandler(this.myBootStrapper, this.myCCBar, this);
            endCallHandler = new EndCallButtonHandler(this.myBootStrapper, this.myCCBar, this);
            //Undocked Mode
            phonehandlerUndock = new PhoneButtonHandler(this.myBootStrapper, this.myCCBar, this);
            videoHandlerUndock = new VideoButtonHandler(this.myBootStrapper, this.myCCBar, this);
            collabHandlerUndock = new CollabButtonHandler(this.myBootStrapper, this.myCCBar, this);
            optionHandlerUndock = new OptionButtonHandler(this.myBootStrapper, this.myCCBar, this);
            endCallHandlerUndock = new EndCallButtonHandler(this.myBootStrapper, this.myCCBar, this);
            imHandlerUndock = new IMButtonHandler(this.myBootStrapper, this.myCCBar, this);
        }

        /// <summary>
        /// Handlers are cleaned before the references are dropped; myLanguageManager and the
        /// handler fields themselves are kept, so the handler-only methods below still reach them.
        /// </summary>
        public void CleanUp()
        {
            phoneHandler.CleanUp();
            videoHandler.CleanUp();
            collabHandler.CleanUp();
            optionHandler.CleanUp();
            endCallHandler.CleanUp();

            phonehandlerUndock.CleanUp();
            videoHandlerUndock.CleanUp();
            collabHandlerUndock.CleanUp();
            optionHandlerUndock.CleanUp();
            endCallHandlerUndock.CleanUp();

            myBootStrapper = null;
            myNetworkStateManager = null;
            myPreferredDeviceManager = null;
            myCCBar = null;
        }

        /// <summary>
        /// Taken from the docked phone handler only.
        /// </summary>
        public DialPadManager CallDialPadManager
        {
            get
            {
                return phoneHandler.CallDialPadManager;
            }
        }

        /// <summary>
        /// Handlers are initialised first so that their MyButton controls exist before they are
        /// added to the left and right parts of the bar below.
        /// </summary>
        public void InitBar()
        {
            //Init the handler mouse over, click event etc..
            phoneHandler.Init();
            videoHandler.Init();
            collabHandler.Init();
            optionHandler.Init();
            endCallHandler.Init();
            phonehandlerUndock.Init();
            videoHandlerUndock.Init();
            endCallHandlerUndock.Init();
            collabHandlerUndock.Init();
            imHandlerUndock.Init();
            optionHandlerUndock.Init();

            // build the bar
            // info messages displayed to the user
            messageText = new TextBlock();
            messageText.FontFamily = GUIConstants.FontFamily;
            messageText.FontStyle = GUIConstants.FontStyle;
            messageText.FontSize = 14;
            messageText.Foreground = new SolidColorBrush(Color.FromRgb(0xbc, 0xbe, 0xc0));
            messageText.Margin = new Thickness(0, 0, 5, 0);
            messageText.VerticalAlignment = VerticalAlignment.Center;
            messageText.TextWrapping = TextWrapping.Wrap;

            // display's call's elapsed time
            this.TimerText = new TextBlock();
            this.TimerText.FontFamily = GUIConstants.FontFamily;
            this.TimerText.FontStyle = GUIConstants.FontStyle;
            this.TimerText.FontSize = 16;
            this.TimerText.Foreground = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            this.TimerText.Margin = new Thickness(0, 0, 0, 0);
            this.TimerText.VerticalAlignment = VerticalAlignment.Center;

            //Add the buttons to the CCBar
            myCCBar.AddToLeftBar(phoneHandler.MyButton);
            myCCBar.AddToLeftBar(videoHandler.MyButton);
            myCCBar.AddToLeftBar(collabHandler.MyButton);
            myCCBar.AddToLeftBar(optionHandler.MyButton);
            myCCBar.AddToLeftBar(messageText);

            // The end-call button and the timer start collapsed; UpdateState reveals them on
            // CALLING, CONNECTED or HELD.
            endCallHandler.MyButton.Visibility = Visibility.Collapsed;
            myCCBar.AddToRightBar(endCallHandler.MyButton);
            this.TimerText.Visibility = Visibility.Collapsed;
            myCCBar.AddToRightBar(this.TimerText);

            //Setting the CCBar Theme
            myCCBar.UITheme = myBootStrapper.ConfigurationDataManager.UITheme;
        }

        /// <summary>
        /// Compares by reference, so passing the handler whose popup is opening keeps only that one
        /// open, and passing null hides all four docked popups; the end-call handler is never
        /// hidden here.
        /// </summary>
        public void HideOtherPopups(CCBButtonHandler popUp)
        {
            if (popUp != phoneHandler)
            {
                phoneHandler.Hide();
            }
            if (popUp != videoHandler)
            {
                videoHandler.Hide();
            }
            if (popUp != collabHandler)
            {
                collabHandler.Hide();
            }
            if (popUp != optionHandler)
            {
                optionHandler.Hide();
            }
        }

        /// <summary>
        /// Hides every docked popup without exception, unlike HideOtherPopups.
        /// </summary>
        public void HandleMinMaxState()
        {
            phoneHandler.Hide();
            videoHandler.Hide();
            collabHandler.Hide();
            optionHandler.Hide();
        }

        /// <summary>
        /// Shows or hides the docked phone and video buttons by participant count, but only while
        /// connected (or while a device switch is in progress) and only when the selected
        /// conversation exists, has a participant list and is not in an active call.
        /// </summary>
        public void UpdateBarForNumberOfParticpants()
        {
            // are we even connected?
            if (myCCBar == null ||
                    (!myNetworkStateManager.IsInConnectedState && !myPreferredDeviceManager.SwitchModeInProgress))
            {
                return;
            }

            // do we have selected conversation?    if not, then just bail
            ILyncAddinConversation selectedConversation = myCCBar.GetSelectedConversation();
            if (selectedConversation == null || selectedConversation.Participants == null
                    || AddinConversationState.isInAnActiveCall(selectedConversation.State))
            {
                return;
            }

            // Left empty unless the multi-party message applies, so the SetMessage call at the end
            // clears any earlier message; e.g. three participants with the collab button visible
            // gives collapsed phone and video buttons and an empty message.
            String messageStr = String.Empty;
            // Number of Participant
            if (selectedConversation.Participants.Count > 1)
            {
                phoneHandler.MyButton.Visibility = Visibility.Collapsed;
                videoHandler.MyButton.Visibility = Visibility.Collapsed;
                // The multi-party message is shown only when the collab button is also collapsed,
                // i.e. when no call button is left visible.
                if (collabHandler.MyButton.Visibility == Visibility.Collapsed)
                {
                    messageStr = myBootStrapper.LanguageManager.GetDisplayText("String_CallToMultipleUser");
                }
            }
            else
            {
                phoneHandler.MyButton.Visibility = Visibility.Visible;
                videoHandler.MyButton.Visibility = Visibility.Visible;
            }
            SetMessage(messageStr);
        }

        /// <summary>
        /// Logs the participant count and the state change, applies per-state visibility only when
        /// the state really changes, then refreshes the ten docked and undocked handlers; the IM
        /// handler is not refreshed here.
        /// </summary>
        public void UpdateState(State s)
        {
            if (myCCBar == null)
            {
                return;
            }
            // Reads myCCBar.MyConversation.Participants directly, so this path needs the bar's own
            // conversation and its participant list to be set.
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "CCBarHandler: ----Number of Participant :" + myCCBar.MyConversation.Participants.Count);
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "CCBarHandler: ----CCBar current state :" + this.MyState + " new state is:" + s
                + " for conversation " + myCCBar.MyConversation.SessionID);

            if (s != MyState)
            {
                MyState = s;

                switch (MyState)
                {
                    case State.CALLING:
                    case State.CONNECTED:
                        // Clears the previous call's elapsed time whenever a new call starts or
                        // connects.
                        this.TimerText.Text = String.Empty;
                        this.endCallHandler.MyButton.Visibility = Visibility.Visible;
                        this.endCallHandlerUndock.MyButton.Visibility = Visibility.Visible;
                        this.TimerText.Visibility = Visibility.Visible;
                        break;
                    case State.IDLE:
                    case State.REMOTE:
                    case State.REMOTEHELD:
                    case State.REMOTEDISABLE:
                        this.endCallHandler.MyButton.Visibility = Visibility.Collapsed;
                        this.endCallHandlerUndock.MyButton.Visibility = Visibility.Collapsed;
                        this.TimerText.Visibility = Visibility.Collapsed;
                        break;
                    // HELD shows only the docked end-call button; the undocked one keeps whatever
                    // visibility the previous state gave it.
                    case State.HELD:
                        this.endCallHandler.MyButton.Visibility = Visibility.Visible;
                        this.TimerText.Visibility = Visibility.Visible;
                        break;
                }

                phoneHandler.UpdateState();
                videoHandler.UpdateState();
                collabHandler.UpdateState();
                optionHandler.UpdateState();
                endCallHandler.UpdateState();
                phonehandlerUndock.UpdateState();
                videoHandlerUndock.UpdateState();
                collabHandlerUndock.UpdateState();
                optionHandlerUndock.UpdateState();
                endCallHandlerUndock.UpdateState();
            }

            // Runs even when the state did not change, so repeated calls with the same state still
            // refresh both video handlers for multi-party conversations or when the video handler
            // reports a mismatch.
            if ((myCCBar.MyConversation.Participants.Count > 1) ||
                 (videoHandler.VideoStateMismatch()))
            {
                videoHandler.UpdateState();
                videoHandlerUndock.UpdateState();
            }
        }

        /// <summary>
        /// Re-applies the message sizing for the bar's current width and refreshes the two option
        /// handlers.
        /// </summary>
        public void Update()
        {
            if (myCCBar == null)
            {
                return;
            }
            ResizeCheck();
            optionHandler.UpdateState();
            optionHandlerUndock.UpdateState();
        }

        /// <summary>
        /// Re-sends the current text through SetMessage so font size and MaxWidth follow the bar's
        /// current width; an already truncated 62-character text is truncated back to the same 62
        /// characters.
        /// </summary>
        private void ResizeCheck()
        {
            if (messageText.Text != null && messageText.Text.Length > 0)
            {
                SetMessage(messageText.Text);
            }
        }

        /// <summary>
        /// Sets the text, then for a non-empty message picks a font size by length and bar width
        /// and limits MaxWidth to the room left beside the fixed 320 units; an empty message clears
        /// the text but keeps the previous font size and MaxWidth.
        /// </summary>
        public void SetMessage(String msg)
        {
            if (myCCBar == null)
            {
                return;
            }
            messageText.Text = msg;
            if (!String.IsNullOrEmpty(msg))
            {
                double widthLimit = myCCBar.ActualWidth;

                // if a lot of words, shrink the size of the message
                if (messageText.Text.Length >= 34)
                {
                    if (messageText.Text.Length > 60)
                    {
                        // Texts over 60 characters are cut to 59 characters plus an ellipsis, 62
                        // characters in all.
                        messageText.Text = messageText.Text.Substring(0, 59) + "...";
                    }
                    if (widthLimit < 375)
                    {
                        messageText.FontSize = 10.6;
                    }
                    else
                    {
                        messageText.FontSize = 12;
                    }
                }
                else
                {
                    messageText.FontSize = 14;
                }

                double width = 320;

                if (widthLimit < width)
                {
                    // A bar narrower than 320 (for example ActualWidth 0 before WPF layout) is
                    // treated as 430 wide, so MaxWidth becomes 430 - 320 + 85 = 195.
                    widthLimit = 430;
                }

                // Example: an 800-wide bar gives MaxWidth 800 - 320 + 85 = 565.
                messageText.MaxWidth = (widthLimit - width) + 85;
            }
        }

        /// <summary>
        /// Mute changes only affect the phone buttons, docked and undocked.
        /// </summary>
        public void UpdateMuteState()
        {
            if (myCCBar == null)
            {
                return;
            }
            phoneHandler.UpdateMuteState();
            phonehandlerUndock.UpdateMuteState();
        }

        public Button EndCallButton
        {
            get
            {
                return endCallHandler.MyButton;
            }
        }

        public Button EndCallButtonUndock
        {
            get
            {
                return endCallHandlerUndock.MyButton;
            }
        }

        public void HandleVideoActive(bool active)
        {
            if (myCCBar == null)
            {
                return;
            }
            videoHandler.HandleVideoActive(active);
            videoHandlerUndock.HandleVideoActive(active);
        }

        /// <summary>
        /// Reads the docked video handler only; the undocked one is assumed to receive the same
        /// HandleVideoActive calls.
        /// </summary>
        public bool IsWaitingForVideo
        {
            get { return videoHandler.VideoActive; }
        }

        public void UpdatePhoneState()
        {
            if (myCCBar != null && phoneHandler != null)
            {
                phoneHandler.UpdateState();
                phonehandlerUndock.UpdateState();
            }
        }

        /// <summary>
        /// Restores and refreshes only the docked phone, video and collab handlers, then replaces
        /// the bar message, which also discards any multi-party message set earlier.
        /// </summary>
        public void HandleNetworkRestore()
        {
            if (myCCBar == null)
            {
                return;
            }
            if (phoneHandler != null)
            {
                phoneHandler.HandleNetworkRestore();
                phoneHandler.UpdateState();
            }
            if (videoHandler != null)
            {
                videoHandler.HandleNetworkRestore();
                videoHandler.UpdateState();
            }
            if (collabHandler != null)
            {
                collabHandler.HandleNetworkRestore();
                collabHandler.UpdateState();
            }

            // Uses the same three remote states as IsRemoteState, so a call active elsewhere keeps
            // its notice after the network returns.
            if (MyState == State.REMOTE || MyState == State.REMOTEDISABLE || MyState == State.REMOTEHELD)
            {
                SetMessage(myLanguageManager.GetDisplayText("String_RemoteCallActive"));
            }
            else
            {
                SetMessage(String.Empty);
            }
        }

        /// <summary>
        /// Forwards the outage to the five docked handlers only; the undocked set, the IM handler
        /// and the current message are left unchanged.
        /// </summary>
        public void HandleNetworkOutOfService()
        {
            if (myCCBar == null)
            {
                return;
            }
            if (phoneHandler != null)
            {
                phoneHandler.HandleNetworkOutOfService();
            }
            if (videoHandler != null)
            {
                videoHandler.HandleNetworkOutOfService();
            }
            if (collabHandler != null)
            {
                collabHandler.HandleNetworkOutOfService();
            }
            if (optionHandler != null)
            {
                optionHandler.HandleNetworkOutOfService();
            }
            if (endCallHandler != null)
            {
                endCallHandler.HandleNetworkOutOfService();
            }
        }

        /// <summary>
        /// True for REMOTE, REMOTEDISABLE and REMOTEHELD, the same group for which UpdateState
        /// hides the end-call buttons and the timer.
        /// </summary>
        public bool IsRemoteState()
        {
            if (this.MyState == State.REMOTE || this.MyState == State.REMOTEDISABLE || this.MyState == State.REMOTEHELD)
            {
                return true;
            }
            return false;
        }
    }
}
