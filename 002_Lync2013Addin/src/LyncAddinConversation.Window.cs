namespace Lync2013Addin
{
    /// <summary>
    /// What LNConversationHelper does with the conversation's new Lync window: minimize it (boss mode) and give the focus
    /// back, or bring it to the top. The work is Framework.AddinConversation's.
    /// </summary>
    public partial class LyncAddinConversation
    {
        /// <summary>
        /// The conversation's window is to be minimized when Lync opens it
        /// </summary>
        public bool MinimizeBossConversation { get; set; }

        public void MinimizeConversation()
        {
            MinimizeConversationForFullScreen();
        }

        public new void RestoreFocus()
        {
            base.RestoreFocus();
        }

        public void BringConversationToTop()
        {
            BringIMConversationWindowToFront();
        }
    }
}
