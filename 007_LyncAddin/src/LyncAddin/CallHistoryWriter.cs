/*
 * Holds call-history records for a delay before sending them to the history service. QueueWorkItem
 * stamps each record with the time it was queued. A one-shot 5-second timer then removes from the
 * head every record older than maxQTime seconds and sends it, unless RemoveWorkItem has flagged it
 * to be ignored. Records leave in arrival order, and the first record still too young ends a pass,
 * so a record can be cancelled while it waits. The timer rearms itself while records remain, and
 * QueueWorkItem starts it when the queue grows from empty to one. queueLock guards the queue and
 * writerLock guards the timer.
 */
using Galdevia.UCA.ExchangeWebServices;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Timers;

namespace LyncAddin
{
    public class CallHistoryWriter
    {
        private const int WRITEINTERVAL = 5000; //Miliseconds
        private const string LOGTAG = "CallHistoryWriter: ";

        /// <summary>
        /// Ignore is set by RemoveWorkItem. A flagged item stays in the queue and is dropped
        /// without a service call when it reaches the head.
        /// </summary>
        private class CallHistoryQueueItem
        {
            public int CallHistoryId { get; set; }
            public ICallHistoryData EwsData { get; set; }
            public DateTime Timestamp { get; set; }
            public bool Ignore { get; set; }
        }

        private Queue<CallHistoryQueueItem> recordQueue;
        private object queueLock = new object();
        private object writerLock = new object();
        /// <summary>
        /// Measured in seconds and compared with the age from ValidateQueuedTime.
        /// </summary>
        private int maxQTime;
        private Timer writeTimer;
        private ICallHistoryService service;

        public CallHistoryWriter(ICallHistoryService webService, int maxQTime)
        {
            this.recordQueue = new Queue<CallHistoryQueueItem>();
            this.maxQTime = maxQTime;
            this.writeTimer = new Timer(WRITEINTERVAL);
            this.writeTimer.AutoReset = false;     //It either sends its current batch, or starts a new timer itself.
            writeTimer.Elapsed += WriteTimerCallBack;
            this.service = webService;

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CallHistoryWriter maxQTime (sec): " + maxQTime);

        }

        /// <summary>
        /// Stops, unhooks and disposes the timer, then empties the queue. Afterwards both lock
        /// fields are null, so the writer cannot be used again: lock on a null object throws.
        /// </summary>
        public void CleanUp()
        {
            lock (this.writerLock)
            {
                if (this.writeTimer != null)
                {
                    this.writeTimer.Stop();
                    this.writeTimer.Elapsed -= WriteTimerCallBack;
                    this.writeTimer.Dispose();
                    this.writeTimer = null;
                }
            }

            lock (this.queueLock)
            {
                if (this.recordQueue != null)
                {
                    this.recordQueue.Clear();
                }
                this.recordQueue = null;
            }
            
            this.writerLock = null;
            this.queueLock = null;

        }

        public void StartWriteTimer()
        {
            lock (this.writerLock)
            {
                // Start is called only when the timer is stopped, so a countdown already running
                // is not reset.
                if (this.writeTimer != null && !this.writeTimer.Enabled)
                {
                    writeTimer.Start();
                }
            }
        }

        public void StopWriteTimer()
        {
            lock (this.writerLock)
            {
                if (this.writeTimer != null && this.writeTimer.Enabled)
                {
                    writeTimer.Stop();
                }
            }
        }

        private void WriteTimerCallBack(Object src, ElapsedEventArgs e)
        {
            try
            {
                // Makes sure Enabled is false, so the StartWriteTimer call at the end of this pass
                // arms a fresh interval.
                StopWriteTimer();

                CallHistoryQueueItem item = null;
                lock (this.queueLock)
                {
                    while (recordQueue.Count > 0)
                    {
                        try
                        {
                            item = recordQueue.Peek();
                            // The comparison is strictly greater on whole seconds. With maxQTime
                            // 10, an item queued 11 or more seconds ago is sent, while one queued
                            // 8 seconds ago ends the pass and is checked again 5 seconds later.
                            if (ValidateQueuedTime(item) > this.maxQTime)
                            {
                                item = recordQueue.Dequeue();
                            }
                            else
                            {
                                //Our item is not timed out, so all the following items in the queue will not be timed out either
                                break; // No more timed out items to account for
                            }

                            // Flagged items are removed without a service call.
                            if (!item.Ignore)
                            {
                                service.CreateCallHistoryItem(item.EwsData);
                            }
                            else
                            {
                                ServiceLocator.Current.GetInstance<ILogger>().Write(
                                    TraceEventType.Verbose, LOGTAG + "Ignoring CallHistoryItem id: " + item.CallHistoryId);
                            }
                        }
                        catch (Exception exp)
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exp,
                                LOGTAG + "WriteTimerCallBack. Exception writing call record " + exp.Message);
                            //Dont keep writing a failed item
                            if (recordQueue.Count > 0 && recordQueue.Peek() == item) { recordQueue.Dequeue(); }
                        }
                    }
                     //Start a new timer if we have more entries to check
                    if (recordQueue.Count > 0)
                    {
                        // Called while queueLock is held, and StartWriteTimer then takes
                        // writerLock.
                        StartWriteTimer();
                    }

                }//lock
            }
            catch (Exception exp)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG +
                    "Error at WriteTimerCallBack Dequeuing exception" + exp.Message);
            }
        }

        private long ValidateQueuedTime(CallHistoryQueueItem item)
        {
            TimeSpan tSpan;
            DateTime now = DateTime.Now;

            // The age comes from local DateTime.Now ticks and is truncated to whole seconds, so
            // 10.9 seconds counts as 10.
            tSpan = new TimeSpan(now.Ticks - item.Timestamp.Ticks);
            return (long)tSpan.TotalSeconds;
        }

        public void QueueWorkItem(int id, ICallHistoryData data)
        {
            // Null data is dropped, with no item queued and no timer started.
            if (data == null) { return; }

            CallHistoryQueueItem item = new CallHistoryQueueItem();
            item.CallHistoryId = id;
            item.Timestamp = DateTime.Now;
            item.EwsData = data;

            try
            {
                lock (this.queueLock)
                {
                    recordQueue.Enqueue(item);
                }

                // The timer is started only when this enqueue left exactly one item. Otherwise a
                // timer that is already pending, or the callback's own rearm, will reach the new
                // item.
                if (recordQueue.Count == 1)  //at most this should only be 2 entries per history (start and end record), So start a new timer here.
                {
                    StartWriteTimer();
                }
            }
            catch (Exception exp)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exp, LOGTAG + " QueueWorkItem Exception: " +
                    exp.Message);
            }
        }

        public void RemoveWorkItem(int id)
        {
            // Queue<T> offers no removal from the middle, so the item is flagged rather than
            // removed. If no queued item has the id, for example because it was already sent, only
            // a log line results.
            bool found = false;

            try
            {
                lock (this.queueLock)
                {
                    // The loop stops at the first item with this id, so a later item with the same
                    // id stays unflagged.
                    foreach (CallHistoryQueueItem item in recordQueue)
                    {
                        if (item.CallHistoryId == id)
                        {
                            item.Ignore = true;
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + " RemoveWorkItem: Could not find history id " + id);
                }
            }
            catch (Exception exp)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exp, LOGTAG + " RemoveWorkItem Exception: " +
                    exp.Message);
            }
        }
    }
}
