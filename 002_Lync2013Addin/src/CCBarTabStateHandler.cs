using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Automation;
using Microsoft.Practices.ServiceLocation;
using Timer = System.Timers.Timer;
using ElapsedEventHandler = System.Timers.ElapsedEventHandler;
using System.Timers;
using Galdevia.UCA.Logger;
using LyncAddin;

namespace Lync2013Addin
{
    /// <summary>
    /// This object is used to check for any state changes in the call control bar.  Since these changes require native window
    /// work, and since this work can only be done on the main thread, and since the call control bar can be initialized and
    /// updated from any thread, it uses this object to check for any state changes, this check being done on the main thread
    /// during Idle handling.
    /// </summary>
    public class CCBarTabStateHandler
    {
        private const string LOGTAG = "CCBarTabStateHandler: ";
        private LyncCallControlBar conversationBar;
        private LyncAddinConversationManager conversationManager;

        /// <summary>
        /// Timer used to ensure the IM tile toggle state is retrieved
        /// </summary>
        private Timer RetryToggleStateTimer;

        /// <summary>
        /// Main thread context captured when the retry timer is started
        /// </summary>
        private System.Threading.SynchronizationContext retryToggleStateContext;

        /// <summary>
        /// Make Pop out in progress true
        /// </summary>
        public bool PopoutInProgress { get; set; }

        /// <summary>
        /// Make Poped out true
        /// </summary>
        public bool PoppedOut { get; set; }

        /// <summary>
        /// Call Control bar needs pop out
        /// </summary>
        public bool NeedPopOut { get; set; }

        /// <summary>
        /// Call Control bar pop-out button exists
        /// </summary>
        public bool PopButtonExists { get; set; }


        public CCBarTabStateHandler(LyncCallControlBar bar, Framework.IBootstrapper bootstrapper)
        {
            this.conversationBar = bar;
            this.conversationManager = (LyncAddinConversationManager)bootstrapper.ConversationManager;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the retry is posted back
        /// to the context captured when the timer was started. When no context was captured, the
        /// retry runs directly on the timer thread.
        /// </summary>
        private void RetryToggleStateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Attemping second try to get IMToggleState");

            // AutoReset is left at its default, so without Stop the handler would fire every 300
            // ms. Stopping and unsubscribing makes the retry run exactly once.
            RetryToggleStateTimer.Stop();
            RetryToggleStateTimer.Elapsed -= RetryToggleStateTimer_Elapsed;
            // The field is read and cleared before posting, so a timer started later captures its
            // own context rather than reusing this one.
            System.Threading.SynchronizationContext context = retryToggleStateContext;
            retryToggleStateContext = null;
            if (context != null)
            {
                context.Post(state => RetryHostHideIMPane(), null);
            }
            else
            {
                RetryHostHideIMPane();
            }

            RetryToggleStateTimer = null;
        }

        private void RetryHostHideIMPane()
        {
            // This is the only retry. If the state is still Indeterminate, HostHideIMPane leaves
            // the pane alone because it acts only on Off.
            ToggleState togState = CCBarAutomationHandler.IMButtonToggleState((LyncAddinConversation)this.conversationBar.MyConversation);
            HostHideIMPane(togState);
        }

        public void HandleCCBarTabStateChange(CCBarTabState newState)
        {
            // Tab-state changes are ignored while the tabbed-conversations setting is being
            // changed, and the next check re-evaluates them.
            if (TabConversationsSettingHandler.Instance.TabSettingInProgress)
            {
                return;
            }
            switch (newState)
            {
                case CCBarTabState.NonTabbed:
                    HandleNonTabbedState();
                    break;
                case CCBarTabState.Host:
                    HandleHostState();
                    break;
                case CCBarTabState.Tabbed:
                    HandleTabbedState();
                    break;
                case CCBarTabState.Unknown:
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleCCBarTabStateChange for unknown state");
                    break;
            }
            // The controller state is logged after every request, including Unknown and ignored
            // transitions.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + CCBarTabStateController.Instance.ToString());
        }

        private void HandleHostState()
        {
            // Here default(CCBarTabState) is the bar's initial state. Host is reached only from
            // that state, NonTabbed or Tabbed, and any other state leaves the bar unchanged.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleHostState oldState=" + conversationBar.TabState.ToUserString());
            //
            // We should only get a HOST from NonTabbed (in the case of a resize), or TABBED in the case where we hide the bar.
            //
            if (this.conversationBar.TabState == CCBarTabState.NonTabbed || this.conversationBar.TabState == default(CCBarTabState))
            {
                //
                // If we're going NON-TABBED -> HOST - this is a normal call control bar display.  Update its state.
                //
                this.conversationBar.TabState = CCBarTabState.Host;
                //
                // Store HOST state
                //
                ILyncAddinConversation hostConversation = (ILyncAddinConversation)this.conversationBar.MyConversation;
                // This records this bar as the host, keyed by its native conversation window
                // handle.
                CCBarTabStateController.Instance.UpdateHostCallControlBar(this.conversationBar, hostConversation.NativeConversationWindow.Handle);
                PoppedOut = false;
                conversationBar.NeedToMinimizeIMPane = false;
                conversationBar.UpdateDraggingArea();
            }
            else if (this.conversationBar.TabState == CCBarTabState.Tabbed)
            {
                //
                // If we're going TABBED -> HOST - this is a normal call control bar display.  Update its state and display it.
                //
                this.conversationBar.TabState = CCBarTabState.Host;
                //
                // Store HOST state
                //
                ILyncAddinConversation hostConversation = (ILyncAddinConversation)this.conversationBar.MyConversation;
                CCBarTabStateController.Instance.UpdateHostCallControlBar(this.conversationBar, hostConversation.NativeConversationWindow.Handle);
                // Leaving tabbed mode for host invalidates the tab ids held by all conversations.
                this.conversationManager.ClearTabIdsFromConversations();
                conversationBar.NeedToMinimizeIMPane = false;
                conversationBar.ShowCallControlBarWindow();
                PoppedOut = false;
                conversationBar.UpdateDraggingArea();
            }
        }

        private void HandleNonTabbedState()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleNonTabbedState oldState=" + conversationBar.TabState.ToUserString());

            // TabId is cleared first, so a later PopoutHostOrTabbedWindow call for this
            // conversation takes the empty-id branch and only refreshes automation ids.
            conversationBar.MyConversation.TabId = string.Empty;

            if (conversationBar.TabState == CCBarTabState.Host)
            {
                ToggleState togState = CCBarAutomationHandler.IMButtonToggleState((LyncAddinConversation)this.conversationBar.MyConversation);

                // The Lync button can report Indeterminate right after the host window changes.
                // The IM pane decision is then deferred 300 ms, but TabState below still becomes
                // NonTabbed immediately.
                if (togState.Equals(ToggleState.Indeterminate))
                {
                    //we haven't got the real toggle state yet - postpone
                    //process
                    retryToggleStateContext = System.Threading.SynchronizationContext.Current;
                    RetryToggleStateTimer = new Timer();
                    RetryToggleStateTimer.Interval = 300d;
                    RetryToggleStateTimer.Elapsed += RetryToggleStateTimer_Elapsed;
                    RetryToggleStateTimer.Start();
                }
                else
                {
                    HostHideIMPane(togState);
                }
                //
                // We are going from HOST to NONTABBED.  No further display needed.
                //
                this.conversationBar.TabState = CCBarTabState.NonTabbed;
                //Check for number of particpants since participatn change is been ignored in tabbed process.
                conversationBar.MyCCBarHandler.UpdateBarForNumberOfParticpants();

                // The bar is shown only when it is hidden, which avoids re-showing a visible
                // window.
                if (!this.conversationBar.IsVisible)
                {
                    conversationBar.ShowCallControlBarWindow();
                }
            }
            else if (this.conversationBar.TabState == CCBarTabState.Tabbed || this.conversationBar.TabState == default(CCBarTabState))
            {
                //
                // The checks below ensure that the call control bar is properly sized based on the IM window 
                // being open or not.  If that does not happen, the bar is hidden when non-tabbed.  It will
                // be shown again when the call connects.
                // 
                if (!this.conversationBar.HideIMPane())
                {
                    // ForceHideIMPane is a one-shot request. It is consumed here and carried
                    // forward as NeedToMinimizeIMPane for the now non-tabbed bar.
                    if (conversationBar.ForceHideIMPane)
                    {
                        conversationBar.ForceHideIMPane = false;
                        conversationBar.NeedToMinimizeIMPane = true;
                    }
                    conversationBar.ShowCallControlBarWindow();
                }
                this.conversationBar.TabState = CCBarTabState.NonTabbed;

                //
                // If a host call control bar is present, the pop out button exists.
                //
                if (CCBarTabStateController.Instance.HasBarWithState(CCBarTabState.Host))
                {
                    // PopButtonExists is set only when a host bar exists. It is never reset in
                    // this class.
                    PopButtonExists = true;
                }
            }

            conversationBar.UpdateDraggingArea();

            //If popped out IM take window id.
            ILyncAddinConversation conversation = (ILyncAddinConversation)conversationBar.MyConversation;
            if (conversation != null && conversation.NativeConversationWindow != null)
            {
                conversationBar.AutoHandler.UpdatePaneId(conversation.NativeConversationWindow.Handle);
            }
            //Update Lync call control accordnigly.
            conversationBar.MyCCBarHandler.UpdateState(conversationBar.MyCCBarHandler.MyState);

            // Every non-tabbed transition ends by marking the pop-out as finished, whatever the
            // previous state was.
            PopoutInProgress = false;
            PoppedOut = true;
            NeedPopOut = false;
        }

        private void HandleTabbedState()
        {
            // Repeated Tabbed requests are no-ops. Tabbed also needs a host bar, because the tabs
            // live in the host window.
            if (this.conversationBar.TabState == CCBarTabState.Tabbed)
            {
                return;
            }
            if (CCBarTabStateController.Instance.HostCallControlBar == null)
            {
                return;
            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleTabbedState oldState=" + conversationBar.TabState.ToUserString());

            //
            // We should get a TABBED only from NON-TABBED, HOST or the initial state
            //
            if (this.conversationBar.TabState == CCBarTabState.NonTabbed || this.conversationBar.TabState == CCBarTabState.Host)
            {
                //
                // Going to TABBED - this is a normal call control bar and IM alert window
                // display.
                //
                this.conversationBar.TabState = CCBarTabState.Tabbed;

                PoppedOut = false;

                //
                // Only do this if the call control bar is in the visible tree.  During the init process inside
                // Lync, the conversation order is not decided yet and hiding the window will mess up the 
                // ordering.
                //
                if (this.conversationBar.IsLoaded)
                {
                    CCBarTabStateController.Instance.UpdateAutomationIds();
                    this.conversationBar.HideCallControlBarWindow();
                }
            }
            else if (this.conversationBar.TabState == default(CCBarTabState))
            {
                //
                // Going from the initial state to TABBED while the host window is active, we only need to store
                // the state and point the automation at the host pane, do not touch the call control bar window.
                //
                this.conversationBar.TabState = CCBarTabState.Tabbed;

                PoppedOut = false;

                // From the initial state, automation is pointed at the host pane rather than this
                // bar's own window.
                this.conversationBar.AutoHandler.UpdatePaneId(CCBarTabStateController.Instance.HostCallControlBarHandle);
                CCBarTabStateController.Instance.FindAndUpdateSelectedItem();
            }
        }

        /// <summary>
        /// Check if we are Going from non tabbeed to tabbed or Tabbed to Non tabbed mode.
        /// </summary>
        public void UpdateCallBarTabState()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateCallBarState");
            //Make chnages only when multiple moc.
            if (!TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled)
            {
                return;
            }
            /*Respond only if MoC window is open
             Making var true only when bar is poping out or poe in.
             */
            if (!this.conversationBar.MyConversation.IsClientConversationWindowStillExist() ||
                this.conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
            {
                return;
            }
            conversationBar.AutoHandler.UpdateTabState();
        }
        /// <summary>
        /// Update all callbar state nad control handles if num of moc window > 1
        /// And call conversation bar open.
        /// </summary>
        public void CheckBarForTabStateChange()
        {
            // The guards run from cheapest to costliest. Each one stops the check before any
            // automation call.
            if (!TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled)
            {
                return;
            }
            /* If onTabModeChange is true, return because onScreenSharingToTabmode is to be set to false if 
                call returns from ontabmode change (radio painel on/off) where UpdateCallControlFocus() is called
             */
            if (TabConversationsSettingHandler.Instance.TabSettingInProgress)
            {
                return;
            }
            /*Normal call control bar process is stopped, until MoC is not returned.
            Making var true only when bar is poping out or poe in.
            */
            if (!this.conversationBar.MyConversation.IsClientConversationWindowStillExist() ||
                this.conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
            {
                return;
            }

            /*EDGE : One Call Control bar exist and it is NonTabbed then no other
            process to be done.
             */
            if (CCBarTabStateController.Instance.Count == 1 && conversationBar.TabState == CCBarTabState.NonTabbed)
            {
                return;
            }

            // A visible native window is checked against the tab list. A hidden one is assumed to
            // be a tab inside the host.
            if (this.conversationBar.IsOwnNativeWindowVisible())
            {
                //
                //Host bar process leave to normal process.
                //
                if (this.conversationBar.TabState == CCBarTabState.NonTabbed && CCBarTabStateController.Instance.HasBarWithState(CCBarTabState.Host))
                {
                    return;
                }
                else
                {
                    conversationBar.AutoHandler.CheckForTabList();
                    CheckBarTabStateForVisibleWindow();
                }
            }
            else
            {
                CheckBarTabStateForHiddenWindow();
            }
        }

        public void CheckBarTabStateForVisibleWindow()
        {
            //Only update controls if MoC Window is open.
            if (!this.conversationBar.MyConversation.IsClientConversationWindowStillExist() ||
                this.conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
            {
                return;
            }
            //
            //Tab call control bar process.
            //
            if (conversationBar.TabState == CCBarTabState.Tabbed || conversationBar.TabState == default(CCBarTabState))
            {
                //Update Btn states
                UpdateCallBarTabState();
            }
            //Send callBar to TABBED as HOST bar is open.
            else if (conversationBar.TabState == CCBarTabState.NonTabbed && CCBarTabStateController.Instance.HasBarWithState(CCBarTabState.Host) == false
                && conversationBar.AutoHandler.IsTabListSet())
            {
                UpdateCallBarTabState();
            }
            else if (conversationBar.TabState == CCBarTabState.Host)
            {
                CheckBarTabStateForHostWindow();
            }
        }

        private void CheckBarTabStateForHostWindow()
        {
            // Without a tab list no tab id can be matched, so the tab state is refreshed and the
            // pop-out is skipped.
            if (!conversationBar.AutoHandler.IsTabListSet())
            {
                UpdateCallBarTabState();
                return;
            }

            if (InACall())
            {
                // Within this class, NeedPopOut is set only here and at the matching line for
                // hidden windows. Only a completed non-tabbed transition clears it.
                NeedPopOut = true;
            }

            if (ShouldBePoppedOut())
                PopoutHostOrTabbedWindow(conversationBar.MyConversation.TabId);
        }

        public void CheckBarTabStateForHiddenWindow()
        {
            //Only update controls if MoC Window is open.
            if (!this.conversationBar.MyConversation.IsClientConversationWindowStillExist() ||
           this.conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
            {
                return;
            }

            //
            //If Host exist and we are not tabbed state.
            if (this.conversationBar.TabState != CCBarTabState.Tabbed &&
                CCBarTabStateController.Instance.HasBarWithState(CCBarTabState.Host))
            {
                // A hidden bar that is not tabbed while a host exists must be one of the host's
                // tabs.
                if (!this.conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
                    HandleCCBarTabStateChange(CCBarTabState.Tabbed);
                return;
            }

            if (InACall())
            {
                NeedPopOut = true;
            }

            if (ShouldBePoppedOut())
                PopoutHostOrTabbedWindow(conversationBar.MyConversation.TabId);
        }

        /// <summary>
        /// Pop-out takes two calls. The first selects the tab through GoToTab and sets
        /// PopoutInProgress. A later call, once that tab is the selected item, pops the window out.
        /// </summary>
        public void PopoutHostOrTabbedWindow(string tabId)
        {
            if (string.IsNullOrEmpty(tabId))
            {
                CCBarTabStateController.Instance.UpdateAutomationIds();
            }
            else
            {
                if (!this.PopoutInProgress)
                {
                    // Only one bar at a time may have a pop-out in progress. Others return and try
                    // again on a later check.
                    if (CCBarTabStateController.Instance.IsAnyTabPoppedOutInProgress())
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Other bar has pop out in progress, returning");
                        return;
                    }
                    this.PopoutInProgress = true;
                    if (!CCBarTabStateController.Instance.GoToTab(tabId))
                    {
                        // If the tab is not in the list, the flag is released so the next check
                        // can start over.
                        this.PopoutInProgress = false;//return when selected id is not present in list.
                        return;
                    }
                }
                else
                {
                    // A match means the earlier GoToTab has taken effect. PopOutSelectedWindow's
                    // result becomes the popped-out flag, so a failed pop-out leaves it false for
                    // a retry.
                    if (tabId.Equals(CCBarTabStateController.Instance.SelectedTabItem))
                    {
                        if (this.PoppedOut == false)
                        {
                            this.PopoutInProgress = false;
                            this.PoppedOut = CCBarTabStateController.Instance.PopOutSelectedWindow();
                        }
                    }
                    else if (!this.PoppedOut)
                    {
                        // Another tab is selected and nothing is popped out yet, so the flag is
                        // cleared and the next call repeats GoToTab.
                        this.PopoutInProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// A visible window that is already popped out never pops out again. A hidden window still
        /// flagged as popped out, with no pop-out running, is treated as stale and reset. Otherwise
        /// NeedPopOut decides.
        /// </summary>
        private bool ShouldBePoppedOut()
        {
            if (TabConversationsSettingHandler.Instance.TabSettingInProgress)
            {
                return false;
            }
            //If IM window is ON display, make popping out false.
            if (this.conversationBar.IsOwnNativeWindowVisible())
            {
                if (this.PoppedOut == true)
                {
                    return false;
                }
            }
            else if (this.PopoutInProgress == false && this.PoppedOut == true)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Window not visible but flag is popped out, resetting flag");
                PoppedOut = false;
            }

            //If everythign is fine, call popping out.
            return this.NeedPopOut;
        }

        /// <summary>
        /// The pane is shrunk only when the client window exists, HideIMPane returns false, the IM
        /// toggle is Off, and the window is taller than 152. Windows of height 152 or less are left
        /// as they are.
        /// </summary>
        private void HostHideIMPane(ToggleState togState)
        {
            if (!conversationBar.MyConversation.ClientConversationWindowIsNull)
            {
                if (!this.conversationBar.HideIMPane())
                {
                    if (togState.Equals(ToggleState.Off))
                    {
                        if (this.conversationBar.MyConversation.ClientConversationWindowHeight > 152)
                        {
                            this.conversationBar.ResizeToMinHeight();
                            if (this.conversationManager.ActiveConversation != null)
                            {
                                // Focus goes back to the active conversation window, if there is
                                // one.
                                Framework.NativeMethods.NativeSetForegroundWindow(this.conversationManager.ActiveConversation.ClientConversationWindowHWND);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Checks for moc window active and connnected
        /// </summary>
        private bool InACall()
        {
            if (conversationBar.MyConversation != null)
            {
                // The "makingcall" comparison is exact and case-sensitive. A null conversation
                // always counts as not in a call.
                if (Framework.AddinConversationState.isInAnActiveCall(conversationBar.MyConversation.State) || "makingcall" == conversationBar.MyConversation.State)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
