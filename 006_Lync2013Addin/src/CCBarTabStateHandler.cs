/*
 * Reacts to changes in the native conversation window's tab state for one call control bar, moving
 * the bar between NonTabbed, Host and Tabbed and adjusting its visibility, tab list subscription,
 * pane id and IM pane. HandleCCBarTabStateChange sends a new state to one handler per state, and
 * each handler reads the bar's current TabState before overwriting it, so the old state decides
 * which steps run. The Check methods are called repeatedly, delegate detection to the bar's
 * AutoHandler, and decide whether a conversation must be popped out of the tabbed host through the
 * shared CCBarTabStateController. The PopoutInProgress, PoppedOut and NeedPopOut flags carry
 * pop-out progress from one check to the next.
 */
using System;
using System.Diagnostics;
using System.Windows.Automation;
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using Microsoft.Lync.Model;
using Microsoft.Practices.ServiceLocation;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Lync2013Addin
{
    /// <summary>
    /// Handles conversation window's state to make required changes in CCBar layout
    /// </summary>
    public class CCBarTabStateHandler
    {
        /// <summary>
        /// Prefix for the log line written after each handled state change; the other messages in
        /// this class spell the class name out inline.
        /// </summary>
        private const string LOGTAG = "CCBarTabStateHandler: ";

        /// <summary>
        /// Reference to CCBar
        /// </summary>
        private LyncCallControlBar conversationBar;
        
        /// <summary>
        /// Reference to conversation manager
        /// </summary>
        private LyncAddinConversationManager conversationManager;

        /// <summary>
        /// Retries reading the IM button toggle state after a short delay when it was indeterminate.
        /// </summary>
        private Timer RetryToggleStateTimer = null;

		/// <summary>
		/// Set true in PopoutHostOrTabbedWindow once GoToTab is requested; cleared when that call
		/// fails, when the pop-out is attempted, when the target tab is not selected and nothing
		/// was popped out, or when the bar reaches NonTabbed state.
		/// </summary>
		public bool PopoutInProgress { get; set; }

        /// <summary>
        /// Set true on reaching NonTabbed or when PopOutSelectedWindow succeeds; reset on becoming
        /// Host or Tabbed, and by ShouldBePoppedOut when the window is hidden with no pop-out in
        /// progress.
        /// </summary>
        public bool PoppedOut { get; set; }

        /// <summary>
        /// Raised by the host and hidden-window checks while the conversation is in an active call
        /// or "makingcall" state; cleared only in HandleNonTabbedState, and returned as the final
        /// answer of ShouldBePoppedOut.
        /// </summary>
        public bool NeedPopOut { get; set; }

        public bool PopButtonExists { get; set; }

        #region Public methods
        
        /// <summary>
        /// CCBarTabStateHandler constructor
        /// </summary>
        /// <param name="bar">Reference to CCBar</param>
        /// <param name="bootstrapper">Reference to bootstrapper</param>
        public CCBarTabStateHandler(LyncCallControlBar bar, IBootstrapper bootstrapper)
        {
            conversationBar = bar;
            // The cast throws InvalidCastException if the bootstrapper's conversation manager is
            // any other type.
            conversationManager = (LyncAddinConversationManager)bootstrapper.ConversationManager;
        }

        /// <summary>
        /// Runs once on a timer thread 300 ms after HandleNonTabbedState read an Indeterminate IM
        /// toggle state; it stops and unhooks itself so it cannot fire again, then queues the
        /// second read and HostHideIMPane onto the bar's dispatcher thread.
        /// </summary>
        private void RetryToggleStateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarTabStateHandler: Attemping second try to get IMToggleState");
            RetryToggleStateTimer.Stop();
            RetryToggleStateTimer.Elapsed -= RetryToggleStateTimer_Elapsed;

            conversationBar.Dispatcher.BeginInvoke(new Action(() =>
            {
                var togState = CCBarAutomationHandler.IMButtonToggleState(((LyncAddinConversation) conversationBar.MyConversation));
                HostHideIMPane(togState);
            }));
            // Clearing the field lets a later Host to NonTabbed transition create a fresh timer.
            RetryToggleStateTimer = null;
        }

        /// <summary>
        /// Handles conversation window's state to make required changes in CCBar layout
        /// </summary>
        /// <param name="newState">conversation window's new state</param>
        public void HandleCCBarTabStateChange(CCBarTabState newState)
        {
          
            // While the tabbed conversation setting is changing, every new state is dropped and
            // the bar keeps its old TabState.
            if (TabConversationsSettingHandler.Instance.TabSettingInProgress)
                return;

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
                // Unknown is only logged; TabState is left unchanged.
                case CCBarTabState.Unknown:
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                                                                        "CCBarTabStateHandler: HandleCCBarTabStateChange for unknown state");
                    break;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + CCBarTabStateController.Instance);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Handles host state changes
        /// </summary>
        private void HandleHostState()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarTabStateHandler: HandleHostState oldState=" + conversationBar.TabState.ToUserString());
            // From NonTabbed or Unknown the bar becomes the host: it registers itself with the
            // controller by its native window handle and subscribes to tab list events. Host to
            // Host does nothing.
            if (conversationBar.TabState == CCBarTabState.NonTabbed || conversationBar.TabState == CCBarTabState.Unknown)
            {
                conversationBar.TabState = CCBarTabState.Host;
				LyncAddinConversation currentConv = (LyncAddinConversation)conversationBar.MyConversation;
                CCBarTabStateController.Instance.UpdateHostCallControlBar(conversationBar, currentConv.NativeConversationWindow.Handle);
                conversationBar.AutoHandler.SubscribeForTabListEvents();
                PoppedOut = false;
                conversationBar.NeedToMinimizeIMPane = false;
				conversationBar.UpdateDraggingArea();
            }
            else if (conversationBar.TabState == CCBarTabState.Tabbed)
            {
                conversationBar.TabState = CCBarTabState.Host;
				LyncAddinConversation currentConv = (LyncAddinConversation)conversationBar.MyConversation;
                CCBarTabStateController.Instance.UpdateHostCallControlBar(conversationBar, currentConv.NativeConversationWindow.Handle);
                conversationManager.ClearTabIdsFromConversations();
                conversationBar.AutoHandler.SubscribeForTabListEvents();
                conversationBar.NeedToMinimizeIMPane = false;
                conversationBar.ShowCallControlBarWindow();
                PoppedOut = false;
				conversationBar.UpdateDraggingArea();

            }
        }

        /// <summary>
        /// Handles non-tabbed state changes
        /// </summary>
        private void HandleNonTabbedState()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarTabStateHandler: HandleNonTabbedState oldState=" + conversationBar.TabState.ToUserString());
            // The conversation leaves any tab, so its tab id is cleared first whatever the old
            // state was.
            conversationBar.MyConversation.TabId = string.Empty;
            
			if (conversationBar.TabState == CCBarTabState.Host)
			{
                // Leaving Host state, the IM pane is hidden or resized only once the IM button's
                // toggle state is known.
                var togState = CCBarAutomationHandler.IMButtonToggleState(((LyncAddinConversation) conversationBar.MyConversation));

	            // When the state is Indeterminate the retry is queued and the steps below continue
	            // at once, so HostHideIMPane runs later, after TabState is already NonTabbed.
	            if (togState.Equals(ToggleState.Indeterminate))
	            {
	                // second try on delay to get a valid togState for IM button
                    RetryToggleStateTimer = new Timer();
	                RetryToggleStateTimer.Interval = 300;
                    RetryToggleStateTimer.Elapsed += RetryToggleStateTimer_Elapsed;
	                RetryToggleStateTimer.Start();
	            }
	            else
	            {
	                HostHideIMPane(togState);
	            }
                
                // No longer the host, the bar stops listening for tab list events, recomputes its
                // layout for the participant count and is shown if hidden.
                conversationBar.TabState = CCBarTabState.NonTabbed;
                conversationBar.AutoHandler.UnsubscribeForTabListEvents();
                conversationBar.MyCCBarHandler.UpdateBarForNumberOfParticpants();
                if (!conversationBar.IsVisible)
                {
                    conversationBar.ShowCallControlBarWindow();
                }
            }
            else if (conversationBar.TabState == CCBarTabState.Tabbed || conversationBar.TabState == CCBarTabState.Unknown)
            {
                // From Tabbed or Unknown the bar is shown only when HideIMPane returns false; a
                // pending ForceHideIMPane request is then turned into NeedToMinimizeIMPane.
                // NonTabbed to NonTabbed skips both branches and runs only the common steps below.
                if (!conversationBar.HideIMPane())
                {
                    if (conversationBar.ForceHideIMPane)
                    {
                        conversationBar.ForceHideIMPane = false;
                        conversationBar.NeedToMinimizeIMPane = true;
                    }

                    conversationBar.ShowCallControlBarWindow();
                }
                conversationBar.TabState = CCBarTabState.NonTabbed;
            }
            // Runs for every old state.
            conversationBar.UpdateDraggingArea();

			LyncAddinConversation currentConv = (LyncAddinConversation)conversationBar.MyConversation;
			if(currentConv != null && currentConv.NativeConversationWindow != null)
			{
				// The pane id is refreshed only when the native conversation window object exists.
				conversationBar.AutoHandler.UpdatePaneId(currentConv.NativeConversationWindow.Handle);
			}

			// Reaching NonTabbed finishes any pop-out: progress and need flags are cleared and
			// PoppedOut is set, so ShouldBePoppedOut returns false while the window stays visible.
			PopoutInProgress = false;
			PoppedOut = true;
			NeedPopOut = false;
        }

        /// <summary>
        /// Handles tabbed state changes
        /// </summary>
        private void HandleTabbedState()
        {
            // Nothing happens if the bar is already Tabbed or if the controller has no host bar
            // registered.
            if (conversationBar.TabState == CCBarTabState.Tabbed)
                return;

            if (CCBarTabStateController.Instance.HostCallControlBar == null)
                return;

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarTabStateHandler: HandleTabbedState oldState=" + conversationBar.TabState.ToUserString());
            // From NonTabbed or Host the bar is hidden and automation ids refreshed only when the
            // WPF window is loaded; otherwise just the state and flag change.
            if (conversationBar.TabState == CCBarTabState.NonTabbed || conversationBar.TabState == CCBarTabState.Host)
            {
                conversationBar.TabState = CCBarTabState.Tabbed;
                PoppedOut = false;
                if (conversationBar.IsLoaded)
                {
                    CCBarTabStateController.Instance.UpdateAutomationIds();
                    conversationBar.HideCallControlBarWindow();
                }
            }
            else if (conversationBar.TabState == CCBarTabState.Unknown)
            {
                // From Unknown the pane id is read from the host bar's window handle rather than
                // this bar's own window, then the controller locates the selected tab item again.
                conversationBar.TabState = CCBarTabState.Tabbed;
                PoppedOut = false;
                conversationBar.AutoHandler.UpdatePaneId(CCBarTabStateController.Instance.HostCallControlBarHandle);
                CCBarTabStateController.Instance.FindAndUpdateSelectedItem();
            }
        }
        #endregion

        #region UpdateState, re-check and pop-out
        
        /// <summary>
        /// Updates conversation window's tab state if format is changed from either Tabbed to MSWindow or vice-versa. 
        /// i.e. it checks for tab state change if the new window is Native client with IM active.
        /// </summary>
        public void UpdateCallBarTabState()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarTabStateHandler: UpdateCallBarState");

            // Returns early when tabbed conversations are off or the native window is gone or
            // being destroyed; the actual detection is done by the AutoHandler's tab state worker.
            if (!TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled)
                return;

            if (!conversationBar.MyConversation.IsClientConversationWindowStillExist() || conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
            {
                return;
            }

            var windowHandle = conversationBar.MocWindHandle;

            conversationBar.AutoHandler.UpdateTabState();
        }

        /// <summary>
        /// Check conversation window for its presence in Tab, Host, Non-tab state
        /// </summary>
        public void CheckBarForTabStateChange()
        {
            // Guards run in order: setting enabled, no setting change in progress, native window
            // still alive.
            if (!TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled)
                return;

            if (TabConversationsSettingHandler.Instance.TabSettingInProgress)
			    return;

            if (!conversationBar.MyConversation.IsClientConversationWindowStillExist() || conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
            {
                return;
            }

            // CheckForTabList runs before the visibility test, so it happens on both the visible
            // and the hidden path.
            conversationBar.AutoHandler.CheckForTabList();
            
            if (conversationBar.IsOwnNativeWindowVisible())
            {
                CheckBarTabStateForVisibleWindow();
            }
            else
            {
                CheckBarTabStateForHiddenWindow();
            }
        }

        /// <summary>
        /// Checks and handles event if conversation window is a visible window
        /// </summary>
        public void CheckBarTabStateForVisibleWindow()
        {
            if (!conversationBar.MyConversation.IsClientConversationWindowStillExist() || conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
			{
                return;
			}

            // Tabbed or Unknown always re-detects; NonTabbed re-detects only when no bar holds
            // Host state and this bar's tab list is set; Host goes to the host-specific check.
            if (conversationBar.TabState == CCBarTabState.Tabbed ||
                conversationBar.TabState == CCBarTabState.Unknown)
            {
                UpdateCallBarTabState();
            }
            else if (conversationBar.TabState == CCBarTabState.NonTabbed
                && !CCBarTabStateController.Instance.HasBarWithState(CCBarTabState.Host)
                && conversationBar.AutoHandler.IsTabListSet())
            {
                UpdateCallBarTabState();
            }
            else if (conversationBar.TabState == CCBarTabState.Host)
            {
                CheckBarTabStateForHostWindow();
            }
        }

        /// <summary>
        /// Checks and handles event if conversation window is visible and having Host state
        /// </summary>
        private void CheckBarTabStateForHostWindow()
        {
            // if user pops out Host window without popping in tabs, need to resubscribe without other Host window is poped in.
            if (!conversationBar.AutoHandler.TabListSubscriptionExists())
            {
                conversationBar.AutoHandler.SubscribeForTabListEvents();
            }

            // If the host lost its tab list the state is re-detected; otherwise an active or
            // outgoing call raises NeedPopOut and the window is popped out when ShouldBePoppedOut
            // agrees.
            if (!conversationBar.AutoHandler.IsTabListSet())
            {
                UpdateCallBarTabState();
            }
            else
            {
                if (conversationBar.MyConversation != null)
                {
                    // "makingcall" is compared as a literal against the conversation's State
                    // string.
                    if (AddinConversationState.isInAnActiveCall(conversationBar.MyConversation.State) ||
                        "makingcall" == conversationBar.MyConversation.State)
                    {
                        NeedPopOut = true;
                    }
                }

                if (ShouldBePoppedOut())
                {
                    PopoutHostOrTabbedWindow(conversationBar.MyConversation.TabId);
                }
            }
        }

        /// <summary>
        /// Checks and handles event if conversation window is hidden
        /// </summary>
        public void CheckBarTabStateForHiddenWindow()
        {
            if (!conversationBar.MyConversation.IsClientConversationWindowStillExist() || conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
			{
                return;
			}
                

            // A hidden, non-tabbed window while some bar holds Host state is treated as moved into
            // the host's tabs.
            if (conversationBar.TabState != CCBarTabState.Tabbed &&
                CCBarTabStateController.Instance.HasBarWithState(CCBarTabState.Host))
            {
                if (!conversationBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
                {
                    HandleCCBarTabStateChange(CCBarTabState.Tabbed);
                }
            }
            else
            {
                // Otherwise the same call-based pop-out path as the host check is taken.
                if (conversationBar.MyConversation != null)
                {
                    if (AddinConversationState.isInAnActiveCall(conversationBar.MyConversation.State) ||
                        "makingcall" == conversationBar.MyConversation.State)
                    {
                        NeedPopOut = true;
                    }
                }
                if (ShouldBePoppedOut())
                {
                    PopoutHostOrTabbedWindow(conversationBar.MyConversation.TabId);
                }
            }
        }
        
        /// <summary>
        /// Handles for popping out the Host or Tabbed window
        /// </summary>
        /// <param name="tabId">Tab Id</param>
        public void PopoutHostOrTabbedWindow(string tabId)
        {
            // With a null or empty tab id only the automation ids are refreshed; the pop-out flags
            // are left unchanged.
            if (string.IsNullOrEmpty(tabId))
            {
                CCBarTabStateController.Instance.UpdateAutomationIds();
                return;
            }
                
            // Works over repeated calls. For tab "t1": the first call, with nothing in progress
            // and GoToTab succeeding, sets PopoutInProgress and returns; a later call, once
            // SelectedTabItem equals "t1" and PoppedOut is false, clears PopoutInProgress and
            // stores the PopOutSelectedWindow result in PoppedOut.
            if (!PopoutInProgress)
            {
                // Only one bar may pop out at a time; this bar waits until the other finishes.
                if (CCBarTabStateController.Instance.IsAnyTabPoppedOutInProgress())
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarTabStateHandler: Other bar has pop out in progress, returning");
                    return;
                }
                PopoutInProgress = true;
                if (!CCBarTabStateController.Instance.GoToTab(tabId))
                {
                    PopoutInProgress = false;
                    return;
                }
            }
            else if (tabId.Equals(CCBarTabStateController.Instance.SelectedTabItem))
            {
                if (!PoppedOut)
                {
                    PopoutInProgress = false;
                    PoppedOut = CCBarTabStateController.Instance.PopOutSelectedWindow();
                }
            }
            else
            {
                // The target tab is not selected yet; clearing the progress flag makes the next
                // call retry GoToTab.
                if (!PoppedOut)
                {
                    PopoutInProgress = false;
                }
            }
        }


        /// <summary>
        /// Check conversation window whether it should be popped out or not
        /// </summary>
        /// <returns>true if window is required to be popped out else false</returns>
        private bool ShouldBePoppedOut()
        {
            // No pop-out while the tab setting is changing.
            if (TabConversationsSettingHandler.Instance.TabSettingInProgress)
                return false;

            //True-> Client conv is Visible on the screen
            if (conversationBar.IsOwnNativeWindowVisible())
            {
                if (PoppedOut)
                {
                    return false; }
            }
            else
            {
                // A hidden window cannot be popped out, so a PoppedOut flag without a pop-out in
                // progress is reset before NeedPopOut is returned.
                if (!PopoutInProgress && PoppedOut)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarTabStateHandler: Window not visible but flag is popped out, resetting flag");
                    PoppedOut = false;
                }
            }

            return NeedPopOut;
        }
        /// <summary>
        /// Acts only when the native window exists and HideIMPane returns false; the bar then
        /// shrinks to its minimum height only if the IM button is Off and the native window is
        /// taller than 152.
        /// </summary>
        private void HostHideIMPane(ToggleState togState)
        {
            if (!conversationBar.MyConversation.ClientConversationWindowIsNull &&
                !conversationBar.HideIMPane())
            {
                if (togState.Equals(ToggleState.Off) && conversationBar.MyConversation.ClientConversationWindowHeight > (152))
                {
                    conversationBar.ResizeToMinHeight();
                }
            }
        }
        
        #endregion
    }
}
