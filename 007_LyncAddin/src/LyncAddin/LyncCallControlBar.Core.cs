using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Framework;
using interop.UIAutomationCore;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// The call control bar of one call: the part of the class that the other slices (LyncCallControlBar.xaml.cs, .2 - .5)
    /// build on: the constructor, the controls that .5's InitializeComponent builds, the state of the bar, the window events
    /// and the ICallControlBar members that the slices do not hold.
    /// </summary>
    public partial class LyncCallControlBar : Window, ICallControlBar, IUIAutomationStructureChangedEventHandler
    {
        #region Private Members

        private const string LOGTAG = "LyncCallControlBar: ";

        // the controls that InitializeComponent builds
        private bool _contentLoaded;
        private Grid CallControlGrids;
        private RowDefinition DraggingGrid;
        private RowDefinition NativeWindowHolder;
        private RowDefinition CallControlPaneGrid;
        private RowDefinition VideoControlPaneGrid;
        private RowDefinition VideoGrid;
        private Grid DraggingArea;
        private Border CCBarBorder;
        private Border CCBarBorderOutline;
        private Canvas CallControlPane;
        private ToggleButton MultiCallButton;
        private Popup phoneNumberListPopup;
        private Border phoneNumberListPopupBorder;
        private Grid popupGrid;
        private ToggleButton MultiTransferButton;
        private Popup transferListPopup;
        private Border transferListPopupBorder;
        private Grid transferPopupGrid;
        private ToggleButton MultiConferenceButton;
        private Popup conferenceListPopup;
        private Border conferenceListPopupBorder;
        private Grid conferencePopupGrid;
        private StackPanel SpeakerVolumeControlButtonGroup;
        private Button speakerMuteButton;
        private ToggleButton VolumeControlButton;
        private Button CCBarVideoButton;
        private Button VideoMakeCallButton;
        private Popup volumeControlPopup;
        private Grid VolumePopupGrid;
        private Slider PlayBackDeviceVolumeSlider;
        private Rectangle CCBarRectangle;
        private Border VideoControlPaneBorder;
        private Canvas VideoControlPane;
        private Button VideoControlButton;
        private Button VideoCloseButton;

        // the buttons the bar builds for each state
        private Button endcallButton;
        private Button callSetupEndCallButton;
        private Button holdButton;
        private Button unHoldButton;
        private Button confButton;
        private Button dialpadButton;
        private Button muteButton;
        private Image brandingLogo;
        private DockPanel buttonRow;

        // the images of the call, transfer and conference buttons (in their templates)
        private Image multiCall;
        private Image multiCallChevron;
        private Image transferCall;
        private Image transferCallChevron;
        private Image conferenceCall;
        private Image conferenceCallChevron;
        private bool transferPreview = false;
        private bool conferencePreview = false;

        // tool tips
        private CallButtonToolTip myCallButtonToolTip;
        private VideoCallButtonToolTip myVideoCallButtonToolTip;
        private CCBarVideoButtonToolTip myCCBarVideoButtonToolTip;

        // the managers of the bar
        private IBootstrapper myBootstrapper;
        private ILyncAddinConversation myConversation;
        private IConversationManager myConversationManager;
        private IAudioManager myAudioManager;
        private IVideoManager myVideoManager;
        private IImageStore myImageStore;
        private ILanguageManager myLanguageManager;
        private IConfigurationDataManager myConfigurationDataManager;
        private SettingsManager mySettingsManager;
        private PreferredDeviceManager myPreferredDeviceManager;
        private IPopupManager myPopupManager;
        private IClientManager myCommunicator;
        private IEC500Manager myEC500Manager;
        private IIncomingToastHandler myIncomingToastHandler;
        private DialPadManager myDialPadManager;
        private LyncDialPad myDialPad;
        private CCBarTimerUtility myTimerUtility;
        private AudioControlsHelper myAudioControlsHelper;
        private ChromeHelper windowHelper;
        private LyncVideoWindow myVideoWindow;
        private LyncIncomingToast incomingPop;

        // the state of the bar
        private System.Timers.Timer holdUnholdTimer;
        private DispatcherTimer posMonitorTimer;
        private bool isClosing = false;
        private bool isClosed = false;
        private bool isResizing = false;
        private bool isProcessingResizing = false;
        private ResizeType resizeType;
        private bool callTerminatedOnOurSide = false;
        private bool videoRenegotiationAttemptPerformed = false;
        private bool fullScreenMode = false;
        private bool dockedVideo = true;
        private bool dialpadButtonImageRevert = false;
        private bool videoBarWaitToShow = false;
        private bool updateVideoOnceLoaded = false;
        private bool videoWarningWithCCBarButton = false;
        private IntPtr myHandle = IntPtr.Zero;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the call control bar of a call
        /// </summary>
        /// <param name="con">the call</param>
        /// <param name="bootstrapper">bootstrapper</param>
        public LyncCallControlBar(IConversation con, IBootstrapper bootstrapper)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Create call control bar");

            myBootstrapper = bootstrapper;
            myConversation = (ILyncAddinConversation)con;
            myConversationManager = bootstrapper.ConversationManager;
            myAudioManager = bootstrapper.AudioManager;
            myVideoManager = bootstrapper.VideoManager;
            myImageStore = bootstrapper.ImageStore;
            myLanguageManager = bootstrapper.LanguageManager;
            myConfigurationDataManager = bootstrapper.ConfigurationDataManager;
            mySettingsManager = bootstrapper.SettingsManager;
            myPreferredDeviceManager = bootstrapper.PreferredDeviceManager;
            myPopupManager = bootstrapper.PopupManager;
            myCommunicator = bootstrapper.ClientManager;
            myEC500Manager = bootstrapper.EC500Manager;
            if (bootstrapper is LyncBootstrapper)
            {
                myIncomingToastHandler = ((LyncBootstrapper)bootstrapper).IncomingToastHander;
            }

            // Both keys get the same chrome-less template. They are added before
            // InitializeComponent, so they exist before any control it builds is created.
            Resources.Add("MidCallButton", CreateImageButtonTemplate());
            Resources.Add("LyncImageButton", CreateImageButtonTemplate());

            // the conversation window shows (and takes the mouse) through the transparent row that the bar keeps for it
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            // With a null background, the see-through parts of the window are not hit-tested, so
            // clicks there reach the conversation window beneath.
            Background = null;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            MinWidth = 300;
            Width = 400;
            Height = 60;

            // Every control field is null until this runs; the template, size and row code below
            // depends on it.
            InitializeComponent();

            // the templates of the buttons whose images the slices look up by name
            MultiCallButton.Template = CreateMultiButtonTemplate("imgMakeCall", "imgMakeCallChevron");
            MultiTransferButton.Template = CreateMultiButtonTemplate("imgTransferCall", "imgTransChevron");
            MultiConferenceButton.Template = CreateMultiButtonTemplate("imgConference", "imgConfChevron");
            VideoControlButton.Template = CreateMultiButtonTemplate("videoControl", null);
            // The width leaves room for the 22-wide image plus the 10-wide chevron of
            // CreateMultiButtonTemplate (22 + 10 = 32, inside 34).
            MultiCallButton.Width = MultiTransferButton.Width = MultiConferenceButton.Width = 34;
            CCBarVideoButton.Width = VideoControlButton.Width = GUIConstants.VideoBarButtonWidth;
            // These handlers are called by hand here, after the new templates are in place.
            MultiCallButton_Initialized(MultiCallButton, EventArgs.Empty);
            MultiTransferButton_Initialized(MultiTransferButton, EventArgs.Empty);
            MultiConferenceButton_Initialized(MultiConferenceButton, EventArgs.Empty);
            VideoControlButton_Initialized(VideoControlButton, EventArgs.Empty);
            myCallButtonToolTip = new CallButtonToolTip(this);
            myVideoCallButtonToolTip = new VideoCallButtonToolTip(this);

            // Only the call control row has height at first (0 + 0 + 40 + 0 + 0 = 40). The Height
            // of 60 set above holds until UpdateWindowHeight sums the rows.
            DraggingGrid.Height = new GridLength(0);
            NativeWindowHolder.Height = new GridLength(0);
            CallControlPaneGrid.Height = new GridLength(40);
            VideoControlPaneGrid.Height = new GridLength(0);
            VideoGrid.Height = new GridLength(0);
            CallControlPane.Height = 40;
            VideoControlPaneBorder.Height = 0;
            VideoControlPaneBorder.Background = SystemColors.ControlBrush;

            myTimerUtility = new CCBarTimerUtility(this, new TextBlock());
            myAudioControlsHelper = new AudioControlsHelper(myBootstrapper);

            myDialPad = new LyncDialPad(bootstrapper);
            myDialPadManager = new DialPadManager(myDialPad, myDialPad.GetDialPadTextBox, this, con, bootstrapper, myPreferredDeviceManager);
            myDialPad.MyDialPadMgr = myDialPadManager;

            // This is a one-shot timer, 1 s after Start. System.Timers.Timer raises Elapsed on a
            // thread-pool thread, not the UI thread.
            holdUnholdTimer = new System.Timers.Timer(1000);
            holdUnholdTimer.AutoReset = false;
            holdUnholdTimer.Elapsed += new System.Timers.ElapsedEventHandler(holdUnholdTimer_Elapsed);

            // A DispatcherTimer ticks on the UI thread, so posMonitorTimer_Tick may touch the
            // window directly.
            posMonitorTimer = new DispatcherTimer();
            posMonitorTimer.Interval = TimeSpan.FromMilliseconds(300);
            posMonitorTimer.Tick += new EventHandler(posMonitorTimer_Tick);

            LocationChanged += new EventHandler(CallControlBar_LocationChanged);
        }

        /// <summary>
        /// The template of the image buttons of the bar: the image alone, no button chrome
        /// </summary>
        private static ControlTemplate CreateImageButtonTemplate()
        {
            // The template targets ButtonBase, so it fits both Button and ToggleButton.
            ControlTemplate template = new ControlTemplate(typeof(ButtonBase));
            FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            presenter.SetValue(ContentPresenter.VerticalAlignmentProperty, VerticalAlignment.Center);
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            // A transparent brush, unlike a null one, makes the whole button area hit-testable, so
            // clicks between or around the image still count.
            border.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            border.AppendChild(presenter);
            template.VisualTree = border;
            return template;
        }

        /// <summary>
        /// The template of a button made of an image and, for a menu button, a chevron image next to it
        /// </summary>
        private static ControlTemplate CreateMultiButtonTemplate(string imageName, string chevronName)
        {
            ControlTemplate template = new ControlTemplate(typeof(ButtonBase));
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            // Naming the factory puts the image in the template's name scope, so template.FindName
            // with this name and the button returns it once the template is applied.
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image), imageName);
            image.SetValue(Image.MaxWidthProperty, 22.0);
            panel.AppendChild(image);
            // A null chevronName builds the image alone, as for the video control button.
            if (chevronName != null)
            {
                FrameworkElementFactory chevron = new FrameworkElementFactory(typeof(Image), chevronName);
                chevron.SetValue(Image.MaxWidthProperty, 10.0);
                panel.AppendChild(chevron);
            }
            template.VisualTree = panel;
            return template;
        }

        #endregion

        #region Window Events

        private void CallControlBar_SourceInitialized(object sender, EventArgs e)
        {
            // The window handle exists only from SourceInitialized on. ChromeHelper needs it, so
            // windowHelper stays null before this event.
            myHandle = new WindowInteropHelper(this).Handle;
            windowHelper = new ChromeHelper(myHandle, this, myConfigurationDataManager);
            windowHelper.Windowpane = CallControlPane;
            windowHelper.WindowpaneGrid = CallControlPaneGrid;
            windowHelper.WindowBorder = CCBarBorder;
            windowHelper.WindowBorderOutline = CCBarBorderOutline;
            windowHelper.WindowRectangle = CCBarRectangle;
            windowHelper.VideoGrid = VideoGrid;
            windowHelper.VideoControlPaneGrid = VideoControlPaneGrid;
            windowHelper.VideoControlPaneBorder = VideoControlPaneBorder;
            windowHelper.SetPaneAreaBorderStyle();
        }

        private void CallControlBar_Loaded(object sender, RoutedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Loaded");
            UpdateNativeWindowHandle();
            // One tick runs right away so the bar takes the conversation window's place and size
            // now, not 300 ms later. The timer starts last, after the pane is built.
            posMonitorTimer_Tick(this, EventArgs.Empty);
            CheckAndInitializeCallControlPane();
            PlaceWindowInWorkArea();
            posMonitorTimer.Start();
        }

        private void CallControlBar_LocationChanged(object sender, EventArgs e)
        {
            // DraggingConversationWindow is true while posMonitorTimer_Tick moves the bar.
            // Skipping then keeps the bar from moving the conversation window back to where it
            // just came from.
            if (DraggingConversationWindow || !IsLoaded || myConversation == null)
            {
                return;
            }
            // the user drags the bar: the conversation window it frames goes with it
            if (myConversation.NativeConversationWindow != null && myConversation.IsClientConversationWindowStillExist())
            {
                Matrix matrix = Utilities.GetPresentationMatrix(this);
                // This converts back to physical pixels. At 150 % scaling (M11 = 1.5), Left 200
                // becomes 300.
                myConversation.MoveClientConversationWindow((int)(Left * matrix.M11), (int)(Top * matrix.M22));
            }
            // Top, Left and ActualHeight are device-independent units, unlike the pixel values
            // passed just above.
            myDialPadManager.MoveDialPad(Top, Left, ActualHeight);
        }

        #endregion

        #region ICallControlBar

        public IConversation MyConversation
        {
            get { return myConversation; }
            // Anything that is not an ILyncAddinConversation throws InvalidCastException here.
            // Null passes.
            set { myConversation = (ILyncAddinConversation)value; }
        }

        public bool IsCallControlBarLoaded
        {
            get { return IsLoaded; }
        }

        public bool IsCallControlBarClosed
        {
            get { return isClosed; }
        }

        public bool CallTerminatedOnOurSide
        {
            get { return callTerminatedOnOurSide; }
            set { callTerminatedOnOurSide = value; }
        }

        public bool VideoRenegotiationAttemptPerformed
        {
            get { return videoRenegotiationAttemptPerformed; }
        }

        public bool NeedResetVideoControl { get; set; }

        public bool FullScreenVideo
        {
            get { return fullScreenMode; }
            set { fullScreenMode = value; }
        }

        public bool DockStatus
        {
            get { return dockedVideo; }
            set { dockedVideo = value; }
        }

        public DialPadManager DialPadManager
        {
            get { return myDialPadManager; }
        }

        public CCBarTimerUtility TimerUtility
        {
            get { return myTimerUtility; }
        }

        public bool NeedToMinimizeIMPane { get; set; }

        public bool ForceHideIMPane { get; set; }

        public bool IsIncomingToastExist
        {
            get { return incomingPop != null; }
        }

        public bool IgnoreButtonEnabled { get; set; }

        /// <summary>
        /// Builds the pane for the state the call is in when the bar comes up
        /// </summary>
        public void CheckAndInitializeCallControlPane()
        {
            if (myConversation == null)
            {
                return;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CheckAndInitializeCallControlPane state " + myConversation.State);
            // Remote connected calls must be checked before plain Connected, or they would get the
            // ordinary mid-call buttons.
            if (myConversation.State == AddinConversationState.Connected && myConversation.IsRemoteSession)
            {
                UpdateCallControlPaneToRemoteCall(false);
            }
            else if (myConversation.State == AddinConversationState.Connected)
            {
                UpdateMidCallButtonsInConnectedState();
            }
            else if (myConversation.State == AddinConversationState.Held)
            {
                updateCallControlPaneToHeld();
            }
            else if (myConversation.State == AddinConversationState.MakingCall || myConversation.State == AddinConversationState.Connecting)
            {
                // With no participants the name is empty, not null.
                IContact contact = myConversation.Participants.Values.FirstOrDefault();
                HandleMakingCallState(contact != null ? contact.Name : string.Empty, myConversation.SpecialReason);
            }
            else if (MyConversation.Participants.Count > 1)
            {
                updateCallControlPaneToIdleWithInfo("String_CallToMultipleUser", true);
            }
            else
            {
                updateControlPaneToIdle();
            }
        }

        /// <summary>
        /// The idle pane: the call button of the conversation's contact
        /// </summary>
        public void updateControlPaneToIdle()
        {
            updateCallControlPaneToIdleWithInfo(null, true);
        }

        /// <summary>
        /// The idle pane with a message after a failed call, the call button lets the user try again
        /// </summary>
        public void updateControlPaneToIdleWithRetryInfo(string infoText, bool popOut = true)
        {
            updateCallControlPaneToIdleWithInfo(infoText, popOut);
        }

        /// <summary>
        /// The idle pane with a message (a String_ key) and the call button
        /// </summary>
        public void updateCallControlPaneToIdleWithInfo(string infoText, bool popOut = true)
        {
            // The pane is null before InitializeComponent has run.
            if (CallControlPane == null)
            {
                return;
            }
            myTimerUtility.StopCallTimers();
            // MultiCallButton is one instance across all states. Clearing the pane first frees it
            // from its old parent, since adding an element that still has a parent throws.
            CallControlPane.Children.Clear();
            HideCallControlPopUps();

            MultiCallButton.Visibility = Visibility.Visible;
            CallControlPane.Children.Add(MultiCallButton);
            Canvas.SetLeft(MultiCallButton, 4);
            ToolTip toolTip = new ToolTip();
            toolTip.Content = new CallButtonToolTip(this);
            UpdateToolTipPositionInXP(toolTip, CCBarBorder);
            MultiCallButton.ToolTip = toolTip;

            if (!string.IsNullOrEmpty(infoText))
            {
                TextBlock displayText = new TextBlock();
                displayText.Text = myLanguageManager.GetDisplayText(infoText);
                displayText.FontSize = GUIConstants.FontSize;
                displayText.FontStyle = GUIConstants.FontStyle;
                displayText.FontFamily = GUIConstants.FontFamily;
                displayText.TextWrapping = TextWrapping.Wrap;
                displayText.MaxWidth = 260;
                // The text starts at 60, clear of the call button at 4 (4 + 34 = 38).
                Canvas.SetLeft(displayText, 60);
                Canvas.SetTop(displayText, 4);
                CallControlPane.Children.Add(displayText);
            }

            // The bar only pops up once loaded. Before that, the pane is built but nothing is
            // shown.
            if (popOut && IsLoaded && !IsVisible)
            {
                ShowCallControlBarWindow();
            }
        }

        /// <summary>
        /// The provider is out of service: no call control until it comes back
        /// </summary>
        public void updateCallControlPaneForProviderOutOfService()
        {
            // Passing false keeps the out-of-service message from bringing the bar up.
            updateCallControlPaneToIdleWithInfo("String_ProviderOutofService", false);
            // The button is disabled after the pane is built, because building it makes the button
            // visible but does not touch IsEnabled.
            MultiCallButton.IsEnabled = false;
        }

        /// <summary>
        /// The provider is back: the pane of the call's state again
        /// </summary>
        public void updateCallControlPaneForProviderRestore()
        {
            // The button is enabled before the pane is rebuilt, so whichever pane comes back shows
            // it usable.
            MultiCallButton.IsEnabled = true;
            CheckAndInitializeCallControlPane();
        }

        public void refreshCCbarFailedStateTimer_Tick()
        {
            updateControlPaneToIdle();
        }

        public void refreshCCbarDisconnectedStateTimer_Tick()
        {
            updateControlPaneToIdle();
        }

        public void closeWindowTimer_Tick()
        {
            CloseCallControlBarWindow();
        }

        /// <summary>
        /// Follows the conversation window: the bar frames it (the conversation window shows through the bar's native window row)
        /// and carries the call panes under it; it goes when the window goes
        /// </summary>
        public void posMonitorTimer_Tick(object sender, EventArgs e)
        {
            // The bar does not follow the conversation window while closing, while its own resize
            // is in progress, or without a conversation.
            if (isClosing || myConversation == null || isResizing)
            {
                return;
            }
            if (myConversation.ClientConversationWindowIsNull || !myConversation.IsClientConversationWindowStillExist())
            {
                HandleWindowCloseEvent();
                return;
            }
            Matrix matrix = Utilities.GetPresentationMatrix(this);
            // The client window values are physical pixels. Dividing by the presentation matrix
            // gives device-independent units: at 150 % (M22 = 1.5), 600 px becomes 400.
            double top = myConversation.ClientConversationWindowTop / matrix.M22;
            double left = myConversation.ClientConversationWindowLeft / matrix.M11;
            double nativeHeight = myConversation.ClientConversationWindowHeight / matrix.M22;
            double nativeWidth = myConversation.ClientConversationWindowWidth / matrix.M11;
            // A tolerance of 1 unit keeps rounding between pixels and units from moving the bar on
            // every tick.
            if (Math.Abs(Top - top) > 1 || Math.Abs(Left - left) > 1)
            {
                DraggingConversationWindow = true;
                Top = top;
                Left = left;
                DraggingConversationWindow = false;
            }
            // The native window row tracks the conversation window's height, and the bar's width
            // tracks its width.
            if (Math.Abs(NativeWindowHolder.Height.Value - nativeHeight) > 1 || Math.Abs(Width - nativeWidth) > 1)
            {
                NativeWindowHolder.Height = new GridLength(nativeHeight);
                // The bar is never narrower than MinWidth (300), even over a narrower conversation
                // window.
                Width = Math.Max(MinWidth, nativeWidth);
                UpdateWindowHeight();
            }
        }

        public void UpdateNativeWindowHandle()
        {
            if (myConversation != null && myConversation.NativeConversationWindow != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "native window handle " + myConversation.NativeConversationWindow.Handle);
            }
        }

        /// <summary>
        /// The conversation window went: the bar goes too, unless the call is still on
        /// </summary>
        public void HandleWindowCloseEvent()
        {
            // During an active call, the bar is only hidden so the call keeps its controls.
            if (KeepConversationWindowOpen())
            {
                Hide();
                return;
            }
            CloseCallControlBarWindow();
        }

        /// <summary>
        /// A call in progress keeps the conversation (and so the bar) open
        /// </summary>
        public bool KeepConversationWindowOpen()
        {
            return myConversation != null && AddinConversationState.isInAnActiveCall(myConversation.State);
        }

        public void ShowCallControlBarWindow()
        {
            // WPF throws on Show after Close, so showing stops once closing has begun.
            if (!isClosing)
            {
                Show();
            }
        }

        /// <summary>
        /// Hides the bar, the call stays as it is
        /// </summary>
        public void HideCallControlBarWindow()
        {
            Hide();
            // The dial pad is only closed here; it is closed for good in
            // CloseCallControlBarWindow.
            myDialPadManager.CloseDialPad();
        }

        public void CloseNativeWindow()
        {
            if (myConversation != null)
            {
                myConversation.CloseClientConversationWindow();
            }
        }

        /// <summary>
        /// Closes the bar for good
        /// </summary>
        public void CloseCallControlBarWindow()
        {
            // Repeated calls do nothing once the bar is closed.
            if (isClosed)
            {
                return;
            }
            // isClosing is set first, so ticks, structure-change callbacks and Show requests that
            // arrive during the close do nothing.
            isClosing = true;
            posMonitorTimer.Stop();
            HidePopUp();
            myDialPadManager.CloseDialPadPermanently();
            if (myVideoWindow != null)
            {
                // The field is cleared before UpdateVideoWindowMode runs, so that call sees no
                // video window.
                myVideoWindow.Close();
                myVideoWindow = null;
                // the video shown in another form (a full screen window) goes with it
                UpdateVideoWindowMode();
            }
            Close();
            // isClosed becomes true only after Close has returned.
            isClosed = true;
        }

        /// <summary>
        /// Lets go of the timers and managers of the bar
        /// </summary>
        public void dispose()
        {
            holdUnholdTimer.Stop();
            holdUnholdTimer.Dispose();
            posMonitorTimer.Stop();
            myTimerUtility.CleanUp();
            // windowHelper is null if SourceInitialized never ran.
            if (windowHelper != null)
            {
                windowHelper.Dispose();
            }
        }

        #endregion

        #region Members the Lync 2013 handlers call

        /// <summary>
        /// The video window of the call
        /// </summary>
        public LyncVideoWindow MyVideoWindow
        {
            get { return myVideoWindow; }
        }

        /// <summary>
        /// The popup listing the numbers of the contact
        /// </summary>
        public Popup PhoneListPopup
        {
            get { return phoneNumberListPopup; }
        }

        /// <summary>
        /// The conversation of this bar
        /// </summary>
        public LyncAddinConversation GetSelectedConversation()
        {
            return (LyncAddinConversation)myConversation;
        }

        /// <summary>
        /// Each read builds a new tool tip object.
        /// </summary>
        public object PhoneButtonToolTip
        {
            get { return new CallButtonToolTip(this); }
        }

        public object VideoButtonToolTip
        {
            get { return new VideoCallButtonToolTip(this); }
        }

        public object CollabButtonToolTip
        {
            // The value is the display text of a String_ key, not a tool tip control.
            get { return myLanguageManager.GetDisplayText("String_Collaboration"); }
        }

        /// <summary>
        /// Puts a control on the left of the bar's button row, after those already there
        /// </summary>
        public void AddToLeftBar(UIElement element)
        {
            ButtonRow(Dock.Left).Children.Add(element);
        }

        /// <summary>
        /// Puts a control on the right of the bar's button row, before those already there
        /// </summary>
        public void AddToRightBar(UIElement element)
        {
            // Inserting at 0 puts each new control at the left of the right-hand row, nearest the
            // middle of the bar.
            ButtonRow(Dock.Right).Children.Insert(0, element);
        }

        /// <summary>
        /// The row of buttons of the Lync 2013 bar (its left or right end). It takes the place of the call control pane,
        /// which is rebuilt (cleared) for each call state: the pane goes on beneath it, hidden, and the row keeps its buttons.
        /// </summary>
        private StackPanel ButtonRow(Dock end)
        {
            if (buttonRow == null)
            {
                buttonRow = new DockPanel();
                buttonRow.LastChildFill = false;
                // Binding to the pane's background keeps the row the same colour as the pane
                // whenever the pane's background changes.
                buttonRow.SetBinding(Panel.BackgroundProperty, new System.Windows.Data.Binding("Background") { Source = CallControlPane });
                foreach (Dock dock in new[] { Dock.Left, Dock.Right })
                {
                    StackPanel row = new StackPanel();
                    row.Orientation = Orientation.Horizontal;
                    row.VerticalAlignment = VerticalAlignment.Center;
                    row.Margin = new Thickness(4, 0, 6, 0);
                    DockPanel.SetDock(row, dock);
                    buttonRow.Children.Add(row);
                }
                Grid panes = new Grid();
                // An element can have only one parent. The border gets the new grid as its child
                // before the pane is added to that grid.
                CCBarBorderOutline.Child = panes;
                // The pane stays in the tree, collapsed, so code that clears and refills it keeps
                // working without showing it.
                CallControlPane.Visibility = Visibility.Collapsed;
                panes.Children.Add(CallControlPane);
                panes.Children.Add(buttonRow);
            }
            // Children 0 and 1 are the left and right rows, in the order the loop added them.
            return (StackPanel)buttonRow.Children[end == Dock.Left ? 0 : 1];
        }

        /// <summary>
        /// Repaints the area by which the bar is dragged
        /// </summary>
        public void UpdateDraggingArea()
        {
            if (myBootstrapper is LyncBootstrapper && ((LyncBootstrapper)myBootstrapper).CommunicatorBarDecorator != null)
            {
                ((LyncBootstrapper)myBootstrapper).CommunicatorBarDecorator.PaintDraggingAreaCallControlBar(DraggingArea, DraggingGrid, DraggingArea_MouseLeftButtonDown, 3);
            }
        }

        private void DraggingArea_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, which holds inside this
            // handler.
            DragMove();
        }

        /// <summary>
        /// Whether the conversation window of this bar is on screen
        /// </summary>
        public bool IsOwnNativeWindowVisible()
        {
            // A minimised or maximised conversation window counts as not visible.
            return myConversation != null && !myConversation.ClientConversationWindowIsNull && myConversation.IsClientConversationWindowStillExist()
                && !myConversation.IsClientConversationWindowInMinMaxState();
        }

        /// <summary>
        /// The handle of the conversation window of the bar
        /// </summary>
        public IntPtr MocWindHandle
        {
            get
            {
                if (myConversation != null && myConversation.NativeConversationWindow != null)
                {
                    return myConversation.NativeConversationWindow.Handle;
                }
                // IntPtr.Zero stands for no conversation window, and callers check for it before
                // using the handle.
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Shows or hides the video control pane
        /// </summary>
        public void EnableVideoControlPane(bool enable)
        {
            VideoControlPane.IsEnabled = enable;
            VideoControlPaneBorder.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The video end button: the video of the call stops
        /// </summary>
        public void VideoEndButton_Click(object sender, RoutedEventArgs e)
        {
            VideoCloseButton_Click(sender, e);
        }

        #endregion

        #region Helpers of the slices

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// Whether the conversation window has a dialog open over it (e.g. sending a file)
        /// </summary>
        private bool IsAnyChildWindowOpened()
        {
            // A zero handle means no dialog, without asking the window.
            IntPtr handle = MocWindHandle;
            return handle != IntPtr.Zero && IsSendFileWindowOpened(handle);
        }

        /// <summary>
        /// Shows a tool tip of the bar under the bar
        /// </summary>
        private void UpdateToolTipPositionInXP(ToolTip toolTip, UIElement target)
        {
            toolTip.PlacementTarget = target;
            toolTip.Placement = PlacementMode.Bottom;
        }

        /// <summary>
        /// The window is as high as its rows
        /// </summary>
        private void UpdateWindowHeight()
        {
            // The window is the sum of its rows. For example, 0 + 500 + 40 + 0 + 0 gives a bar 540
            // high.
            Height = DraggingGrid.Height.Value + NativeWindowHolder.Height.Value + CallControlPaneGrid.Height.Value
                + VideoControlPaneGrid.Height.Value + VideoGrid.Height.Value;
            if (windowHelper != null)
            {
                windowHelper.SetPaneBorderHeight();
                windowHelper.UpdateBlurWindow();
            }
            // This passes the Height just set, because ActualHeight only catches up after the next
            // layout pass.
            myDialPadManager.MoveDialPad(Top, Left, Height);
        }

        private void UpdateWindowHeightIfLoaded()
        {
            // Before load the window has no handle and the rows are not yet sized, so the height
            // is left alone.
            if (IsLoaded)
            {
                UpdateWindowHeight();
            }
        }

        #endregion

        #region IUIAutomationStructureChangedEventHandler

        /// <summary>
        /// The conversation window changed (a child came or went): the bar follows its size and place
        /// </summary>
        public void HandleStructureChangedEvent(IUIAutomationElement sender, StructureChangeType changeType, int[] runtimeId)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleStructureChangedEvent " + changeType);
            // Only a child coming or going changes the conversation window's layout. Other
            // structure changes are ignored.
            if (changeType == StructureChangeType.StructureChangeType_ChildAdded || changeType == StructureChangeType.StructureChangeType_ChildRemoved)
            {
                // UI Automation calls the handler off the UI thread, so the work is queued to the
                // dispatcher.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // isClosing is checked when the queued work runs, because the bar may have
                    // begun closing after it was queued.
                    if (!isClosing)
                    {
                        posMonitorTimer_Tick(this, EventArgs.Empty);
                    }
                }), DispatcherPriority.Normal);
            }
        }

        #endregion
    }
}
