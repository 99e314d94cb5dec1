using System.Diagnostics;
using System.Linq;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// Carries the changes of a conversation and of the system (call state, native window, provider service, video)
    /// to the conversation's call control bar and its incoming call toast. Each client add-in derives its own handler for
    /// what its bar does differently.
    /// </summary>
    public class CCBarSystemStateChangeHandler
    {
        private const string LOGTAG = "CCBarSystemStateChangeHandler: ";

        protected IBootstrapper myBootstrapper;

        public CCBarSystemStateChangeHandler(AddinConversation conversation, IBootstrapper bootstrapper)
        {
            MyConversation = conversation;
            myBootstrapper = bootstrapper;
        }

        /// <summary>
        /// The conversation whose bar is updated
        /// </summary>
        public AddinConversation MyConversation { get; set; }

        protected ICallControlBar Bar
        {
            get { return MyConversation == null ? null : MyConversation.CallControlBar; }
        }

        /// <summary>
        /// The client created the native conversation window of the conversation
        /// </summary>
        public virtual void HandleNativeConversationCreated()
        {
            ICallControlBar bar = Bar;
            if (bar != null)
            {
                bar.UpdateNativeWindowHandle();
                bar.CheckAndInitializeCallControlPane();
            }
        }

        /// <summary>
        /// A native window was joined to the conversation (force: also when the bar is already set up)
        /// </summary>
        public virtual void HandleWindowAdded(bool force)
        {
            ICallControlBar bar = Bar;
            if (bar != null)
            {
                bar.UpdateNativeWindowHandle();
                if (force || !bar.IsCallControlBarLoaded)
                {
                    bar.CheckAndInitializeCallControlPane();
                }
            }
        }

        /// <summary>
        /// Shows the conversation's new call state on the bar
        /// </summary>
        public virtual void HandleCallStateChange(string oldState, CallEventArgs e)
        {
            ICallControlBar bar = Bar;
            if (bar == null || MyConversation == null)
            {
                return;
            }
            string state = MyConversation.State;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Call state " + oldState + " -> " + state);
            switch (state)
            {
                case AddinConversationState.Connected:
                    bar.updateCallControlPaneToConnected();
                    break;
                case AddinConversationState.Held:
                    bar.updateCallControlPaneToHeld();
                    break;
                case AddinConversationState.MakingCall:
                case AddinConversationState.Connecting:
                    bar.HandleMakingCallState(ContactName(), MyConversation.SpecialReason);
                    break;
                case AddinConversationState.Failed:
                    string reason = MyConversation.SpecialReason == null || myBootstrapper == null || myBootstrapper.LanguageManager == null
                        ? string.Empty : myBootstrapper.LanguageManager.GetDisplayText(MyConversation.SpecialReason.ToString());
                    bar.updateControlPaneToIdleWithRetryInfo(reason);
                    break;
                default:
                    if (!AddinConversationState.isInACall(state))
                    {
                        bar.updateControlPaneToIdle();
                    }
                    break;
            }
            switch (IncomingToastChange(state, bar.IsIncomingToastExist))
            {
                case ToastChange.Show:
                    bar.createPopUp(e != null && !string.IsNullOrEmpty(e.CallingName) ? e.CallingName : ContactName(), ToastPosition());
                    break;
                case ToastChange.Hide:
                    bar.HidePopUp();
                    break;
                case ToastChange.HideAndDispose:
                    bar.HidePopUpAndDispose();
                    break;
            }
        }

        /// <summary>
        /// What the incoming call toast does
        /// </summary>
        public enum ToastChange
        {
            None,
            Show,
            Hide,
            HideAndDispose
        }

        /// <summary>
        /// The incoming call toast (answer, answer on device, decline) shows while the call alerts, and goes once the call
        /// leaves alerting: when it is answered the bar stays; when it is over the bar of a conversation without a window
        /// is let go too
        /// </summary>
        public static ToastChange IncomingToastChange(string state, bool toastShown)
        {
            if (AddinConversationState.Alerting.Equals(state))
            {
                return toastShown ? ToastChange.None : ToastChange.Show;
            }
            if (!toastShown)
            {
                return ToastChange.None;
            }
            return AddinConversationState.isInACall(state) ? ToastChange.Hide : ToastChange.HideAndDispose;
        }

        /// <summary>
        /// The toasts stand one above the other: this one above those of the other calls that alert
        /// </summary>
        private int ToastPosition()
        {
            IConversationManager conversations = myBootstrapper == null ? null : myBootstrapper.ConversationManager;
            return 1 + (conversations == null ? 0 : conversations.GetConversationsInAlertingState().Count(c => c != MyConversation));
        }

        public virtual void HandleProviderOutofService()
        {
            ICallControlBar bar = Bar;
            if (bar != null)
            {
                bar.updateCallControlPaneForProviderOutOfService();
            }
        }

        public virtual void HandleProviderRestore()
        {
            ICallControlBar bar = Bar;
            if (bar != null)
            {
                bar.updateCallControlPaneForProviderRestore();
            }
        }

        public virtual void HandleSwitchingMode()
        {
            ICallControlBar bar = Bar;
            if (bar != null)
            {
                bar.updateControlPaneToIdle();
            }
        }

        public virtual void HandleVideoStateChange(bool videoEnabled)
        {
            ICallControlBar bar = Bar;
            if (bar != null)
            {
                bar.UpdateCCBarVideoButtonIcon();
                if (!videoEnabled)
                {
                    bar.UpdateVideoBarToNoVideoState();
                }
            }
        }

        private string ContactName()
        {
            foreach (IContact contact in MyConversation.Participants.Values)
            {
                return contact.Name;
            }
            return MyConversation.Called == null ? string.Empty : MyConversation.Called.DisplayNumber;
        }
    }
}
