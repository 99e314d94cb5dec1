/*
 * Builds, in code, a borderless 300 by 60 WPF window that shows the add-in's telephony mode and
 * buttons, and passes user actions on to the bootstrapper's managers. The constructor only lays
 * out the controls. enable hands the window to the communicator bar decorator, initialises the
 * contact button handler and the voicemail binding, draws the mode, shows the window and starts
 * native window monitoring; disable stops the monitoring, removes the binding and only hides the
 * window. The ChangePaneTo methods and UpdateOptionPane redraw the status text, mode button and
 * forward button as the connection changes. Mode strings go through DeviceMode before they are
 * shown and through ModeProviderType before a connect request is fired to the network state
 * manager.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// The add-in's option pane ("communicator bar") over the Lync main window: the telephony mode (computer, desk phone,
    /// telecommuter, VDI) with its switch menu, the connection state, call forwarding, voicemail, settings, and the call button
    /// of the contact selected in Lync (the bootstrapper's contact button handler shows it). The communicator bar decorator of
    /// the Lync version paints it.
    /// </summary>
    public class LyncUserOptionsPane : Window, IUserOptionsPane
    {
        private const string LOGTAG = "LyncUserOptionsPane: ";

        /// <summary>
        /// The modes (device types) the platform services name; each platform service gives their provider types. The desk phone
        /// comes first: a platform with one provider type for every mode (ACE's "rest") has the desk phone alone.
        /// </summary>
        private static readonly string[] DeviceTypes = { "phone", "computer", "telecommuter" };

        private IBootstrapper myBootstrapper;
        /// <summary>
        /// Null when the bootstrapper is not a LyncBootstrapper. Every decorator call is then
        /// skipped, the buttons get no images, and the mode button shows the mode text instead.
        /// </summary>
        private ICommunicatorBarDecorator myDecorator;
        /// <summary>
        /// Set only through SetNativeWindowMonitor, so it may be null; each use checks for that.
        /// </summary>
        private INativeWindowMonitor myNativeWindowMonitor;
        /// <summary>
        /// Stays IntPtr.Zero until SourceInitialized, when the native window exists, so
        /// OptionPaneHandle and IsMocOrAddinAtTop see zero before the window is first shown.
        /// </summary>
        private IntPtr myHandle = IntPtr.Zero;
        /// <summary>
        /// Set when the window closes; MakeVisible checks it because a closed WPF window cannot be
        /// shown again.
        /// </summary>
        private bool isClosed = false;
        /// <summary>
        /// The device mode last shown by UpdateOptionPane; BuildSwitchModeMenu checks the menu item
        /// that matches it.
        /// </summary>
        private string currentMode;

        private Grid mainGrid;
        /// <summary>
        /// Row 0 of mainGrid. It starts at zero height, is handed to the decorator in enable, and
        /// DraggingAreaHeight reads its height.
        /// </summary>
        private RowDefinition draggingRow;
        private Grid draggingArea;
        private RowDefinition optionSettingsGrid;
        private Canvas optionSettingsPane;
        private TextBlock switchStatusText;
        private Button switchModeButton;
        private ContextMenu switchModeMenu;
        private Button callForwardButton;
        private Button settingsButton;
        private Button voicemailButton;
        private MessageWaitingViewBinder messageWaitingViewBinder;
        private Button contactCallButton;
        private IContactButtonHandler myContactButtonHandler;

        /// <summary>
        /// Creates the option pane
        /// </summary>
        public LyncUserOptionsPane(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
            // Only a LyncBootstrapper supplies a decorator; any other bootstrapper leaves
            // myDecorator null.
            if (bootstrapper is LyncBootstrapper)
            {
                myDecorator = ((LyncBootstrapper)bootstrapper).CommunicatorBarDecorator;
            }

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Height = 60;
            Width = 300;
            // RegisterName below needs a name scope on the window, which a window built in code
            // does not have by default.
            NameScope.SetNameScope(this, new NameScope());
            // Added before voicemailButton is created, because its Template is looked up from
            // these resources.
            Resources.Add("LyncImageButton", CreateImageButtonTemplate());

            mainGrid = new Grid();
            draggingRow = new RowDefinition() { Height = new GridLength(0) };
            optionSettingsGrid = new RowDefinition() { Height = new GridLength(40) };
            mainGrid.RowDefinitions.Add(draggingRow);
            mainGrid.RowDefinitions.Add(optionSettingsGrid);
            draggingArea = new Grid();
            mainGrid.Children.Add(draggingArea);

            Border outterBorder = new Border();
            Border border = new Border();
            optionSettingsPane = new Canvas();
            border.Child = optionSettingsPane;
            outterBorder.Child = border;
            // The bordered canvas goes into row 1, while the dragging area's grid stays in the
            // default row 0.
            Grid.SetRow(outterBorder, 1);
            mainGrid.Children.Add(outterBorder);

            // The switch menu is attached as the button's ContextMenu, and SwitchModeButton_Click
            // also opens it on a left click.
            switchModeButton = new Button() { MinWidth = 24, Height = 24 };
            switchModeButton.Click += SwitchModeButton_Click;
            switchModeMenu = new ContextMenu();
            switchModeButton.ContextMenu = switchModeMenu;
            Canvas.SetLeft(switchModeButton, 6);
            Canvas.SetTop(switchModeButton, 8);
            optionSettingsPane.Children.Add(switchModeButton);

            switchStatusText = new TextBlock();
            Canvas.SetLeft(switchStatusText, 40);
            Canvas.SetTop(switchStatusText, 4);
            optionSettingsPane.Children.Add(switchStatusText);

            callForwardButton = new Button() { MinWidth = 24, Height = 24 };
            callForwardButton.Click += CallForwardButton_Click;
            // Right-anchored buttons sit 30 pixels apart (settings at 6, forward at 36, voicemail
            // at 66), each 24 wide with a 6 pixel gap.
            Canvas.SetRight(callForwardButton, 36);
            Canvas.SetTop(callForwardButton, 8);
            optionSettingsPane.Children.Add(callForwardButton);

            settingsButton = new Button() { MinWidth = 24, Height = 24 };
            settingsButton.Click += SettingsButton_Click;
            Canvas.SetRight(settingsButton, 6);
            Canvas.SetTop(settingsButton, 8);
            optionSettingsPane.Children.Add(settingsButton);

            // The image-only template binds Image.Source to the button's Content, so whatever is
            // put in Content is shown as an image source.
            voicemailButton = new Button() { MinWidth = 24, Height = 24, ToolTip = new ToolTip(), Template = (ControlTemplate)Resources["LyncImageButton"] };
            Canvas.SetRight(voicemailButton, 66);
            Canvas.SetTop(voicemailButton, 8);
            optionSettingsPane.Children.Add(voicemailButton);
            // The binder's CreateBinding and RemoveBinding are called from enable and disable.
            messageWaitingViewBinder = new MessageWaitingViewBinder(bootstrapper, voicemailButton);

            // Hidden until the contact button handler, initialised in enable, shows it next to a
            // selected contact.
            contactCallButton = new Button() { Visibility = Visibility.Hidden };
            optionSettingsPane.Children.Add(contactCallButton);
            myContactButtonHandler = bootstrapper.ContactButtonHandler;

            // Registered in the window's name scope so these elements can be found by name.
            RegisterName("OptionSettingsPane", optionSettingsPane);
            RegisterName("OptionSettingsGrid", optionSettingsGrid);
            RegisterName("OptionPaneBorder", border);
            RegisterName("OptionPaneOutterBorder", outterBorder);
            RegisterName("switchStatusText", switchStatusText);
            Content = mainGrid;

            // SourceInitialized fires once the native window exists, which is when its handle can
            // be read.
            SourceInitialized += LyncUserOptionsPane_SourceInitialized;
            LocationChanged += LyncUserOptionsPane_LocationChanged;
            Closed += (sender, e) => isClosed = true;
        }

        /// <summary>
        /// The height of the area by which the pane is dragged
        /// </summary>
        public double DraggingAreaHeight
        {
            get { return draggingRow.Height.Value; }
        }

        #region IUserOptionsPane

        public IntPtr OptionPaneHandle
        {
            get { return myHandle; }
        }

        public bool IsUserOptionsPaneClosed
        {
            get { return isClosed; }
        }

        /// <summary>
        /// Shows the pane in the mode given
        /// </summary>
        public void enable(string desiredMode)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "enable in mode " + desiredMode);
            // The decorator is set up and started before UpdateOptionPane, which passes it the
            // mode and takes images from it.
            if (myDecorator != null)
            {
                myDecorator.InitBar(this);
                myDecorator.PaintDraggingAreaUserOptions(draggingArea, draggingRow, DraggingArea_MouseLeftButtonDown);
                myDecorator.StartBar();
            }
            myContactButtonHandler.Init(this, contactCallButton);
            messageWaitingViewBinder.CreateBinding();
            UpdateOptionPane(desiredMode);
            // Does nothing once the window has closed.
            MakeVisible();
            // Starts monitoring only if a monitor was set before enable.
            StartAutomationMonitoring();
        }

        public void disable()
        {
            if (myNativeWindowMonitor != null)
            {
                myNativeWindowMonitor.StopMonitoring();
            }
            messageWaitingViewBinder.RemoveBinding();
            // Hidden rather than closed, so a later enable can show the same window again;
            // CloseWindow is what closes it.
            hide();
        }

        /// <summary>
        /// Whether the user works in Lync or in the pane
        /// </summary>
        public bool IsMocOrAddinAtTop()
        {
            IntPtr foreground = NativeMethods.NativeGetForegroundWindow();
            // True when the foreground window is this pane's handle, which is zero before the
            // first show, or when the client manager reports it as the Lync window.
            return foreground == myHandle || myBootstrapper.ClientManager.IsClientForeground(foreground);
        }

        /// <summary>
        /// Switches the telephony mode: the network state manager connects the provider of the mode
        /// </summary>
        public void SwitchMode(string desiredMode, bool allowSameProvider = false)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "SwitchMode to " + desiredMode);
            // A device type is mapped through the active platform service; any other string, such
            // as a provider type name, is parsed as one.
            ProviderType providerType = ModeProviderType(desiredMode);
            Tel telecommuterNumber = myBootstrapper.ConfigurationDataManager.TelecommuterNumber;
            // The telecommuter number is sent with every request whatever the mode, and
            // allowSameProvider is passed on unchanged.
            myBootstrapper.NetworkStateManager.Fire(new ConnectRequestEventArgs(providerType, telecommuterNumber, allowSameProvider));
        }

        /// <summary>
        /// Shows the mode: a device type, or the label of the active provider type, which stands for its device type
        /// </summary>
        public void UpdateOptionPane(string desiredMode)
        {
            // Maps a provider type name, such as the lowercased active provider type from
            // ChangePaneToConnected, back to its device type, so the text key, the image and the
            // menu check all use the device type.
            desiredMode = DeviceMode(desiredMode);
            currentMode = desiredMode;
            if (myDecorator != null)
            {
                myDecorator.UpdateOptionPane(desiredMode);
            }
            // The display text key is String_Mode_ plus the device mode, for example
            // String_Mode_phone.
            switchStatusText.Text = myBootstrapper.LanguageManager.GetDisplayText("String_Mode_" + desiredMode);
            switchModeButton.Content = ModeImage(desiredMode);
            // the forward's state: the number the calls are forwarded to, empty while no forward is on (read once connected)
            bool forwarding = myBootstrapper.NetworkStateManager.IsInConnectedState && !string.IsNullOrEmpty(myBootstrapper.CallForwardingManager.GetCallForwarding());
            // Without a decorator the forward button has no content.
            callForwardButton.Content = myDecorator != null ? new Image() { Source = forwarding ? myDecorator.ForwardingImageSelectedImage : myDecorator.ForwardingImage, MaxWidth = 22 } : null;
            settingsButton.Content = myDecorator != null ? new Image() { Source = myDecorator.SettingImage, MaxWidth = 22 } : null;
            // Rebuilt on every update, so the checked item follows currentMode and the modes the
            // platform supports.
            BuildSwitchModeMenu();
        }

        public void UpdateOptionPaneForSetCallFwd(string desiredMode)
        {
            if (myDecorator != null)
            {
                myDecorator.UpdateOptionPaneForSetCallFwd(desiredMode);
                // Shows the forwarding-on image without reading the forwarding state.
                callForwardButton.Content = new Image() { Source = myDecorator.ForwardingImageSelectedImage, MaxWidth = 22 };
            }
        }

        public void hide()
        {
            Hide();
        }

        public void UpdateOptionPaneToInProgress(string info, bool bNeedRebuild = true)
        {
            // The info text is shown as given, unlike the reasons in ChangePaneState, which are
            // looked up as display text keys.
            switchStatusText.Text = info;
            if (myDecorator != null)
            {
                myDecorator.UpdateOptionPaneToInProgress(info, bNeedRebuild);
            }
        }

        public void EnableCallForwardButton(string mode, bool enable)
        {
            callForwardButton.IsEnabled = enable;
        }

        public void HidePhoneNumberListButton()
        {
            myContactButtonHandler.HideContactCallButton();
        }

        public void ChangePaneToDisconnected(string reason)
        {
            // Disconnected and connecting both disable the switch button; ChangePaneToConnected
            // enables it again.
            ChangePaneState(reason, myDecorator != null ? myDecorator.DisconnectedImage : null, false);
        }

        public void ChangePaneToConnecting(string reason)
        {
            ChangePaneState(reason, myDecorator != null ? myDecorator.ConnectingImage : null, false);
        }

        public void ChangePaneToConnected(string reason)
        {
            // Enables again the button that ChangePaneState disabled, then redraws from the active
            // provider type's lowercased name, which UpdateOptionPane maps back to a device type.
            switchModeButton.IsEnabled = true;
            UpdateOptionPane(myBootstrapper.ConfigurationDataManager.ActiveProviderType.ToString().ToLower());
        }

        public void ChangePaneToNetworkOutage(string reason)
        {
            // A network outage shows the disconnected image but leaves switching enabled.
            ChangePaneState(reason, myDecorator != null ? myDecorator.DisconnectedImage : null, true);
        }

        public void ChangePaneToVDI()
        {
            // Passes the display text key as the reason, and the switch button stays enabled.
            ChangePaneState("String_Mode_vdi", myDecorator != null ? myDecorator.VDIImage : null, true);
        }

        /// <summary>
        /// Shows the call button of the contact selected in Lync, next to the contact: the contact button handler places it,
        /// and its contact card lists the contact's numbers
        /// </summary>
        public void ShowPhoneNumberListButton(Rect contactPos, Rect listPos, IContact contact)
        {
            myContactButtonHandler.ShowContactCallButton(contactPos, listPos, contact);
        }

        public void ContactCardClosed()
        {
            myContactButtonHandler.ContactCardClosed();
        }

        public void SetNativeWindowMonitor(INativeWindowMonitor mon)
        {
            myNativeWindowMonitor = mon;
        }

        public void StartAutomationMonitoring()
        {
            if (myNativeWindowMonitor != null)
            {
                myNativeWindowMonitor.StartMonitoring();
            }
        }

        public void MakeVisible()
        {
            if (!isClosed)
            {
                Show();
            }
        }

        public void CloseWindow()
        {
            if (myNativeWindowMonitor != null)
            {
                myNativeWindowMonitor.Cleanup();
            }
            myContactButtonHandler.CleanUp();
            Close();
        }

        public void CloseExistingPopUps(SettingsPanePopUps popUp)
        {
            // SettingsPanePopUps is tested as bit flags, so one call can close both pop-ups.
            if ((popUp & SettingsPanePopUps.SwitchModePopUp) != 0)
            {
                switchModeMenu.IsOpen = false;
            }
            // The constructor gives the forward button no ContextMenu, hence the null check.
            if ((popUp & SettingsPanePopUps.ClfwdPopUp) != 0 && callForwardButton.ContextMenu != null)
            {
                callForwardButton.ContextMenu.IsOpen = false;
            }
        }

        #endregion

        #region Private Methods

        private void ChangePaneState(string reason, ImageSource image, bool switchEnabled)
        {
            // reason is a display text key, looked up through the language manager.
            switchStatusText.Text = myBootstrapper.LanguageManager.GetDisplayText(reason);
            switchModeButton.Content = image != null ? new Image() { Source = image, MaxWidth = 22 } : null;
            switchModeButton.IsEnabled = switchEnabled;
        }

        /// <summary>
        /// The provider type of a mode: the platform service's for a device type, else the provider type the mode names
        /// </summary>
        private ProviderType ModeProviderType(string mode)
        {
            IPlatformService platform = myBootstrapper.PreferredDeviceManager.ActivePlatformConfig;
            // For example, "computer" asks the platform for its provider type, while "vdi" or a
            // provider type name goes to ProviderType.GetProviderType; with no active platform
            // every mode is parsed.
            return platform != null && DeviceTypes.Contains(mode) ? platform.GetProviderType(mode) : ProviderType.GetProviderType(mode);
        }

        /// <summary>
        /// The device type of a mode: the mode itself, or the first device type whose provider type the mode names (the pane is
        /// enabled before the platform service creates its providers, so what it supports is not known yet)
        /// </summary>
        private string DeviceMode(string mode)
        {
            IPlatformService platform = myBootstrapper.PreferredDeviceManager.ActivePlatformConfig;
            // DeviceTypes is searched in order, so phone wins when several device types share the
            // mode's provider type; with no match (for example "vdi") the mode is returned
            // unchanged.
            return DeviceTypes.FirstOrDefault(deviceType => deviceType.Equals(mode)
                || (platform != null && platform.GetProviderType(deviceType) == ProviderType.GetProviderType(mode))) ?? mode;
        }

        /// <summary>
        /// The template of the pane's image buttons (contact call button, voicemail button): the image of the content alone
        /// </summary>
        private static ControlTemplate CreateImageButtonTemplate()
        {
            ControlTemplate template = new ControlTemplate(typeof(ButtonBase));
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
            // Binds the image source to the button's own Content through the templated parent.
            image.SetBinding(Image.SourceProperty, new Binding("Content") { RelativeSource = RelativeSource.TemplatedParent });
            template.VisualTree = image;
            return template;
        }

        private object ModeImage(string mode)
        {
            if (myDecorator == null)
            {
                // Without a decorator, the mode text itself becomes the button content.
                return mode;
            }
            ImageSource image;
            if ("telecommuter".Equals(mode))
            {
                image = myDecorator.TelecommuterImage;
            }
            else if ("vdi".Equals(mode))
            {
                image = myDecorator.VDIImage;
            }
            else if ("phone".Equals(mode))
            {
                image = myDecorator.DeskPhoneImage;
            }
            else
            {
                // The computer image also covers any mode not matched above.
                image = myDecorator.ComputerImage;
            }
            return new Image() { Source = image, MaxWidth = 22 };
        }

        /// <summary>
        /// The modes the user can switch to: those the platform of the configuration supports
        /// </summary>
        private void BuildSwitchModeMenu()
        {
            switchModeMenu.Items.Clear();
            foreach (string mode in DeviceTypes)
            {
                // With no active platform config, every device type is offered.
                if (myBootstrapper.PreferredDeviceManager.ActivePlatformConfig != null && !myBootstrapper.PreferredDeviceManager.ActivePlatformConfig.SupportsDeviceType(mode))
                {
                    continue;
                }
                MenuItem item = new MenuItem() { Header = myBootstrapper.LanguageManager.GetDisplayText("String_Mode_" + mode), Tag = mode };
                item.IsChecked = mode.Equals(currentMode);
                // The mode is read from the clicked item's Tag, and allowSameProvider stays false.
                item.Click += (sender, e) => SwitchMode((string)((MenuItem)sender).Tag);
                if (myDecorator != null)
                {
                    myDecorator.DecorateMenuItem(item);
                }
                switchModeMenu.Items.Add(item);
            }
        }

        #endregion

        #region Events

        private void LyncUserOptionsPane_SourceInitialized(object sender, EventArgs e)
        {
            myHandle = new WindowInteropHelper(this).Handle;
        }

        private void LyncUserOptionsPane_LocationChanged(object sender, EventArgs e)
        {
            // IsLoaded skips location changes raised before the window has loaded.
            if (myDecorator != null && IsLoaded)
            {
                myDecorator.LocationChanged();
            }
        }

        private void DraggingArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, and this handler is wired only to a left
            // button press.
            DragMove();
        }

        private void SwitchModeButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the context menu below the button on a normal left click.
            switchModeMenu.PlacementTarget = switchModeButton;
            switchModeMenu.Placement = PlacementMode.Bottom;
            switchModeMenu.IsOpen = true;
        }

        private void CallForwardButton_Click(object sender, RoutedEventArgs e)
        {
            // forwards the calls to voicemail, or cancels the forwarding that is on (the forwarded number is empty when none is);
            // no forwards href: the provider takes the user's own forwards
            ICallForwardingManager callForwardingManager = myBootstrapper.CallForwardingManager;
            // A non-empty forwarded number means a forward is on, so the click cancels it;
            // otherwise it forwards to the voicemail number, and with neither the click does
            // nothing.
            if (!string.IsNullOrEmpty(callForwardingManager.GetCallForwarding()))
            {
                callForwardingManager.CancelCallForward(null);
            }
            else if (!AddinURI.IsNullOrEmpty(myBootstrapper.ConfigurationDataManager.VoicemailDN))
            {
                callForwardingManager.SetCallForward(null, myBootstrapper.ConfigurationDataManager.VoicemailDN);
            }
        }

        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow settingsWindow = new SettingsWindow(myBootstrapper.SettingsManager, myBootstrapper.LanguageManager, myBootstrapper.PopupManager,
                myBootstrapper.UserOptionsPaneManager, myBootstrapper.AudioManager, myBootstrapper.PreferredDeviceManager, myBootstrapper.NetworkStateManager,
                myBootstrapper.ConfigurationDataManager);
            settingsWindow.Owner = this;
            // Shown modally with the pane as its owner.
            settingsWindow.ShowDialog();
        }

        #endregion
    }
}
