using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;

namespace Lync2013Addin
{
    /// <summary>
    /// Base class for the call control bar button handlers.
    /// </summary>
    public class CCBButtonHandler
    {
        #region Data
        /// <summary>
        /// Reference to the bootstrapper
        /// </summary>
        public IBootstrapper MyBootStrapper;

        /// <summary>
        /// reference to the side bar
        /// </summary>
        public LyncCallControlBar MyCCBar;

        /// <summary>
        /// The button that is controlled by this handler
        /// </summary>
        public System.Windows.Controls.Button MyButton { get; set; }

        /// <summary>
        /// A reference to the image store used by the sidebar
        /// </summary>
        protected LyncImageStore myImageStore;

        /// <summary>
        /// The sidebar handler which stores data about the current call
        /// </summary>
        protected CCBarHandler myCCBHandler;
        #endregion Data

        public CCBButtonHandler(IBootstrapper bootstrapper){
            MyBootStrapper = bootstrapper;
            myImageStore = (LyncImageStore)MyBootStrapper.ImageStore;

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bootstrapper">Reference to bootstrapper</param>
        /// <param name="ccBar">references to the UI</param>
        public CCBButtonHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar, CCBarHandler ccBarHandler){
            MyBootStrapper = bootstrapper;
            myImageStore = (LyncImageStore)MyBootStrapper.ImageStore;
            MyCCBar = ccBar;
            myCCBHandler = ccBarHandler;

        }

        /// <summary>
        /// Prepares the UI and event handlers
        /// </summary>
        public virtual void Init()
        {
            MyButton = new Button();
            MyButton.Template = (ControlTemplate)MyCCBar.FindResource("LyncImageButton");

            MyButton.Width = 36;
            MyButton.Height = 36;
            MyButton.Margin = new System.Windows.Thickness(0.0, 0.0, 14.0, 0.0);
            MyButton.Click += new System.Windows.RoutedEventHandler(HandleClick);
            MyButton.MouseEnter += new System.Windows.Input.MouseEventHandler(HandleMouseEnter);
            MyButton.MouseLeave += new System.Windows.Input.MouseEventHandler(HandleMouseLeave);
        }

        /// <summary>
        /// Cleans up all the event handers on the buttons.
        /// </summary>
        public virtual void CleanUp() {
            MyButton.Content = null;
            MyButton.MouseEnter -= new System.Windows.Input.MouseEventHandler(HandleMouseEnter);
            MyButton.MouseLeave -= new System.Windows.Input.MouseEventHandler(HandleMouseLeave);
            MyButton.Click -= new System.Windows.RoutedEventHandler(HandleClick);
            MyCCBar = null;
            myCCBHandler = null;
            MyBootStrapper = null;
            myImageStore = null;
        }

        /// <summary>
        /// Hides the prt of the UI it controls.
        /// </summary>
        public virtual void Hide() {
        }

        /// <summary>
        /// Updates the state of it's controlled UI element.
        /// </summary>
        public virtual void UpdateState()
        {
        }


        #region eventhandlers
        protected virtual void HandleClick(object sender, System.Windows.RoutedEventArgs e) { }
        protected virtual void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { }
        protected virtual void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e) { }
        
        #endregion eventhandlers

        #region Helpers

        protected MenuItem BuildMenuItem(string name, Image icon)
        {
            MenuItem btn = WidgetUtilities.BuildMenuItem(name, icon);
            btn.Template = (ControlTemplate)MyCCBar.FindResource("LyncLeafMenuItem");
            return btn;
        }

        #endregion Helpers
        #region Network

        public virtual void HandleNetworkRestore()
        {
            if (myCCBHandler == null || this.MyCCBar == null)
                return;

            MyButton.Visibility = Visibility.Visible;
        }

        public virtual void HandleNetworkOutOfService()
        {
            if (myCCBHandler == null || this.MyCCBar == null)
                return;

            MyButton.Visibility = Visibility.Collapsed;
        }

        #endregion Network
    }
}
