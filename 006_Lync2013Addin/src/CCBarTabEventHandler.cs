using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Practices.ServiceLocation;
using interop.UIAutomationCore;
using Galdevia.UCA.Logger;

namespace Lync2013Addin
{
	/// <summary>
	/// Receives UI Automation element-selected events for the call control bar tab list.
	/// Subscribing and unsubscribing run on BackgroundWorkers, and each worker allows only one run
	/// at a time.
	/// </summary>
	public class CCBarTabEventHandler : IUIAutomationEventHandler
	{
		#region Private Members
		private const string LOGTAG = "CCBarTabEventHandler: ";

		private CCBarAutomationHandler autoHandler;
		private CCBarTabListElement tabElement;
		private LyncAddinConversationManager conversationManager;
		private LyncCallControlBar ccBar;
		private CUIAutomation automation;
		private IUIAutomationCacheRequest cacheRequest;
        private bool cleanUp;
        private bool subscribePending;
		#endregion
		#region Private Properties

		/// <summary>
		/// Set true after a handler is added to a tab list and false after unsubscribing. While
		/// true, an unchanged tab list is not subscribed again.
		/// </summary>
		public bool TabListSubscriptionExists { get; set; }

		/// <summary>
		/// BackgroundWorker for subscribing to tab list automation events.
		/// This should be done on worker thread, to not block UI thread.
		/// </summary>
		private BackgroundWorker SubscribeTabListEvents { get; set; }

		/// <summary>
		/// BackgroundWorker for unsubscribing from tab list automation events.
		/// This should be done on worker thread, to not block UI thread.
		/// </summary>
		private BackgroundWorker UnsubscribeTabListEvents { get; set; }
		#endregion
		#region Constructor

		public CCBarTabEventHandler(CCBarAutomationHandler autoHandler, CUIAutomation auto, IUIAutomationCacheRequest cacheRequest, Framework.ICallControlBar bar, Framework.IBootstrapper bootstrapper)
		{
            this.autoHandler = autoHandler;
            this.tabElement = autoHandler.CcBarTabElement;
            this.automation = auto;
            this.cacheRequest = cacheRequest;
            this.ccBar = (LyncCallControlBar)bar;
			this.conversationManager = (LyncAddinConversationManager)bootstrapper.ConversationManager;

			SubscribeTabListEvents = new BackgroundWorker();
			SubscribeTabListEvents.WorkerSupportsCancellation = true;
			SubscribeTabListEvents.DoWork += new DoWorkEventHandler(SubscribeTabListEvents_DoWork);
			SubscribeTabListEvents.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SubscribeTabListEvents_Completed);

			UnsubscribeTabListEvents = new BackgroundWorker();
			UnsubscribeTabListEvents.WorkerSupportsCancellation = true;
			UnsubscribeTabListEvents.DoWork += new DoWorkEventHandler(UnsubscribeTabListEvents_DoWork);
			UnsubscribeTabListEvents.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UnsubscribeTabListEvents_Completed);

            TabListSubscriptionExists = false;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Subscribe to automation events
		/// </summary>
		public void SubscribeToEvents()
		{
			try
			{
                if (cleanUp)
                {
                    return;
                }

				// A busy BackgroundWorker cannot be started again. The request is remembered and
				// rerun from the completed handler. DoWork never checks CancellationPending, so
				// the current run still finishes.
				if (SubscribeTabListEvents.IsBusy)
				{
					SubscribeTabListEvents.CancelAsync();
					subscribePending = true;
					return;
				}
				SubscribeTabListEvents.RunWorkerAsync();
			}
			catch (InvalidOperationException)
			{
				ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Could not call background worker to Subscribe for tabList events");
			}
		}

		/// <summary>
		/// Unsubscribe from automation events
		/// </summary>
		public void UnsubscribeForEvents()
		{
			try
			{
                if (cleanUp)
                {
                    return;
                }

				if (UnsubscribeTabListEvents.IsBusy)
				{
					UnsubscribeTabListEvents.CancelAsync();
				}
				// If the worker is still busy here, RunWorkerAsync throws
				// InvalidOperationException, which the catch below logs.
				UnsubscribeTabListEvents.RunWorkerAsync();
			}
			catch (InvalidOperationException)
			{
				ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Could not call background worker to unsubscribe for tabList events");
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Callback for subscribing on tablist 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SubscribeTabListEvents_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			if (autoHandler != null)
			{
				autoHandler.HandleWorkerCompleted("SubscribeTabListEvents worker", e);
			}
			if (subscribePending && !cleanUp)
			{
				// Cleared before restarting, so several requests made during one run cause only
				// one extra run.
				subscribePending = false;
				SubscribeTabListEvents.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Main method called in the BackgroundWorker.RunWorkerAsync to Subscribe to Lync GUI automation events.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SubscribeTabListEvents_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Subscribe TabList automation event");

                tabElement.SetTabList();

                // Runtime ids identify the element, so equal id sequences mean the tab list is the
                // same one already subscribed.
                if (TabListSubscriptionExists && tabElement.OldTabList != null && tabElement.TabList != null && ((IEnumerable<int>)tabElement.OldTabList.GetRuntimeId()).SequenceEqual((IEnumerable<int>)tabElement.TabList.GetRuntimeId()))//Tablist has not changed do not subscribe again
				{
					ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Old tablist is the same as New tablist -- not subscribing");
					return;
				}

				if (tabElement.TabList != null)
				{
					// Subscribe for tab selection event
					automation.AddAutomationEventHandler(UIA_EventIds.UIA_SelectionItem_ElementSelectedEventId, tabElement.TabList, TreeScope.TreeScope_Subtree, cacheRequest, this);//Subscribe to selection event on new tablist
					TabListSubscriptionExists = true;//Set there is atleast one subscription
				}
                else
                {
					ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "SubscribeTabListEvent tablist should not be null!");
                    TabListSubscriptionExists = false;//This should never happen, all CCTabs must have tablist
                }
                // The new tab list is subscribed before the old handler is removed.
                if (tabElement.OldTabList != null)
				{
					automation.RemoveAutomationEventHandler(UIA_EventIds.UIA_SelectionItem_ElementSelectedEventId, tabElement.OldTabList, this);//Remove subscription of old tablist
				}

                // Nulling OldTabList means a later run never removes a handler from the same old
                // list twice.
                tabElement.OldTabList = null; //When call changes old tablist should be set to null, we never call RemoveAutomationEventHandler with existing OldtabList parameter 
			}
			catch (COMException ex)
			{
				ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error at SubscribeTabListEvents()" + ex.ErrorCode);
			}
		}

		private void UnsubscribeTabListEvents_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			// The worker thread will be recreated when Cleanup is called, so we can cleanup things here.
			autoHandler.HandleWorkerCompleted("UnsubscribeTabListEvents worker", e);
            // cleanUp is only set by CleanUp after it starts this worker, so this branch releases
            // everything once the final unsubscribe has run.
            if (cleanUp)
            {
				UnsubscribeTabListEvents.DoWork -= new DoWorkEventHandler(UnsubscribeTabListEvents_DoWork);
                UnsubscribeTabListEvents.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(UnsubscribeTabListEvents_Completed);
				UnsubscribeTabListEvents.Dispose();
                
				autoHandler = null;
				tabElement = null;
				conversationManager = null;
				ccBar = null;
				automation = null;
				cacheRequest = null;
            }
        }

		private void UnsubscribeTabListEvents_DoWork(object sender, DoWorkEventArgs e)
		{
			ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Unsubscribe Tab List automation event " );
			// Unsubscribe for tab selection event
			if (automation != null && tabElement.TabList != null)
			{
				try
				{
					automation.RemoveAutomationEventHandler(UIA_EventIds.UIA_SelectionItem_ElementSelectedEventId, tabElement.TabList, this);
				}
				catch (COMException ex)
				{
					//in case of fail still clean
					ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error at Unsubscribe Tab List Events errorCode=" + ex.ErrorCode);
				}
			}
			//Prepare to next call 
			tabElement.ResetTabList();
			TabListSubscriptionExists = false; //Reset indicator last tablist was unsubscribed from events
		}

		public void CleanUp()
		{
			// Detaching the completed handler first means a pending resubscribe cannot start after
			// cleanup.
			SubscribeTabListEvents.DoWork -= new DoWorkEventHandler(SubscribeTabListEvents_DoWork);
			SubscribeTabListEvents.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(SubscribeTabListEvents_Completed);
			SubscribeTabListEvents.Dispose();

			// Run a worker to unsubscribe and really remove everything in UnsubscribeTabListEvents_Completed
			try
			{
				// If an unsubscribe is already running, its completed handler does the release
				// once cleanUp is true.
				if (!UnsubscribeTabListEvents.IsBusy)
				{
					UnsubscribeTabListEvents.RunWorkerAsync();
				}
                // From here on, SubscribeToEvents, UnsubscribeForEvents and HandleAutomationEvent
                // return at once.
                cleanUp = true;
            }
            catch (InvalidOperationException)
            {
				// The worker could not be started, so everything is released here instead of in
				// the completed handler.
				ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Cleanup: Could not call background worker to unsubscribe for tabList events");
				UnsubscribeTabListEvents.DoWork -= new DoWorkEventHandler(UnsubscribeTabListEvents_DoWork);
				UnsubscribeTabListEvents.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(UnsubscribeTabListEvents_Completed);
				UnsubscribeTabListEvents.Dispose();

				autoHandler = null;
				tabElement = null;
				conversationManager = null;
				ccBar = null;
				automation = null;
				cacheRequest = null;
            }
		}
        #endregion

		#region IUIAutomationEventHandler Members

		public void HandleAutomationEvent(IUIAutomationElement sender, int eventId)
		{
            if (cleanUp)
            {
                return;
            }

            // Selection events are ignored while the conversation window is gone or being
            // destroyed, because they no longer relate to a live conversation.
            if (!ccBar.MyConversation.IsClientConversationWindowStillExist() || ccBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
            {
                return;
            }

			if (eventId == UIA_EventIds.UIA_SelectionItem_ElementSelectedEventId)
			{
				// When the tab array no longer matches the tab list, tab ids are cleared and the
				// list is read again instead of updating the selection.
				if (tabElement.TabArrayOutOfSync())//Update tabids, Check if in ccbar there is some tab in idle state
				{
					conversationManager.ClearTabIdsFromConversations();
					tabElement.SetTabList();
				}
				else
				{
					autoHandler.UpdateSelectedConversation();
				}
			}
		}

		#endregion
	}
}
