/*
 * Supplies the stop-video button shown in the bottom panel of the video popup window. The
 * constructor copies the bar and the bar handler from the owning VideoControlHandler before
 * calling Init. Init needs MyCCBar to build the localized tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Framework;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Lync.Controls;

namespace Lync2013Addin
{
    public class EndVideoButtonHandler : CCBButtonHandler
    {
        private VideoControlHandler vcHandler;

        public EndVideoButtonHandler(IBootstrapper bootstrapper, VideoControlHandler vc)
            : base(bootstrapper)
        {
            vcHandler = vc;
            MyCCBar = vc.CCBar;
            this.myCCBHandler = vc.MyCCBarHandler;
            Init();
        }
        public override void Init()
        {
            base.Init();

            MyButton.Width = 39;
            MyButton.Height = 39;
            MyButton.Margin = new Thickness(10, 0, 5, 10);
            MyButton.ToolTip = MyCCBar.MyLanguageManager.GetDisplayText("String_StopVideo");
            // The idle image set here is swapped with the hover image by the mouse enter and leave
            // handlers below.
            MyButton.Content = myImageStore.CCBVideoPopEndIdleImage;
        }
        public override void CleanUp()
        {
            // Clears only the back reference to the owning handler before the base cleanup runs.
            vcHandler = null;
            base.CleanUp(); 
        }

        /// <summary>
        /// Steps in order: end the video through the bar, mark the video button inactive, and hide
        /// the popup. Finally, the client conversation window is brought to the front, but only
        /// when that window still exists, because a stale handle would be used otherwise.
        /// </summary>
        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            MyCCBar.VideoEndButton_Click(null, null);
            vcHandler.MyVideoButtonHandler.HandleVideoActive(false);
            vcHandler.Hide();
            if (MyCCBar.MyConversation.IsClientConversationWindowStillExist())
                NativeMethods.NativeBringWindowToTop((IntPtr)MyCCBar.MyConversation.ClientConversationWindowHWND);
        }
        protected override void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBVideoPopEndMOImage;
        }
        protected override void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MyButton.Content = myImageStore.CCBVideoPopEndIdleImage;
        }
    }
}
