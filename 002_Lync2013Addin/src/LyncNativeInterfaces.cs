/*
 * Wraps Lync client model types behind the add-in's interfaces and implements timer and button
 * behaviour for the call control bar. LNException sorts exceptions by Lync model type and reads
 * their code and message. LNContactEndPoint adapts a native endpoint and takes its equality and
 * hashing from that endpoint. CCBarTabStateTimer polls tab state on the bar's dispatcher once
 * StartTimer is called. The CCBButtonHandler subclasses set up their button in Init, swap images
 * on mouse events and react to clicks; the send-details handler fills a popup menu whose items
 * post HTML instant messages into the selected conversation and then close the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Lync2013Addin
{
    /// <summary>
    /// Lets add-in code test for Lync model exceptions through ILException, using type checks that
    /// also match subclasses of each exception type.
    /// </summary>
    public class LNException : LyncAddin.LyncNativeInterfaces.ILException 
    {
        #region Public Methods

        public bool IsLyncClientException(Exception e)
        {
            return (e is Microsoft.Lync.Model.LyncClientException);
        }

        public bool IsNotSignedInException(Exception e)
        {
            return (e is Microsoft.Lync.Model.NotSignedInException);
        }

        public bool IsItemNotFoundException(Exception e)
        {
            return (e is Microsoft.Lync.Model.ItemNotFoundException);
        }

        /// <summary>
        /// Returns 0 for a null argument or any exception that is not a LyncClientException,
        /// because the `is` test is false in both cases.
        /// </summary>
        public UInt32 GetInternalCode(Exception e)
        {
            if (e is Microsoft.Lync.Model.LyncClientException)
            {
                return ((Microsoft.Lync.Model.LyncClientException)e).InternalCode;
            }
            return 0;
        }

        /// <summary>
        /// Returns an empty string rather than the base Exception message when the exception is not
        /// a LyncClientException or is null.
        /// </summary>
        public string GetMessage(Exception e)
        {
            if (e is Microsoft.Lync.Model.LyncClientException)
            {
                return ((Microsoft.Lync.Model.LyncClientException)e).Message;
            }
            return "";
        }

        #endregion
      
    }

    /// <summary>
    /// Adapts a native ContactEndpoint to ILContactEndpoint; every member reads through
    /// NativeContactEndpoint, so it must be set before use.
    /// </summary>
    public class LNContactEndPoint : LyncAddin.LyncNativeInterfaces.ILContactEndpoint
    {
        private const string LOGTAG = "LNContactEndPoint: ";

        public Microsoft.Lync.Model.ContactEndpoint NativeContactEndpoint { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cEndPoint"></param>
        public LNContactEndPoint(Microsoft.Lync.Model.ContactEndpoint cEndPoint)
        {
            NativeContactEndpoint = cEndPoint;
        }

        #region PublicProperties
        public int Type
        {
            get
            {
                // Exposes the native endpoint type enum as its underlying integer value.
                return (int)NativeContactEndpoint.Type;
            }
        }
        public string Uri
        {
            get
            {
                return NativeContactEndpoint.Uri;
            }
        }
        #endregion

        
        #region Overrides
        public override bool Equals(object obj)
        {
            // Two wrappers are equal when their wrapped native endpoints are equal, so separate
            // wrappers around one endpoint compare equal.
            if (obj != null && obj is LNContactEndPoint && NativeContactEndpoint.Equals(((LNContactEndPoint)obj).NativeContactEndpoint))
            {
                return (true);

            }
            return (false);
        }

        public override int GetHashCode()
        {
            // Uses the native endpoint's hash so hashing agrees with Equals, and wrappers work as
            // keys in sets and dictionaries.
            return NativeContactEndpoint.GetHashCode();
        }

        #endregion
    }

    //class for timer monitoring the state
    public class CCBarTabStateTimer
    {
        private const string LOGTAG = "CCBarTabStateTimer: ";

        /// <summary>
        /// Created in the constructor but not started; StartTimer starts it and CleanUp sets it to
        /// null.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer tabStateTimer; //timer that allows to monitor IM window handle
        /// <summary>
        /// Tick interval in milliseconds, read once from configuration at construction.
        /// </summary>
        private Int32 monitorInterval;
        private LyncCallControlBar ccBar;

        /// <summary>
        /// The bar argument must be a LyncCallControlBar, or the cast throws InvalidCastException.
        /// </summary>
        public CCBarTabStateTimer(Framework.ICallControlBar bar,Framework.IBootstrapper bootstrapper)
        {
            monitorInterval = bootstrapper.ConfigurationDataManager.TabEnabledTimer;
            ccBar = (LyncCallControlBar)bar;
            //create timer for bar STATE update monitoring
            tabStateTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send, ccBar.Dispatcher);
            tabStateTimer.Tick += new EventHandler(VisibilityMonitorTimer_Tick);
        }

        public void CleanUp()
        {
            if (tabStateTimer != null)
            {
                // A new delegate with the same target and method equals the subscribed one, so
                // this removal detaches the existing tick handler.
                tabStateTimer.Tick -= new EventHandler(VisibilityMonitorTimer_Tick);

            }
            // After this, StartTimer, StopTimer and IsTimerRunning all see a null timer and do
            // nothing or return false.
            tabStateTimer = null;
        }

        //Condition
        public bool IsTimerRunning //return if timer is currently running
        {
            get
            {
                return ((tabStateTimer != null) && (tabStateTimer.IsEnabled));
            }
        }

        //Processing
        public void StartTimer()
        {
            //start timer
            if (tabStateTimer != null)
            {
                // TimeSpan normalises the milliseconds argument, so a configured value of 1500
                // gives a 1.5 second interval.
                tabStateTimer.Interval = new TimeSpan(0, 0, 0, 0, monitorInterval);
                tabStateTimer.Start();
            }

        }

        public void StopTimer()//stop timer
        {
            if (tabStateTimer != null)
            {
                tabStateTimer.Stop();
            }
        }

        //timer event function. This function is called when tmer's EVENT_INTERVAL is passed      
        private void VisibilityMonitorTimer_Tick(object sender, EventArgs e)
        {
            // Checks the bar only when tabbed conversations are on, the bar and its conversation
            // exist, the client window still exists and that window is not being torn down.
            try
            {
                //nothing interested to do if MOC tab disables
                if (!TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled)
                {
                    return;
                }
                // if MOC IM window not existing at the moment, no path required
                if ((ccBar == null) || (ccBar.MyConversation == null) || !(ccBar.MyConversation.IsClientConversationWindowStillExist())
                || ccBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
                {
                    return;
                }
                ccBar.TabStateHandler.CheckBarForTabStateChange();
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown, while a null reference is logged at Verbose and
                // swallowed so the timer keeps ticking; any other exception goes on to the
                // dispatcher.
                throw;
            }
            catch (NullReferenceException)
            {
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Null reference in visibilityMonitorTimer_Tick");
            }

        }

    }

    //class for string converting util methods
    public static class CCBarTabStateExtensions
    {
        //helper function to return string version of CCBarTabState
        public static string ToUserString(this CCBarTabState state)
        {
            // Maps the four named states to their names; any other value, such as an out-of-range
            // cast integer, gives "Error".
            switch (state)
            {
                case CCBarTabState.Unknown:
                    return "Unknown";
                case CCBarTabState.NonTabbed:
                    return "NonTabbed";
                case CCBarTabState.Host:
                    return "Host";
                case CCBarTabState.Tabbed:
                    return "Tabbed";
                default:
                    return "Error";
            }

        }

    }  
    
    /// <summary>
    /// Mute button of the phone control panel; its image and enabled state follow the phone button
    /// handler's MutedCall flag, except in UpdateState.
    /// </summary>
    public class MuteButtonHandler : CCBButtonHandler
    {
        private PhoneControlHandler pcHandler;

        public MuteButtonHandler(Framework.IBootstrapper bootstrapper, PhoneControlHandler pc) : base(bootstrapper)
        {
            // pcHandler and MyCCBar are set before Init because Init reads the muted flag and the
            // bar's language manager.
            pcHandler = pc;
            MyCCBar = pc.CCBar;
            Init();
        }

        public override void Init()
        {
            base.Init();
            MyButton.Width = 31;
            MyButton.Height = 31;
            MyButton.Margin = new Thickness(11, 5, 5, 10);
            MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_Mute");
            // The starting image shows whether the call is already marked as muted.
            if (pcHandler.MyPhoneButtonHandler.MutedCall)
            {
                MyButton.Content = myImageStore.CCBMuteActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBMuteIdleImage;
            }

        }

        public override void CleanUp()
        {
            MyButton.Content = null;
            pcHandler = null;
            // Clears this handler's own references first, then lets the base class release the
            // button.
            base.CleanUp();
        }

        /// <summary>
        /// Hides the phone control panel and sets MutedCall; this click only ever sets the flag to
        /// true.
        /// </summary>
        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            pcHandler.Hide();
            pcHandler.MyPhoneButtonHandler.MutedCall = true;
        }

        /// <summary>
        /// Muted state disables the button and shows the muted tooltip; clearing it re-enables the
        /// button and restores the idle image and tooltip.
        /// </summary>
        public void MuteEnabled(bool muteActive)
        {
            if (muteActive)
            {
                MyButton.IsEnabled = false;
                MyButton.Content = myImageStore.CCBMuteActiveImage;
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_MutedCall");
            }
            else
            {
                MyButton.IsEnabled = true;
                MyButton.Content = myImageStore.CCBMuteIdleImage;
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_Mute");
            }
        }

        /// <summary>
        /// Enabling is skipped while the call is muted, so it cannot undo the disabled state set by
        /// MuteEnabled.
        /// </summary>
        public void Enabled(bool act)
        {
            if (MyButton != null)
            {
                if (!pcHandler.MyPhoneButtonHandler.MutedCall)
                {
                    MyButton.IsEnabled = act;
                }
            }
        }

        /// <summary>
        /// Reads the audio manager's AudioMuted flag rather than MutedCall, so the image can differ
        /// from the one that Init and the mouse handlers would choose.
        /// </summary>
        public override void UpdateState()
        {
            if (MyBootStrapper.AudioManager.AudioMuted)
            {
                MyButton.Content = myImageStore.CCBMuteActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBMuteIdleImage;
            }
        }

        /// <summary>
        /// Mouse-over uses a hover image that matches the muted state, and it also refreshes the
        /// tooltip text.
        /// </summary>
        protected override void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (pcHandler.MyPhoneButtonHandler.MutedCall)
            {
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_MutedCall");
                MyButton.Content = myImageStore.CCBMuteActiveMOImage;
            }
            else
            {
                MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_Mute");
                MyButton.Content = myImageStore.CCBMuteMOImage;
            }
        }

        protected override void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (pcHandler.MyPhoneButtonHandler.MutedCall)
            {
                MyButton.Content = myImageStore.CCBMuteActiveImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBMuteIdleImage;
            }
        }

    }

    /// <summary>
    /// IM focus button; unlike the other handlers its constructor does not call Init, which must be
    /// called to wire the extra mouse-down handler.
    /// </summary>
    public class IMButtonHandler : CCBButtonHandler
    {
        public IMButtonHandler(Framework.IBootstrapper bootstrapper,LyncCallControlBar ccBar, CCBarHandler ccBarHandler) : base(bootstrapper, ccBar, ccBarHandler)
        {

        }

        public override void Init()
        {
            base.Init();
            // Passing true as handledEventsToo makes HandleMouseDown run even though Button marks
            // left mouse-down as handled for its click logic.
            MyButton.AddHandler(Button.MouseDownEvent, new System.Windows.Input.MouseButtonEventHandler(HandleMouseDown), true);
            //Make sure the button is configured correctly - avoid UI component setting issues
            //in the future custom UI may be used
            MyButton.Content = myImageStore.CCBImFocusImage;
            // A ToolTip object wraps the localised text instead of assigning the string directly.
            ToolTip iMToolTip = new ToolTip();
            iMToolTip.Content = MyBootStrapper.LanguageManager.GetDisplayText("String_IMFocusToolTip");
            MyButton.ToolTip = iMToolTip;
        }

        private void HandleMouseDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBImMouseDownImage;
        }

        protected override void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBImMouseOverImage;
        }

        protected override void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBImFocusImage;
        }
    }

    /// <summary>
    /// Button that opens a popup menu for sending bridge dial-in details, collaboration link or
    /// both into the selected conversation.
    /// </summary>
    public class SendCollabDetailsButtonHandler : CCBButtonHandler
    {
        private CollabControlHandler ccHandler;
        /// <summary>
        /// Borrowed from the collaboration panel on each click; null until the first click.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup dlPopup;

        public SendCollabDetailsButtonHandler(Framework.IBootstrapper bootstrapper,CollabControlHandler cc) : base (bootstrapper)
        {
            ccHandler = cc;
            // MyCCBar comes from the collaboration handler and must be set before Init reads its
            // language manager.
            MyCCBar = cc.CCBar;
            Init();
        }

        public override void Init()
        {
            base.Init();
            //Make sure the button is configured correctly - avoid UI component setting issues
            //in the future custom UI may be used
            MyButton.Height = 20;
            MyButton.Width = 35;
            MyButton.Margin = new Thickness(11, 5, 12, 10);
            MyButton.Content = myImageStore.CCBSendDetailsIdleImage;
            MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_SharemyBridge");

            MyButton.Visibility = System.Windows.Visibility.Visible; ;
        }

        /// <summary>
        /// Removes the popup's Closed subscription and resets the image only if the popup is still
        /// open, then drops the references before base cleanup.
        /// </summary>
        public override void CleanUp()
        {
            if( IsPopupOpen )
                CleanupPopUp();
            dlPopup = null;
            ccHandler = null;
            base.CleanUp();
        }
       
        protected override void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBSendDetailsMOImage;
        }

        protected override void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBSendDetailsIdleImage;
        }

        /// <summary>
        /// False before the first click, since dlPopup is still null.
        /// </summary>
        public bool IsPopupOpen
        {
            get
            {
                return ( dlPopup != null && dlPopup.IsOpen );
            }
        }

        private void PopupClosed(object sender, EventArgs e)
        {
            CleanupPopUp();
        }

        /// <summary>
        /// Requires dlPopup to be set; resetting the image and removing the handler can safely run
        /// more than once.
        /// </summary>
        private void CleanupPopUp()
        {
            MyButton.Content = myImageStore.CCBSendDetailsIdleImage;
            dlPopup.Closed -= new EventHandler(PopupClosed);
        }

        /// <summary>
        /// Closed is subscribed before IsOpen is set, so the popup's closing always resets the
        /// button image.
        /// </summary>
        protected override void HandleClick(object sender, System.Windows.RoutedEventArgs e)
        {
            //Change the mouse down image immediately as this can take a while to process
            MyButton.Content = myImageStore.CCBSendDetailsMDImage;

            dlPopup = ccHandler.dcw.collabPanel.SendDetailsPopup;
            dlPopup.PlacementTarget = MyButton;
            // Places the popup 25 pixels right of and 5 pixels below its default position at the
            // button.
            dlPopup.HorizontalOffset = 25;
            dlPopup.VerticalOffset = 5;
            dlPopup.Closed += new EventHandler(PopupClosed);
            dlPopup.IsOpen = true;

            Grid dlGrid = ccHandler.dcw.collabPanel.SendDetailsPopupGrid;

            List<UIElement> Items = new List<UIElement>();

            MenuItem newMenuItem;

            newMenuItem = BuildSendAllDetailsMenu();
            Items.Add(newMenuItem);
            newMenuItem = BuildSendDialInDetailsMenu();
            Items.Add(newMenuItem);
            newMenuItem = BuildSendCollaborationDetailsMenu();
            Items.Add(newMenuItem);

            // Rows and children are cleared on each click, so reopening does not pile up items;
            // the three items land in rows 0, 1 and 2 in the order built.
            int currentItem = 0;
            dlGrid.RowDefinitions.Clear();
            dlGrid.Children.Clear();

            foreach (UIElement e2 in Items)
            {
                RowDefinition opRow = new RowDefinition();
                dlGrid.RowDefinitions.Add(opRow);

                Grid.SetRow(e2, currentItem++);
                dlGrid.Children.Add(e2);
            }

            //Change the mouse down image immediately as this can take a while to process
            MyButton.Content = myImageStore.CCBSendDetailsMDImage;
        }

        /// <summary>
        /// A null bitmap yields an empty Image with default sizing, so the menu item still gets an
        /// icon slot.
        /// </summary>
        private Image BuildMenuImage(System.Windows.Media.Imaging.BitmapImage bImage)
        {
            Image menuImage = new Image();

            if (bImage != null)
            {
                // Caps the icon at 12 pixels high and 19 wide, left-aligned with a 1-pixel gap
                // before the text.
                menuImage.Source = bImage;
                menuImage.MaxHeight = 12;
                menuImage.Width = 19;
                menuImage.Margin = new Thickness(0, 0, 1, 0);
                menuImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            return menuImage;
        }

        private MenuItem BuildSendAllDetailsMenu()
        {
            MenuItem mi = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_SendAllDetails"),
                                          BuildMenuImage(myImageStore.CCBCollabAirplaneMenu));
            mi.Click += new RoutedEventHandler(SendAllDetails_Click);
            return (mi);
        }

        private MenuItem BuildSendDialInDetailsMenu()
        {
            MenuItem mi = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_SendDialInDetails"),
                                          BuildMenuImage(myImageStore.CCBCollabPhoneMenu));
            mi.Click += new RoutedEventHandler(SendDialInDetails_Click);
            return (mi);
        }

        private MenuItem BuildSendCollaborationDetailsMenu()
        {
            MenuItem mi = BuildMenuItem(MyBootStrapper.LanguageManager.GetDisplayText("String_SendCollaborationDetails"),
                                          BuildMenuImage(myImageStore.CCBCollabMenu));
            mi.Click += new RoutedEventHandler(SendCollaborationDetails_Click);
            return (mi);
        }

        /// <summary>
        /// Sends the collaboration link first, then the dial-in details; each handler closes the
        /// popup, so the cleanup steps repeat without harm.
        /// </summary>
        private void SendAllDetails_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SendCollaborationDetails_Click(sender, e);
            SendDialInDetails_Click(sender, e);
        }

        /// <summary>
        /// Builds an HTML message: a grey italic heading, a CallTo link of the bridge number with
        /// spaces removed followed by a comma and the participant passcode, then the passcode label
        /// and value; for example, bridge "12 34 56" with passcode "789" gives "CallTo:123456,789".
        /// </summary>
        private void SendDialInDetails_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            StringBuilder infoSB = new StringBuilder();
            infoSB.Append("<I><FONT face=\"Segoe UI\" COLOR=\"#848484\" SIZE=2 >");
            infoSB.Append(MyBootStrapper.LanguageManager.GetDisplayText("String_WebCollabConfInvite"));
            infoSB.AppendLine("</FONT></I><br>");
            infoSB.Append("<a href=\" ");
            infoSB.Append("CallTo:").Append(DockCollabButtonHandler.SelectedBridgeNumber.Replace(" ", "")).Append(",").AppendLine(DockCollabButtonHandler.SelectedParticipantPasscode);
            infoSB.Append("\"><FONT face=\"Segoe UI\" SIZE=2> ").Append(DockCollabButtonHandler.SelectedBridgeNumber.Replace(" ", "")).Append("</Font></a>");
            
            infoSB.Append(MyBootStrapper.LanguageManager.GetDisplayText("String_WebCollabParticipantCode")).Append(DockCollabButtonHandler.SelectedParticipantPasscode);
            infoSB.AppendLine();

            // The message is sent only when a conversation with a native conversation is selected,
            // but the popup is closed and logged either way.
            if (MyCCBar != null)
            {
                var conv = MyCCBar.GetSelectedConversation();               

                if (conv != null && conv.NativeConversation != null)
                {
                    LyncAddin.NativeAPI.ConversationUtils.SendIMMessageHTML(conv.NativeConversation, infoSB.ToString());
                    
                }
            }
            // Setting IsOpen to false can also raise Closed, so CleanupPopUp may run twice here.
            dlPopup.IsOpen = false;
            CleanupPopUp();
            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "SendCollabDetailsButtonHandler: SendDialInDetails_Click()");
        }

        private void SendCollaborationDetails_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing is sent when no participant URL is selected; the popup is still closed
            // below.
            if (MyCCBar != null && !(string.IsNullOrEmpty(DockCollabButtonHandler.SelectedParticipantURL)))
            {
                var conv = MyCCBar.GetSelectedConversation();
                if (conv != null && conv.NativeConversation != null)
                {
                    StringBuilder infoSB = new StringBuilder();
                    infoSB.Append("<I><FONT face=\"Segoe UI\" COLOR=\"#848484\" SIZE=2 >");
                    infoSB.Append(MyBootStrapper.LanguageManager.GetDisplayText("String_WebCollabJoinLink"));
                    infoSB.AppendLine("</FONT></I><br>");
                    // The link text is the localised invite string, and the URL goes only into the
                    // href attribute.
                    infoSB.Append("<a href=\" ").Append(DockCollabButtonHandler.SelectedParticipantURL).Append("\"><FONT face=\"Segoe UI\" SIZE=2>");
                    infoSB.Append(MyBootStrapper.LanguageManager.GetDisplayText("String_WebCollabCollabInvite"));
                    infoSB.Append("</FONT></a><br>");

                    LyncAddin.NativeAPI.ConversationUtils.SendIMMessageHTML(conv.NativeConversation, infoSB.ToString());
                    Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "SendCollabDetailsButtonHandler: SendCollaborationDetails_Click() " + DockCollabButtonHandler.SelectedParticipantURL);
                }                
            }
            dlPopup.IsOpen = false;
            CleanupPopUp();
        }
    }
}
