/*
 * Holds back a call-session event for one connection id until a timer elapses or later events for
 * that connection settle the remote address, then forwards it and replays the messages that
 * arrived meanwhile. DelayedEventManager keeps one DelayedEvent per connection id in a dictionary
 * guarded by that dictionary's SyncRoot; HandleEvent routes a new message to the matching
 * DelayedEvent and returns false when none is registered. Each DelayedEvent owns a System.Timers
 * timer and a message queue; when it finishes, it forwards its held event, removes itself from the
 * manager and then flushes the queue in arrival order. A per-instance lock keeps timer callbacks
 * and incoming messages from running at the same time.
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
    internal class DelayedEventManager
    {
        private const string LOGTAG = "DelayedEventHandler: ";
        /// <summary>
        /// Keyed by connection id, so at most one DelayedEvent is stored per id; a second
        /// DelayEvent call for an id already present is logged by AddDelayedEvent and not stored.
        /// </summary>
        private Dictionary<string,DelayedEvent> delayedEvents;

        private SparkXMLEventHandler myEventHandler;
        private IConfigurationDataManager myConfigurationDataManager;

        #region Constructor methods
        internal DelayedEventManager(SparkXMLEventHandler eventHandler, IConfigurationDataManager configDataMgr)
        {
            delayedEvents = new Dictionary<string,DelayedEvent>();
            myEventHandler = eventHandler;
            myConfigurationDataManager = configDataMgr;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The DelayedEvent constructor starts its timer before registration; timeToWait becomes
        /// the timer interval in milliseconds.
        /// </summary>
        internal void DelayEvent(string connectionId, BaseMessage eventToDelay, int timeToWait)
        {
            AddDelayedEvent(new DelayedEvent(connectionId, eventToDelay, myEventHandler, timeToWait, this,myConfigurationDataManager));
        }

        /// <summary>
        /// A null or empty id returns false without a lookup.
        /// </summary>
        internal bool IsDelayingEventsForThisConnectionId(string connectionId)
        {
            lock (((System.Collections.ICollection)delayedEvents).SyncRoot)
                return (!string.IsNullOrEmpty(connectionId) && delayedEvents.ContainsKey(connectionId));
        }

        /// <summary>
        /// Returns true when the message was handed to a DelayedEvent, so the caller must not
        /// process it itself. Only the lookup runs under the manager lock; the DelayedEvent then
        /// takes its own lock. A null connectionId makes TryGetValue throw ArgumentNullException.
        /// </summary>
        internal bool HandleEvent(string connectionId, BaseMessage updateMessage)
        {
            //this session has a DelayedEvent in progress...
            DelayedEvent delayedEvent;
            lock (((System.Collections.ICollection)delayedEvents).SyncRoot)
                delayedEvents.TryGetValue(connectionId, out delayedEvent);
            if (delayedEvent != null)
            {

                delayedEvent.HandleEvent(updateMessage);
                return true;
            }
            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A duplicate id makes Dictionary.Add throw ArgumentException, which is logged at Verbose
        /// while the existing entry stays; out-of-memory is rethrown.
        /// </summary>
        private void AddDelayedEvent(DelayedEvent delayedEvent)
        {
            lock (((System.Collections.ICollection)delayedEvents).SyncRoot)
                try
                {
                    delayedEvents.Add(delayedEvent.connectionId,delayedEvent);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "AddDelayedEvent exception ");
                }
        }

        /// <summary>
        /// Called by a DelayedEvent when it completes. Dictionary.Remove on an absent key returns
        /// false without throwing, so removing twice does no harm.
        /// </summary>
        internal void RemoveDelayedEvent(DelayedEvent delayedEvent)
        {
            lock (((System.Collections.ICollection)delayedEvents).SyncRoot)
                try
                {
                    delayedEvents.Remove(delayedEvent.connectionId);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "RemoveDelayedEvent exception ");
                }
        }

        #endregion

    }

    /// <summary>
    /// One connection's held event (eventToDelay), the messages queued behind it, and the latest
    /// remote address seen for that connection.
    /// </summary>
    internal class DelayedEvent{
        private const string LOGTAG = "DelayedEvent: ";
       
        internal string connectionId;
        private BaseMessage eventToDelay;
        private SparkXMLEventHandler myEventHandler;
        private DelayedEventManager myDelayedEventManager;
        private Timer waitTimer = new Timer();
        private IList<BaseMessage> eventQueue = new List<BaseMessage>();
        /// <summary>
        /// Rebuilt from each SessionUpdatedEvent; its OriginalLength is compared with the previous
        /// value to tell an added extension from a full remote address.
        /// </summary>
        private Tel remoteAddress = Tel.EMPTY;
        /// <summary>
        /// Set when an EstablishedEvent is queued; ProcessQueuedEvents then takes the empty-address
        /// path if no address has arrived yet.
        /// </summary>
        private bool establishedEventReceived;
        /// <summary>
        /// Set when two successive addresses both have OriginalLength 1; the next EstablishedEvent
        /// then sends "connected" immediately with that incomplete address.
        /// </summary>
        private bool sendIncompleteRemoteAddressOnEstablishedEvent;
        /// <summary>
        /// Serializes the timer's thread-pool callback with HandleEvent; Monitor is reentrant, so
        /// nested EnqueueEvent calls on the same thread do not block.
        /// </summary>
        private object delayedEventLock = new object();
        private IConfigurationDataManager myConfigurationDataManager;

        #region Constructor methods
        
        /// <summary>
        /// Message types without a remote address start with an empty TelString. AutoReset is left
        /// at its default, so the timer keeps firing until StopWaitTimer or a direct Enabled =
        /// false stops it.
        /// </summary>
        internal DelayedEvent(string connectionId, BaseMessage eventToDelay,SparkXMLEventHandler eventHandler,int timeToWait,DelayedEventManager delayedEventHandler,IConfigurationDataManager configDataMgr)
        {
            this.connectionId = connectionId;
            this.eventToDelay = eventToDelay;
            myEventHandler = eventHandler;
            myDelayedEventManager = delayedEventHandler;
       
            remoteAddress = new TelString(GetRemoteAddress(eventToDelay));
            waitTimer.Elapsed += new ElapsedEventHandler(OnTimerEvent);
            waitTimer.Interval = timeToWait;
            waitTimer.Enabled = true;
            myConfigurationDataManager = configDataMgr;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "New DelayedEvent for session: " + connectionId + ".  Event Delayed: " + eventToDelay.ToString());
            
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns String.Empty for any other type, for example an AcceptSessionRequest.
        /// </summary>
        private string GetRemoteAddress(BaseMessage eventToDelay)
        {
            //grab remote address
            if (eventToDelay is SessionCreatedEvent)
            {
                return ((SessionCreatedEvent)eventToDelay).remoteAddress;
            }
            if (eventToDelay is IncomingSessionEvent)
            {
                return ((IncomingSessionEvent)eventToDelay).remoteAddress;
            }
            if (eventToDelay is SessionUpdatedEvent)
            {
                return ((SessionUpdatedEvent)eventToDelay).remoteAddress;
            }
            return String.Empty;
        }

        /// <summary>
        /// The Enabled check skips an elapse that was already queued when another path stopped the
        /// timer. An AcceptSessionRequest still held at timeout means no EstablishedEvent arrived,
        /// because HandleEstablishedEvent processes that case at once; the answer is therefore
        /// treated as failed.
        /// </summary>
        private void OnTimerEvent(object sender, EventArgs e)
        {
            lock (delayedEventLock)
                    if (waitTimer.Enabled)
                    {
                        if (eventToDelay is AcceptSessionRequest)
                        {
                            HandleAnswerFailed();
                        }
                        else
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + " OnTimerEvent - Processing Delayed Events. ");
                            ProcessQueuedEvents();
                        }
                    }
        }

       
        /// <summary>
        /// Order: stop the timer, hold active sessions, unregister, replay queued messages, then
        /// send the "failed" cleanup and drop cached call data for this connection.
        /// </summary>
        private void HandleAnswerFailed()
        {
            StopWaitTimer();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "EstablishedEvent not recieved in a timely fashion following AcceptSessionRequest for session Id: " + this.connectionId);
            
            myEventHandler.HoldActiveSessionsForAnswerFailed();
            myDelayedEventManager.RemoveDelayedEvent(this);
            //need to process any subsequent delayedEvents in queue for this connectionId.
            HandleQueuedEvents();
            myEventHandler.HandleCleanUpCallEvent(Tel.EMPTY, Tel.EMPTY, this.connectionId,"failed",ConversationStateReasonText.GetReasonText("String_CallAnswerFail"));
            myEventHandler.CleanupCachedCurrentCallData(this.connectionId);
        }

        /// <summary>
        /// Always stops the timer first; HandleEmptyRemoteAddressWithEstablishedEventReceived
        /// restarts it when it wants a longer wait.
        /// </summary>
        private void ProcessQueuedEvents()
        {
            StopWaitTimer();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Process Delayed Event for session ID: " + connectionId+".  Event: "+eventToDelay.ToString());
            
            // The session is established but still has no address, so the held event is not
            // forwarded yet. The one exception is a SessionCreatedEvent on a non-SIP endpoint with
            // the provider type named in the check, which is logged and then forwarded through the
            // normal branches below.
            if (establishedEventReceived && AddinURI.IsNullOrEmpty(remoteAddress) && !(eventToDelay is AcceptSessionRequest))
            {
                
                if (eventToDelay is SessionCreatedEvent && !myConfigurationDataManager.IsSIPEndPoint && myConfigurationDataManager.ActiveProviderType == ProviderType.GetProviderType("cm323sc"))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Delayed SessionCreated event for SC : " + connectionId);
                }
                else
                {
                    HandleEmptyRemoteAddressWithEstablishedEventReceived();
                    return;
                }
 
            }

            // Updated, ended and failed events are unregistered before being forwarded; other held
            // events are forwarded first and unregistered after.
            if (eventToDelay is SessionUpdatedEvent || eventToDelay is SessionEndedEvent || eventToDelay is FailedEvent)
            {
                myDelayedEventManager.RemoveDelayedEvent(this);
                myEventHandler.HandleSparkXMLEvent(eventToDelay);
            }
            else if (eventToDelay is AcceptSessionRequest)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Firing deferred Answering event for session ID: " + connectionId);
                // An AcceptSessionRequest is not sent to HandleSparkXMLEvent. It becomes an
                // "answering" call event built from the current remoteAddress and the request's
                // own connection id.
                myEventHandler.CallEventHandler.HandleCallEvent(new CallEventArgs(Tel.EMPTY, string.Empty, remoteAddress, string.Empty, ((AcceptSessionRequest)eventToDelay).connectionId.ToString(), "answering"));
                myDelayedEventManager.RemoveDelayedEvent(this);
            }
            else
            {
                myEventHandler.HandleSparkXMLEvent(eventToDelay);
                myDelayedEventManager.RemoveDelayedEvent(this);
            }

            // Queued messages are replayed only after the held event, in the order they arrived.
            HandleQueuedEvents();

        }

        /// <summary>
        /// Safe to call repeatedly; it does nothing once the timer is disabled.
        /// </summary>
        private void StopWaitTimer()
        {

            if (waitTimer.Enabled)
            {
                waitTimer.Enabled = false;
                waitTimer.Stop();
            }

        }

        /// <summary>
        /// Uses the same AcceptSessionRequest-to-"answering" mapping as ProcessQueuedEvents. The
        /// queue is cleared only after every message has been dispatched.
        /// </summary>
        private void HandleQueuedEvents()
        {
            foreach (BaseMessage queuedEvent in eventQueue)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Process Queued Event for session ID: " + connectionId+".  Event: "+queuedEvent.ToString());
                if (queuedEvent is AcceptSessionRequest)
                {
                    myEventHandler.CallEventHandler.HandleCallEvent(new CallEventArgs(Tel.EMPTY, string.Empty, remoteAddress, string.Empty, ((AcceptSessionRequest)queuedEvent).connectionId.ToString(), "answering"));
                }
                else
                {
                    myEventHandler.HandleSparkXMLEvent(queuedEvent);
                }
            }

            eventQueue.Clear();
        }

        /// <summary>
        /// Callers already hold delayedEventLock, so this lock re-enters. A failed Add is logged
        /// and the message is dropped; out-of-memory is rethrown.
        /// </summary>
        private void EnqueueEvent(BaseMessage delayedEvent)
        {
            lock (delayedEventLock)
                try
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "EnqueueEvent: Enqueuing delayed event for Session: " + connectionId + ".  Event: " + delayedEvent.ToString());
                    eventQueue.Add(delayedEvent);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "EnqueueEvent exception ");
                }
        }


        /// <summary>
        /// SessionUpdated, terminating (SessionEnded or Failed) and Established messages can finish
        /// or change the delay; any other message is queued for replay.
        /// </summary>
        internal void HandleEvent(BaseMessage updateMessage)
        {

            lock (delayedEventLock)
            {
                if (updateMessage is SessionUpdatedEvent)
                { HandleSessionUpdatedEvent((SessionUpdatedEvent)updateMessage); }

                else if (updateMessage is SessionEndedEvent || updateMessage is FailedEvent)
                {
                    HandleTerminatingEvent(updateMessage);

                }

                else if (updateMessage is EstablishedEvent)
                {
                    HandleEstablishedEvent((EstablishedEvent)updateMessage);
                }
                else
                {
                    EnqueueEvent(updateMessage);
                }
            }
        }
        

        /// <summary>
        /// Two-stage timeout. On the first pass the interval is not yet
        /// LongSessionUpdatedEventTimer, so it is set to that value and restarted. On the next
        /// elapse the held event is finally decided. If HandleSessionUpdatedEvent has already
        /// extended the interval, the first elapse decides straight away. The queue is not replayed
        /// on this path.
        /// </summary>
        private void HandleEmptyRemoteAddressWithEstablishedEventReceived()
        {
            if (waitTimer.Interval == Constants.LongSessionUpdatedEventTimer) //original timer expired including 7500ms extra in this timer.
            {
                // An ended session that never got an address is dropped without being forwarded,
                // and any running call-forwarding timer is stopped.
                if (eventToDelay is SessionEndedEvent)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Session: " + connectionId + " Has been established for too long without receiving any remoteAddress - Assume this session is not important and ignoring it");
                    myDelayedEventManager.RemoveDelayedEvent(this);
                    if (myEventHandler.CallForwardingManager.CallForwardingTimerEnabled)
                    {
                        myEventHandler.CallForwardingManager.CallForwardingStopTimer();
                    }
                }
                else if (eventToDelay is SessionUpdatedEvent) //dependency for delayed established for failed
                {
                    myDelayedEventManager.RemoveDelayedEvent(this);
                    myEventHandler.HandleSparkXMLEvent(eventToDelay);
                }
                else if (!myEventHandler.CallForwardingManager.CallForwardingTimerEnabled)
                {
                    myEventHandler.HandleSparkXMLEvent(eventToDelay);
                    myDelayedEventManager.RemoveDelayedEvent(this);
                }
            }
            else
            {
                waitTimer.Interval = Constants.LongSessionUpdatedEventTimer; //allow for UI proxy timeout
                waitTimer.Start();
            }
        }

        /// <summary>
        /// While an answer is pending, updates only queue. Otherwise the update replaces the held
        /// event, so only the newest update is forwarded.
        /// </summary>
        private void HandleSessionUpdatedEvent(SessionUpdatedEvent sessionUpdatedEvent)
        {
            if (eventToDelay is AcceptSessionRequest)
            {
                EnqueueEvent(sessionUpdatedEvent);
            }
            else
            {
                //check if we now have a remote party or simply an extension
                eventToDelay = sessionUpdatedEvent;
                int oldLength = remoteAddress.OriginalLength;
                remoteAddress = new TelString(sessionUpdatedEvent.remoteAddress);
                // Example: old length 4, new 5 means an extension was added, so the wait is
                // lengthened; setting Interval on a running timer also restarts its count. Old 1
                // and new 1 arms the established shortcut. Old 1 and new 8 means a full address,
                // so everything is processed now.
                if (remoteAddress.OriginalLength - oldLength == 1) // only an extension was added
                {
                    waitTimer.Interval = Constants.LongSessionUpdatedEventTimer; //extend the DelayedEvent for an additional 7.5 second to get remoteAddress
                    sendIncompleteRemoteAddressOnEstablishedEvent = false;
                }
                else if (remoteAddress.OriginalLength == 1 && oldLength == 1)
                {
                    sendIncompleteRemoteAddressOnEstablishedEvent = true;
                }
                else
                {
                    ProcessQueuedEvents();
                }
            }
        }

        /// <summary>
        /// In the shortcut branch, "connected" is sent from Tel.MyNumber to the incomplete address
        /// and the instance unregisters without replaying its queue.
        /// </summary>
        private void HandleEstablishedEvent(EstablishedEvent establishedEvent)
        {
            if (sendIncompleteRemoteAddressOnEstablishedEvent)
            {
                //no more events are coming...process this now.
                waitTimer.Enabled = false;
                myEventHandler.CallEventHandler.HandleCallEvent(SparkXMLEventHandler.WithFunctions(new CallEventArgs(Tel.MyNumber, null, remoteAddress, null, establishedEvent.connectionId.ToString(), "connected")));
                myDelayedEventManager.RemoveDelayedEvent(this);
            }
            else
            {
                establishedEventReceived = true;
                EnqueueEvent(establishedEvent);
                // For a pending answer, the EstablishedEvent is the confirmation, so processing
                // happens at once and the answer-failed timeout cannot fire.
                if (eventToDelay is AcceptSessionRequest)
                {
                    ProcessQueuedEvents();
                }
            }
        }

        /// <summary>
        /// With no usable address (empty, or OriginalLength at most 1), the queue is discarded and
        /// the terminating message replaces the held event, so only it is forwarded. Otherwise it
        /// is queued behind the held event. If an EstablishedEvent was already seen and the address
        /// is still empty, ProcessQueuedEvents takes the extended-wait path instead of forwarding
        /// at once.
        /// </summary>
        private void HandleTerminatingEvent(BaseMessage updateMessage)
        {
            // no lock needed - already locked in HandleEvent
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleEvent:  Processing all delayed events because a SessionEndedEvent was received for Session: " + connectionId);
            
            if (AddinURI.IsNullOrEmpty(remoteAddress))
            {
                // no call party address yet.  This is a cancelled call - flush queue and process Terminating Event.
                eventQueue.Clear();
                eventToDelay = updateMessage;
            }
            else if (remoteAddress.OriginalLength <= 1)
            {
                // only a domain so far - no call party info - chuck the queue.
                eventQueue.Clear();
                eventToDelay = updateMessage;
            }
            else
                // must have a call party address - complete the Delayed event and move to the queue.
                EnqueueEvent(updateMessage);

            ProcessQueuedEvents();
        }

        #endregion

    }

    

}
