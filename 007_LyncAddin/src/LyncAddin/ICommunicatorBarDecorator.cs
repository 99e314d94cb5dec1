/*
 * Defines the contract for drawing and theming a bar attached to a WPF Window. InitBar receives
 * that Window, and the other methods react to Windows composition, colorization, setting, location
 * and size changes, switch the options pane between states, and restyle the popups, menu items and
 * labels passed in. Read-only properties supply the images, bounds, margins, offsets and control
 * templates for the switch-mode, call-forward, settings and cancel buttons, so callers lay out
 * those buttons from what the implementation returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace LyncAddin
{
    /// <summary>
    /// Values run from 0 to 6 with no gaps, and 0 is the disabled state; the waiting and
    /// not-waiting groups each hold idle, mouse-over and mouse-down, so matching states differ by
    /// 3, for example MessageWaitingIdle 1 and NoMessageWaitingIdle 4.
    /// </summary>
    public enum MessageWaitingImageType
    {
        MessageWaitingDisabled = 0,
        MessageWaitingIdle = 1,
        MessageWaitingMouseOver = 2,
        MessageWaitingMouseDown = 3,
        NoMessageWaitingIdle = 4,
        NoMessageWaitingMouseOver = 5,
        NoMessageWaitingMouseDown = 6
    }
 

    public interface ICommunicatorBarDecorator
    {
        void InitBar(Window win);
        void StartBar();
        void WindowsCompositionChanged();
        void WindowsSettingChanged();
        void WindowsColorizationChanged();
        void LocationChanged();      
        void SizeChanged();
        void UpdateBorderColor();
        void UpdateActiveBorderColor();
        void UpdateInActiveBorderColor();
        void DisableOptionsPane();
        void EnableOptionsPane();
        void SetupSwitchStatusTextForDisplay();
        void PaintDraggingAreaUserOptions(Panel area, RowDefinition row, MouseButtonEventHandler handler);
        void PaintDraggingAreaCallControlBar(Panel area, RowDefinition row, MouseButtonEventHandler handler, int numButtons);
        /// <summary>
        /// The pane updates take the mode as a plain string rather than an enum, so the
        /// implementation decides which values it accepts; the in-progress update also takes
        /// display text and a bNeedRebuild flag.
        /// </summary>
        void UpdateOptionPane(string mode);
        void UpdateOptionPaneForSetCallFwd(string mode);
        void UpdateOptionPaneToInProgress(string info, bool bNeedRebuild);

        ImageSource DeskPhoneImage { get; }
        ImageSource DeskPhonePopupImage { get; }
        ImageSource DeskPhoneMDImage { get; }
        ImageSource DeskPhoneMOImage { get; }
        ImageSource ComputerImage { get; }
        ImageSource ComputerMDImage { get; }
        ImageSource ComputerMOImage { get; }
        ImageSource ComputerPopupImage{ get; }
        ImageSource DisconnectedImage { get; }
        ImageSource DisconnectedMOImage { get; }
        ImageSource CancelImage { get; }
        ImageSource CancelMOImage { get; }
        ImageSource CancelMDImage { get; }       
        ImageSource ConnectingImage { get; }
        ImageSource TelecommuterPopupImage { get; }
        ImageSource TelecommuterImage { get; }
        ImageSource TelecommuterMDImage { get; }
        ImageSource TelecommuterMOImage { get; }
        ImageSource VDIImage { get; }
        ImageSource VDIMDImage { get; }
        ImageSource VDIMOImage { get; }
        ImageSource VDIPopupImage { get; }
        ImageSource ForwardingImageSelectedImage { get; }
        ImageSource ForwardingImageSelectedMOImage { get; }
        ImageSource ForwardingImage { get; }
        ImageSource ForwardingMOImage { get; }
        ImageSource ForwardingMDImage { get; }
        ImageSource ForwardingOffImage { get; }
        ImageSource ForwardingVoiceMailImage { get; }
        ImageSource ForwardingVoiceMailMOImage { get; }
        ImageSource SettingImage { get; }
        ImageSource SettingMOImage { get; }
        ImageSource SettingMDImage { get; }
        Thickness SwitchModeButtonOffset { get; }
        Rect SwitchModeButtonRect { get; }
        Rect CallForwardButtonRect { get; }
        Rect SettingsButtonRect{ get; }
        Thickness SettingsButtonOffset { get; }
        Thickness CallForwardOffset { get; }
        Thickness CancelOffset { get; }
        int ResizeOffset { get; }

        
        void ResizeUpdate();
        /// <summary>
        /// The left-edge resize takes the native window's old right edge as an int, while
        /// ResizeHorizontally takes the width as a double; both also take the new main window
        /// width.
        /// </summary>
        void ResizeHorizontallyLeft(int newMainWindowWidth, int nativeWidowOldRight);
        void ResizeHorizontally(int newMainWindowWidth, double width);

        /// <summary>
        /// The interface does not derive from IDisposable, so a using statement won't accept it,
        /// and callers must call Dispose themselves.
        /// </summary>
        void Dispose();

        int PaneOffset { get; }

        ControlTemplate SwtichModeButtonTemplate { get; }
        ControlTemplate CallForwardButtonTemplate { get; }
        ControlTemplate SettingsButtonTemplate { get; }
        ControlTemplate CancelButtonTemplate { get; }

        bool HasBorderEffect { get; set; }
        bool AddSelectedSwitchMode { get; set; }
        
        /// <summary>
        /// The Decorate methods return nothing, so any change they make shows only on the Border,
        /// MenuItem or Label passed in.
        /// </summary>
        void DecoratePopupBorder( Border b);
        void DecorateMenuItem(MenuItem m);
        void DecorateLeafMenuItem(MenuItem m);
        void DecorateActiveComputerMode(MenuItem m);
        void DecorateActivePhoneMode(MenuItem m);
        void DecorateActiveTeleCommuterMode(MenuItem m);
        void DecorateActiveVDIMode(MenuItem m);
        void DecorateSwitchModeLabel(Label l);
        void DecorateCallForwardLabel(Label l);
    }
}
