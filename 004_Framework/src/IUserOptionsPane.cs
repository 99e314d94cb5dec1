/*
 * Controls the options pane window. It is enabled, disabled, hidden, shown or closed, and it is
 * switched between mode strings. It also moves through the connection states disconnected,
 * connecting, connected, network outage and VDI, each with a reason string. It shows or hides a
 * phone number list button placed by two WPF Rect values for a contact, and it exposes the window
 * handle.
 */
using System;
using System.Windows;

namespace Framework
{
    public interface IUserOptionsPane
    {
        IntPtr OptionPaneHandle { get; }

        void enable(string desiredMode);
        void disable();
        bool IsMocOrAddinAtTop();
        /// <summary>
        /// Callers that omit allowSameProvider pass false.
        /// </summary>
        void SwitchMode(string desiredMode, bool allowSameProvider = false);
        void UpdateOptionPane(string desiredMode);
        void UpdateOptionPaneForSetCallFwd(string desiredMode);

        void hide();
        /// <summary>
        /// Callers that omit bNeedRebuild pass true.
        /// </summary>
        void UpdateOptionPaneToInProgress(string info, bool bNeedRebuild = true);
        void EnableCallForwardButton(string mode, bool enable); 

        void HidePhoneNumberListButton();
        void ChangePaneToDisconnected(string reason);
        void ChangePaneToConnecting(string reason);
        void ChangePaneToConnected(string reason);
        void ChangePaneToNetworkOutage(string reason);
        void ChangePaneToVDI();

        void ShowPhoneNumberListButton(Rect contactPos, Rect listPos, IContact contact);
        void ContactCardClosed();

        void SetNativeWindowMonitor(INativeWindowMonitor mon);
        void StartAutomationMonitoring();
        void MakeVisible();
        bool IsUserOptionsPaneClosed { get; }
        void CloseWindow ();
        /// <summary>
        /// popUp is a SettingsPanePopUps flags value, so a single call can name several pop-ups,
        /// for example SwitchModePopUp | ClfwdPopUp, which is 5.
        /// </summary>
        void CloseExistingPopUps (SettingsPanePopUps popUp);
    }
}
