using System.Diagnostics;
using System.Windows;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// Shows the add-in's messages to the user as message boxes under the product's title.
    /// Clean closes the message boxes of that title that are still open, when the add-in shuts down.
    /// </summary>
    public class PopupManager : IPopupManager
    {
        private const string LOGTAG = "PopupManager: ";

        private const uint WM_CLOSE = 0x0010;

        private string title;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern System.IntPtr NativeFindWindow(string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool NativePostMessage(System.IntPtr hWnd, uint msg, System.IntPtr wParam, System.IntPtr lParam);

        /// <summary>
        /// Creates the popup manager.
        /// </summary>
        /// <param name="title">The title of the message boxes</param>
        public PopupManager(string title)
        {
            this.title = title;
        }

        public void ShowInfoMsg(Window owner, string msg)
        {
            Show(owner, msg, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void ShowErrorMsg(Window owner, string msg)
        {
            Show(owner, msg, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowErrorMsg(string msg)
        {
            Show(null, msg, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowWarningMsg(Window owner, string msg)
        {
            Show(owner, msg, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public MessageBoxResult ShowErrorMsgDialog(Window owner, string msg, MessageBoxButton buttonType)
        {
            return Show(owner, msg, buttonType, MessageBoxImage.Error);
        }

        /// <summary>
        /// Closes the open message boxes that carry this title.
        /// </summary>
        /// <param name="mBoxTitle">The title of the message boxes to close</param>
        public void Clean(string mBoxTitle)
        {
            System.IntPtr handle;
            for (int attempt = 0; attempt < 20 && (handle = NativeFindWindow(null, mBoxTitle)) != System.IntPtr.Zero; attempt++)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Closing message box " + mBoxTitle);
                if (!NativePostMessage(handle, WM_CLOSE, System.IntPtr.Zero, System.IntPtr.Zero))
                {
                    break;
                }
                System.Threading.Thread.Sleep(50);
            }
        }

        private MessageBoxResult Show(Window owner, string msg, MessageBoxButton buttons, MessageBoxImage image)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + image + ": " + msg);
            if (owner != null)
            {
                return MessageBox.Show(owner, msg, title, buttons, image);
            }
            return MessageBox.Show(msg, title, buttons, image);
        }
    }
}
