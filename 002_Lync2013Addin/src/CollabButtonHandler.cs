/*
 * Drives the web-collaboration button on the call control bar. Init picks the idle or unavailable
 * image from the feature policy. Only when collaboration is supported does it create the
 * collaboration control handler. It also creates a delay helper that calls back into ShowControl
 * and HideControl after hover delays. A click shows the popup at once, while UpdateState maps the
 * bar handler's state to the button's image, enabled flag and visibility. CleanUp tears down the
 * delay helper, then the control handler, leaving ShowControl and Hide as no-ops afterwards.
 */
#region Using Directives
using Microsoft.Lync.Model.Conversation;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Framework;

#endregion

namespace Lync2013Addin
{
    #region class CollabButtonHandler

    public class CollabButtonHandler : CCBButtonHandler, IDelayControl
    {
        #region Constants

        #endregion Constants

        #region Private Fields

        /// <summary>
        /// Null when collaboration is unsupported or after CleanUp, which is why ShowControl and
        /// Hide check it before use.
        /// </summary>
        private CollabControlHandler MyCollabControlHandler;
        /// <summary>
        /// Created in Init and used by HandleMouseEnter without a null check, so Init must run
        /// before mouse events arrive.
        /// </summary>
        private DelayedControl delayPopupShow = null;
        #endregion Private Fields

        #region Public Fields
        #endregion Public Fields

        #region Constructor

        public CollabButtonHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar, CCBarHandler ccBarHandler)
            : base(bootstrapper, ccBar, ccBarHandler)
        {

        }

        #endregion Constructor

        public override void Init()
        {
            base.Init();

            MyButton.Margin = new System.Windows.Thickness(0, 0, 6, 0);
      
            // When unsupported, the button is collapsed and no control handler exists, so clicks
            // reach ShowControl and get null back.
            if (CollabEnabled() == true)
            {
                MyCollabControlHandler = new CollabControlHandler(this, myCCBHandler);
                MyButton.Content = myImageStore.CCBCollabIdleImage;
            }
            else
            {
                MyButton.Content = myImageStore.CCBCollabUnavailableImage;
                MyButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            MyButton.ToolTip = MyCCBar.CollabButtonToolTip;

            // Show and hide delays come from configuration, and passing this as the IDelayControl
            // lets the helper call ShowControl and HideControl on this button.
            delayPopupShow = new DelayedControl(MyBootStrapper.ConfigurationDataManager.PopUpShowDelay, MyBootStrapper.ConfigurationDataManager.PopUpHideDelay, this, MyButton);
        }

        public override void CleanUp()
        {
            // if show popup multiple times a second, 'mutex not owned by caller' COMException is thrown
            // so calling CleanUp() method just in case
            if (delayPopupShow != null)
            {
                delayPopupShow.CleanUp();
                delayPopupShow = null;
            }

            if (MyCollabControlHandler != null)
            {
                MyCollabControlHandler.CleanUp();
                MyCollabControlHandler = null;
            }

            // Clears the image before base cleanup so the button no longer holds the image store's
            // content.
            MyButton.Content = null;
            
            base.CleanUp();
        }

        #region Event Handlers

        protected override void HandleClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ShowControl();
        }

        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            // Only the IDLE and CONNECTED states get a hover image; in other states the image is
            // left as is, but the delayed show still starts.
            if (myCCBHandler.MyState == CCBarHandler.State.IDLE)
            {
                MyButton.Content = myImageStore.CCBCollabMOImage;
            }
            else if (myCCBHandler.MyState == CCBarHandler.State.CONNECTED)
            {
                MyButton.Content = myImageStore.CCBCollabActiveMOImage;
              
            }

            delayPopupShow.StartDelayedShow();
            
        }
        #endregion Event Handlers

        #region IDelayControl Implementation

        /// <summary>
        /// Other popups owned by the bar handler are hidden first, so this one opens alone; the
        /// returned element is whatever the control handler's Show produces.
        /// </summary>
        public System.Windows.UIElement ShowControl()
        {
            if (myCCBHandler == null || MyCollabControlHandler == null)
                return null;
            myCCBHandler.HideOtherPopups(this);
            return MyCollabControlHandler.Show();
        }

        public void HideControl()
        {
            // The popup is left alone while IsPopUpOpen reports true, so the hover-hide path does
            // not close it.
            if (MyCollabControlHandler.IsPopUpOpen() == false)
                Hide();
        }

        public override void Hide()
        {
            if (MyCollabControlHandler != null)
                MyCollabControlHandler.Hide();
        }

        protected override void HandleMouseLeave(Object sender, MouseEventArgs e)
        {
            // Leaving always restores the idle image, even in states such as HELD where
            // UpdateState set the unavailable image.
            MyButton.Content = myImageStore.CCBCollabIdleImage;
        }
        #endregion

        #region Public methods

        public override void UpdateState()
        {
            // Returning early leaves the button as Init set it, collapsed with the unavailable
            // image.
            if (CollabEnabled() == false)
                return;

            switch (myCCBHandler.MyState)
            {
                 case CCBarHandler.State.IDLE:
                    {
                        MyButton.Content = myImageStore.CCBCollabIdleImage;
                    } break;

                // Connected calls get the idle image, and the button ends enabled and visible.
                case CCBarHandler.State.CONNECTED:
                    {
                        MyButton.Content = myImageStore.CCBCollabIdleImage;
                        if (CollabEnabled())
                        {
                            MyButton.IsEnabled = true;
                            MyButton.Visibility = System.Windows.Visibility.Visible;                          
                        }
                        else
                        {
                            MyButton.IsEnabled = false;
                            MyButton.Visibility = System.Windows.Visibility.Collapsed;
                        }

                        MyButton.Visibility = System.Windows.Visibility.Visible;

                    } break;

                // Held calls show the unavailable image and disable the button but keep its
                // current visibility.
                case CCBarHandler.State.HELD:
                    {
                        MyButton.Content = myImageStore.CCBCollabUnavailableImage;
                        MyButton.IsEnabled = false;
                    } break;

                // Both remote states, like REMOTEHELD below, disable and collapse the button
                // without touching its image.
                case CCBarHandler.State.REMOTE:
                case CCBarHandler.State.REMOTEDISABLE:
                    {
                        MyButton.IsEnabled = false;
                        MyButton.Visibility = System.Windows.Visibility.Collapsed;
                        
                    } break;

                case CCBarHandler.State.REMOTEHELD:
                    {
                        MyButton.IsEnabled = false;
                        MyButton.Visibility = System.Windows.Visibility.Collapsed;
                    } break;

            } // switch
        }

        /// <summary>
        /// Checks whether web collaboration is supported by the feature policy
        /// </summary>
        private bool CollabEnabled()
        {
            if(MyBootStrapper.FeaturePolicy.IsWebCollaborationSupported)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Re-applies visibility from the feature policy, returning early when the bar handler or
        /// bar is null.
        /// </summary>
        public override void HandleNetworkRestore()
        {
            if (myCCBHandler == null || MyCCBar == null )
                return;

            if (CollabEnabled())
            {
                MyButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                MyButton.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #endregion Public methods

    }

    #endregion
}
