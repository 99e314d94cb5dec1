/*
 * Holds one message-waiting flag and raises MessageWaitingChanged only when the flag actually
 * changes. The active provider sets it. Disable clears it, which raises the event if the flag was
 * set. The enabled flag only changes the log text, so a set has its effect whether or not the
 * manager is enabled.
 */
namespace Framework
{
    using System;
    using System.Diagnostics;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    #region MessageWaitingManager

    /// <summary>
    /// Holds the voice mail's message waiting indication. The active provider sets it
    /// (IProvider.SetMessageWaitingEventHandler) when the server reports waiting messages;
    /// each change raises MessageWaitingChanged for the message waiting button.
    /// </summary>
    public class MessageWaitingManager : IMessageWaitingManager
    {
        #region Member Variables

        private const string LOGTAG = "MessageWaitingManager: ";

        private IBootstrapper myBootstrapper;
        /// <summary>
        /// Starts false, so the first set to false raises nothing.
        /// </summary>
        private bool messageWaiting = false;
        private bool enabled = false;

        #endregion

        #region Constructor

        public MessageWaitingManager(IBootstrapper bootstrapper)
        {
            this.myBootstrapper = bootstrapper;
        }

        #endregion

        #region IManageable interface implementation

        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing");
        }

        public bool Enable()
        {
            enabled = true;
            return true;
        }

        public bool Disable()
        {
            enabled = false;
            // Going through the property, not the field, lets listeners see the flag drop on
            // disable.
            MessageWaiting = false;
            return true;
        }

        #endregion

        #region Message waiting

        public event EventHandler<EventArgs> MessageWaitingChanged;

        /// <summary>
        /// True while messages wait in the user's voice mail box.
        /// </summary>
        public bool MessageWaiting
        {
            get { return messageWaiting; }
            set
            {
                // Setting the same value is ignored: no log and no event.
                if (messageWaiting == value)
                {
                    return;
                }
                messageWaiting = value;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "MessageWaiting = " + value + (enabled ? String.Empty : " (manager not enabled)"));

                // The handler is copied to a local first, so a listener removed between the null
                // test and the call can't leave a null delegate to invoke.
                EventHandler<EventArgs> handler = MessageWaitingChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        #endregion
    }

    #endregion
}
