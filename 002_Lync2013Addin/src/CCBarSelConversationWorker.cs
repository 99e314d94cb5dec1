/*
 * Keeps the call control bar's selected-item state in step with its conversation window by running
 * a UI Automation lookup on a background worker. UpdateSelectedConversation starts the worker, or,
 * if a run is in progress, asks it to cancel and flags a restart that the completion handler
 * carries out. Each run reads the pane id of the bar's conversation window and the runtime id of
 * the selected tab, then passes both to CCBarTabStateController. When the automation handler
 * accepts the result, the completion handler asks the controller, on the application dispatcher,
 * to refresh the bar. CleanUp sets a flag that stops further work and tears down at once when
 * idle, or else from the completion handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Framework;
using interop.UIAutomationCore;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public class CCBarSelConversationWorker
    {
        #region Fields

        private const string LOGTAG = "CCBarSelConversationWorker: ";
        private CCBarAutomationHandler autoHandler;
        private CCBarTabListElement tabElement;
        private LyncCallControlBar ccBar;
        private CUIAutomation auto;
        private IUIAutomationCacheRequest cacheRequest;
        /// <summary>
        /// Set only by CleanUp and never cleared; every entry point checks it so that no run starts
        /// or does work once teardown has begun.
        /// </summary>
        private bool cleanUp;
        /// <summary>
        /// Set when an update is requested during a busy run and consumed by the completion
        /// handler, so a burst of requests collapses into at most one follow-up run.
        /// </summary>
        private bool restartPending;

        #endregion

        #region Properties

        private BackgroundWorker UpdateSelectedConversationWorker { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Constructer to instantiate UpdateSelectedConversationWorker
        /// </summary>
        /// <param name="autoHandler">Instance of CCBarAutomationHandler class</param>
        /// <param name="auto">Automation class instance</param>
        /// <param name="cacheRequest">CacheRequest using which values are taken from UIAutomation</param>
        /// <param name="bar">Main CallControlBar</param>
        public CCBarSelConversationWorker(CCBarAutomationHandler autoHandler, CUIAutomation auto, IUIAutomationCacheRequest cacheRequest, ICallControlBar bar)
        {
            this.autoHandler = autoHandler;
            // Captured once here; FindSelectedTab searches this element's TabList on every run.
            this.tabElement = autoHandler.CcBarTabElement;
            this.auto = auto;
            this.cacheRequest = cacheRequest;
            // The cast throws InvalidCastException when the bar is any other ICallControlBar
            // implementation.
            this.ccBar = (LyncCallControlBar)bar;

            UpdateSelectedConversationWorker = new BackgroundWorker();
            // Required because UpdateSelectedConversation calls CancelAsync, which throws
            // InvalidOperationException on a worker without cancellation support.
            UpdateSelectedConversationWorker.WorkerSupportsCancellation = true;
            UpdateSelectedConversationWorker.DoWork += UpdateSelectedConversationWorker_DoWork;
            UpdateSelectedConversationWorker.RunWorkerCompleted += UpdateSelectedConversationWorker_Completed;
        }

        /// <summary>
        /// Update selected item in CCBarTabStateController.
        /// </summary>
        public void UpdateSelectedConversation()
        {
            try
            {
                if (this.cleanUp)
                {
                    return;
                }

                // RunWorkerAsync throws while the worker is busy, so a busy worker is asked to
                // stop and the restart is deferred to the completion handler.
                if (UpdateSelectedConversationWorker.IsBusy)
                {
                    UpdateSelectedConversationWorker.CancelAsync();
                    this.restartPending = true;
                    return;
                }

                UpdateSelectedConversationWorker.RunWorkerAsync();
            }
            catch (System.InvalidOperationException)
            {
                // Can come from either RunWorkerAsync or CancelAsync; the request is logged and
                // dropped.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "UpdateSelectedConversationWorker could not be cancelled");
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than swallowed by the general handler below.
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Unexpected UpdateSelectedConversation() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        public void CleanUp()
        {
            this.cleanUp = true;
            if (!UpdateSelectedConversationWorker.IsBusy)
            {
                UpdateSelectedConversationWorker.DoWork -= UpdateSelectedConversationWorker_DoWork;
                UpdateSelectedConversationWorker.RunWorkerCompleted -= UpdateSelectedConversationWorker_Completed;
                UpdateSelectedConversationWorker.Dispose();
                autoHandler = null;
                tabElement = null;
                ccBar = null;
                auto = null;
                cacheRequest = null;
            }
        }

        private void UpdateSelectedConversationWorker_Completed(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The refresh is posted only when HandleWorkerCompleted approves the outcome, and it
            // runs at Send priority on the application dispatcher.
            if (autoHandler.HandleWorkerCompleted("UpdateSelectedConversation worker", e))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CCBarTabStateController.Instance.UpdateCCBarForSelectedConversation();
                }), DispatcherPriority.Send, null);
            }

            if (!this.cleanUp && this.restartPending)
            {
                // The flag is cleared before restarting so that a request arriving during the new
                // run can set it again.
                this.restartPending = false;
                UpdateSelectedConversationWorker.RunWorkerAsync();
            }

            // Clean up if it had been delayed from CleanUp().
            if (this.cleanUp)
            {
                UpdateSelectedConversationWorker.DoWork -= UpdateSelectedConversationWorker_DoWork;
                UpdateSelectedConversationWorker.RunWorkerCompleted -= UpdateSelectedConversationWorker_Completed;
                UpdateSelectedConversationWorker.Dispose();
                autoHandler = null;
                tabElement = null;
                ccBar = null;
                auto = null;
                cacheRequest = null;
            }
        }

        private void UpdateSelectedConversationWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (this.cleanUp)
            {
                return;
            }

            GetAndUpdateSelectedItem();
            // Cancellation is only checked after the lookup, so a cancelled run has already pushed
            // its selection; e.Cancel only marks the outcome for the completion handler.
            if (UpdateSelectedConversationWorker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void GetAndUpdateSelectedItem()
        {
            if (this.cleanUp)
            {
                return;
            }

            // With no conversation, or no native conversation behind it, there is nothing to
            // select and the run ends quietly.
            var conversation = (ILyncAddinConversation)ccBar.MyConversation;
            if (conversation == null || conversation.NativeConversation == null)
            {
                return;
            }

            var assignedToPaneId = autoHandler.GetPaneId(conversation.NativeConversationWindow.Handle, false);
            var assignedToTabId = FindSelectedTab();

            // The controller is updated only when both ids were found; otherwise the missing
            // values are written to the verbose log.
            if (assignedToTabId != null && assignedToPaneId != null)
            {
                CCBarTabStateController.Instance.UpdateSelectedItem(assignedToTabId, assignedToPaneId);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Did not update selected item TabId= " + assignedToTabId + "PaneId= " + assignedToPaneId);
            }
        }

        private string FindSelectedTab()
        {
            try
            {
                if (this.cleanUp)
                {
                    return null;
                }

                if (tabElement.TabList != null)
                {
                    // Together these conditions match the first descendant of the tab list that
                    // has class name NetUIListViewItem and is currently selected.
                    var condition1 = auto.CreatePropertyCondition(UIA_PropertyIds.UIA_ClassNamePropertyId, "NetUIListViewItem");
                    var condition2 = auto.CreatePropertyCondition(UIA_PropertyIds.UIA_SelectionItemIsSelectedPropertyId, true);
                    var andCondition = auto.CreateAndCondition(condition1, condition2);

                    IUIAutomationElement tab = tabElement.TabList.FindFirst(TreeScope.TreeScope_Descendants, andCondition);

                    if (tab == null)
                    {
                        return null;
                    }

                    // The runtime id array is concatenated with no separator, so for example the
                    // elements 42, 7 and 3 become the tab id "4273".
                    return string.Join(string.Empty, tab.GetRuntimeId());
                }
            }
            catch (COMException cex)
            {
                // COM failures during the search are logged with their error code as eight hex
                // digits and fall through to return null.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ComException at FindSelectedTab() code=" + cex.ErrorCode.ToString("X8"));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Unexpected FindSelectedTab() Exception: " + ex.Message);
            }

            // Also reached when the tab list is null, so the caller treats both that case and any
            // logged failure as no selected tab.
            return null;
        }

        #endregion
    }
}
