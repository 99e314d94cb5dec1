using System.Diagnostics;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// The Lync 2013 side of the call control bar's state changes: besides what LyncAddin's handler does (the bar is made
    /// when the window or the call comes), the bar's own button bar (CCBarHandler) follows the call's state and the
    /// provider's service.
    /// </summary>
    public class LyncCCBarStateChangeHandler : LyncAddin.LyncCCBarStateChangeHandler
    {
        private const string LOGTAG = "2013LyncCCBarStateChangeHandler: ";

        public LyncCCBarStateChangeHandler(AddinConversation conversation, IBootstrapper bootstrapper)
            : base(conversation, bootstrapper)
        {
        }

        private CCBarHandler ButtonBar
        {
            get
            {
                LyncCallControlBar bar = Bar as LyncCallControlBar;
                return bar == null ? null : bar.MyCCBarHandler;
            }
        }

        public override void HandleCallStateChange(string oldState, CallEventArgs e)
        {
            base.HandleCallStateChange(oldState, e);
            OnBarThread(() =>
            {
                LyncCallControlBar bar = Bar as LyncCallControlBar;
                if (bar != null)
                {
                    bar.UpdateButtonBar();
                }
            });
        }

        public override void HandleProviderOutofService()
        {
            base.HandleProviderOutofService();
            if (ButtonBar != null)
            {
                ButtonBar.HandleNetworkOutOfService();
            }
        }

        public override void HandleProviderRestore()
        {
            base.HandleProviderRestore();
            if (ButtonBar != null)
            {
                ButtonBar.HandleNetworkRestore();
            }
        }

        /// <summary>
        /// The button bar's state for a call state
        /// </summary>
        internal static CCBarHandler.State ButtonBarState(string callState)
        {
            switch (callState)
            {
                case AddinConversationState.MakingCall:
                case AddinConversationState.Connecting:
                case AddinConversationState.Alerting:
                case AddinConversationState.Answering:
                    return CCBarHandler.State.CALLING;
                case AddinConversationState.Held:
                case AddinConversationState.Holding:
                    return CCBarHandler.State.HELD;
                default:
                    return AddinConversationState.isInACall(callState) ? CCBarHandler.State.CONNECTED : CCBarHandler.State.IDLE;
            }
        }
    }
}
