namespace LyncAddin
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Threading;
    using Framework;
    using Galdevia.UCA.Logger;
    using LyncAddin.LyncNativeInterfaces;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// The add-in's view of the Lync client: its life cycle (running, signed in, signed out), its main window, the own
    /// numbers and presence, and the native contacts. It goes to the client through the native layer that NativeAPI holds.
    /// </summary>
    public class LyncClientManager : IClientManager, IManageable
    {
        private const string LOGTAG = "LyncClientManager: ";

        private const int SW_MINIMIZE = 6;

        private IBootstrapper myBootstrapper;
        private LyncPresenceManager myPresenceManager;
        private bool isCommunicatorSignedOut;
        private readonly object signOutLock = new object();
        private int clientWindowTop;
        private int clientWindowLeft;
        private int clientWindowHeight;
        private int clientWindowWidth;

        [DllImport("user32.dll", EntryPoint = "IsWindow")]
        private static extern bool NativeIsWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Creates the client manager.
        /// </summary>
        /// <param name="bootstrapper">The bootstrapper</param>
        public LyncClientManager(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
        }

        #region IManageable

        /// <summary>
        /// Creates the presence manager and joins the native client to the contact and conversation managers.
        /// </summary>
        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initialize");
            myPresenceManager = new LyncPresenceManager(this, myBootstrapper.ConversationManager, (LyncAddinContactManager)myBootstrapper.ContactManager);
            NativeAPI.Utils.InitNativeClient();
        }

        /// <summary>
        /// Enables the client manager; fails when the client is not signed in.
        /// </summary>
        public bool Enable()
        {
            if (!ClientIsSignedIn())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Enable: the client is not signed in.");
                IsCommunicatorSignedOut = true;
                return false;
            }
            IsCommunicatorSignedOut = false;
            if (myPresenceManager != null)
            {
                myPresenceManager.Enable();
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Enabled");
            return true;
        }

        /// <summary>
        /// Disables the client manager and stops listening to the client's life cycle.
        /// </summary>
        public bool Disable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Disable");
            if (myPresenceManager != null)
            {
                myPresenceManager.Disable();
            }
            try
            {
                NativeAPI.GetNativeClient.UnSubscribeToLifeCycleEvents();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Disable: cannot unsubscribe from the client: " + e.Message);
            }
            return true;
        }

        #endregion

        #region Client life cycle

        /// <summary>
        /// True when the Lync client process runs.
        /// </summary>
        public bool ClientIsRunning()
        {
            return NativeAPI.GetNativeClient.ClientIsRunning;
        }

        /// <summary>
        /// True when a user is signed in to the Lync client.
        /// </summary>
        public bool ClientIsSignedIn()
        {
            return NativeAPI.GetNativeClient.ClientIsSignedIn;
        }

        public void SubscribeToLifeCycleEvents()
        {
            NativeAPI.GetNativeClient.SubscribeToLifeCycleEvents();
        }

        public bool IsCommunicatorSignedOut
        {
            get { return isCommunicatorSignedOut; }
            set { isCommunicatorSignedOut = value; }
        }

        public bool IsClientSignedOut
        {
            get { return isCommunicatorSignedOut; }
        }

        public bool IsClientSignBack()
        {
            return NativeAPI.GetNativeClient.IsClientSignBack;
        }

        /// <summary>
        /// The client is signed out (or the network is down): no presence is published until it is back.
        /// </summary>
        public void HandleClientSignedOut()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "The Lync client is signed out.");
            IsCommunicatorSignedOut = true;
            if (myPresenceManager != null)
            {
                myPresenceManager.Disable();
            }
        }

        /// <summary>
        /// The client reported a sign out or its shut down: handle the sign out once, then restart the add-in,
        /// which waits for the next sign in.
        /// </summary>
        public void HandleClientSignedOutEvent()
        {
            lock (signOutLock)
            {
                if (isCommunicatorSignedOut)
                {
                    return;
                }
                HandleClientSignedOut();
            }

            IBootstrapper bootstrapper = myBootstrapper;
            if (bootstrapper != null && Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => bootstrapper.ShutDownAddinAndRestart(false)), DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// The client signed in.
        /// </summary>
        public void ClientSignedIn()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "The Lync client is signed in.");
            IsCommunicatorSignedOut = false;
        }

        /// <summary>
        /// The client left the signed in state only briefly: the add-in goes on without a restart.
        /// </summary>
        public void RestartSkipped()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Restart skipped; the client stays in use.");
            IsCommunicatorSignedOut = false;
        }

        /// <summary>
        /// Lets the native client go.
        /// </summary>
        public void ReleaseCommunicatorInstance()
        {
            NativeAPI.GetNativeClient.UnSubscribeToContactChangeEvents();
            NativeAPI.GetNativeClient.ReleaseInstance();
        }

        #endregion

        #region Presence

        public LyncPresenceManager LyncPresenceManager
        {
            get { return myPresenceManager; }
        }

        public IPresenceEventHandler PresenceEventHandler
        {
            get { return myPresenceManager; }
        }

        public string ObtainMyAvailability()
        {
            return myPresenceManager == null ? null : myPresenceManager.GetSelfAvailability();
        }

        #endregion

        #region Contacts and conversations

        public Tel ObtainMyPhoneNumber(PhoneNumberType type)
        {
            return NativeAPI.GetNativeClient.GetMyPhoneNumber(type);
        }

        /// <summary>
        /// Gets the native contact of a URI.
        /// </summary>
        public ILContact ObtainNativeContact(AddinURI uri)
        {
            if (AddinURI.IsNullOrEmpty(uri))
            {
                return null;
            }
            return NativeAPI.GetNativeClient.GetContactByUri(uri.Uri);
        }

        /// <summary>
        /// Searches the native contact whose field holds the value.
        /// </summary>
        public ILContact ObtainNativeContact(object value, string field)
        {
            return NativeAPI.GetNativeClient.NativeContactSearch(value, field);
        }

        public void CreateConversationWindow(AddinURI contactUri, IConversation con)
        {
            NativeAPI.GetNativeClient.CreateConversationWindow(contactUri, con);
        }

        #endregion

        #region Client window

        public int ClientWindowHWND
        {
            get { return FindClientWindow().ToInt32(); }
        }

        public int ClientWindowTop
        {
            get { UpdateClientWindowRect(); return clientWindowTop; }
            set { clientWindowTop = value; }
        }

        public int ClientWindowLeft
        {
            get { UpdateClientWindowRect(); return clientWindowLeft; }
            set { clientWindowLeft = value; }
        }

        public int ClientWindowHeight
        {
            get { UpdateClientWindowRect(); return clientWindowHeight; }
            set { clientWindowHeight = value; }
        }

        public int ClientWindowWidth
        {
            get { UpdateClientWindowRect(); return clientWindowWidth; }
            set { clientWindowWidth = value; }
        }

        public bool ClientWindowIsClosed
        {
            get
            {
                IntPtr handle = FindClientWindow();
                return handle == IntPtr.Zero || !NativeIsWindow(handle);
            }
        }

        public bool IsClientForeground(IntPtr mainBarHandle)
        {
            IntPtr foreground = NativeMethods.NativeGetForegroundWindow();
            return foreground != IntPtr.Zero && (foreground == FindClientWindow() || foreground == mainBarHandle);
        }

        public bool IsPointOverClient(Point p)
        {
            UpdateClientWindowRect();
            return p.X >= clientWindowLeft && p.X <= clientWindowLeft + clientWindowWidth
                && p.Y >= clientWindowTop && p.Y <= clientWindowTop + clientWindowHeight;
        }

        public void MinimizeAddin()
        {
            IntPtr handle = myBootstrapper.UserOptionsPaneManager.GetUserOptionPaneHandle();
            if (handle != IntPtr.Zero)
            {
                NativeShowWindow(handle, SW_MINIMIZE);
            }
        }

        private IntPtr FindClientWindow()
        {
            try
            {
                return User32.FindWindow(null, myBootstrapper.ConfigurationDataManager.ClientWindowName);
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Cannot find the client window: " + e.Message);
                return IntPtr.Zero;
            }
        }

        private void UpdateClientWindowRect()
        {
            IntPtr handle = FindClientWindow();
            NativeMethods.RECT r;
            if (handle != IntPtr.Zero && NativeMethods.NativeGetWindowRect(handle, out r))
            {
                clientWindowLeft = r.Left;
                clientWindowTop = r.Top;
                clientWindowWidth = r.Right - r.Left;
                clientWindowHeight = r.Bottom - r.Top;
            }
        }

        #endregion
    }
}
