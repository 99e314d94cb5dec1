/*
 * Tracks the add-in's connection state and starts the work each change of state needs. Fire takes
 * the lock only long enough to read the state, compute the next one with NextState and store it.
 * Outside the lock it logs the move and calls Act. Act runs Start for the bootstrapper's services
 * and the pane, and it can fire a follow-up connect request. Once ShuttingDown is reached, the
 * state never leaves it and no further work starts. Pane changes go through UpdatePane, which
 * posts them to the WPF dispatcher when an Application exists and otherwise runs them on the
 * calling thread.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// The state machine of the add-in's connection to the telephony provider.
    /// The PreferredDeviceManager and the bootstrapper fire the LyncNetworkEventArgs into it; each event moves the state
    /// (Disconnected, Connecting, Connected, NetworkOutage, Suspended, ShuttingDown) and starts what the new state needs:
    /// enabling or switching the provider, the network outage handling, the option pane's connection display, the shutdown.
    /// </summary>
    public class LyncNetworkStateManager : IManageable
    {
        private const string LOGTAG = "LyncNetworkStateManager: ";

        public enum NetworkState
        {
            Disconnected,
            Connecting,
            Connected,
            NetworkOutage,
            Suspended,
            ShuttingDown
        }

        /// <summary>
        /// Guards the read, compute and write of state in Fire, so two concurrent events can't both
        /// start from the same previous state.
        /// </summary>
        private readonly object syncRoot = new object();
        private IBootstrapper myBootstrapper;
        /// <summary>
        /// Starts as Disconnected, and Initialize puts it back there.
        /// </summary>
        private NetworkState state = NetworkState.Disconnected;
        private bool enabled;

        public LyncNetworkStateManager(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
        }

        #region IManageable
        public void Initialize()
        {
            lock (syncRoot)
            {
                state = NetworkState.Disconnected;
            }
        }

        public bool Enable()
        {
            enabled = true;
            return true;
        }

        public bool Disable()
        {
            enabled = false;
            return true;
        }
        #endregion

        #region State
        public NetworkState State
        {
            get { return state; }
        }

        public bool IsInConnectedState
        {
            get { return state == NetworkState.Connected; }
        }

        public bool IsInConnectingState
        {
            get { return state == NetworkState.Connecting; }
        }

        public bool IsInDisconnectedState
        {
            // Outage and suspension count as disconnected here, so this is true in three of the
            // six states, while Connecting, Connected and ShuttingDown give false.
            get { return state == NetworkState.Disconnected || state == NetworkState.NetworkOutage || state == NetworkState.Suspended; }
        }
        #endregion

        /// <summary>
        /// Moves the state machine with the event and starts what the new state needs
        /// </summary>
        public void Fire(LyncNetworkEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            NetworkState previous;
            NetworkState next;
            // Each Fire sees the state left by the previous one; the side effects below run after
            // the lock is released, so the bootstrapper's services are not called while holding
            // it.
            lock (syncRoot)
            {
                previous = state;
                next = NextState(previous, e);
                state = next;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Fire " + e + " (" + e.Reason + "): " + previous + " -> " + next);

            // NextState keeps ShuttingDown once it is reached, so later events are only logged;
            // the ShutDown event itself still gets its Act, because its previous state is not
            // ShuttingDown.
            if (previous == NetworkState.ShuttingDown)
            {
                return;
            }
            Act(previous, next, e);
        }

        private static NetworkState NextState(NetworkState current, LyncNetworkEventArgs e)
        {
            // ShuttingDown is absorbing: no event, not even a connect request, moves the machine
            // out of it.
            if (current == NetworkState.ShuttingDown)
            {
                return current;
            }
            // Tested first, so a shutdown wins over every other kind of event, from any state but
            // ShuttingDown.
            if (e is ShutDownEventArgs)
            {
                return NetworkState.ShuttingDown;
            }
            if (e is ConnectRequestEventArgs)
            {
                return NetworkState.Connecting;
            }
            if (e is ConnectSuccessEventArgs)
            {
                return NetworkState.Connected;
            }
            // Example: Connected followed by NetworkDownEventArgs gives NetworkOutage; a later
            // NetworkUpEventArgs keeps NetworkOutage here, and Act then fires the connect request.
            if (e is NetworkDownEventArgs || e is ComServerDownArgs || e is ScConnectionLostEventArgs)
            {
                return NetworkState.NetworkOutage;
            }
            if (e is SuspendArgs)
            {
                return NetworkState.Suspended;
            }
            // Every failure or forced close lands in Disconnected, whatever state it comes from.
            if (e is ConnectFailEventArgs || e is BadConfigEventArgs || e is MdaConnectFailEventArgs || e is ForcedConnectFailEventArgs
                || e is ProviderTimedOutEventArgs || e is ProviderForcedOutEventArgs || e is DeviceUnavailableEventArgs || e is LyncNotSignedInEventArgs
                || e is ConnectionClosedNetworkEventArgs || e is ConnectionForciblyClosedNetworkEventArgs)
            {
                return NetworkState.Disconnected;
            }
            // NetworkUp, ScConnectionRestored, NetworkChanged, Register, SetActiveProvider, RemoteClientType, Restarting: no move by themselves
            return current;
        }

        private void Act(NetworkState previous, NetworkState next, LyncNetworkEventArgs e)
        {
            // Reads the field once, so the null test and the call use the same reference.
            IBootstrapper bootstrapper = myBootstrapper;
            if (bootstrapper != null)
            {
                // Start runs before the reconnect below, so the pane and handlers see this event's
                // move before the nested Fire's move to Connecting.
                Start(bootstrapper, previous, next, e);
            }

            // the network is back: connect again to the last provider
            if ((e is NetworkUpEventArgs || e is ScConnectionRestoredEventArgs || e is NetworkChangedEventArgs)
                && (previous == NetworkState.NetworkOutage || previous == NetworkState.Suspended))
            {
                // The nested Fire reads NetworkOutage or Suspended as its previous state and moves
                // to Connecting; Start then shows Connecting and asks the PreferredDeviceManager
                // to connect, passing the original event's reason on.
                Fire(new ConnectRequestEventArgs(e.Reason));
            }
        }

        /// <summary>
        /// What the new state needs from the add-in's services
        /// </summary>
        private void Start(IBootstrapper bootstrapper, NetworkState previous, NetworkState next, LyncNetworkEventArgs e)
        {

            // A shutdown is handled before any state test, and the return below keeps it from
            // reaching the pane updates.
            ShutDownEventArgs shutDown = e as ShutDownEventArgs;
            if (shutDown != null)
            {
                // An event that is both a ShutDownEventArgs and a ShuttingDownEventArgs moves the
                // state but calls nothing on the bootstrapper.
                if (!(e is ShuttingDownEventArgs))
                {
                    // The RESTART mode restarts the add-in; every other mode exits it.
                    if (shutDown.Mode == LyncShutDownMode.RESTART)
                    {
                        bootstrapper.ShutDownAddinAndRestart(true);
                    }
                    else
                    {
                        bootstrapper.ShutdownAddinAndExit();
                    }
                }
                return;
            }

            // A connect request always updates the pane and calls the PreferredDeviceManager, even
            // when the state was already Connecting or Connected.
            ConnectRequestEventArgs request = e as ConnectRequestEventArgs;
            if (request != null)
            {
                UpdatePane(pane => pane.changeToConnecting(e.Reason));
                // With no ProviderType the request goes to EnableProvider; with one it goes to
                // SwitchProvider.
                if (request.ProviderType == null)
                {
                    bootstrapper.PreferredDeviceManager.EnableProvider(request);
                }
                else
                {
                    bootstrapper.PreferredDeviceManager.SwitchProvider(request);
                }
                return;
            }

            // Connecting and ShuttingDown have no case, so reaching them by other events changes
            // nothing here.
            switch (next)
            {
                case NetworkState.Connected:
                    // A repeated ConnectSuccess while already Connected changes nothing.
                    if (previous != NetworkState.Connected)
                    {
                        UpdatePane(pane => pane.changeToConnected(e.Reason));
                        // The reconnect handler runs only when Connected comes straight from
                        // NetworkOutage, not when it comes from Connecting after a reconnect
                        // request.
                        if (previous == NetworkState.NetworkOutage && bootstrapper.NetworkEventHandler != null)
                        {
                            bootstrapper.NetworkEventHandler.HandleNetworkReconnectEvent();
                        }
                    }
                    break;

                case NetworkState.NetworkOutage:
                    // The outage handler and the pane change run once, on entering NetworkOutage;
                    // more outage events while already in it do nothing.
                    if (previous != NetworkState.NetworkOutage)
                    {
                        if (bootstrapper.NetworkEventHandler != null)
                        {
                            bootstrapper.NetworkEventHandler.HandleNetworkDownEvent();
                        }
                        UpdatePane(pane => pane.changeToNetworkOutage(e.Reason));
                    }
                    break;

                case NetworkState.Disconnected:
                case NetworkState.Suspended:
                    // A network-back event that leaves Suspended or Disconnected unchanged does
                    // not show Disconnected again; Act follows it with a reconnect when the state
                    // was Suspended.
                    if (previous != next || !(e is NetworkUpEventArgs || e is ScConnectionRestoredEventArgs || e is NetworkChangedEventArgs))
                    {
                        UpdatePane(pane => pane.changeToDisconnected(e.Reason));
                    }
                    break;
            }
        }

        private void UpdatePane(Action<IUserOptionsPaneManager> update)
        {
            // No bootstrapper or no pane means the update is dropped.
            IUserOptionsPaneManager pane = myBootstrapper == null ? null : myBootstrapper.UserOptionsPaneManager;
            if (pane == null)
            {
                return;
            }
            // Without a dispatcher, the update runs synchronously on the caller's thread.
            if (!UpdateOnUIThread(update, pane))
            {
                update(pane);
            }
        }

        /// <summary>
        /// The pane is a window: it is updated on the UI thread when there is one
        /// </summary>
        private static bool UpdateOnUIThread(Action<IUserOptionsPaneManager> update, IUserOptionsPaneManager pane)
        {
            Application application = Application.Current;
            if (application == null || application.Dispatcher == null)
            {
                return false;
            }
            // BeginInvoke only queues the update, so the pane changes after Fire returns, in the
            // order the updates were posted.
            application.Dispatcher.BeginInvoke(update, pane);
            return true;
        }
    }
}
