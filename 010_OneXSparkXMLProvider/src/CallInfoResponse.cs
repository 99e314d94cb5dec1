/*
 * Tracks one connection's wait for a state report. A timer armed at construction is disarmed when
 * it elapses or when a state arrives, and a state of -1 also hands the connection id to the EC500
 * manager. The timer callback and HandleEvent can run on different threads, so both take the same
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.SparkManager;
using Galdevia.UCA.Logger;
using Framework;

namespace OneXSparkXMLProvider
{
    internal class CallInfoResponse
    {
        private const string LOGTAG = "CallInfoResponse: ";
        
        internal string connectionId;
        
        /// <summary>
        /// Being a System.Timers timer, its Elapsed handler runs on a thread-pool thread, not on
        /// the caller's thread.
        /// </summary>
        private Timer waitTimer = new Timer();
        private IList<BaseMessage> eventQueue = new List<BaseMessage>();
        private CallSessionInformationListManger myCallSessionInformationListManger;
        private IEC500Manager myEC500EventHandler;

        private object callInfoResponseLock = new object();

        #region Constructor methods
        
        /// <summary>
        /// timeToWait is in milliseconds, and the timer starts at once, so the waiting window
        /// begins at construction.
        /// </summary>
        internal CallInfoResponse(string connectionId, int timeToWait, CallSessionInformationListManger callSessionInformationListManger, IEC500Manager ec500Manager)
        {
            this.connectionId = connectionId;
            myCallSessionInformationListManger = callSessionInformationListManger;
            myEC500EventHandler = ec500Manager;
            waitTimer.Elapsed += new ElapsedEventHandler(OnTimerEvent);
            waitTimer.Interval = timeToWait;
            waitTimer.Enabled = true;
        }

        #endregion

        #region Private Methods

        private void OnTimerEvent(object sender, EventArgs e)
        {
            // AutoReset defaults to true, so disarming here is what makes the timer fire at most
            // once.
            lock (callInfoResponseLock)
                 if (waitTimer.Enabled)
                 {
                     StopTimerRunning();
                 }
        }


        //   Callback called from SparkXMLEventHandler  
        internal void HandleEvent(int connectionState)
        {

            lock (callInfoResponseLock)
            {
                // Only -1 reaches the EC500 manager; any other value just ends the wait. The -1 is
                // forwarded even after the timer has elapsed, because the Enabled check guards
                // only the stop.
                if (connectionState.Equals(-1))
                {
                    HandleStateChangeToUnknown();
                }
                else
                {
                    StopTimerRunning();
                }
            }
        }

        private void HandleStateChangeToUnknown()
        {
            //this is an EC500 call
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "EC500 HandleStateChangeToUnknown for  " + connectionId);
            if (waitTimer.Enabled)
            {
                waitTimer.Enabled = false;
                waitTimer.Stop();
            }
            myEC500EventHandler.ThisIsAnEC500Call(connectionId);  
        }

        /// <summary>
        /// Callers already hold callInfoResponseLock, and the Enabled check makes repeated calls
        /// harmless.
        /// </summary>
        private void StopTimerRunning()
        {
                if (waitTimer.Enabled)
                {
                    waitTimer.Enabled = false;
                    waitTimer.Stop();
                }
        }
        
        #endregion

    }
}
