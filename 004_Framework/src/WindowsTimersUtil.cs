/*
 * Keeps Windows from sleeping during calls and, when configuration asks, keeps the display on and
 * the screen saver off. Every call to the native SetThreadExecutionState is made under one lock.
 * Two flags remember which requests are active, so each call can send the full combined state. The
 * screen saver is turned off either by clearing the configuration's GPO flag or through
 * SystemParametersInfo, and the matching restore undoes whichever path was taken. One shared
 * instance is built from the bootstrapper's managers.
 */
namespace Framework
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Security;
    using Microsoft.Practices.ServiceLocation;

    public class WindowsTimersUtil
    {
        /// <summary>
        /// Returns the previous execution state, or zero on failure; callers treat a nonzero result
        /// as success.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint SetThreadExecutionState(uint esFlags);

        /// <summary>
        /// With ES_CONTINUOUS the requested state stays until the next call, and each call replaces
        /// the whole state rather than adding to it.
        /// </summary>
        public const uint ES_CONTINUOUS = 0x80000000;
        public const uint ES_SYSTEM_REQUIRED = 0x00000001;
        public const uint ES_DISPLAY_REQUIRED = 0x00000002;

        /// <summary>
        /// Prefix for every log line written by this class.
        /// </summary>
        private const string LOGTAG = "WindowsTimersUtil: ";

        /// <summary>
        /// SPI_SETSCREENSAVEACTIVE setting to enable/disable the screen saver
        /// </summary>
        private const int SPI_SETSCREENSAVEACTIVE = 0x11;

        /// <summary>
        /// Flag to hold the screensaver active value
        /// </summary>
        private bool screenSaverActive;

        /// <summary>
        /// Flag to hold the screensaver GPO enabled value
        /// </summary>
        private bool screenSaverGPOEnabled;

        /// <summary>
        /// Flag to track if the windows idletimer has been reset
        /// </summary>
        private bool windowIdleTimeReset;

        /// <summary>
        /// Flag to track if the display idletimer has been disabled
        /// </summary>
        private bool displayIdleDisabled;

        /// <summary>
        /// Get a handle to the configuration manager
        /// </summary>
        private IConfigurationDataManager myConfigManager;

        private SettingsManager mySettingsManager;
        private IConversationManager myConversationManager;

        /// <summary>
        /// The singleton instance
        /// </summary>
        private static WindowsTimersUtil instance; 

        /// <summary>
        /// Method to get instance of the singleton
        /// </summary>
        /// <returns></returns>
        public static WindowsTimersUtil getInstance(IBootstrapper bootStrapper)
        {
            // Only the first call's bootstrapper is used; later arguments are ignored until
            // ClearInstance runs.
            if (instance == null)
            {
                instance = new WindowsTimersUtil(bootStrapper);
            }

            return instance;
        }

        /// <summary>
        /// Drops the shared instance so the next getInstance builds a new one; it does not restore
        /// any execution state or screen saver setting.
        /// </summary>
        public static void ClearInstance()
        {
            instance = null;
        }

        /// <summary>
        /// Guards both idle flags and every SetThreadExecutionState call, because each call's flags
        /// depend on the other flag's current value.
        /// </summary>
        private object SetThreadExecutionStateLock = new object();

        private WindowsTimersUtil(IBootstrapper bootStrapper)    
        {
            this.mySettingsManager = bootStrapper.SettingsManager;
            this.myConversationManager = bootStrapper.ConversationManager;
            this.myConfigManager = bootStrapper.ConfigurationDataManager;
        }

        public void ClearWindowIdleTime()
        {	uint result;
            // A repeat call does nothing while the reset is active. A failed call leaves the flag
            // false, so the next call tries again.
            lock (SetThreadExecutionStateLock)
            { if (this.windowIdleTimeReset == false)
                { result = SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | (this.displayIdleDisabled ? ES_DISPLAY_REQUIRED : 0));
                    if (result != 0) 
                        this.windowIdleTimeReset = true;
                }
            }
        }
        
        public void RestoreWindowIdleTime(IConversation con)
        {	uint result;
            lock (SetThreadExecutionStateLock)
            { 
                // Only undoes a reset that ClearWindowIdleTime actually made.
                if (this.windowIdleTimeReset == true)
                { // Do not restore the timer if there is a call in progress elsewhere
                    // con is the conversation being ended and is skipped by reference; any other
                    // conversation still in a call keeps the system awake and leaves the flag set.
                    foreach (IConversation myConv in myConversationManager.GetConversationsInACall())
                    
                    {   if ((!object.ReferenceEquals(con,myConv)) && AddinConversationState.isInACall(myConv.State)) 
                            return;
                    }
                    // Drops ES_SYSTEM_REQUIRED but keeps ES_DISPLAY_REQUIRED if the display idle
                    // timer is still disabled.
                    result = SetThreadExecutionState(ES_CONTINUOUS | (this.displayIdleDisabled ? ES_DISPLAY_REQUIRED : 0));
                    if (result != 0)
                        this.windowIdleTimeReset = false;
                }
            }
        }
        

        /// <summary>
        /// Interface call to the ScreenSaver class
        /// </summary>
        public bool DisplayIdleTimer
        {
        
              // Write-only: true restores the display idle timer and screen saver, false clears
              // them if configuration allows.
              set
              {
                  if (value == true)
                  {
                  RestoreDisplayIdle();
                        }
                  else
                  {
                  ClearDisplayIdleTimer();
              }
            }
        }
        

        /// <summary>
        /// Method to clear the display idle timer if the config file dictates so
        /// </summary>
        public void ClearDisplayIdleTimer()
        {
            lock (SetThreadExecutionStateLock)
            {
                // Acts only when configuration asks to disable the screen saver and the display is
                // not already held on, so repeat calls are no-ops.
                if ((myConfigManager.DisableScreenSaver == true) && (this.displayIdleDisabled == false))
                {   this.displayIdleDisabled = 0 != SetThreadExecutionState(ES_CONTINUOUS | ES_DISPLAY_REQUIRED);
                    if (this.displayIdleDisabled)
                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose,
                                                                                        LOGTAG + "ClearDisplayIdleTimer Display idle timer clear ok ");
                    else
                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose,
                                                                                        LOGTAG + "ClearDisplayIdleTimer Display idle timer clear problem ");
                        
                    // Runs whether or not the display request succeeded.
                    this.DisableScreenSaver();
                }
            }
        }

        /// <summary>
        /// Method to restore the Display idletimer if it was disabled
        /// </summary>
        public void RestoreDisplayIdle()
        {uint result;
          lock (SetThreadExecutionStateLock)
          {
            // If a system-idle reset is still active, ES_SYSTEM_REQUIRED is re-sent so that only
            // the display bit is dropped.
            if (this.displayIdleDisabled == true)
            {   if (this.windowIdleTimeReset)
                { result = SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED);
                    if (result != 0)
                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose,
                                                            LOGTAG + "RestoreDisplayIdle system required timer restore ok ");
                    else
                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose,
                                                            LOGTAG + "RestoreDisplayIdle system required timer restore problem ");
                }
                else
                { result = SetThreadExecutionState(ES_CONTINUOUS);
                    if (result != 0)
                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose,
                                                            LOGTAG + "RestoreDisplayIdle windows timer restore ok ");
                    else
                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose,
                                                            LOGTAG + "RestoreDisplayIdle windows timer restore problem ");
                }
                    
                // displayIdleDisabled is cleared after the restore, whether or not
                // SetThreadExecutionState succeeded.
                this.EnableScreenSaver();
                this.displayIdleDisabled = false;
            }
        }
        }

        /// <summary>
        /// Enable the Screensaver by fixing the GPO
        /// </summary>
        private void EnableScreenSaver()
        {
            // Reverses DisableScreenSaver. If that method had cleared the GPO flag, the flag is
            // set back and no native call is made.
            if (this.screenSaverGPOEnabled == true)
            {
                myConfigManager.IsScreensaverGPOEnabled = true;
                this.screenSaverGPOEnabled = false;
                return;
            }
            
            // Restores the active value that DisableScreenSaver saved from configuration.
            this.SetScreensaverEnabled(screenSaverActive);
                
        } // End of EnableScreenSaver methd

        /// <summary>
        /// Disable the Screensaver
        /// </summary>
        private void DisableScreenSaver()
        {
            // When the configuration's GPO flag is on, clearing it is the only step taken;
            // screenSaverGPOEnabled records this so EnableScreenSaver takes the same path back.
            if (myConfigManager.IsScreensaverGPOEnabled == true)
            {
                this.screenSaverGPOEnabled = true;
                myConfigManager.IsScreensaverGPOEnabled = false;
                return;
            }

            // The current setting is saved before being turned off, so a later restore returns it
            // to this value rather than always enabling it.
            this.screenSaverActive = myConfigManager.IsScreensaverSet;
            this.SetScreensaverEnabled(false);
            } // End of DisableScreenSaver

        /// <summary>
        /// Set the screen saver status to the desired value
        /// </summary>
        /// <param name="bEnabled"></param>
        private void SetScreensaverEnabled(bool bEnabled)
        {
            ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose,
                                                LOGTAG + "SetScreenSaverEnabled to " + bEnabled);

            // A failure is only logged; no flag is changed and nothing is retried.
            if (!NativeMethods.SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, bEnabled, 0, 0))
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose,
                                                LOGTAG + "Failed to SetScreenSaver to" + bEnabled);
            }
        } // End of SetScreenSaverEnabled method
        
    }
}
