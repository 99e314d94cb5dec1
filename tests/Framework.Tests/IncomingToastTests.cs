using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// When the call control bar shows and takes away the incoming call toast (CCBarSystemStateChangeHandler; the bar and its
    /// toast are WPF windows, followed in the code).
    /// </summary>
    public class IncomingToastTests
    {
        /// <summary>
        /// The toast shows only for an alerting call with no toast yet. Answering hides it, Ignored
        /// hides and disposes it, and a connected call with no toast changes nothing.
        /// </summary>
        [Theory]
        [InlineData(AddinConversationState.Alerting, false, CCBarSystemStateChangeHandler.ToastChange.Show)]
        [InlineData(AddinConversationState.Alerting, true, CCBarSystemStateChangeHandler.ToastChange.None)]
        [InlineData(AddinConversationState.Answering, true, CCBarSystemStateChangeHandler.ToastChange.Hide)]
        [InlineData(AddinConversationState.Ignored, true, CCBarSystemStateChangeHandler.ToastChange.HideAndDispose)]
        [InlineData(AddinConversationState.Connected, false, CCBarSystemStateChangeHandler.ToastChange.None)]
        public void TheToast_ShowsWhileTheCallAlerts_AndGoesWhenItLeavesAlerting(string state, bool toastShown, CCBarSystemStateChangeHandler.ToastChange change)
        {
            Assert.Equal(change, CCBarSystemStateChangeHandler.IncomingToastChange(state, toastShown));
        }
    }
}
