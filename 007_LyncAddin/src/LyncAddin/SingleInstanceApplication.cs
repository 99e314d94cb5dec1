namespace LyncAddin
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Framework;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// The WPF application of the add-in. The SingleInstanceManager creates it with the bootstrapper and runs it; on start it
    /// initializes the Controller. The command line of the first launch (once the provider is connected) and of every later launch (forwarded by the
    /// SingleInstanceManager) is handled here: automation and setting commands, calls from the contact menu, URLs and help.
    /// </summary>
    public class SingleInstanceApplication : Application
    {
        private const string LOGTAG = "SingleInstanceApplication: ";

        /// <summary>
        /// Name of the event that the installer/uninstaller signals to ask the running add-in to shut down.
        /// </summary>
        public const string ShutdownEventName = "GaldeviaCommunicatorForLyncShutdown";

        /// <summary>
        /// Command line switches.
        /// </summary>
        private const string AutomationCommand = "auto";
        private const string SettingCommand = "setting";
        private const string MakeCallCommand = "makecall";
        private const string MakeVideoCallCommand = "makevideocall";
        private const string HelpCommand = "help";
        private const string ShutdownCommand = "shutdown";

        private static bool shutdownRequested;
        private static bool shutdownStarted;
        private static readonly object shutdownLock = new object();

        private LyncBootstrapper myBootstrapper;
        private string[] launchCommand;
        private DispatcherTimer shutdownCheckTimer;

        /// <summary>
        /// Creates the application for the bootstrapper.
        /// </summary>
        /// <param name="bootstrapper">The bootstrapper of this process</param>
        public SingleInstanceApplication(LyncBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        /// <summary>
        /// Starts the controller and handles the command line of the first launch once the controller is enabled and the provider connected.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Starting the controller.");

            shutdownCheckTimer = new DispatcherTimer();
            shutdownCheckTimer.Interval = TimeSpan.FromSeconds(1);
            shutdownCheckTimer.Tick += onShutdownCheckTimer;
            shutdownCheckTimer.Start();

            Controller.Instance.Initialize(myBootstrapper, OnEnableFailure);

            if (launchCommand != null && launchCommand.Length > 0)
            {
                // handled as a later launch's command is: once the controller is enabled (Lync running and signed in) and the
                // provider connected (its login runs in the background after the enable)
                string[] command = launchCommand;
                Thread waitForEnable = new Thread(() =>
                {
                    while (!(Controller.Instance.IsEnabled && myBootstrapper.NetworkStateManager.IsInConnectedState) && !IsShutdownEvent())
                    {
                        Thread.Sleep(500);
                    }
                    processCommand(command);
                });
                waitForEnable.IsBackground = true;
                waitForEnable.Start();
            }
        }

        /// <summary>
        /// Called when the controller could not enable the add-in: shut it down.
        /// </summary>
        private void OnEnableFailure()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Enable failed. Shutting down.");
            myBootstrapper.ShutdownAddinAndExit();
        }

        /// <summary>
        /// Keeps the command line of the first launch; it is handled once the application has started.
        /// </summary>
        /// <param name="args">The command line arguments</param>
        public void ProcessLaunchCommand(string[] args)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Launch command: " + string.Join(" ", args ?? new string[0]));
            launchCommand = args;
        }

        /// <summary>
        /// Handles the command line of a later launch, in the application's thread.
        /// </summary>
        /// <param name="args">The command line arguments</param>
        public void processCommand(string[] args)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Command: " + string.Join(" ", args ?? new string[0]));
            Dispatcher.BeginInvoke(new Action(() => DispatchCommand(args)), DispatcherPriority.Send);
        }

        /// <summary>
        /// Sends a command to the part of the add-in that handles it.
        /// </summary>
        /// <param name="args">The command line arguments; the first one names the command</param>
        private void DispatchCommand(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                // launched again with nothing to do
                Controller.Instance.HandleAppAlreadyRunning();
                return;
            }

            string command = args[0].TrimStart('/', '-').ToLower();
            switch (command)
            {
                case AutomationCommand:
                    Controller.Instance.Automation(args);
                    break;
                case SettingCommand:
                    Controller.Instance.SettingAutomation(args);
                    break;
                case MakeCallCommand:
                    if (args.Length > 1)
                    {
                        HandleMakeCall(args[1]);
                    }
                    break;
                case MakeVideoCallCommand:
                    if (args.Length > 1)
                    {
                        HandleMakeVideoCall(args[1]);
                    }
                    break;
                case HelpCommand:
                    Controller.Instance.LaunchOnlineHelp();
                    break;
                case ShutdownCommand:
                    shutdownRequested = true;
                    onShutdownCheckTimer(this, EventArgs.Empty);
                    break;
                default:
                    if (Controller.Instance.IsSupportedURL(args[0]))
                    {
                        Controller.Instance.HandleURL(args);
                    }
                    else
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Unknown command ignored: " + args[0]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles a call to a contact asked from outside (contact menu).
        /// </summary>
        /// <param name="parm">The callee</param>
        protected virtual void HandleMakeCall(string parm)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Make call to " + parm);
            Controller.Instance.WaitForRightClickConversationCreation(parm, false);
        }

        /// <summary>
        /// Handles a video call to a contact asked from outside (contact menu).
        /// </summary>
        /// <param name="parm">The callee</param>
        protected virtual void HandleMakeVideoCall(string parm)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Make video call to " + parm);
            Controller.Instance.WaitForRightClickConversationCreation(parm, true);
        }

        /// <summary>
        /// Tells whether a shutdown was asked: by the shutdown command or by the installer's shutdown event.
        /// </summary>
        /// <returns>True if the add-in has to shut down</returns>
        public static bool IsShutdownEvent()
        {
            if (shutdownRequested)
            {
                return true;
            }
            try
            {
                EventWaitHandle shutdownEvent;
                if (EventWaitHandle.TryOpenExisting(ShutdownEventName, out shutdownEvent))
                {
                    using (shutdownEvent)
                    {
                        shutdownRequested = shutdownEvent.WaitOne(0);
                    }
                }
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Shutdown event not readable: " + e.Message);
            }
            return shutdownRequested;
        }

        /// <summary>
        /// Checks for a shutdown request; on the first one found, shuts the add-in down and exits.
        /// </summary>
        public static void onShutdownCheckTimer(object sender, EventArgs e)
        {
            if (!IsShutdownEvent())
            {
                return;
            }
            lock (shutdownLock)
            {
                if (shutdownStarted)
                {
                    return;
                }
                shutdownStarted = true;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Shutdown requested.");
            Controller.Instance.ShutdownServicesInitiated = true;
            Controller.Instance.ShutDownAndExit();
        }
    }
}
