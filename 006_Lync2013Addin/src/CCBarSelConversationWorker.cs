/*
 * Finds the selected conversation tab in the call control bar's tab list through UI Automation, on
 * a BackgroundWorker, and passes the result to CCBarTabStateController. UpdateSelectedConversation
 * starts the worker. DoWork reads the bar's conversation, gets a pane id from the automation
 * handler and the selected tab's runtime id, and forwards both to UpdateSelectedItem. When the run
 * ends and the automation handler accepts the result, the bar is refreshed on the WPF dispatcher.
 * The cleanUp flag is shared by the caller's thread and the worker: CleanUp sets it, each step
 * checks it, and references are released at once or by the completion handler if a run is still in
 * flight.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using interop.UIAutomationCore;
using Microsoft.Practices.ServiceLocation;
using Framework;

namespace Lync2013Addin
{
    // worker for thread to handle UpdateSelectedConversation
    public class CCBarSelConversationWorker
    {
        private const string LOGTAG = "CCBarSelConversationWorker: ";
        private CCBarAutomationHandler autoHandler;
        private CCBarTabListElement tabElement;
        private LyncCallControlBar ccBar;
        private CUIAutomation auto;
        private IUIAutomationCacheRequest cacheRequest;
        /// <summary>
        /// Set once by CleanUp and never reset; DoWork, GetAndUpdateSelectedItem and
        /// FindSelectedTab check it, so a run that started before CleanUp stops at its next check.
        /// </summary>
        private bool cleanUp = false;

        private BackgroundWorker UpdateSelectedConversationWorker { get; set; }

        public CCBarSelConversationWorker(CCBarAutomationHandler autoHandler, CUIAutomation auto, IUIAutomationCacheRequest cacheRequest, ICallControlBar bar)
        {
            this.autoHandler = autoHandler;
            // The tab element is captured once here, so a later change to
            // autoHandler.CcBarTabElement is not seen by this worker.
            this.tabElement = autoHandler.CcBarTabElement;
            this.auto = auto;
            this.cacheRequest = cacheRequest;
            // The cast throws InvalidCastException if the bar is some other ICallControlBar
            // implementation.
            this.ccBar = (LyncCallControlBar)bar;
            UpdateSelectedConversationWorker = new BackgroundWorker();
            UpdateSelectedConversationWorker.WorkerSupportsCancellation = true;
            UpdateSelectedConversationWorker.DoWork += new DoWorkEventHandler(UpdateSelectedConversationWorker_DoWork);
            UpdateSelectedConversationWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateSelectedConversationWorker_Completed);
        }

        public void UpdateSelectedConversation()
        {
            try
            {
                // OK to ignore
                if (cleanUp)
                    return;

                // CancelAsync only sets CancellationPending and the worker stays busy until DoWork
                // returns, so RunWorkerAsync on a busy worker throws InvalidOperationException,
                // which the catch below logs.
                if (UpdateSelectedConversationWorker.IsBusy)
                {
                    UpdateSelectedConversationWorker.CancelAsync();

                }
                UpdateSelectedConversationWorker.RunWorkerAsync();
            }
            catch (InvalidOperationException)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"Could not call background worker to update selected conversation");
            }
        }
        public void CleanUp()
        {
            cleanUp = true;
            // While a run is in flight, the release is left to the completion handler, which sees
            // cleanUp set and does the same steps; releasing here would null references that
            // DoWork is still using.
            if (!UpdateSelectedConversationWorker.IsBusy)
            {
                // Removing a newly built delegate works because delegate removal matches on target
                // and method, not on the instance.
                UpdateSelectedConversationWorker.DoWork -= new DoWorkEventHandler(UpdateSelectedConversationWorker_DoWork);
                UpdateSelectedConversationWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(UpdateSelectedConversationWorker_Completed);
                UpdateSelectedConversationWorker.Dispose();
                autoHandler = null;
                tabElement = null;
                ccBar = null;
                auto = null;
                cacheRequest = null;
            }
        }

        private void UpdateSelectedConversationWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // HandleWorkerCompleted judges the finished run, and only a true result triggers a
            // refresh; it runs before the release below nulls autoHandler.
            if (autoHandler.HandleWorkerCompleted("UpdateSelectedConversation worker", e))
            {
                // Send is the highest dispatcher priority, so the refresh runs ahead of other
                // queued dispatcher work.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CCBarTabStateController.Instance.UpdateCCBarForSelectedConversation();
                }), DispatcherPriority.Send);
            }

            // Covers CleanUp having been called while this run was busy, when CleanUp itself
            // skipped the release.
            if (cleanUp)
            {
                UpdateSelectedConversationWorker.DoWork -= new DoWorkEventHandler(UpdateSelectedConversationWorker_DoWork);
                UpdateSelectedConversationWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(UpdateSelectedConversationWorker_Completed);
                UpdateSelectedConversationWorker.Dispose();
                autoHandler = null;
                tabElement = null;
                ccBar = null;
                auto = null;
                cacheRequest = null;
            }
        }

        private void UpdateSelectedConversationWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Logged before the cleanUp check, so every run leaves a trace even after CleanUp.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"UpdateSelectedConversation worker");

            if (cleanUp)
                return;

            GetAndUpdateSelectedItem();
        }

        private void GetAndUpdateSelectedItem()
        {
            if (cleanUp)
                return;

            LyncAddinConversation conv = ((LyncAddinConversation)ccBar.MyConversation);

            // With no conversation or no native conversation the run ends quietly: nothing is
            // updated and nothing is logged.
            if (conv == null || conv.NativeConversation == null)
                return;

            string paneId = autoHandler.GetPaneId(conv.NativeConversationWindow.Handle, false);
            string tabId = FindSelectedTab();

            // Only a complete pair is forwarded; if either lookup returned null it shows up as an
            // empty value in the log line.
            if (tabId != null && paneId != null)
                CCBarTabStateController.Instance.UpdateSelectedItem(tabId, paneId);
            else
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"Did not update selected item TabId= " + tabId + "PaneId= " + paneId);
        }

        private String FindSelectedTab()
        {
            try
            {
                if (cleanUp)
                    return null;

                // A null TabList skips the search and falls through to the final return null.
                if (tabElement.TabList != null)
                {
                    // UI Automation ClassName property
                    IUIAutomationCondition selectedItemCondition = auto.CreatePropertyCondition(30012, "NetUIListViewItem");
                    // UI Automation SelectionItemIsSelected property
                    IUIAutomationCondition s = auto.CreatePropertyCondition(30079, true);
                    // Both conditions must hold: the element's class is a list view item and it is
                    // currently selected.
                    IUIAutomationCondition selectedItemCondition2 = auto.CreateAndCondition(selectedItemCondition, s);
                    // Searches every descendant of the tab list and returns the first match, or
                    // null if none is selected.
                    IUIAutomationElement tabItem = tabElement.TabList.FindFirst(TreeScope.TreeScope_Descendants, selectedItemCondition2);

                    if (tabItem == null)
                        return null;

                    // The runtime id is an int array joined with no separator; for example {42, 7,
                    // 3} becomes "4273".
                    return string.Join(string.Empty, tabItem.GetRuntimeId());
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // A COM failure during the search is logged with its HRESULT and treated the same
                // as finding no selected tab.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"Error at FindSelectedTab() " + e.ErrorCode);
            }
            return null;
        }
    }
}
