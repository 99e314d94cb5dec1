/*
 * Owns the floating dialpad window that opens from a ComBar button, and keeps the button's view
 * model in step with that window. The constructor builds the panel view model first, because both
 * the panel and the window view model take it, then builds the window and gives it back to its
 * view model. ShowDialpad places and shows the window and marks the button active. The window view
 * model's close event hides the window and returns the button to idle. CleanUp takes everything
 * down and must come last, because the other methods dereference the fields it sets to null.
 */
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using static LyncAddin.NativeAPI;
using LyncAddin.UserControls;
using Microsoft.Practices.ServiceLocation;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Lync2013Addin
{
    public class CBDialpadHandler
    {
        private const string LOGTAG = "CBDialpadHandler: ";

        private LyncImageStore myImageStore;
        
        private ILanguageManager myLanguageManager;
        
        private CBDialpadViewModel dpButtonViewModel;

        internal Button DpButton { get; set; }

        private ComBarDialpadWindow DialpadWindow { get; set; }

        private ComBarDialpadWindowViewModel CbDialpadWindowViewModel { get; set; }

        private DialpadPanel DpPanel { get; set; }

        private DialpadPanelViewModel DpPanelViewModel { get; set; }

        public CBDialpadHandler(IBootstrapper bootstrapper, CBDialpadViewModel vm)
        {
            // The cast throws unless the bootstrapper's image store is a LyncImageStore.
            myImageStore = (LyncImageStore)bootstrapper.ImageStore;
            myLanguageManager = bootstrapper.LanguageManager;

            // View Model for button on ComBar
            dpButtonViewModel = vm;

            // View Model for actual dialpad panel to be shown
            DpPanelViewModel = new DialpadPanelViewModel(bootstrapper);
            DpPanel = new DialpadPanel(DpPanelViewModel);

            CbDialpadWindowViewModel = new ComBarDialpadWindowViewModel(bootstrapper, DpPanelViewModel);

            DialpadWindow = new ComBarDialpadWindow(CbDialpadWindowViewModel, DpPanelViewModel);
            // The window is built after its view model, so this link can't be made through the
            // view model's constructor and is set here instead.
            CbDialpadWindowViewModel.DialpadWindow = DialpadWindow;
        }

        internal void CleanUp()
        {
            if (DialpadWindow != null)
            {
                DialpadWindow.Close();
            }
            DialpadWindow = null;

            if (CbDialpadWindowViewModel != null)
            {
                CbDialpadWindowViewModel.CleanUp();
                // HandleDialpadClose is detached so that a later close event can't reach this
                // handler after its fields are null.
                CbDialpadWindowViewModel.CloseEventHandler -= HandleDialpadClose;
            }
            CbDialpadWindowViewModel = null;

            if (DpPanelViewModel != null)
            {
                DpPanelViewModel.CleanUp();
            }
            DpPanelViewModel = null;

            DpPanel = null;

            // This is reset before the reference is dropped, so the ComBar button no longer shows
            // the dialpad as active.
            dpButtonViewModel.DpActive = false;
            dpButtonViewModel = null;

            DpButton = null;

            myLanguageManager = null;

            myImageStore = null;
        }

        internal UIElement ShowDialpad()
        {
            // The close handler is attached and the 212 by 239 size set only while the window
            // isn't loaded; once it is loaded, a repeat show refreshes the video image instead.
            if (!DialpadWindow.IsLoaded)
            {
                CbDialpadWindowViewModel.CloseEventHandler += new ComBarDialpadWindowViewModel.DpCloseEventHandler(HandleDialpadClose);
                DialpadWindow.Width = 212;
                DialpadWindow.Height = 239;
            }
            else
            {
                CbDialpadWindowViewModel.RefreshVideoImage();
            }
            // The button is the anchor for positioning, with an offset of (85, 4); if DpButton
            // hasn't been set, the window is shown without being repositioned.
            if (DpButton != null)
            {
                Utilities.SetWindowPos(DialpadWindow, DpButton, new System.Windows.Point(85, 4));
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ShowDialpad");
            DialpadWindow.Show();
            DialpadWindow.Activate();

            dpButtonViewModel.DpActive = true;
            dpButtonViewModel.MouseInputChanged(MouseEventInput.MouseOver);

            return DialpadWindow;
        }

        private void HandleDialpadClose(object sender)
        {
            // The window is hidden rather than closed, so ShowDialpad can show the same window
            // again.
            DialpadWindow.Hide();
            dpButtonViewModel.DpActive = false;
            dpButtonViewModel.MouseInputChanged(MouseEventInput.Idle);
        }

        public void ActivateDialpad()
        {
            if (DialpadWindow.IsLoaded)
            {
                DialpadWindow.Activate();
            }
        }
    }
}
