/*
 * Wraps one native client conversation and its window as an add-in conversation, keeping the
 * add-in's participant list, call state and call control bar in step with the native side. A new
 * outbound conversation marks itself as waiting and asks the conversation helper to create a
 * native window. The window arrives later through NativeConversationCreated or AddLyncWindow. When
 * another conversation already owns that window handle, the failure path runs on the UI dispatcher
 * and cleans up. Window geometry is kept in fields and pushed to the native window by each setter
 * or move call. When a single-party call connects, a one-shot timer plays the contact's stored
 * DTMF digits on a pool thread, and a disconnect sets a flag that stops that playback between
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Diagnostics;

using Galdevia.UCA.SparkManager;
using Galdevia.UCA.Logger;
using System.Threading;
using System.Windows.Threading;
using LyncAddin.Contacts;
using LyncAddin.Collaboration;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Practices.ServiceLocation;
using Framework;
using System.Timers;

namespace LyncAddin
{
    /// <summary>
    /// Holds the native window and conversation references, which can be null until a native window
    /// is attached. It is handed to the conversation helper it creates, and most state changes go
    /// through the inherited conversation manager and the call control bar state handler.
    /// </summary>
    public class LyncAddinConversation : AddinConversation, ILyncAddinConversation
    {
        /// <summary>
        /// Context string passed with the native creation request and checked in AddLyncWindow for
        /// an instant-message prefix. It starts empty and only the constructor taking contextData
        /// sets it.
        /// </summary>
        private string contextData = string.Empty;
        private const string LOGTAG = "LyncAddinConversation: ";

        /// <summary>
        /// Standard SetWindowPos flags: keep the current Z order, post the request asynchronously
        /// instead of waiting on the window's thread, and don't activate the window.
        /// SetLyncWindowPos combines all three.
        /// </summary>
        private const UInt32 SWP_NOZORDER = 0x0004;
        private const UInt32 SWP_ASYNCWINDOWPOS = 0x4000;
        private const UInt32 SWP_NOACTIVATE = 0x0010;

        /// <summary>
        /// Each character is a pause marker: SendDTMFBackground splits the digit string on 'p' and
        /// ',' and waits dtmfPauseDuration between the resulting fragments.
        /// </summary>
        private const string DtmfPauseIndicators = "p,";

        /// <summary>
        /// Native conversation behind the window. The window constructor sets it before Init, which
        /// lets Init subscribe to instant-message events at once. The other constructors leave it
        /// null until a window is adopted.
        /// </summary>
        protected ILConversation myNativeConversation;

        protected ILConversationWindow myNativeConversationWind;
        private string imText;
        private LyncPresenceManager myPresenceManager;
        private IConfigurationDataManager myConfigManager;
        private ITaskManager myTaskManager;
        private ILanguageManager myLanguageManager;

        private VideoControlModel videoModel;
        /// <summary>
        /// Stored geometry, returned by the getters and always sent as a whole by SetLyncWindowPos.
        /// Left and top start at -32000, and width and height at 0, until a setter, move, resize or
        /// GetLyncWindowPos changes them.
        /// </summary>
        private int nativeWindowLeft = -32000;
        private int nativeWindowTop = -32000;
        private int nativeWindowHeight;
        private int nativeWindowWidth;
        private ILConversationHelper conversationHelper;

        /// <summary>
        /// Set on disconnect and checked before each key and each fragment in SendDTMFBackground,
        /// so playback running on the timer thread stops at the next key.
        /// </summary>
        private bool abortDTMF;
        /// <summary>
        /// One-shot timer that delays DTMF playback after connect. It is non-null while playback is
        /// pending, which handleConnectedState uses to avoid starting a second timer.
        /// </summary>
        private System.Timers.Timer dtmfTimer;
        /// <summary>
        /// True once playback has begun. Together with dtmfTimer it keeps repeated connected events
        /// from replaying the digits; a disconnect resets it.
        /// </summary>
        private bool dtmfSent;
        private string dtmfStringToSend;
        /// <summary>
        /// Millisecond delays read from configuration in Init: the wait before the first key, the
        /// pause between fragments, and the gap after each key.
        /// </summary>
        private int dtmfStartDelay;
        private int dtmfPauseDuration;
        private int dtmfIntkeyDelay;

        public LyncAddinConversation()
        {
        }

        /// <summary>
        /// Wraps an already-open native window. The conversation is read from the window before
        /// Init so that Init subscribes to its instant messages, and the state starts as "idle".
        /// </summary>
        public LyncAddinConversation(ILConversationWindow window, ContactDictionary contacts, IBootstrapper bootstrapper) {
            this.myNativeConversationWind = window;
            myNativeConversation = NativeAPI.ConversationUtils.GetConversation(window);
            this.Init(contacts, bootstrapper);
            InitializeCommunicatorConversation(bootstrapper, "idle");
            ccbarSystemStateChangeHandler = CreateCcBarSystemStateChangeHandler(bootstrapper);
        }

        /// <summary>
        /// Creates a conversation with no native window, in the "idle" state. A window is attached
        /// later through CreateConversationWindow and its callbacks.
        /// </summary>
        public LyncAddinConversation(ContactDictionary contacts, IBootstrapper bootstrapper)
        {
            this.Init(contacts, bootstrapper);
            InitializeCommunicatorConversation(bootstrapper, "idle");
            ccbarSystemStateChangeHandler = CreateCcBarSystemStateChangeHandler(bootstrapper);
        }

        /// <summary>
        /// Starts in the given state with a destination type, which CreateConversationWindow uses
        /// to pick the chat-to-self label. It also keeps the context data for the native creation
        /// request.
        /// </summary>
        public LyncAddinConversation(ContactDictionary contacts, string state, string destinationType, IBootstrapper bootstrapper, string contextData)
        {
            this.Init(contacts, bootstrapper);
            InitializeCommunicatorConversation(bootstrapper, state, destinationType);
            ccbarSystemStateChangeHandler = CreateCcBarSystemStateChangeHandler(bootstrapper);
            this.contextData = contextData;
        }

        /// <summary>
        /// Shared set-up for the three constructors that take contacts. The presence handler is
        /// cast to the concrete presence manager so ShouldUpdateDialedParty can read a contact's
        /// presence.
        /// </summary>
        private void Init(ContactDictionary contacts, IBootstrapper bootstrapper) {
            myPresenceManager = (LyncPresenceManager)bootstrapper.PresenceEventHandler;
            // Get a local ref to the config mgr
            myConfigManager = bootstrapper.ConfigurationDataManager;
            myTaskManager = bootstrapper.TaskManager;
            myLanguageManager = bootstrapper.LanguageManager;
            conversationHelper = NativeAPI.ConversationUtils.CreateConversationHelper(this);
            // Subscribes only when a native conversation already exists; otherwise
            // NativeConversationCreated or MoveToThisWindow subscribes once a window is adopted.
            if (myNativeConversation != null)
            {
                conversationHelper.SubscribeForInstantMessageEvents();
            }
            participants = contacts;
            dtmfSent = false;
            dtmfStartDelay = bootstrapper.ConfigurationDataManager.DTMFStartDelay;
            dtmfPauseDuration = bootstrapper.ConfigurationDataManager.DTMFPauseDelay;
            dtmfIntkeyDelay = bootstrapper.ConfigurationDataManager.DTMFInterKeyDelay;
        }

        /// <summary>
        /// Factory for the state handler that drives the call control bar. The handler is built
        /// with this conversation as its owner, which MoveToThisWindow later corrects after
        /// swapping handlers. It is virtual so a derived type can supply its own.
        /// </summary>
        protected virtual CCBarSystemStateChangeHandler CreateCcBarSystemStateChangeHandler(IBootstrapper bootstrapper)
        {
            return new LyncCCBarStateChangeHandler(this, bootstrapper);
        }

        #region Properties
               
        public override VideoControlModel VideoControlViewModel
        {
            get { return videoModel; }
            set { videoModel = value; }
        }

        /// <summary>
        /// Native window handle as a 32-bit integer, or 0 when no window is attached.
        /// </summary>
        public override int ClientConversationWindowHWND
        {
            get
            {
                if (myNativeConversationWind != null)
                {
                    return myNativeConversationWind.Handle.ToInt32();
                }
                else
                {
                    return 0;
                }
            }
        }

        #region window geometry properties

        // these are stored values - used as proxies in setter calls to represent window positioning/size - NOT retrieved from Lync

        public override int ClientConversationWindowWidth
        {
            get
            {
                if (myNativeConversationWind == null)
                {
                    return 0;
                }
                else
                {
                    return nativeWindowWidth;
                }
            }
            set
            {
                // Lync doesnt provide and interfaces to get window position or geometry data
                // calls to set position and geometry do not result in geometry calls being made to Lync
                // Lync doesnt even honor the position and size set on its windows  ...we set it dynamically
                // in various conversation state change events - particularly once video is brought into the logic and in various call flows
                // (i.e. remote conversation coming in the IM window, for example)
            }
        }

        public override int ClientConversationWindowHeight
        {
            get
            {
                if (myNativeConversationWind == null)
                {
                    return 0;
                }
                else
                {
                    return nativeWindowHeight;
                }
            }
            // Ignored, like the width setter; size changes go through
            // ResizeClientConversationWindow or MoveAndResizeClientConversationWindow.
            set
            {
            }
        }

        public override int ClientConversationWindowTop
        {
            get
            {
                if (myNativeConversationWind == null)
                {
                    return 0;
                }
                else
                {
                    return nativeWindowTop;
                }
            }
            set
            {
                // Stores the value and repositions at once. The other three stored values are sent
                // too, so the window also takes the last stored left, width and height. With no
                // window the value is dropped.
                if (myNativeConversationWind != null)
                {
                    nativeWindowTop = value;
                    SetLyncWindowPos(myNativeConversationWind.Handle);
                }
            }
        }

        public override int ClientConversationWindowLeft
        {
            get
            {
                if (myNativeConversationWind == null)
                {
                    return 0;
                }
                else
                {
                    return nativeWindowLeft;
                }
            }
            set
            {
                // Same pattern as the Top setter: stores left and applies all four stored values,
                // or does nothing without a window.
                if (myNativeConversationWind != null)
                {
                    nativeWindowLeft = value;
                    SetLyncWindowPos(myNativeConversationWind.Handle);
                }
            }
        }

        /// <summary>
        /// Changes only the stored position; the stored width and height are sent again unchanged
        /// in the same native call.
        /// </summary>
        public override void MoveClientConversationWindow(int left, int top)
        {
            nativeWindowTop = top;
            nativeWindowLeft = left;
            SetLyncWindowPos(myNativeConversationWind.Handle);
        }

        /// <summary>
        /// Changes only the stored size; the stored left and top are resent with it.
        /// </summary>
        public override void ResizeClientConversationWindow(int width, int height)
        {
            nativeWindowWidth = width;
            nativeWindowHeight = height;
            SetLyncWindowPos(myNativeConversationWind.Handle);
        }

        /// <summary>
        /// Sets all four stored values and applies them in one native call, instead of the two
        /// calls a separate move and resize would make.
        /// </summary>
        public override void MoveAndResizeClientConversationWindow(int left, int top, int width, int height)
        {
            nativeWindowTop = top;
            nativeWindowLeft = left;
            nativeWindowWidth = width;
            nativeWindowHeight = height;            
            SetLyncWindowPos(myNativeConversationWind.Handle);
        }
        
        // private helper methods for updating actual Lync native conversation window geometry
        private void SetLyncWindowPos(IntPtr window)
        {
            // Passes no insert-after window, which the no-Z-order flag makes irrelevant, so only
            // position and size change and the window is neither activated nor waited on.
            NativeMethods.NativeSetWindowPos(window, IntPtr.Zero, nativeWindowLeft, nativeWindowTop, nativeWindowWidth, nativeWindowHeight, (SWP_NOZORDER | SWP_ASYNCWINDOWPOS | SWP_NOACTIVATE));
        }

        /// <summary>
        /// Reads the window's rectangle into the stored fields, turning the right and bottom edges
        /// into width and height. For example, Left 100, Right 900, Top 50 and Bottom 650 give
        /// width 800 and height 600. If the read fails, it logs and keeps the previous values.
        /// </summary>
        private void GetLyncWindowPos(IntPtr window)
        {
            NativeMethods.RECT r = new NativeMethods.RECT();
            if (!NativeMethods.NativeGetWindowRect(window, out r))
            {
                ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
                tempLogger.Write(TraceEventType.Information, LOGTAG + "Error:  Could not get Lync conversation Window size/position");
                return;
            }

            nativeWindowLeft = r.Left;
            nativeWindowTop = r.Top;
            nativeWindowWidth = r.Right - r.Left;
            nativeWindowHeight = r.Bottom - r.Top;            
        }
                
        // Public calls to fetch the native window geometry from Lync for setting the flash splat
        public void GetLyncWindowPos()
        {
            // Refreshes the stored geometry from the live window, so the getters report its real
            // position and size until the next setter changes them.
            GetLyncWindowPos(myNativeConversationWind.Handle);
        }
        #endregion

        // Conversation-related actions

        public override void CloseClientConversationWindow()
        {
            // Only closes the native window; the reference is kept until
            // SetClientConversationWindowToNull clears it.
            if (myNativeConversationWind != null)
            {
                ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
                tempLogger.Write(TraceEventType.Verbose, LOGTAG + "Close native conversation window.");
                myNativeConversationWind.Close();
            }

        }

        public override bool ClientConversationWindowIsNull
        {
            get
            {
                return (myNativeConversationWind == null);
            }
        }

        public override void SetClientConversationWindowToNull()
        {
            ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
            tempLogger.Write(TraceEventType.Verbose, LOGTAG + "Set client conversation window to null");
            // Drops the reference without closing the window, so ClientConversationWindowHWND and
            // the geometry getters report 0 afterwards.
            myNativeConversationWind = null;
        }
        public override void UnsubscribeForInstantMessageEvents()
        {
            // Undoes the instant-message subscription made by Init, NativeConversationCreated or
            // MoveToThisWindow.
            conversationHelper.UnsubscribeForInstantMessageEvents();
        }

        #endregion

        #region Native Conversation Actions

        public override void CreateConversationWindow()
        {
            //make sure we do not try to create two native conversations for the same sip address
            if (!myAddinConversationManager.IsConversationWaitingForWindowCreation(this))
            {
                // While the mark stands, a second call does nothing. AddLyncWindow or
                // CreateConversationWindowFailCleanup clears it.
                myAddinConversationManager.MarkConversationWaitingForWindowCreation(this);

                //make sure we create a conversation window for the right participant
                String[] sipuriList;
                // With no participants the array still gets one slot, so the unknown-number
                // placeholder below has somewhere to go.
                if (participants == null || participants.Count == 0)
                {
                    sipuriList = new string[1];
                }
                else
                {
                    sipuriList = new string[participants.Count];
                }
                // Each participant contributes its URI without the hash part, in dictionary
                // enumeration order.
                for (int i = 0; participants != null && i < participants.Count; i++)
                {
                    sipuriList[i] = participants.Values.ElementAt(i).SipUri.NoHashUri;
                    ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
                    tempLogger.Write(TraceEventType.Verbose, LOGTAG + "CreateConversationWindow participant " + i + " is " + sipuriList[i]);
                }

                //only for making outbound calls, with exactly 1 participant
                if (participants != null && participants.Count == 1 && participants.Values.ElementAt(0).SipUri.IsTel)
                {
                    //we want to see the exp for myCtoC, so we replace the sip uri for the participant we try to create a window for
                    Tel tel = (Tel)(participants.Values.ElementAt(0).SipUri);
                    //the tel url for our contact matches one of our ctoc lines?
                    if (tel.DiallableNumber.StartsWith(Tel.UNKNOWNNUMBERTEL.DiallableNumber))
                    {
                        // A number that begins with the unknown-number prefix becomes
                        // "unknown@number" followed by whatever digits come after the prefix. For
                        // example, with prefix P and number P42 the name is "unknown@number42".
                        // The participant's display name is changed to match.
                        sipuriList[0] = "unknown@number" + tel.DiallableNumber.Substring(Tel.UNKNOWNNUMBERTEL.DiallableNumber.Length);
                        participants.Values.ElementAt(0).Name = sipuriList[0];
                    }
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "singleTel= " + tel + " MyContact.OtherTelUri=" + myAddinContactManager.MyContact.OtherTelUri + " MyContact.MobileTelUri=" +
                        myAddinContactManager.MyContact.MobileTelUri + " MyContact.HomeTelUri=" + myAddinContactManager.MyContact.HomeTelUri + " MyContact.WorkTelUri=" + myAddinContactManager.MyContact.WorkTelUri);
                    // These checks run after the unknown-number rename and override it when the
                    // dialled number matches one of the user's own numbers. The first match in the
                    // order other, mobile, home, work wins, and the name becomes "myself" plus
                    // that number's label.
                    if (tel.IntelligentEquals(myAddinContactManager.MyContact.OtherTelUri))
                    {
                        sipuriList[0] = "myself" + Tel.DEFAULTOTHERSTRING;
                        participants.Values.ElementAt(0).Name = sipuriList[0];
                    }
                    else if (tel.IntelligentEquals(myAddinContactManager.MyContact.MobileTelUri))
                    {
                        sipuriList[0] = "myself" + Tel.DEFAULTMOBILESTRING;
                        participants.Values.ElementAt(0).Name = sipuriList[0];
                    }
                    else if (tel.IntelligentEquals(myAddinContactManager.MyContact.HomeTelUri))
                    {
                        sipuriList[0] = "myself" + Tel.DEFAULTHOMESTRING;
                        participants.Values.ElementAt(0).Name = sipuriList[0];
                    }
                    else if (tel.IntelligentEquals(myAddinContactManager.MyContact.WorkTelUri))
                    {
                        sipuriList[0] = "myself" + Tel.DEFAULTWORKSTRING;
                        participants.Values.ElementAt(0).Name = sipuriList[0];
                    }
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "CreateConversationWindow. The participant to create window is changed to " + sipuriList[0]);
                }
                else if (participants != null && participants.Count == 1 && participants.Values.ElementAt(0).SipUri.IsSip)
                {
                    AddinURI sipUri = participants.Values.ElementAt(0).SipUri;
                    //we want to see the exp for myCtoC, so we replace the sip uri for the participant we try to create a window for
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "singleTel= " + sipUri + " MyContact.OtherTelUri=" + myAddinContactManager.MyContact.OtherTelUri + " MyContact.MobileTelUri=" +
                        myAddinContactManager.MyContact.MobileTelUri + " MyContact.HomeTelUri=" + myAddinContactManager.MyContact.HomeTelUri + " MyContact.WorkTelUri=" + myAddinContactManager.MyContact.WorkTelUri);
                    // A chat to one's own address is relabelled "myself" plus a label picked from
                    // destinationType: Home, Other or Mobile, with any other value falling back to
                    // the work label.
                    if (sipUri.Equals(myAddinContactManager.MyContact.SipUri))
                    {
                        string chatToSelf = "myself" + Tel.WorkString;
                        if (destinationType.Equals("Home"))
                        {
                            chatToSelf = "myself" + Tel.HomeString;                            
                        }
                        else if (destinationType.Equals("Other"))
                        {
                            chatToSelf = "myself" + Tel.OtherString;                            
                        }
                        else if(destinationType.Equals("Mobile"))
                        { 
                            chatToSelf = "myself" + Tel.MobileString;
                        }                            
                        sipuriList[0] = chatToSelf;
                        participants.Values.ElementAt(0).Name = chatToSelf;
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "CreateConversationWindow. The participant to create window is changed to " + sipuriList[0]);
                    }                    
                }
                else if (participants == null || participants.Count == 0)  //only for making outbound calls, in which no participant is created
                {
                    // Fills the single slot reserved above when there are no participants.
                    sipuriList[0] = "unknown@number";
                }

                // Records the window that is active before the native request is sent.
                LastActiveWindowHandle = ActiveWindowHandle();
                // The window is not adopted here; NativeConversationCreated or AddLyncWindow
                // adopts it when it is reported.
                conversationHelper.CreateNativeConversation(sipuriList,contextData);
            }
        }

        public void NativeConversationCreated(ILConversationWindow window)
        {
            // If another add-in conversation already owns this handle, the duplicate handling is
            // queued on the UI dispatcher at Send priority and nothing is adopted. Otherwise the
            // window is adopted, its conversation read, instant messages subscribed and the state
            // handler told.
            try
            {               
                {
                    IConversation existingCon = myAddinConversationManager.FindAssociatedConversationByWindowHandle(window.Handle);
                    if (existingCon != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)(() => CreateConversationWindowAlreadyExists(existingCon)));
                        return;
                    }
                }
               
                myNativeConversationWind = window;
                ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
                tempLogger.Write(TraceEventType.Verbose, LOGTAG + "LyncClient.GetAutomation().EndStartConversation finished.");
                NativeConversation = NativeAPI.ConversationUtils.GetConversation(myNativeConversationWind);
                conversationHelper.SubscribeForInstantMessageEvents();
                ccbarSystemStateChangeHandler.HandleNativeConversationCreated();
                tempLogger.Write(TraceEventType.Verbose, LOGTAG + "CreateConversationWindow finished.");
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
                tempLogger.Write(TraceEventType.Verbose, ex, LOGTAG + "ConversationWindowCreatedCallback: Could not create native conversation window: ");
            }            
        }

        private void CreateConversationWindowAlreadyExists(IConversation existingCon)
        {
            // Lync sometimes erroneously thinks a session already exists and issues the response instead of creating a new one
            // ...and its not an IM, which is allowed
            if (this.State.Equals("makingcall"))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Attempt to create a new native Lync Conversation window for a MakeCall - conversation already exists but mismatched against the Addon");
                // The state is idle only while the call is handed over. It is restored to
                // makingcall afterwards, so the cleanup at the end takes its makingcall branch and
                // removes this conversation.
                this.State = "idle";
                if (myAddinConversationManager.CanInitiateThisCall(existingCon))
                {
                    string dtp = null;
                    // The first participant of the other conversation that knows a device type for
                    // the called number supplies it. For example, if the second participant
                    // returns "Mobile", that becomes the other conversation's CalledPhoneType
                    // before MakeCall.
                    foreach (KeyValuePair<AddinURI, IContact> kvp in existingCon.Participants)
                    {
                        IContact curParticipant = kvp.Value;
                        dtp = curParticipant.GetDeviceTypeByNumber(Called);
                        if (!string.IsNullOrEmpty(dtp))
                        {
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(dtp))
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Native Lync converstion window mismatch corrected. Attempting makeCall");
                        existingCon.CalledPhoneType = dtp;
                        myAddinConversationManager.MakeCall(existingCon);
                    }
                    else
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Native Lync converstion window mismatch. Unable to correct and perform makeCall due to issues with the Participant list - called party cannot be located");
                        myBootstrapper.PopupManager.ShowErrorMsg(System.Windows.Application.Current.MainWindow, myBootstrapper.LanguageManager.GetDisplayText("String_OpenNativeWindowMismatch"));
                    }
                }
                this.State = "makingcall";
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Native Conversation associated with this window already exists - aborting");
                // Outside a call attempt, the error popup is shown only when the existing
                // conversation has no IM session and this one is not remote.
                if ((existingCon.HasIMSession == false) && (IsRemoteSession == false))
                {
                    myBootstrapper.PopupManager.ShowErrorMsg(System.Windows.Application.Current.MainWindow, myBootstrapper.LanguageManager.GetDisplayText("String_OpenNativeWindowMismatch"));
                }
            }
            // Runs in both branches with endCall false, so a connected conversation is never ended
            // from here.
            CreateConversationWindowFailCleanup(false);
        }

        public void CreateConversationWindowFailCleanup(bool endCall)
        {
            // Off the UI thread the method re-queues itself on the dispatcher and returns. On the
            // UI thread it clears the waiting mark first. A conversation still making a call is
            // removed and returns before the flag reset. A connected one is ended only when
            // endCall is true. Other states just reset RespondToMOCWindowDestroiedInProcess.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)(() => CreateConversationWindowFailCleanup(endCall)));
                return;
            }
            myAddinConversationManager.UnmarkConversationWaitingForWindowCreation(this);
            if (this.State == "makingcall")
            {
                ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
                tempLogger.Write(TraceEventType.Verbose, LOGTAG + " CreateConversationWindowFailCleanup: remove conversation");
                this.Remove();
                return;
            }
            else if (this.State == "connected")
            {
                if (endCall)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + " CreateConversationWindowFailCleanup: End conversation");
                    myAddinConversationManager.EndCall(this);
                }
            }
            RespondToMOCWindowDestroiedInProcess = false;
        }

        public void InstantMessageReceived(string imRecText)
        {
            // The append runs only while imText is null or empty, so only the first message's text
            // is kept and later ones are ignored; any message still marks the IM session active.
            if ((String.IsNullOrEmpty(imText)))
            {
                imText += imRecText;
            }
            HasIMSession = true;
        }

        public override bool CheckIMSession()
        {
            return conversationHelper.CheckIMSession();
        }

        public override void SetIMSession()
        {
            // Stores a note that windows existed beforehand when no text is held, while leaving
            // HasIMSession false.
            if ((String.IsNullOrEmpty(imText)))
            {
                imText += "Pre-existing windows found";
            }
            HasIMSession = false;
        }

        public override void ClearIMSession()
        {
            // Resetting the text lets the next received message be stored again.
            imText = String.Empty;
            HasIMSession = false;
        }

        public void AddLyncWindow(ILConversationWindow conWindow)
        {
            // Called when a native window is reported for this conversation. The waiting mark is
            // cleared first, so CreateConversationWindow can run again.
            ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
            tempLogger.Write(TraceEventType.Verbose, LOGTAG + "Adding Lync Window - check if Lync conversation window still exists.");            
            myAddinConversationManager.UnmarkConversationWaitingForWindowCreation(this);

            // The reported window is adopted only when the current one no longer exists, so a live
            // window is kept.
            if (!IsClientConversationWindowStillExist())
            {
                try
                {
                    myNativeConversationWind = conWindow;
                    NativeConversation = NativeAPI.ConversationUtils.GetConversation(conWindow);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Error updating callcontrolbar state: " + exc.StackTrace);
                }
            }
            // Clears the flag set by UpdateDialedParty before the call control bar is updated for
            // the window.
            RespondToMOCWindowDestroiedInProcess = false;
            UpdateCCBarOnWindowAdded();
            // A context that starts with the instant-message modality also brings the IM window
            // forward after the update.
            if (contextData.StartsWith("AutomationModalities=InstantMessage"))
            {
                BringIMConversationWindowToFront();
            }
        }

                public ILConversationWindow NativeConversationWindow
        {
            get
            {
                // Raw access, used by MoveToThisWindow on the other conversation. Setting it
                // doesn't refresh NativeConversation or the subscriptions.
                return myNativeConversationWind;
            }
            set
            {
                myNativeConversationWind = value;
            }
        }

        public ILConversation NativeConversation
        {
            get
            {
                return myNativeConversation;
            }
            set
            {
                myNativeConversation = value;
            }
        }

        public string IMText
        {
            get
            {
                return imText;
            }
            set
            {
                imText = value;
            }
        }

        protected override void UpdateDialedParty(IContact dialedParty, Tel calledNumber)
        {
            // When the dialled contact qualifies, it replaces the first participant, the phone
            // type is derived, and the current window is closed.
            // RespondToMOCWindowDestroiedInProcess stays set until AddLyncWindow or the failure
            // cleanup resets it.
            if (ShouldUpdateDialedParty(dialedParty))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateDialedParty dialedParty " + dialedParty.Name + " phone number " + calledNumber.Debug);
                // Remove default participant to add concrete participant, in case of ctoc extension update
                if (Participants.Count() > 0)
                {
                    // Only the first entry is removed, so with two or more participants the others
                    // stay.
                    this.RemoveParticipant(Participants.Values.First());
                }
                this.AddParticipant(dialedParty);
                CalledPhoneType = dialedParty.GetDeviceTypeByNumber(calledNumber);
                // A number the contact doesn't recognise yields "Unknown", and the contact's own
                // device hierarchy then chooses the type.
                if ("Unknown".Equals(CalledPhoneType))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateDialedParty unknown phone type for called number");
                    CalledPhoneType = dialedParty.GetDeviceTypeByHierarchy();
                }
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateDialedParty refreshed CalledPhoneType " + CalledPhoneType);
                ILConversationWindow window = myNativeConversationWind;
                window.Close();
                myNativeConversationWind = null;

                RespondToMOCWindowDestroiedInProcess = true;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "UpdateDialedParty closed window");
            }
        }

        public override void AddConferenceParticipant(IContact participant)
        {
            // The contact is added to the local list if absent, then to the native conversation if
            // the native participant list lacks it. A null native list stops after the local add.
            if (!Participants.ContainsKey(participant.SipUri))
            {
                AddParticipant(participant);
            }

            ContactDictionary ld = ((LyncAddinConversationManager) myAddinConversationManager).GetParticipants(NativeConversation);
            if (ld == null) return;
            if (!ld.ContainsKey(participant.SipUri))
            {
                ILContact contact = ((LyncAddinContact)participant).NativeContact;                
                if (contact == null)
                {
                    // The native contact comes from the add-in contact or, failing that, is
                    // obtained from the client manager by URI. If neither gives one, only the
                    // local list changes.
                    contact = ((LyncClientManager)myCommunicator).ObtainNativeContact(participant.SipUri);
                }                
                if (contact != null)
                {
                    NativeAPI.ConversationUtils.AddParticipant(NativeConversation, contact);
                }                 
            }
        }

        public override void AddParticipant(IContact participant)
        {
            base.AddParticipant(participant);
            // Every local add, including those from UpdateDialedParty and
            // AddConferenceParticipant, refreshes the call control bar.
            CallControlBar.ParticipantsChanged();
        }

        public override void RemoveConferenceParticipant(AddinURI uri)
        {
            // An unknown URI is logged and ignored. Otherwise the local entry is removed before
            // the native one, so the call control bar refreshes first.
            if (!Participants.ContainsKey(uri))
            {
                ILogger tempLogger = ServiceLocator.Current.GetInstance<ILogger>();
                tempLogger.Write(TraceEventType.Verbose, LOGTAG + "RemoveConferenceParticipant: participant not in list");
                return;
            }
            RemoveParticipant(uri);
            RemoveParticipantFromNativeConversation(uri);
        }
        
        private void RemoveParticipantFromNativeConversation(AddinURI uri)
        {
            NativeAPI.ConversationUtils.RemoveParticipant(this.NativeConversation, uri);
        }

        public override void RemoveParticipant(AddinURI uri)
        {
            base.RemoveParticipant(uri);
            CallControlBar.ParticipantsChanged();
        }
        
        public override void MoveToThisWindow(IConversation con)
        {
            // Swaps participants, windows, native conversations and state handlers with the other
            // conversation. Each native conversation is re-read from its new window. A
            // conversation of another type is ignored.
            if (con is LyncAddinConversation)
            {
                LyncAddinConversation lyncConversation = (LyncAddinConversation)con;
                // transfer participants
                ContactDictionary ld = Participants;
                Participants = lyncConversation.Participants;
                lyncConversation.Participants = ld;

                // transfer window & conversation
                ILConversationWindow lcw = myNativeConversationWind;
                myNativeConversationWind = lyncConversation.NativeConversationWindow;                
                NativeConversation = NativeAPI.ConversationUtils.GetConversation(myNativeConversationWind);
                lyncConversation.myNativeConversationWind = lcw;

                lyncConversation.NativeConversation = NativeAPI.ConversationUtils.GetConversation(lcw); 

                // transfer conversation state object
                CCBarSystemStateChangeHandler tempHandler = ccbarSystemStateChangeHandler;
                ccbarSystemStateChangeHandler = lyncConversation.CcbarSystemStateChangeHandler;
                lyncConversation.CcbarSystemStateChangeHandler = tempHandler;
                // correct the handler state conversation pointers
                ccbarSystemStateChangeHandler.MyConversation = this;
                lyncConversation.CcbarSystemStateChangeHandler.MyConversation = lyncConversation;
                // update ccbar states
                lyncConversation.UpdateCCBarOnWindowAdded(true);
                UpdateCCBarOnWindowAdded(true);

                // migrate the imsession
                HasIMSession = lyncConversation.HasIMSession;
                conversationHelper.SubscribeForInstantMessageEvents();

                // migrate readded partipants indicator
                ReaddedParticipants = lyncConversation.ReaddedParticipants;
            }
        }

        protected bool ShouldUpdateDialedParty(IContact dialedParty)
        {
            // Rejects a contact whose name is empty once plus signs are removed, such as "+" or
            // "++". Also rejects one whose native presence reads "do not disturb", and the user's
            // own contact. Contacts without a native contact skip the presence check.
            if (String.IsNullOrEmpty(dialedParty.Name.Replace("+", String.Empty)))
            {
                return false;
            }
            LyncAddin.LyncNativeInterfaces.ILContact lyncContact = ((LyncAddinContact)dialedParty).NativeContact;
            if (lyncContact != null && myPresenceManager.GetCurrentPresenceState(lyncContact).AvailabilityString().Equals("do not disturb"))
            {
                return false;
            }
            if (dialedParty.IsSelf == true)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Dtmf methods
        
        public override void handleDisconnectedState (CallEventArgs e)
        {
            // Stops any pending timer and sets abortDTMF, so playback already running stops before
            // its next key. Clearing dtmfSent lets a later connect start playback again if the
            // contact still holds digits.
            StopDtmfTimer();
            dtmfStringToSend = null;
            dtmfSent = false;
            abortDTMF = true;

            base.handleDisconnectedState(e);
        }

        public override void handleConnectedState (CallEventArgs e)
        {
            // only send dtmf if MoC - not for multiple participants
            if (participants != null && participants.Count == 1 && myBootstrapper.ConfigurationDataManager.EnableDTMF == "true")
            {
                // A sent flag or a pending timer blocks a new start, so repeated connected events
                // don't restart playback.
                if ((dtmfSent == false) && (dtmfTimer == null))
                {
                    IContact contactAgentDetails = participants.ElementAt(0).Value;
                    dtmfStringToSend = contactAgentDetails.DTMFString;
                    // An empty or missing digit string starts nothing and leaves dtmfSent false.
                    if (!String.IsNullOrEmpty(dtmfStringToSend))
                    {
                        abortDTMF = false;
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Starting dtmf timer");
                        StartDtmfTimer();
                    }
                }
            }
            base.handleConnectedState(e);
        }

        private void StartDtmfTimer()
        {
            // AutoReset false makes Elapsed fire once, dtmfStartDelay milliseconds after connect,
            // on a thread-pool thread. The sleeps during playback therefore don't block the UI.
            dtmfTimer = new System.Timers.Timer(dtmfStartDelay);
            dtmfTimer.Elapsed += new ElapsedEventHandler(DtmfTimerElapsed);
            dtmfTimer.AutoReset = false;
            dtmfTimer.Start();
        }

        private void StopDtmfTimer()
        {
            if (dtmfTimer != null) 
            {
                dtmfTimer.Stop();
                // Removing a newly made delegate works because delegates compare equal by target
                // and method. Nulling the field lets handleConnectedState start a new timer later.
                dtmfTimer.Elapsed -= new ElapsedEventHandler(DtmfTimerElapsed);
                dtmfTimer = null;
            }
        }

        private void DtmfTimerElapsed(Object sender, ElapsedEventArgs e)
        {
            // Plays the digits, then clears them from the contact, so a later connect finds
            // nothing to replay.
            SendDTMFBackground();
            ClearDTMFString();
        }

        private void ClearDTMFString()
        {
            // Only the first participant's digits are cleared, and only if that entry isn't null.
            if (participants.Count > 0)
            {
                IContact contactAgentDetails = participants.ElementAt(0).Value;
                if (contactAgentDetails != null)
                {
                    dtmfSent = true;
                    contactAgentDetails.DTMFString = null;
                    dtmfStringToSend = null;
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Clearing Contact DTMF");
                }
            }
        }

        private void SendDTMFBackground()
        {
            // Stops and drops the timer first, then marks DTMF as sent even when nothing is
            // played.
            StopDtmfTimer();
            dtmfSent = true;
            if (String.IsNullOrEmpty(dtmfStringToSend)) return;
            // Need to append the #, otherwise the lync dtmf player just sits until it times out
            if (dtmfStringToSend.ElementAt(dtmfStringToSend.Length-1) != '#') {
                dtmfStringToSend = dtmfStringToSend + '#';
            }
            // For example, "12p34,5" becomes "12p34,5#" and splits into "12", "34" and "5#". Each
            // key is followed by dtmfIntkeyDelay, with dtmfPauseDuration between fragments.
            // Adjacent markers, as in "1pp2#", give an empty fragment: it is skipped but its pause
            // still runs, so two pauses sit between 1 and 2.
            String[] dtmfFragments = dtmfStringToSend.Split(DtmfPauseIndicators.ToCharArray());            
            int i = 0;
            // The provider is read once, so every key of this playback goes to the same provider
            // with this conversation's SessionID.
            IProvider provider = myPreferredDeviceManager.ActiveProvider;
            while (i < dtmfFragments.Length && abortDTMF == false)
            {
                string subString = dtmfFragments[i];
                if (!String.IsNullOrEmpty(subString))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Playing DTMF fragment " + subString);

                    for (int j = 0; (j < subString.Length) && (abortDTMF == false); j++)
                    {
                        provider.SendDialpadRequest(SessionID, subString.Substring(j, 1));
                        Thread.Sleep(dtmfIntkeyDelay);
                    }
                }
                i++;
                if (i < dtmfFragments.Length) // was more than one segment so pause
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "DTMF pause");
                    Thread.Sleep(dtmfPauseDuration);
                }
            }

            // abortDTMF is set only when a disconnect arrived before or during playback.
            if (abortDTMF == true)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "dtmf aborted");
            }
            // Split always yields at least one fragment, so i stays 0 only when the loop never
            // ran.
            if (i == 0)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "No dtmf to play ");
            }
        }

        #endregion
       

        #region ILyncAddinConversation wrappers to protected methods

        void ILyncAddinConversation.BringIMConversationWindowToFront()
        {
            // These explicit interface members forward to the inherited window and focus helpers,
            // so callers holding ILyncAddinConversation can reach them.
            BringIMConversationWindowToFront();
        }

        void ILyncAddinConversation.MinimizeConversationForFullScreen()
        {
            MinimizeConversationForFullScreen();
        }

        void ILyncAddinConversation.MinimizeConversationForRemoteCall()
        {
            MinimizeConversationForRemoteCall();
        }

        void ILyncAddinConversation.RestoreFocus()
        {
            RestoreFocus();
        }


        
        #endregion ILyncAddinConversation wrappers to protected methods
    }
}
