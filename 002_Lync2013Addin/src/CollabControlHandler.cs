/*
 * Manages a docked popup window that opens from the call control bar's collaboration button. Show
 * builds the window on its first call. It then fills the top, center and bottom panels from three
 * child button handlers, and it repositions and shows the window on every call. When the mouse
 * leaves, the window hides itself unless a child handler reports an open popup; IsPopUpOpen
 * exposes the same check to callers. CleanUp disposes the children, unhooks every event handler
 * that Show attached and clears all references. After CleanUp, Show and CCBar can no longer be
 * used because the button handler reference is null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Framework;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Lync.Controls;

namespace Lync2013Addin
{
    /// <summary>
    /// This class handles the lync desktop controller collab button that has a down arrow besides icon and a window to arrange buttons
    /// </summary>
    public class CollabControlHandler
    {
        /// <summary>
        /// Holds the close-button images (idle, hover and pressed) that the event handlers swap in.
        /// </summary>
        private LyncImageStore myImageStore;

        /// <summary>
        /// Stays null until the first Show; each later Show reuses this window rather than building
        /// a new one.
        /// </summary>
        private DockWindow collabControlWindow;

        public CollabButtonHandler MyCollabButtonHandler;
        public DockCollabButtonHandler dcw;
        public CCBarHandler myCCBarHandler;
        private SendCollabDetailsButtonHandler scd;
        private DialLaunchButtonHandler dlb;
        /// <summary>
        /// init
        /// </summary>
        /// <param name="collabButtonHandler"></param>
        public CollabControlHandler(CollabButtonHandler collabButtonHandler, CCBarHandler ccbH)
        {
            MyCollabButtonHandler = collabButtonHandler;
            // The bootstrapper's image store must be a LyncImageStore, otherwise this cast throws
            // InvalidCastException.
            myImageStore = (LyncImageStore)MyCollabButtonHandler.MyBootStrapper.ImageStore;;
            myCCBarHandler = ccbH;
        }

        /// <summary>
        /// Controls the visibility settings and position of the collab window after the down arrow icon under call control header
        /// is selected
        /// </summary>
        /// <returns></returns>
        public UIElement Show()
        {
            if (collabControlWindow == null)
            {
                collabControlWindow = new DockWindow();
                // FindResource throws if the call control bar cannot resolve the LyncImageButton
                // template, so the bar must already have that resource in scope.
                collabControlWindow.WindowCloseButton.Template = (ControlTemplate)MyCollabButtonHandler.MyCCBar.FindResource("LyncImageButton");
                collabControlWindow.WindowCloseButton.Width = 12;
                collabControlWindow.WindowCloseButton.Height = 12;
                collabControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseIdleImage;

                collabControlWindow.WindowCloseButton.MouseEnter += WindowCloseButton_MouseEnter;
                collabControlWindow.WindowCloseButton.MouseLeave += WindowCloseButton_MouseLeave;
                collabControlWindow.WindowCloseButton.Click += HandleCollabCloseClick;

                collabControlWindow.Width = 320;
                collabControlWindow.Height = 275;
                collabControlWindow.MouseLeave += collabControlWindow_MouseLeave;
                // Making the bar the owner keeps this WPF window above the bar and ties the two
                // windows' lifetimes together.
                collabControlWindow.Owner = MyCollabButtonHandler.MyCCBar;

                // Each child handler receives this instance so it can reach back to the bar and
                // the window.
                dcw = new DockCollabButtonHandler(MyCollabButtonHandler.MyBootStrapper, this);
                if (dcw != null)
                {
                    collabControlWindow.AddObjectToTopPanel(dcw.MyButton);
                    collabControlWindow.AddObjectToCenterPanel(dcw.ControlWidget);
                }
                // The dial launch button goes into the bottom panel before the send-details
                // button, which sets their order there.
                dlb = new DialLaunchButtonHandler(MyCollabButtonHandler.MyBootStrapper, this);
                collabControlWindow.AddObjectToBottomPanel(dlb.MyButton);
                scd = new SendCollabDetailsButtonHandler(MyCollabButtonHandler.MyBootStrapper, this);
                collabControlWindow.AddObjectToBottomPanel(scd.MyButton);
            }

            // Runs on every Show, not just the first, so the window is placed again relative to
            // the collaboration button at offset (5, 2).
            collabControlWindow.setWindowPos(MyCollabButtonHandler.MyButton, new Point(5, 2));
            collabControlWindow.Show();

            return collabControlWindow;
        }
        /// <summary>
        /// Cleans up local variables specific to this class.
        /// </summary>
        public void CleanUp()
        {
            // Each child is cleaned up and then nulled, so a second CleanUp call skips it rather
            // than cleaning it up twice.
            if (dcw != null)
            {
                dcw.CleanUp();
                dcw = null;
            }

            if (dlb != null)
            {
                dlb.CleanUp();
                dlb = null;
            }

            if (scd != null)
            {
                scd.CleanUp();
                scd = null;
            }

            if (collabControlWindow != null)
            {
                // The content is cleared to drop the image reference, and the handler removals
                // mirror the subscriptions made in Show.
                collabControlWindow.WindowCloseButton.Content = null;
                collabControlWindow.WindowCloseButton.MouseEnter -= WindowCloseButton_MouseEnter;
                collabControlWindow.WindowCloseButton.MouseLeave -= WindowCloseButton_MouseLeave;
                collabControlWindow.WindowCloseButton.Click -= HandleCollabCloseClick;
                collabControlWindow.MouseLeave -= collabControlWindow_MouseLeave;
                collabControlWindow.CleanUp();
                collabControlWindow = null;
            }
            myImageStore = null;
            MyCollabButtonHandler = null;
            myCCBarHandler = null;
        }

        private void WindowCloseButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            collabControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseIdleImage;
        }

        private void WindowCloseButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            collabControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseMOImage;
        }
        private void collabControlWindow_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // This handler is attached only after scd and dlb have been created, so both exist
            // here. The window stays visible while either child's popup is open.
            if (!scd.IsPopupOpen && !dlb.IsPopupOpen)
            {
                collabControlWindow.Hide();
            }
        }

        public bool IsPopUpOpen()
        {
            // The null checks make this return false both before the first Show and after CleanUp.
            return ((this.dlb != null && this.dlb.IsPopupOpen) || (this.scd != null && this.scd.IsPopupOpen));
        }

        public void Hide()
        {
            if (collabControlWindow != null)
            {
                collabControlWindow.Hide();
            }
        }

        private void HandleCollabCloseClick(object sender, RoutedEventArgs e)
        {
            // Shows the pressed image before hiding; the hover handlers later restore the hover or
            // idle image.
            collabControlWindow.WindowCloseButton.Content = myImageStore.CCBCloseMDImage;
            collabControlWindow.Hide();

        }
        /// <summary>
        /// Reads through the button handler, so this throws once CleanUp has cleared that
        /// reference.
        /// </summary>
        public LyncCallControlBar CCBar { get { return MyCollabButtonHandler.MyCCBar; } }

    }
}
