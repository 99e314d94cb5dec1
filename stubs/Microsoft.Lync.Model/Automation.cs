// Stand-in for the Lync 2013 client SDK (Microsoft.Lync.Model.Extensibility and Microsoft.Lync.Controls): the automation
// that opens conversation windows, the windows themselves, and the presence indicator control.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using Microsoft.Lync.Model.Conversation;

namespace Microsoft.Lync.Model.Extensibility
{
    [Flags]
    public enum AutomationModalities
    {
        InstantMessage = 1,
        Audio = 2,
        Video = 4
    }

    public enum AutomationModalitySettings
    {
        FirstInstantMessage = 1,
        SendFirstInstantMessageImmediately = 2
    }

    public enum ConversationWindowInformationType
    {
        Unknown = 0
    }

    /// <summary>Starts conversations in their own windows.</summary>
    public class Automation
    {
        private static int lastHandle = 0x10000;
        private readonly LyncClient client;
        private readonly List<ConversationWindow> windows = new List<ConversationWindow>();

        internal Automation(LyncClient client)
        {
            this.client = client;
        }

        /// <summary>A conversation with the participants, in a new window; the first instant message, if given, is sent.</summary>
        public IAsyncResult BeginStartConversation(AutomationModalities modalities, IEnumerable<string> participantUris,
            IDictionary<AutomationModalitySettings, object> settings, AsyncCallback callback, object state)
        {
            Model.Conversation.Conversation conversation = client.ConversationManager.AddConversation();
            foreach (string uri in participantUris)
            {
                conversation.AddParticipant(client.ContactManager.GetContactByUri(uri));
            }
            // The callback passed in runs on this thread before this method returns, and the
            // result reports CompletedSynchronously, whereas the Lync SDK finishes the operation
            // later.
            ConversationWindow window = GetConversationWindow(conversation);
            object first;
            if (settings != null && settings.TryGetValue(AutomationModalitySettings.FirstInstantMessage, out first)
                && first is string && ((string)first).Length > 0)
            {
                InstantMessageModality im = (InstantMessageModality)conversation.Modalities[ModalityTypes.InstantMessage];
                im.EndSendMessage(im.BeginSendMessage(new Dictionary<InstantMessageContentType, string> { { InstantMessageContentType.PlainText, (string)first } }, null, null));
            }
            return CompletedAsyncResult.Complete(callback, state, window);
        }

        public ConversationWindow EndStartConversation(IAsyncResult ar)
        {
            return (ConversationWindow)CompletedAsyncResult.End(ar);
        }

        /// <summary>The window of a conversation, opened when it has none.</summary>
        public ConversationWindow GetConversationWindow(Model.Conversation.Conversation conversation)
        {
            lock (windows)
            {
                ConversationWindow window = windows.FirstOrDefault(w => w.Conversation == conversation);
                if (window == null)
                {
                    // The handle is a number counted up from 0x10000 and names no real window,
                    // unlike the Lync client's, which is the native handle of the conversation
                    // window, so native window calls with it do not reach a window.
                    window = new ConversationWindow(this, conversation, new IntPtr(Interlocked.Increment(ref lastHandle)));
                    windows.Add(window);
                }
                return window;
            }
        }

        internal void Closed(ConversationWindow window)
        {
            lock (windows)
            {
                windows.Remove(window);
            }
        }
    }

    /// <summary>A conversation window of the client: its place, size and properties.</summary>
    public class ConversationWindow
    {
        private readonly Automation automation;

        internal ConversationWindow(Automation automation, Model.Conversation.Conversation conversation, IntPtr handle)
        {
            this.automation = automation;
            Conversation = conversation;
            Handle = handle;
            // Every window starts at 640 by 480 at left 0 and top 0, and Move and Resize only
            // store the numbers, because no window exists on screen.
            Width = 640;
            Height = 480;
            Properties = new Dictionary<ConversationWindowInformationType, object>();
        }

        public IntPtr Handle { get; private set; }
        public Model.Conversation.Conversation Conversation { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public IDictionary<ConversationWindowInformationType, object> Properties { get; private set; }

        public void Move(int left, int top)
        {
            Left = left;
            Top = top;
        }

        public void Resize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>Closing the window ends its conversation.</summary>
        public void Close()
        {
            automation.Closed(this);
            Conversation.End();
        }
    }
}

namespace Microsoft.Lync.Controls
{
    public enum PhotoDisplayMode
    {
        Hidden,
        Small,
        Large
    }

    /// <summary>The Lync control that shows a contact's presence and photo; here an empty element that keeps its settings.</summary>
    public class PresenceIndicator : FrameworkElement
    {
        public string Source { get; set; }
        public PhotoDisplayMode PhotoDisplayMode { get; set; }
    }
}
