/*
 * Reacts to losing and regaining the network. On loss it ends every call that is connected, held
 * or connecting, closes that call's windows, signs the client out and updates presence. On
 * reconnect it queues work on the UI thread that re-enables the options pane and the conversation
 * manager. Initialize must run before either handler, because it copies the collaborators out of
 * the bootstrapper. Enable must be called before a network-down event has any effect. Disable
 * drops the bootstrapper, conversation manager and client references, but keeps the presence
 * handler reference.
 */
using System;
using System.Collections.Generic;
using Galdevia.UCA.CoreBusiness;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics;

namespace Framework
{
    public class NetworkEventHandler : INetworkEventHandler, IManageable
    {
        /// <summary>
        /// Prefix placed in front of log messages from this class.
        /// </summary>
        private const string LOGTAG = "NetworkEventHandler: ";

        private IConversationManager myConversationManager;
        private IClientManager myCommunicator;
        private IBootstrapper myBootstrapper;
        private IPresenceEventHandler myPresenceEventHandler;

        /// <summary>
        /// Only HandleNetworkDownEvent checks this flag; the reconnect handler ignores it.
        /// </summary>
        private bool enabled = false;
        /// <summary>
        /// Set to true by a network-down event; this class sets it back to false only in
        /// Initialize.
        /// </summary>
        private bool isNetworkOutage;

        public NetworkEventHandler(IBootstrapper myBootstrapper)
        {
            this.myBootstrapper = myBootstrapper;
        }

        /// <summary>
        /// Instance initializations
        /// </summary>
        public void Initialize()
        {
            // The logger comes from the service locator, so the container must be configured
            // before Initialize runs.
            IServiceLocator containerProxy = ServiceLocator.Current;
            ILogger logger = containerProxy.GetInstance<ILogger>();
            logger.Write(TraceEventType.Verbose, LOGTAG + "Initializing");

            // Get references to managers
            myConversationManager = myBootstrapper.ConversationManager;
            myCommunicator = myBootstrapper.ClientManager;
            myPresenceEventHandler = myBootstrapper.PresenceEventHandler;

            IsNetworkOutage = false;            
        }

        public bool Enable()
        {
            enabled = true;
            return enabled;
        }

        /// <summary>
        /// Turns off network-down handling, clears the collaborator references and always returns
        /// true.
        /// </summary>
        public bool Disable()
        {
            enabled = false;
            try
            {
            }
            finally
            {
                myBootstrapper = null;
                myConversationManager = null;
                myCommunicator = null;
            }
            return true;
        }
   
        /// <summary>
        /// Handles a network down event
        /// </summary>
        public bool HandleNetworkDownEvent()
        {
            // Before Enable, or after Disable, the event is ignored and false is returned.
            if (!enabled) return false;

            IsNetworkOutage = true;

            // Stop active calls
            IEnumerable<IConversation> enm = myConversationManager.GetConversationsInACall();
            foreach (IConversation conv in enm)
            {
                // Conversations without a call control bar are skipped, because the timer and the
                // native window are reached through it.
                if (conv != null && conv.CallControlBar != null)
                {
                    // States are compared as exact, case-sensitive strings; a conversation in any
                    // other state is left alone.
                    if (conv.State.Equals("connected")
                        || conv.State.Equals("held") 
                        || conv.State.Equals("connecting"))
                    {
                        // Steps for each call: stop the duration timer, end the call, close the
                        // conversation window, reset presence, then queue the native window close
                        // on the UI thread.
                        conv.CallControlBar.TimerUtility.StopConversationDurationTimer();
                        myConversationManager.EndCall(conv);
                        conv.CloseClientConversationWindow();
                        myPresenceEventHandler.ResetPresenceState();

                        try
                        {
                            // Application.Current can be null outside a running WPF application;
                            // the exception is swallowed so the remaining conversations are still
                            // processed.
                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                conv.CallControlBar.CloseNativeWindow();
                            }), DispatcherPriority.Normal);
                        }
                        catch (NullReferenceException)
                        {
                        }
                    }
                }
            }
            // Stop SIP stack and signout
            try
            {
                // Queued at the same Normal priority as the window closes above, so the
                // conversation manager is disabled after them, once this method has returned.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    myConversationManager.DisableForNetworkOutage();
                }), DispatcherPriority.Normal);
            }
            catch (NullReferenceException)
            {
            }

            // Marks the client as signed out before running its sign-out handling; this is skipped
            // if the reference is null.
            if (myCommunicator != null)
            {
                myCommunicator.IsCommunicatorSignedOut = true;
                myCommunicator.HandleClientSignedOut();
            }

            // Presence is updated last, after the calls are ended and the client is signed out.
            myPresenceEventHandler.SetPresenceProperty();

            return true;
        }
        /// <summary>
        /// Detects a successful network reconnect event. Conversation Manager is then re-enabled if need be.
        /// </summary>
        public bool HandleNetworkReconnectEvent()
        {
            // Acts when the client is still signed in, or when IsClientSignBack reports true;
            // otherwise nothing is queued.
            if (!myBootstrapper.ClientManager.IsClientSignedOut || myBootstrapper.ClientManager.IsClientSignBack())
            {
                // Send is the dispatcher's highest priority, so this runs ahead of pending
                // Normal-priority work, such as the closes queued by a down event.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Checked again inside the callback because it runs later; the conversation
                    // manager is re-enabled only if the options pane manager exists.
                    if (myBootstrapper != null && myBootstrapper.UserOptionsPaneManager != null)
                    {
                        myBootstrapper.UserOptionsPaneManager.HandleNetworkReconnect();
                        myConversationManager.Enable();
                    }
                }), DispatcherPriority.Send);
            }

            // Returns true whether or not anything was queued.
            return true;
        }

        public bool IsNetworkOutage
        {
            set { this.isNetworkOutage = value; }
            get { return this.isNetworkOutage; }
        }
    }
}
