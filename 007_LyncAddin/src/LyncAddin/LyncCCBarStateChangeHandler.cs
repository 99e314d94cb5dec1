namespace LyncAddin
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using Framework;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// The call control bar side of a Lync conversation: the conversation gets its bar (from the conversation manager)
    /// when its Lync window is added or when a call starts in it; the bar then follows the window and the call states.
    /// </summary>
    public class LyncCCBarStateChangeHandler : CCBarSystemStateChangeHandler
    {
        private const string LOGTAG = "LyncCCBarStateChangeHandler: ";

        public LyncCCBarStateChangeHandler(AddinConversation conversation, IBootstrapper bootstrapper)
            : base(conversation, bootstrapper)
        {
        }

        public override void HandleWindowAdded(bool force)
        {
            EnsureCallControlBar();
            base.HandleWindowAdded(force);
        }

        public override void HandleCallStateChange(string oldState, CallEventArgs e)
        {
            if (MyConversation != null && AddinConversationState.isInACall(MyConversation.State))
            {
                EnsureCallControlBar();
            }
            base.HandleCallStateChange(oldState, e);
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
