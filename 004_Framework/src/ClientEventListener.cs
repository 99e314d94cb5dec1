/*
 * Tracks menu popups and window move/size gestures in the client application's process through a
 * Win32 WinEvent hook, and exposes them as public boolean flags. Initialize pulls the managers
 * from the bootstrapper, pins the callback delegate and narrows the event range. Enable then sets
 * Enabled. Every change to Enabled or to the range goes through updateListener, which removes any
 * existing hook and installs a fresh one for the process that owns the client window.
 * InternalCallback runs for each hooked event and flips the flags. Disable removes the hook and
 * releases the delegate's GCHandle, so Initialize must come before Enable.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    public class ClientEventListener:IManageable
    {
        private const String LOGTAG = "ClientEventListener: ";

        private const uint SWP_ASYNCWINDOWPOS = 0x4000;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_NOREDRAW = 0x0008;
        private const uint SWP_NOACTIVATE = 0x0010;
        private const uint SWP_FRAMECHANGED = 0x0020;
        private const uint SWP_SHOWWINDOW = 0x0040;
        private const uint SWP_HIDEWINDOW = 0x0080;
        private const uint SWP_NOCOPYBITS = 0x0100;
        private const uint SWP_NOOWNERZORDER = 0x0200;
        private const uint SWP_NOSENDCHANGING = 0x0400;

        /// <summary>
        /// Handle of the currently installed hook; IntPtr.Zero means none is installed, and
        /// InternalCallback ignores any call whose hook handle differs from this one.
        /// </summary>
        private IntPtr handle = IntPtr.Zero;
        /// <summary>
        /// These defaults are replaced in Initialize by the menu-popup-start to move/size-end
        /// range, which spans all four event types InternalCallback reacts to.
        /// </summary>
        private AccessibleEventType min = AccessibleEventType.EVENT_SYSTEM_SOUND;
        private AccessibleEventType max = AccessibleEventType.EVENT_MAX;
        private bool enabled = false;

        // keep the delegate alive during the program life cycle
        private WinEventDelegate internalDelegate;
        /// <summary>
        /// Allocated in Initialize and freed in Disable.
        /// </summary>
        private GCHandle gch;
        

        /// <summary>
        /// Set and cleared by InternalCallback on menu popup start and end anywhere in the hooked
        /// process, not only on the client window.
        /// </summary>
        public bool rightClicked = false;
        public bool systemMenuOpened = false;
        
        public bool mocBecomeActive = false;
        /// <summary>
        /// True between move/size start and end events whose window is the client's main window.
        /// </summary>
        public bool mocMoving = false;

        private IClientManager myCommunicator;
        private IConversationManager myConversationManager;
        private IUserOptionsPaneManager myUserOptionsPaneManager;

        private IBootstrapper myBootstrapper;


        /// <summary>
        /// Only stores the bootstrapper; its managers are read later in Initialize, so they need to
        /// exist by then.
        /// </summary>
        public ClientEventListener( IBootstrapper myBootstrapper)
          
        {

            this.myBootstrapper = myBootstrapper;
          
        }

        #region IManageable specific methods
        /// <summary>
        /// Resets the four flags and, through the two range setters, calls updateListener twice; on
        /// a first call enabled is still false, so each call only removes an existing hook and
        /// installs nothing.
        /// </summary>
        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing");
            myCommunicator = myBootstrapper.ClientManager;
            myConversationManager = myBootstrapper.ConversationManager;
            myUserOptionsPaneManager = myBootstrapper.UserOptionsPaneManager;

            rightClicked = false;
            systemMenuOpened = false;
            mocBecomeActive = false;
            mocMoving = false;

            // keep the delegate alive
            internalDelegate = new WinEventDelegate(InternalCallback);
            // A normal GCHandle keeps the delegate reachable while native code holds its function
            // pointer.
            gch = GCHandle.Alloc(internalDelegate);

            MinimalEventType = AccessibleEventType.EVENT_SYSTEM_MENUPOPUPSTART;
            MaximalEventType = AccessibleEventType.EVENT_SYSTEM_MOVESIZEEND;
        }

        /// <summary>
        /// Returns true whether or not the hook was installed; read Enabled afterwards, since
        /// updateListener resets it to false on an exception.
        /// </summary>
        public bool Enable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Enabling");
            Enabled = true;
            return true;
        }
        #endregion


        #region Public Methods
        public bool Enabled
        {
            get { return enabled; }
            // Every assignment, even of the same value, tears down and rebuilds the hook.
            set
            {
                enabled = value;
                updateListener();
            }
        }

        public AccessibleEventType MinimalEventType
        {
            get
            {
                return min;
            }
            set
            {
                min = value;
                updateListener();
            }
        }

        public AccessibleEventType MaximalEventType
        {
            get { return max; }
            set
            {
                max = value;
                updateListener();
            }
        }

        /// <summary>
        /// Removes any existing hook first, so a change of range or of enabled replaces the hook
        /// instead of stacking a second one.
        /// </summary>
        private void updateListener()
        {
            try
            {
                // remove old hook
                if (handle != IntPtr.Zero)
                {
                    UnhookWinEvent(handle);
                    handle = IntPtr.Zero;
                }

                if(enabled)
                {
                    // Get the id of the client's process
                    uint processId = 0;
                    // The hook is bound to the process owning the client window, so
                    // ClientWindowHWND must be valid when enabling; processId holds whatever
                    // GetWindowThreadProcessId writes, starting from 0.
                    GetWindowThreadProcessId(new IntPtr(myCommunicator.ClientWindowHWND), out processId);

                    // idThread 0 hooks every thread of that process; out-of-context delivery calls
                    // internalDelegate inside this process instead of loading a DLL into the
                    // client, which is why hmodWinEventProc is IntPtr.Zero, and the installing
                    // thread must pump messages for callbacks to arrive.
                    handle = SetWinEventHook(
                        MinimalEventType,
                        MaximalEventType,
                        IntPtr.Zero,
                        internalDelegate,
                        processId,
                        0,
                        (uint)WinEventFlag.WINEVENT_OUTOFCONTEXT | (uint)WinEventFlag.WINEVENT_SKIPOWNPROCESS);

                }
            }
            catch (OutOfMemoryException)
            {
                throw ;
            }
            catch (Exception f)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, f, LOGTAG + "updateListener Exception: ");

                // Clearing the field directly, rather than through Enabled, avoids re-entering
                // updateListener; Enabled then reads false.
                if (enabled)
                {
                    enabled = false;

                }
            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "updateListener Enabled " + enabled);
        }

        /// <summary>
        /// Unhooks only if currently enabled, then frees the GCHandle; a second call, or a call
        /// without Initialize, makes Free throw InvalidOperationException, which the catch logs.
        /// </summary>
        public bool Disable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Disabling");
            if (enabled)
            {
                enabled = false;
                updateListener();
            }

            try
            {
                gch.Free();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception f)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, f, LOGTAG + "Disable Exception: ");

            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Disable finished");
            return true;
        }
        #endregion

        #region winEventHook stuff
        [DllImport("user32.dll")]
        static extern IntPtr SetWinEventHook(AccessibleEventType eventMin, AccessibleEventType eventMax, IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        delegate void WinEventDelegate(IntPtr hWinEventHook, AccessibleEventType eventType, IntPtr hwnd, uint idObject, uint idChild, uint dwEventThread, uint dwmsEventTime);

        /// <summary>
        /// Runs for every event in the hooked range from the client's process; the handle check
        /// drops calls that do not belong to the current hook.
        /// </summary>
        private void InternalCallback(IntPtr hWinEventHook, AccessibleEventType eventType, IntPtr hwnd, uint idObject, uint idChild, uint dwEventThread, uint dwmsEventTime)
        {
            try
            {
                if (hWinEventHook != handle)
                    return;
                else
                {
                   
                    if (eventType == AccessibleEventType.EVENT_SYSTEM_MOVESIZESTART)
                    {
                        // Move/size events count only for the client's main window; moving any
                        // other window of that process leaves mocMoving unchanged.
                        if (hwnd.ToInt32() == myCommunicator.ClientWindowHWND)
                        {

                            mocMoving = true;

                        }
                    }
                    else if (eventType == AccessibleEventType.EVENT_SYSTEM_MOVESIZEEND)
                    {
                        if (hwnd.ToInt32() == myCommunicator.ClientWindowHWND)
                        {
                           
                            mocMoving = false;
                         
                        }
                    }
                    else if (eventType == AccessibleEventType.EVENT_SYSTEM_MENUPOPUPSTART)
                    {
                        // Menu popups are not filtered by hwnd, so any menu opening in the hooked
                        // process sets this flag.
                        rightClicked = true;
                      
                    }
                    else if (eventType == AccessibleEventType.EVENT_SYSTEM_MENUPOPUPEND)
                    {
                        rightClicked = false;
                       
                    }

                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception f)
            {
                // Any exception, for example from reading ClientWindowHWND or from ToInt32, is
                // logged with the event details and swallowed so it does not escape into the
                // native callback.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, f, LOGTAG + "InternalCallback:  hwnd=" + hwnd.ToInt32()+" event=" + eventType.ToString() +" idObject=" + idObject.ToString() + " idChild=" + idChild.ToString() + "\n");
            }
        }
        #endregion
    }
}
