#region Using Directives
using Microsoft.Practices.ServiceLocation;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Lync.Model.Conversation;
using Framework;
using LyncAddin;
using Galdevia.UCA.Logger;


#endregion

namespace Lync2013Addin
{
    #region class VideoButtonHandler

    public class VideoButtonHandler : CCBButtonHandler, IDelayControl
    {
        #region Constants

        private const string LOGTAG = "VideoButtonHandler: ";

        #endregion Constants

        #region Private Fields

        private VideoControlHandler myVideoControlHandler;
        private DelayedControl delayPopupShow = null;
        private Timer videoTimer = null; // timer to check that remote camera started in order to clear "no video" message

        private IConversationManager myConversationManager = null;
        private IPopupManager myPopupManager = null;
        private ILanguageManager myLanguageManager = null;
        private IConfigurationDataManager myConfigurationDataManager = null;
        #endregion Private Fields

        #region Public Fields

        /// <summary>
        /// Indicates whether the video button in CCBar is active or not
        /// </summary>
        public bool VideoActive { get; private set; }

        private bool LocalVideoMuted
        {
            get
            {
                return VideoControlModelState.IsVideoPaused(MyCCBar.MyVideoWindow.VideoControlViewModel.State);
            }
        }
        #endregion Public Fields

        #region Constructor

        public VideoButtonHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar, CCBarHandler ccBarHandler)
            : base(bootstrapper, ccBar, ccBarHandler)
        {
            videoTimer = new System.Timers.Timer(MyBootStrapper.ConfigurationDataManager.IncomingVideoWaitTimer);
            videoTimer.AutoReset = false;
            videoTimer.Elapsed += VideoTimerCallBack;

            myConversationManager = MyBootStrapper.ConversationManager;
            myPopupManager = MyBootStrapper.PopupManager;
            myLanguageManager = MyBootStrapper.LanguageManager;
            myConfigurationDataManager = MyBootStrapper.ConfigurationDataManager;
        }

      #endregion Constructor

        public override void Init()
        {
            base.Init();

            myVideoControlHandler = new VideoControlHandler(this, myCCBHandler);

            if (MyCCBar.VideoEnabled() == true)
            {
                MyButton.Content = myImageStore.CCBVideoIdleImage;
                MyButton.ToolTip = MyCCBar.VideoButtonToolTip;
                MyButton.IsEnabled = true;
            }
            else
            {
                MyButton.Content = myImageStore.CCBVideoUnavailableImage;
                MyButton.IsEnabled = false;
            }

            delayPopupShow = new DelayedControl(MyBootStrapper.ConfigurationDataManager.PopUpShowDelay, MyBootStrapper.ConfigurationDataManager.PopUpHideDelay, this, MyButton);
        }

        public override void CleanUp()
        {
            // if show popup multiple times a second, 'mutex not owned by caller' COMException is thrown
            // so calling CleanUp() method just in case
            if (delayPopupShow != null)
            {
                delayPopupShow.CleanUp();
                delayPopupShow = null;
            }

            videoTimer.Stop();
            videoTimer.Elapsed -= VideoTimerCallBack;
            videoTimer.Dispose();

            if (myVideoControlHandler != null)
            {
                myVideoControlHandler.CleanUp();
                myVideoControlHandler = null;
            }

            base.CleanUp();
        }

        #region Event Handlers

        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            if (MyCCBar.VideoEnabled() == true)
            {
                // Proceed with CB.xaml.cs handler code
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "VideoButtonHandler: HandleClick Start: currentState video: " + MyCCBar.MyVideoWindow.VideoControlViewModel.State);

                if (VideoActive == false)
                { 
                    ILyncAddinConversation callConversation = MyCCBar.GetSelectedConversation();
                    if (callConversation == null)
                        return;
                    LyncCallControlBar ccBar = (LyncCallControlBar)callConversation.CallControlBar;
                    if (ccBar == null)
                        return;
                    // check if has available device
                    if (AddinURI.IsNullOrEmpty((AddinURI)callConversation.Called))
                    {
                        myPopupManager.ShowErrorMsg(System.Windows.Application.Current.MainWindow, myLanguageManager.GetDisplayText("String_CallNumberNotDefined"));
                        return;
                    }

                    Framework.ContactDictionary participants = ((LyncAddinConversationManager)myConversationManager).GetParticipants(callConversation.NativeConversation);
                    if (participants == null || participants.Count == 0)
                    {
                        return;
                    }


                    if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
                    {
                        // if IDLE, make video call
                        MyCCBar.VideoMakeCallButton_Click(null, null);

                        //!! ATTENTION !!!!!
                        // If the Lync COnversation is not yet created, calling VideoMakeCallButton_Click() function
                        // will just create the conversation and then return.  In that case, the VideoButtonHandler info must be
                        // updated so that all event handlers will be called on the right buttion.

                        //After the conversation is established, this calling instance may never get called again
                        //and CCBarHandle state will be different than IDLE.  
                        //In the new conversation, the CCBarHandle call for UpdateState() may never get called again.

                        ccBar.MyCCBarHandler.HandleVideoActive(true);
                        if (callConversation == MyCCBar.MyConversation)
                            myCCBHandler.UpdateState(CCBarHandler.State.CALLING);

                        // if single-line button bar is showing, show single-line call control bar below conversation window
                        ccBar.NeedToMinimizeIMPane = true;
                        if (ccBar.TabState == CCBarTabState.NonTabbed)
                            ccBar.ShowCallControlBarWindow();

                        ccBar.MyCCBarHandler.VideoHandler.StartVideoTimer();
                    }
                    else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
                    {
                        // else, show video
                        if (MyCCBar.MyVideoWindow.VideoControlViewModel.State == "unknown" && MyCCBar.VideoRenegotiationAttemptPerformed)
                        {
                            MyCCBar.UpdateVideoBarToNoVideoState();
                        }
                        else
                        {
                            // if single-line button bar is showing, show single-line call control bar below conversation window
                            ccBar.NeedToMinimizeIMPane = true;
                            if (ccBar.TabState == CCBarTabState.NonTabbed)
                                ccBar.ShowCallControlBarWindow();

                            // even if user clicks GMV's video button, GMV starts executing "AddLocalVideo" logic and reports back state as "active"
                            MyCCBar.CCBarVideoButton_Click(null, null);
                            SetVideoStatus(true);
                            myVideoControlHandler.UpdateActive();

                            // wait few seconds and check that remote camera started
                            // because GMV control doesn't report device error
                            videoTimer.Start();
                        }

                        UpdateState();
                    }
                }
                else // VideoActive == true
                {

                    // SIP EndPoint doesn't support renegotiation > ignore button clicks if the button is active and in a ringing state
                     if ((myConfigurationDataManager.IsSIPEndPoint 
                        && myCCBHandler.MyState == CCBarHandler.State.CALLING))
                    {
                        return;
                    }
                        MyCCBar.MyVideoWindow.VideoControlViewModel.UserClickVideoControl();
                }

                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "VideoButtonHandler: HandleClick End: currentState video: " + MyCCBar.MyVideoWindow.VideoControlViewModel.State);
            }
        }

        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            if (MyCCBar.VideoEnabled() == true)
            {
                if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
                {
                    MyButton.Content = myImageStore.CCBVideoMOImage;
                }
                else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
                {
                    if (VideoActive == true)
                    {
                        if (LocalVideoMuted == true)
                        {
                            MyButton.Content = myImageStore.CCBVideoBlockedMOImage;
                        }
                        else
                        {
                            MyButton.Content = myImageStore.CCBVideoActiveMOImage;
                        }
                    }
                    else
                    {
                        MyButton.Content = myImageStore.CCBVideoMOImage;
                    }

                    delayPopupShow.StartDelayedShow();
                }
            }
        }      
        #endregion Event Handlers

      #region IDelayControl Implementation

        public System.Windows.UIElement ShowControl()
        {
            if (myCCBHandler == null || myVideoControlHandler == null)
                return null;

            myCCBHandler.HideOtherPopups(this);
            return myVideoControlHandler.Show();
        }

        public void HideControl()
        {
            Hide();
        }

        public override void Hide()
        {
            if (myVideoControlHandler != null)
                myVideoControlHandler.Hide();
        }

        #endregion

        protected override void HandleMouseLeave(Object sender, MouseEventArgs e)
        {
            if (MyCCBar.VideoEnabled() == true)
            {
                if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
                {
                    MyButton.Content = myImageStore.CCBVideoIdleImage;
                }
                else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
                {
                    if (VideoActive == true)
                    {
                        if (LocalVideoMuted == true)
                        {
                            MyButton.Content = myImageStore.CCBVideoBlockedImage;
                        }
                        else
                        {
                            MyButton.Content = myImageStore.CCBVideoActiveImage;
                        }
                    }
                    else
                    {
                        MyButton.Content = myImageStore.CCBVideoIdleImage;
                    }
                }
            }
        }

        private void VideoTimerCallBack(object src, ElapsedEventArgs e)
        {
            // wait few seconds to check that remote camera started
            // because GMV control is not sending error event when remote camera failed to start!
            videoTimer.Stop();
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "VideoButtonHandler: timer video state :" + MyCCBar.MyVideoWindow.VideoControlViewModel.State);

            if (MyCCBar.MyVideoWindow.VideoControlViewModel.State != "active")
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetNoVideoMessage();
                }), DispatcherPriority.Send, new object[] { });
            }
        }

        /// <summary>
        /// Show 'no video" message in CCBar single-line button bar
        /// </summary>
        private void SetNoVideoMessage()
        {
            if (MyCCBar == null || MyCCBar.TabState != CCBarTabState.NonTabbed)
            {
                return;
            }

            // if there was no video channels at all, show 'no video' message
            MyCCBar.UpdateVideoBarToNoVideoState();
        }
        public void StartVideoTimer()
        {
            if (videoTimer != null)
            {
                videoTimer.Start();
            }
        }
        #region Public methods

        /// <summary>
        /// Handles CCBarHandler to update VideoButtonHandler state
        /// </summary>
        public override void UpdateState()
        {
            // if this method is called after CleanUp() has been called, just return
            if (myCCBHandler == null)
                return;

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "VideoButtonHandler: ----UpdateState() Start : CCBar current state :" + myCCBHandler.MyState.ToString());

            switch (myCCBHandler.MyState)
            {
                case CCBarHandler.State.IDLE:
                    {
                        if (MyCCBar.VideoEnabled() == false)
                        {
                            MyButton.Content = myImageStore.CCBVideoUnavailableImage;
                            MyButton.IsEnabled = false;
                        }
                        else
                        {
                            MyButton.Content = myImageStore.CCBVideoIdleImage;
                            MyButton.IsEnabled = true;
                        }

                        MyButton.ToolTip = MyCCBar.VideoButtonToolTip;
                        SetVideoStatus(false);
                    } break;

                case CCBarHandler.State.CALLING:
                case CCBarHandler.State.CONNECTED:
                    {
                        if (MyCCBar.MyConversation.Participants.Count > 1 || MyCCBar.VideoEnabled() == false)
                        {
                            MyButton.Content = myImageStore.CCBVideoUnavailableImage;
                            MyButton.IsEnabled = false;
                        }
                        else
                        {
                            MyButton.IsEnabled = true;

                            if (VideoActive == true)
                            {
                                if (LocalVideoMuted == true)
                                {
                                    MyButton.Content = myImageStore.CCBVideoBlockedImage;
                                }
                                else
                                {
                                    MyButton.Content = myImageStore.CCBVideoActiveImage;
                                }
                            }
                            else
                            {
                                MyButton.Content = myImageStore.CCBVideoIdleImage;
                                MyButton.Visibility = Visibility.Visible;
                            }
                        }

                        MyButton.Visibility = Visibility.Visible;

                    } break;

                case CCBarHandler.State.HELD:
                    {
                        MyButton.Content = myImageStore.CCBVideoUnavailableImage;
                        MyButton.IsEnabled = false;
                    } break;

                case CCBarHandler.State.REMOTE:
                case CCBarHandler.State.REMOTEDISABLE:
                    {
                        MyButton.IsEnabled = false;
                        MyButton.Visibility = Visibility.Collapsed;

                    } break;

                case CCBarHandler.State.REMOTEHELD:
                    {
                        MyButton.IsEnabled = false;
                        MyButton.Visibility = Visibility.Collapsed;
                    } break;

            } // switch

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "VideoButtonHandler: ----UpdateState() End : CCBar current state :" + myCCBHandler.MyState.ToString());
        }

        /// <summary>
        /// Sets the video status
        /// </summary>
        /// <param name="active"></param>
        private void SetVideoStatus(bool active)
        {
            VideoActive = active;

            // No video call is going on, so stop the timer
            if (active == false)
            {
                videoTimer.Stop();
            }
        }

        public void HandleVideoActive(bool active)
        {

            // if this method is called after CleanUp() has been called, just return
            if (myCCBHandler == null)
                return;

            VideoActive = active;
            SetVideoStatus(active);
            UpdateState();

            // always update tooltip on status change because language can be changed
            MyButton.ToolTip = MyCCBar.VideoButtonToolTip;
        }

        /// User can click the video button and control-pad to pause/unpause video independently
        public void HandleLocalVideoMuteChanged()
        {
            if (LocalVideoMuted == true)
            {
                MyButton.Content = myImageStore.CCBVideoActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBVideoBlockedImage;
            }

        }
           


        #endregion Public methods

        /// <summary>
        /// Checks if video button state (IsEnabled property) displayed in CCB is not corresponding the the real state
        /// </summary>
        /// <returns>Returns 'true' if VideoEnabled() from MyCCBar not corresponds the button state</returns>
        public bool VideoStateMismatch()
        {
            bool isMyCCBarVideoEnabled = MyCCBar.VideoEnabled();

            if ((isMyCCBarVideoEnabled &&  !MyButton.IsEnabled) ||
                (!isMyCCBarVideoEnabled && MyButton.IsEnabled))
                return true;
            else
                return false;
        } 
    }

    #endregion
}
