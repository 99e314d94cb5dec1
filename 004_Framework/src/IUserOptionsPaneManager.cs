/*
 * Manages the options pane as an IManageable service. It exposes the pane's handle and WPF Window,
 * and passes on the same mode, progress, call-forward button and connection-state calls that
 * IUserOptionsPane declares, with the same defaults. HandleNetworkReconnect is the one call here
 * that has no counterpart on the pane.
 */
namespace Framework
{
    public interface IUserOptionsPaneManager : IManageable
    {
        System.IntPtr GetUserOptionPaneHandle();
        System.Windows.Window GetUserOptionsPane();
        void updateOptionPane(string mode);
        void updateOptionPaneForSetCallFwd(string mode);
        void UpdateOptionPaneToInProgress(string progressMsg, bool bNeedRebuild = true);
        bool IsMocOrAddinAtTop();
        void SwitchMode(string mode,bool allowSameProvider = false);
        void hide();
        void HandleNetworkReconnect();
        void enableCallForwardButton(string mode, bool enable);
        void changeToDisconnected(string reason);
        void changeToConnecting(string reason);
        void changeToConnected(string reason);
        void changeToNetworkOutage(string reason);
        void ChangeToVDI();
        void CloseWindow ();
    }
}
