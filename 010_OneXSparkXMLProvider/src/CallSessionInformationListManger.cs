/*
 * Keeps at most one pending CallInfoResponse per connection id. CallInfoResponseEvent creates a
 * wait and stores it; HandleEvent takes it out and passes it the connection state, so each wait is
 * handled once. Both methods lock the dictionary's SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using Framework;

namespace OneXSparkXMLProvider
{
    /// <summary>
    /// Holds the CallInfoResponse waits of the sessions whose call information was asked of the engine,
    /// and hands each engine answer to its wait.
    /// </summary>
    internal class CallSessionInformationListManger
    {
        private const string LOGTAG = "CallSessionInformationListManger: ";

        private Dictionary<string, CallInfoResponse> callInfoResponses = new Dictionary<string, CallInfoResponse>();
        private SparkXMLEventHandler myEventHandler;

        #region Constructor methods

        internal CallSessionInformationListManger(SparkXMLEventHandler eventHandler)
        {
            myEventHandler = eventHandler;
        }

        #endregion

        #region Internal Methods

        internal void CallInfoResponseEvent(string connectionId, int timeToWait, IEC500Manager ec500Manager)
        {
            lock (((System.Collections.ICollection)callInfoResponses).SyncRoot)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Waiting for call information of session " + connectionId);
                // Storing by index replaces an earlier wait for the same id, and that earlier wait
                // is dropped without being handled.
                callInfoResponses[connectionId] = new CallInfoResponse(connectionId, timeToWait, this, ec500Manager);
            }
        }

        internal bool HandleEvent(string connectionId, int connectionState)
        {
            CallInfoResponse callInfoResponse;
            lock (((System.Collections.ICollection)callInfoResponses).SyncRoot)
            {
                if (!callInfoResponses.TryGetValue(connectionId, out callInfoResponse))
                {
                    // False tells the caller that no wait was registered for this connection.
                    return false;
                }
                // The wait is removed before dispatch, so a second event for the same id returns
                // false, and the wait runs only after the lock is released.
                callInfoResponses.Remove(connectionId);
            }
            callInfoResponse.HandleEvent(connectionState);
            return true;
        }

        #endregion
    }
}
