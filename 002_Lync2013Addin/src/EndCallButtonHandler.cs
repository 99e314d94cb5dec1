/*
 * Drives the End Call button on the call control bar. It builds on the base button setup and swaps
 * idle, mouse-over and pressed images. A click asks the bar to end the call. Each handler first
 * reads the call state held by the shared CCBarHandler, so images and clicks only react while that
 * state is CONNECTED or CALLING. Init must run first because it creates MyButton. UpdateState
 * resets the image, enabled flag and visibility after the state changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework;

namespace Lync2013Addin
{
    /// <summary>
    /// Responsible for hanlding the clicking of the End Call button.
    /// This will call endCall_PreviewMouseLeftButtonDown on the call control bar
    /// </summary>
    public class EndCallButtonHandler : CCBButtonHandler
    {
        public EndCallButtonHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar, CCBarHandler ccBarHandler)
            : base(bootstrapper, ccBar, ccBarHandler) { }

        #region Functions

        public override void Init()
        {
            base.Init();
            // Registered with handledEventsToo set to true because Button marks mouse-down as
            // handled while it tracks a click, so a plain subscription would not fire and the
            // pressed image would never show.
            MyButton.AddHandler(Button.MouseDownEvent, 
                new System.Windows.Input.MouseButtonEventHandler(HandleMouseDown), true);
            MyButton.Content = myImageStore.CCBEndCallIdleImage;
            ToolTip tooltip = new ToolTip();
            tooltip.Content = MyBootStrapper.LanguageManager.GetDisplayText("String_EndToolTip");
            MyButton.ToolTip = tooltip;
        }

        public override void CleanUp()
        {
            MyButton.Content = null;
            base.CleanUp();
        }
        
        #endregion Functions

        #region Event Handlers

        protected override void HandleClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED || myCCBHandler.MyState == CCBarHandler.State.CALLING)
            {
                // The bar's end-call routine is called directly with null sender and arguments, so
                // this path works only while that routine ignores both.
                MyCCBar.endCall_PreviewMouseLeftButtonDown(null, null);
            }
        }

        private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED || myCCBHandler.MyState == CCBarHandler.State.CALLING)
            {
                MyButton.Content = myImageStore.CCBEndCallMDImage;
            }
        }

        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
             if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED || myCCBHandler.MyState == CCBarHandler.State.CALLING)
            {
                MyButton.Content = myImageStore.CCBEndCallMOImage;
            }
        }

        protected override void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED || myCCBHandler.MyState == CCBarHandler.State.CALLING)
            {
                MyButton.Content = myImageStore.CCBEndCallIdleImage;
            }
        }

        /// <summary>
        /// HELD keeps the button visible but disabled with the unavailable image, while the remote
        /// states collapse it. CALLING and CONNECTED do not set Visibility back, so a collapsed
        /// button stays hidden until something else, such as HandleNetworkRestore, shows it again.
        /// </summary>
        public override void UpdateState()
        {
            switch (myCCBHandler.MyState)
            {
                case CCBarHandler.State.CALLING:
                case CCBarHandler.State.CONNECTED:
                    MyButton.Content = myImageStore.CCBEndCallIdleImage;
                    MyButton.IsEnabled = true;
                    break;
                case CCBarHandler.State.HELD:
                    MyButton.Content = myImageStore.CCBEndCallUnavailableImage;
                    MyButton.IsEnabled = false;
                    break;
                case CCBarHandler.State.REMOTE:
                case CCBarHandler.State.REMOTEDISABLE:
                    MyButton.IsEnabled = false;
                    MyButton.Visibility = Visibility.Collapsed;
                    break;
                case CCBarHandler.State.REMOTEHELD:
                    MyButton.IsEnabled = false;
                    MyButton.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }
        #endregion Event Handlers
        
    }
        
}
