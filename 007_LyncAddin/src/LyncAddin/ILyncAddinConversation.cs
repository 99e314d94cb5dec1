using Framework;

namespace LyncAddin
{
    public interface ILyncAddinConversation : IConversation
    {
        LyncAddin.LyncNativeInterfaces.ILConversation NativeConversation { get; set;}
        LyncAddin.LyncNativeInterfaces.ILConversationWindow NativeConversationWindow { get; set;}
        string IMText { get; set; }
        void BringIMConversationWindowToFront();
        void MinimizeConversationForFullScreen();
        void MinimizeConversationForRemoteCall();

        /// <summary>
        /// This restored the focus to the Lync conversation window
        /// when after we called either of the following methods:
        /// BringIMConversationWindowToFront or MinimizeConversationForFullScreen
        /// </summary>
        void RestoreFocus();
    }
        
}
