/*
 * Contract for a conversation's call control bar window. It switches the pane between idle, held,
 * connected, transfer, remote-call and provider outage or restore states, and reports
 * call-extension progress. It also manages pop-ups, the dial pad, the IM pane and the video area.
 * Timer and click handlers are public members, so any holder of an ICallControlBar can invoke them
 * directly. It links back to its IConversation through MyConversation and exposes a language
 * manager and an EC500 manager.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Framework
{
    public interface ICallControlBar 
    {
        void HandleMakingCallState(string contactName, ConversationStateReasonText reasonText);
        void HandleWindowCloseEvent();
        bool KeepConversationWindowOpen();
        void CheckAndInitializeCallControlPane();
        void dispose();
        void UpdateMuteIcon();
        void UpdateServicesIcons();

        void timer_Tick();
        void holdDurationTimer_Tick();
        void closeWindowTimer_Tick();
        void refreshCCbarFailedStateTimer_Tick();
        void refreshCCbarDisconnectedStateTimer_Tick();
        /// <summary>
        /// posMonitorTimer_Tick matches the EventHandler signature and phone1_Click the
        /// RoutedEventHandler signature, so both can be attached to such events; the other tick
        /// methods take no arguments.
        /// </summary>
        void posMonitorTimer_Tick(object sender, EventArgs e);
        void phone1_Click(object sender, RoutedEventArgs e);

        void UpdateSpeakerControlButton();
        void UpdateMidCallButtonsInConnectedState();

        void updateControlPaneToIdle();
        /// <summary>
        /// The default popOut = true is applied at the call site from the type the caller uses:
        /// calls through ICallControlBar get true, while calls through the implementing class get
        /// that class's own default, if it declares one.
        /// </summary>
        void updateCallControlPaneToIdleWithInfo(string infoText, bool popOut = true);
        void updateControlPaneToIdleWithRetryInfo(string infoText, bool popOut = true);
        void updateCallControlPaneToHeld();
        void updateCallControlPaneToConnected();
        void updateCallControlPaneToTransferInProgress();
        void updateCallControlPaneToTransferFailed();
        void updateCallControlPaneForProviderOutOfService();
        void updateCallControlPaneForProviderRestore();

        /// <summary>
        /// Returns bool, unlike the other pane updates, and takes a flag telling whether the change
        /// comes from a held event.
        /// </summary>
        bool UpdateCallControlPaneToRemoteCall(bool IsDueToHeldEvent);

        bool IsConversationChildWindowOpened();

        bool IsCallControlBarLoaded { get; }
        bool IsCallControlBarClosed { get; }
        void CloseCallControlBarWindow();
        void ShowCallControlBarWindow();

        void createPopUp(string contactName, int heightFactor);
        void ReplacePopUp(int heightFactor);
        void UpdatePopup(string contactName);
        void HidePopUpAndDispose();
        void HidePopUp();

        IConversation MyConversation { get; set; }

        void UpdateNativeWindowHandle();
        void UpdateVideoDisplay();
        void UpdateVideoWindowMode();
        Object LoadVideoCallControl();
        void UpdateVideoWindowSize();
        void UpdateVideoPauseResumeIcon();
        void UpdateCCBarVideoButtonIcon();
        void UpdateCCBarRenegotiateVideoButtonIcon();
        void UpdateVideoBarToNoVideoState();
        /// <summary>
        /// Like popOut above, the default force = true holds only for calls made through this
        /// interface.
        /// </summary>
        void CollapseVideoPortion(Boolean force = true);
        void ShowVideoWarningMsg(string msg);
        void CleanupVideoControlInErrorCases();
        bool VideoRenegotiationAttemptPerformed { get; }
        bool NeedResetVideoControl { get; set; }
        void CloseNativeWindow();
        void SetVideoActiveOnCCBar(bool active);
        void RetrieveLastClickedButton();
        bool CallTerminatedOnOurSide { get; set; }
        CCBarTimerUtility TimerUtility { get; }

        void UpdateExtendCallInProgress();
        void UpdateExtendCallSuccess();
        void UpdateExtendCallCancelled();
        void UpdateExtendCallFailure();

        bool FullScreenVideo { get; set; }
        bool DockStatus { get; set; }
        void ResetDefaultVideoDisplayState();

        DialPadManager DialPadManager { get; }
        IEC500Manager EC500Manager { get; }

        int UITheme { get; set; }

        ILanguageManager MyLanguageManager { get; }

        void ParticipantsChanged();
        bool NeedToMinimizeIMPane { get; set; }

        void CheckIMButtonAndShowCCBar();
        bool HideIMPane();

        bool ForceHideIMPane { get; set; }

        void ResizeToMinHeight();

        void HandleIgnorePopUp();

        bool IsIncomingToastExist { get; }

        bool IgnoreButtonEnabled { get; set; }

        void UpdateVideoPauseResumeButton(bool enable);

        void SetCCBarAsOwner(Window wnd);
    }
}
