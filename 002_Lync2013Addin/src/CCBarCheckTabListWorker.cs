/*
 * Runs the tab-list check of a conversation window on a BackgroundWorker, so the UI Automation
 * queries run off the calling thread. CheckTabList starts a run only when none is active and
 * CleanUp has not been called. DoWork asks the automation handler whether the window shows tabs,
 * then sets, refreshes or resets the tab list. The completion handler then hides the IM pane if
 * the bar still asks for it. CleanUp, Release and the completion handler share the cleanUp flag,
 * so teardown waits for a running check to finish.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using interop.UIAutomationCore;
using Framework;
using Galdevia.UCA.Logger;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// Manages the task of checking the conversation window for its tab list: when the window holds tabs, the tab list is
    /// read (and the tab ids assigned); otherwise it is reset. When done, the IM pane is minimized if the bar asked for it.
    /// </summary>
    public class CCBarCheckTabListWorker
    {
        private const string LOGTAG = "CCBarCheckTabListWorker: ";

        private CCBarAutomationHandler autoHandler;

        private LyncCallControlBar ccBar;

        private CUIAutomation auto;

        private IUIAutomationCacheRequest cacheRequest;

        /// <summary>
        /// Set once by CleanUp and never cleared, so after teardown no new check starts and the
        /// next completion releases everything.
        /// </summary>
        private bool cleanUp = false;

        /// <summary>
        /// Gets or sets the BackgroundWorker.
        /// </summary>
        private BackgroundWorker CheckTabListWorker { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CCBarCheckTabListWorker" /> class.
        /// </summary>
        public CCBarCheckTabListWorker(CCBarAutomationHandler autoHandler, CUIAutomation auto, IUIAutomationCacheRequest cacheRequest, ICallControlBar bar, IBootstrapper bootstrapper)
        {
            this.autoHandler = autoHandler;
            this.auto = auto;
            this.cacheRequest = cacheRequest;
            // The cast throws InvalidCastException if the given bar is not a LyncCallControlBar.
            this.ccBar = (LyncCallControlBar)bar;
            CheckTabListWorker = new BackgroundWorker();
            CheckTabListWorker.WorkerSupportsCancellation = true;
            CheckTabListWorker.DoWork += new DoWorkEventHandler(CheckTabListWorker_DoWork);
            CheckTabListWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CheckTabListWorker_Completed);
        }

        /// <summary>
        /// Starts a background thread that checks the conversation window for its tab list.
        /// </summary>
        public void CheckTabList()
        {
            try
            {
                // Requests that arrive while a check runs are dropped, not queued; after CleanUp
                // none start.
                if (cleanUp || CheckTabListWorker.IsBusy)
                    return;

                CheckTabListWorker.RunWorkerAsync();
            }
            catch (InvalidOperationException)
            {
                // RunWorkerAsync throws InvalidOperationException if the worker became busy
                // between the IsBusy check and this call, so such a request is only logged.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "CheckTabListWorker could not be started");
            }
        }

        public void CleanUp()
        {
            cleanUp = true;
            // If a check is running, Release is deferred to CheckTabListWorker_Completed, so the
            // references DoWork uses are not nulled under it.
            if (!CheckTabListWorker.IsBusy)
            {
                Release();
            }
        }

        private void Release()
        {
            // Handlers are detached before Dispose and every reference is dropped, so the worker
            // no longer holds the handler, bar or automation objects.
            CheckTabListWorker.DoWork -= CheckTabListWorker_DoWork;
            CheckTabListWorker.RunWorkerCompleted -= CheckTabListWorker_Completed;
            CheckTabListWorker.Dispose();
            autoHandler = null;
            ccBar = null;
            auto = null;
            cacheRequest = null;
        }

        private void CheckTabListWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (cleanUp)
            {
                Release();
                return;
            }

            // The IM pane is only touched when HandleWorkerCompleted accepts the result and the
            // bar still wants it minimized.
            if (autoHandler.HandleWorkerCompleted("CheckTabList worker", e) && ccBar != null && ccBar.NeedToMinimizeIMPane)
            {
                // the IM pane is minimized once the window's layout is known
                if (ccBar.HideIMPane())
                {
                    // The flag is cleared only after a successful hide, so a failed HideIMPane is
                    // tried again after the next completed check.
                    ccBar.NeedToMinimizeIMPane = false;
                }
            }
        }

        private void CheckTabListWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Checked again on the worker thread because CleanUp may run between
                // RunWorkerAsync and this point; Release nulls auto.
                if (cleanUp || auto == null)
                    return;

                if (autoHandler.TabListExistsInNativeWindow())
                {
                    // The list is read again when it has never been read or when the tab array no
                    // longer matches the window.
                    if (!autoHandler.IsTabListSet() || autoHandler.CcBarTabElement.TabArrayOutOfSync())
                    {
                        autoHandler.CcBarTabElement.SetTabList();
                    }
                }
                else if (autoHandler.IsTabListSet())
                {
                    // The window shows no tabs but a list is still held, so it is cleared; with no
                    // tabs and no list nothing is done.
                    autoHandler.CcBarTabElement.ResetTabList();
                }

                if (CheckTabListWorker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            catch (COMException ce)
            {
                // COM errors are logged at Verbose level with their error code as eight hex
                // digits, and the check ends there.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "ComException at CheckTabListWorker_DoWork() code=" + ce.ErrorCode.ToString("X8"));
            }
            catch (OutOfMemoryException)
            {
                // Rethrown so the catch-all below does not swallow it; BackgroundWorker then hands
                // it to the completed handler as e.Error.
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception is logged and swallowed, so the completed handler sees a
                // normal finish.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, ex, LOGTAG + "Unexpected CheckTabListWorker_DoWork() Exception: " + ex.Message);
            }
        }
    }
}
