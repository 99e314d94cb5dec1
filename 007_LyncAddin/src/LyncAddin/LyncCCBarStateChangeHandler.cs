namespace LyncAddin
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Threading;
    using Framework;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// The call control bar side of a Lync conversation: the conversation gets its bar (from the conversation manager)
    /// when its Lync window is added or when a call starts in it; the bar then follows the window and the call states,
    /// and shows beside the window once a call is on in it. The provider's and Lync's events come on their own threads:
    /// the bar is updated in the application's thread.
    /// </summary>
    public class LyncCCBarStateChangeHandler : CCBarSystemStateChangeHandler
    {
        private const string LOGTAG = "LyncCCBarStateChangeHandler: ";

        public LyncCCBarStateChangeHandler(AddinConversation conversation, IBootstrapper bootstrapper)
            : base(conversation, bootstrapper)
        {
        }

        public override void HandleNativeConversationCreated()
        {
            OnBarThread(() =>
            {
                base.HandleNativeConversationCreated();
                ShowBarForCall();
            });
        }

        public override void HandleWindowAdded(bool force)
        {
            EnsureCallControlBar();
            OnBarThread(() =>
            {
                base.HandleWindowAdded(force);
                ShowBarForCall();
            });
        }

        public override void HandleCallStateChange(string oldState, CallEventArgs e)
        {
            if (MyConversation != null && AddinConversationState.isInACall(MyConversation.State))
            {
                EnsureCallControlBar();
            }
            OnBarThread(() =>
            {
                base.HandleCallStateChange(oldState, e);
                ShowBarForCall();
            });
        }

        /// <summary>
        /// Runs an update of the bar in the application's thread (in order with the updates before it)
        /// </summary>
        protected void OnBarThread(Action update)
        {
            Dispatcher dispatcher = Application.Current.Dispatcher;
            if (dispatcher.CheckAccess())
            {
                update();
            }
            else
            {
                dispatcher.BeginInvoke(update, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// A call is on in a conversation that has its window: its bar, not shown yet, shows beside the window
        /// (from then on the bar's tab state decides when it hides and shows)
        /// </summary>
        private void ShowBarForCall()
        {
            AddinConversation conversation = MyConversation;
            ICallControlBar bar = Bar;
            if (bar == null || conversation == null || bar.IsCallControlBarLoaded || bar.IsCallControlBarClosed
                || conversation.ClientConversationWindowIsNull || !AddinConversationState.isInACall(conversation.State))
            {
                return;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Showing the call control bar of " + conversation);
            bar.CheckIMButtonAndShowCCBar();
        }

        /// <summary>
        /// Creates the conversation's call control bar (in the application's thread) if it has none.
        /// </summary>
        private void EnsureCallControlBar()
        {
            AddinConversation conversation = MyConversation;
            LyncAddinConversationManager conversationManager = myBootstrapper == null ? null : myBootstrapper.ConversationManager as LyncAddinConversationManager;
            if (conversation == null || conversation.CallControlBar != null || conversationManager == null)
            {
                return;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Creating the call control bar of " + conversation);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (conversation.CallControlBar == null)
                {
                    conversation.CallControlBar = conversationManager.CreateCallControlBar(conversation);
                }
            }));
        }
    }
}
