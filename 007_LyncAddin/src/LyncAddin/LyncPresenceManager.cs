using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin.LyncNativeInterfaces;
using LyncAutomation;
using Microsoft.Practices.ServiceLocation;

using MessageBox = System.Windows.MessageBox;

namespace LyncAddin
{
    public class LyncPresenceManager : IPresenceEventHandler
    {
        private const string LOGTAG = "LyncPresenceManager: ";
        
        private LyncClientManager myClientManager;
        private IConversationManager myConversationManager;
        private LyncAddinContactManager myContactManager;

        private bool resetPresenceRequired = false;
        private bool selfPresencePublished = false;
        private int idleState;
        private int outstandingBusyEvents = 0;
        private int offlineCounter = 0;
        private DateTime busyEventDeadline = DateTime.MinValue;

        public LyncPresenceManager() { }

        public LyncPresenceManager(LyncClientManager clientManager, IConversationManager conversationMgr, LyncAddinContactManager contactMgr)
        {
            myConversationManager = conversationMgr;
            myContactManager = contactMgr;
            myClientManager = clientManager;
            ResetPresenceRequired = true;
        } 

        public int OutstandingBusyEvents
        {
            get { return outstandingBusyEvents; }
            set { outstandingBusyEvents = value; }
        }

        public bool ResetPresenceRequired
        {
            get { return resetPresenceRequired; ;}
            set { resetPresenceRequired = value; }
        }


        internal void Enable()
        {
            try
            {
                idleState = NativeAPI.ContactAvailability.None;
                if (myClientManager.ClientIsRunning())
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: Enable LyncPresenceManager. Lync client is running. ");
                    ResetInACallToFree();
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, "LyncPresenceManager: Enable ");
            }
        }

        internal void Disable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: Disable");
        }

        // Ensure that Lync presence is not stuck in InACall.
        // This can happen if Addin is unloaded while Lync flow is inside a...
        // ...LocalSearchAndResolve query.
        //
        internal void ResetInACallToFree()
        {
            if (GetCurrentPresenceState().Availability < 3500)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "LyncPresenceManager:  ResetInACallToFree: PresenceState unknown; delaying");
                Thread.Sleep(763);
            }

            // External contacts tend to stay offline for a bit when they sign in.
            // Spin wait until present or a certian number of cycles elapse...
            while (NativeAPI.ContactAvailability.Offline.Equals(GetCurrentPresenceState().ContactAvailability)
                   && (offlineCounter < 50))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: Lync presence status is OFFLINE; delaying...");
                offlineCounter++;
                Thread.Sleep(100);
            }

            offlineCounter = 0;
            if (GetCurrentPresenceState().IsInACall())
            {
                SetPresenceProperty(LyncPresenceState.FREE);
            }
        }


        internal LyncPresenceState GetCurrentPresenceState(ILContact user)
        {
            if (user == null) return LyncPresenceState.INVALID;

            LyncPresenceState presenceState;
            int presenceActivity = NativeAPI.ContactUtils.GetContactActivity(user);
            IList<object> customActivityList = NativeAPI.ContactUtils.GetCustomActivityList(user);

            if (customActivityList != null)
            {
                presenceState = new LyncPresenceState(presenceActivity, customActivityList);
            }
            else
            {
                presenceState = new LyncPresenceState(presenceActivity);
            }

            return presenceState;
        }

        internal LyncPresenceState GetCurrentPresenceState()
        {
            return GetCurrentPresenceState(myContactManager.Myself.Contact);
        }
	

        /// <summary>
        /// Set custom presence state directly.
        /// </summary>
        /// <param name="state"></param>
        private void SetPresenceProperty(LyncPresenceState state)
        {
            myContactManager.Myself.SetPresence(state);
        }

        /// <summary>
        /// Revert custom presence state into Available.
        /// </summary>
        public void SetPresenceProperty()
        {
            try
            {
                if (myContactManager != null)
                {
                    myContactManager.Myself.SetPresence(new LyncPresenceState(NativeAPI.ContactAvailability.Free));
                }
            }
            catch (Exception) { } // Don't care
        }


        private void SetAvailability()
        {
            try
            {
                LyncPresenceState currentlyPresenceState = GetCurrentPresenceState();
                int contactAvailability = (int)currentlyPresenceState.ContactAvailability;
                bool stateIsInACall = currentlyPresenceState.IsInACall();
                bool activeConversations = myConversationManager.IsAnyConversationInActiveCallState();
                bool providerInService = myConversationManager.ProviderInService;
                bool clientIsInACall = activeConversations && providerInService;

                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: SetAvailability activeConversations=" + activeConversations + "; providerInService=" + providerInService + " AddinConversationMgr=" + myConversationManager.GetHashCode());

                // If we're here and it's not a "busy" state, there should no "busy" events outstanding.
                // New "user-extended" state "not available (I/A)."  Try to account for this.
                if (contactAvailability < NativeAPI.ContactAvailability.Busy)
                {
                    outstandingBusyEvents = 0;    
                }
                
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: Availability changed event: Availability=" + currentlyPresenceState.AvailabilityString() + "; stateIsInACall=" + stateIsInACall + "; clientIsInACall=" + clientIsInACall + " outstandingBusyEvents=" + outstandingBusyEvents);

                if (!ProcessOutstandingBusyEvents() && myClientManager.ClientIsSignedIn())
                {
                    // If this is an Available presence state and there are active sessions, wait a bit...
                    // and then publish a "BUSY_IN_A_CALL".
                    //
                    if (!stateIsInACall && clientIsInACall && contactAvailability <= NativeAPI.ContactAvailability.Busy)
                    {
                        PublishPresenceBusyOnThePhone();
                    }

                    // If this is a busy state and there are no active sessions, reset to FREE presence...
                    //
                    else if (stateIsInACall && !clientIsInACall)
                    {
                        // Give them a couple of tries to publish the "reset-presence" value
                        if (providerInService && !myConversationManager.IsAnyConversationInRemoteCallState() && ResetPresenceRequired)
                        {
                            ResetPresenceState();
                        }
                    }
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                if (NativeAPI.CheckException.IsNotSignedInException(ex))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: SetAvailability: Caught a known 'NotSignedIn' Exception.");
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: SetAvailability: ", ex);
                }
            }
        }


        private bool ProcessOutstandingBusyEvents()
        {
            bool busyEventIsAllowed = true;

            // The Lync API sometimes sends two presence change events on-hook...
            // ...but not off-hook -- so expect two on-hook and inhibit the second.
            //
            if (outstandingBusyEvents == 2)   // Got a BUSY ...
            {
                outstandingBusyEvents = 1;    // ... inhibit next BUSY arrives and reset timer ...
                busyEventDeadline = DateTime.Now.AddMilliseconds(1000); //... based on typical...
                                                                        //  ... lync double event latency.
            }
            // If this events arrives before double event deadline ...
            // ...ignore the message and reset double event counter.
            //
            else if ((outstandingBusyEvents == 1) && (busyEventDeadline > DateTime.Now))
            {
                outstandingBusyEvents = 0;
            }
            // If this event trails an initiating event by less than ... 
            // 1s, assume it's generated by an initiated, rather than an ...
            // externally driven, state change.
            else if (selfPresencePublished)
            {
                selfPresencePublished = false;
            }
            else
            {
                busyEventIsAllowed = false;
            }
            return busyEventIsAllowed;
        }


        public void SelfContact_ContactInformationChanged()
        {
            if (myClientManager.ClientIsSignedIn())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    SetAvailability();
                }));
            }
        }

        //*****vvv These routines call Lync APIs. Be circumspect about setting bool vars.    vvvv***** 
        //*****Client is sensitive to variable access order and may not always handle well   vvvv*****
        //*****e.g. Lync presence state is also set by LyncApi.LyncAddinContactManager class vvvv*****

        public void PublishPresenceBusyOnThePhone()
        {
            int contactAvailability = GetCurrentPresenceState().ContactAvailability;

            // If this ctrl Available & Call In Progress, set to busy...
            // ...unless inhibit busy is cued up (2 busy I/N events arrive on-hook, but not off-hook -- sometimes).
            //
            if (contactAvailability < NativeAPI.ContactAvailability.Busy || selfPresencePublished)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: PublishPresenceBusyOnThePhone: Setting presence state to BUSY_IN_A_CALL ");
                SetPresenceProperty(LyncPresenceState.BUSY_IN_A_CALL);
                outstandingBusyEvents = 2;   // If op fails to double events, subordinate busy event expiration resets. Outstanding per 2002-525 Lync defect#9883
            }
        }
 

        public void ResetPresenceState()
        {
            if (myClientManager != null && myClientManager.ClientIsSignedIn())
            {
                int contactAvailability = GetCurrentPresenceState().ContactAvailability;

                if (IsInACall() || outstandingBusyEvents == 2)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncPresenceManager: .ResetPresenceState " + (contactAvailability < NativeAPI.ContactAvailability.Busy) + "  " + GetCurrentPresenceState().IsInACall() + "  " +  idleState.Equals(NativeAPI.ContactAvailability.Away));
                    // It isn't enought to set the user state.  This "un-busy" event has to get noticed and processed.
                    SetPresenceProperty(LyncPresenceState.NONE);
                    selfPresencePublished = true;
                }
            }
        }

        private bool IsInACall()
        {
            return GetCurrentPresenceState().IsInACall();
        }
        //*****^^^   These routines call Lync APIs.  Be circumspect about setting bool vars.   ^^^*****
        //*****^^^      Client is sensitive to variable access order and may not always       ^^^*****
        //*****^^^  handle well e.g. Lync presence state also set by Lyncapi.LyncContactManaC  ^^^*****

        public bool IsLyncException(Exception ex)
        {
            return ex is NotImplementedException
                || ex is ArgumentException
                || ex is NullReferenceException //missing parameter in rest request
                || ex is NotSupportedException //presenceService is busy
                || ex is ArgumentOutOfRangeException
                || ex is IndexOutOfRangeException
                || ex is InvalidOperationException // because lync pc is not online
                || ex is TypeLoadException
                || ex is TypeInitializationException
                || ex is InvalidCastException; // when lync pc offline, lync server returns html response
        }

        public string GetSelfAvailability()
        {
            LyncPresenceState contactstate = GetCurrentPresenceState();
            return contactstate.AvailabilityString();
        }
    }
}
