/*
 * Runs a background refresh of the bar's tab list and tab ids through the automation handler's tab
 * element. UpdateIds starts the worker, or, if a run is in progress, requests cancellation and
 * sets restartPending so the completion handler starts a fresh run. On completion the handler
 * reports the result to the automation handler, updates the selected tab item and re-runs if a
 * restart is pending. CleanUp sets a flag, and if the worker is busy the unhooking and disposal
 * are left to the completion handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Galdevia.UCA.Logger;
using interop.UIAutomationCore;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public class CCBarUpdateTabIdsWorker
    {
        private BackgroundWorker UpdateTabIdsWorker { get; set; }

        private const string LOGTAG = "CCBarUpdateTabIdsWorker: ";
        private CCBarAutomationHandler autoHandler = null;
        private CUIAutomation auto = null;
        private IUIAutomationCacheRequest cacheRequest = null;
        /// <summary>
        /// Set by CleanUp. Once it is true, UpdateIds and DoWork return at once and the next
        /// completion disposes the worker.
        /// </summary>
        private bool cleanUp = false;
        /// <summary>
        /// Set when UpdateIds is called during a run and consumed once by the completion handler,
        /// so several calls during one run yield a single restart.
        /// </summary>
        private bool restartPending = false;

        public CCBarUpdateTabIdsWorker(CCBarAutomationHandler autoHandler, CUIAutomation auto, IUIAutomationCacheRequest cacheRequest)
        {
            this.autoHandler = autoHandler;
            this.auto = auto;
            this.cacheRequest = cacheRequest;

            UpdateTabIdsWorker = new BackgroundWorker();
            UpdateTabIdsWorker.WorkerSupportsCancellation = true;
            UpdateTabIdsWorker.DoWork += new DoWorkEventHandler(UpdateTabIdsWorker_DoWork);
            UpdateTabIdsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateTabIdsWorker_Completed);
        }

        public void UpdateIds()
        {
            try
            {
                if (cleanUp)
                {
                    return;
                }
                if (UpdateTabIdsWorker.IsBusy)
                {
                    // Cancellation is cooperative: DoWork checks it only between refreshing the
                    // list and assigning ids, so a refresh already under way runs to its end
                    // first.
                    UpdateTabIdsWorker.CancelAsync();
                    restartPending = true;
                    return;
                }
                UpdateTabIdsWorker.RunWorkerAsync();
            }
            catch (InvalidOperationException)
            {
                // RunWorkerAsync and CancelAsync can throw InvalidOperationException, which is
                // logged here and not rethrown.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "UpdateTabIdsWorker could not be cancelled");
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, e, LOGTAG + "Unexpected UpdateIds() Exception: " + e.Message);
            }
        }

        public void CleanUp()
        {
            cleanUp = true;
            // If a run is in progress, disposal is deferred to UpdateTabIdsWorker_Completed, which
            // checks cleanUp.
            if (!UpdateTabIdsWorker.IsBusy)
            {
                UpdateTabIdsWorker.DoWork -= new DoWorkEventHandler(UpdateTabIdsWorker_DoWork);
                UpdateTabIdsWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(UpdateTabIdsWorker_Completed);
                UpdateTabIdsWorker.Dispose();
                autoHandler = null;
                auto = null;
                cacheRequest = null;
            }
        }

        private void UpdateTabIdsWorker_Completed(Object sender, RunWorkerCompletedEventArgs e)
        {

            autoHandler.HandleWorkerCompleted("Update Tab Ids worker", e);
            if (cleanUp)
            {
                UpdateTabIdsWorker.DoWork -= new DoWorkEventHandler(UpdateTabIdsWorker_DoWork);
                UpdateTabIdsWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(UpdateTabIdsWorker_Completed);
                UpdateTabIdsWorker.Dispose();
                autoHandler = null;
                auto = null;
                cacheRequest = null;
            }
            else
            {
                // Runs after every completion that is not a cleanup, whether the run finished or
                // was cancelled.
                CCBarTabStateController.Instance.FindAndUpdateSelectedItem();
                if (restartPending)
                {
                    restartPending = false;
                    UpdateIds();
                }
            }
        }

        private void UpdateTabIdsWorker_DoWork(Object sender, DoWorkEventArgs e)
        {
            try
            {
                if (cleanUp)
                {
                    return;
                }
                autoHandler.CcBarTabElement.RefreshTabList();
                if (UpdateTabIdsWorker.CancellationPending)
                {
                    // Set the e.Cancel flag so that the WorkerCompleted event
                    // knows that the process was cancelled.
                    e.Cancel = true;
                    return;
                }
                autoHandler.CcBarTabElement.AssignTabIds();
            }
            catch (COMException c)
            {
                // COM errors from the automation calls are logged at verbose level with the error
                // code in hex and not rethrown, so the completion handler still runs without an
                // error result.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,LOGTAG + "ComException at UpdateTabIdsWorker_DoWork() code=" + c.ErrorCode.ToString("X8"));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, ex, LOGTAG + "Unexpected UpdateTabIdsWorker_DoWork() Exception: " + ex.Message);
            }
        }

    }
}
