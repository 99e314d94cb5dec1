/*
 * Finds a UI Automation runtime ID for the call control bar's pane from a window handle and stores
 * it as the conversation's PaneId, doing the lookup on a BackgroundWorker. UpdatePaneId starts the
 * worker; if a pass is already running, it asks that pass to cancel and remembers the newest
 * handle, and the completion handler then restarts the worker with it. CleanUp sets a flag that
 * makes UpdatePaneId, DoWork and GetPaneId return early. It releases the worker and references at
 * once when idle, or later in the completion handler when busy. GetPaneId can also be called
 * directly with setPaneId false to read the ID without storing it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using interop.UIAutomationCore;
using Galdevia.UCA.Logger;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// Manages the task of updating the PaneId
    /// </summary>
    public class CCBarUpdatePaneIdWorker
    {
        private CCBarAutomationHandler autoHandler;

        private LyncCallControlBar ccBar;

        private CUIAutomation auto;

        private IUIAutomationCacheRequest cacheRequest;

        private const string LOGTAG = "CCBarUpdatePaneWorker: ";

        /// <summary>
        /// Set only by CleanUp and never cleared, so once set no new lookup starts.
        /// </summary>
        private bool cleanUp = false;

        /// <summary>
        /// Holds only the latest handle requested while the worker was busy; each new request
        /// overwrites it, so handles in between are dropped.
        /// </summary>
        private IntPtr? pendingHandle;

        /// <summary>
        /// Gets or sets the BackgroundWorker.
        /// </summary>
        /// <value>
        /// The BackgroundWorker of the task of getting the CCBar UIAutomationElement.
        /// </value>
        private BackgroundWorker UpdatePaneIdWorker { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CCBarUpdatePaneIdWorker" /> class.
        /// </summary>
        /// <param name="cacheRequest">The cacheRequest.</param>
        public CCBarUpdatePaneIdWorker(CCBarAutomationHandler autoHandler, CUIAutomation auto, IUIAutomationCacheRequest cacheRequest, Framework.ICallControlBar bar)
        {
            this.autoHandler = autoHandler;
            this.auto = auto;
            this.cacheRequest = cacheRequest;
            // Throws InvalidCastException if bar is any other ICallControlBar implementation.
            this.ccBar = (LyncCallControlBar)bar;
            UpdatePaneIdWorker = new BackgroundWorker();
            // Needed because UpdatePaneId cancels a running pass before queuing a newer handle.
            UpdatePaneIdWorker.WorkerSupportsCancellation = true;
            UpdatePaneIdWorker.DoWork += new DoWorkEventHandler(UpdatePaneIdWorker_DoWork);
            UpdatePaneIdWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdatePaneIdWorker_Completed);
        }

        /// <summary>
        /// Starts a background thread to update the Pane Id by obtaining the runtime ID of the CCBar UIAutomationElement.
        /// </summary>
        public void UpdatePaneId(IntPtr handle)
        {
            try
            {
                if (cleanUp)
                    return;

                // Example: A is running, then B and C arrive; each call requests cancellation,
                // pendingHandle ends as C, and once A completes the worker runs with C alone.
                if (UpdatePaneIdWorker.IsBusy)
                {
                    UpdatePaneIdWorker.CancelAsync();
                    pendingHandle = handle;
                    return;
                }
                // RunWorkerAsync throws InvalidOperationException if the worker became busy in the
                // meantime; the catch below logs it and the handle is not queued.
                UpdatePaneIdWorker.RunWorkerAsync(handle);
            }
            catch (InvalidOperationException)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "UpdatePaneIdWorker could not be cancelled");
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, ex, LOGTAG + "Unexpected UpdatePaneId() Exception: " + ex.Message);
            }
        }

        public void CleanUp()
        {
            cleanUp = true;
            // When busy, teardown waits for the completion handler, because nulling auto and ccBar
            // while DoWork runs would make GetPaneId dereference null.
            if (!UpdatePaneIdWorker.IsBusy)
            {
                UpdatePaneIdWorker.DoWork -= UpdatePaneIdWorker_DoWork;
                UpdatePaneIdWorker.RunWorkerCompleted -= UpdatePaneIdWorker_Completed;
                UpdatePaneIdWorker.Dispose();
                autoHandler = null;
                ccBar = null;
                auto = null;
                cacheRequest = null;
            }
        }

        private void UpdatePaneIdWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reported first, while autoHandler is still non-null.
            autoHandler.HandleWorkerCompleted("UpdatePaneId worker", e);
            if (cleanUp)
            {
                UpdatePaneIdWorker.DoWork -= UpdatePaneIdWorker_DoWork;
                UpdatePaneIdWorker.RunWorkerCompleted -= UpdatePaneIdWorker_Completed;
                UpdatePaneIdWorker.Dispose();
                autoHandler = null;
                ccBar = null;
                auto = null;
                cacheRequest = null;
                cleanUp = true;
            }
            else if (pendingHandle.HasValue)
            {
                // Cleared before restarting so that the completion of the new run does not start
                // it yet again.
                IntPtr handle = pendingHandle.Value;
                pendingHandle = null;
                UpdatePaneIdWorker.RunWorkerAsync(handle);
            }
        }

        private void UpdatePaneIdWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (cleanUp)
                    return;
                // Cancellation is checked only after GetPaneId returns, so a cancelled pass may
                // already have written PaneId.
                GetPaneId((IntPtr)e.Argument, true);
                if (UpdatePaneIdWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }
            catch (COMException ce)
            {
                // COM errors are logged at Verbose only, and the worker still completes normally.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "ComException at UpdatePaneIdWorker_DoWork() code=" + ce.ErrorCode.ToString("X8"));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, ex, LOGTAG + "Unexpected UpdatePaneIdWorker_DoWork() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns string.Empty after CleanUp or when no matching descendant exists. Returns null
        /// when there is no conversation or native window, when the handle is zero, or after a
        /// caught exception. Otherwise it returns the joined runtime ID.
        /// </summary>
        public string GetPaneId(IntPtr handle, bool setPaneId)
        {
            if (cleanUp)
                return string.Empty;

            ILyncAddinConversation conversation = (ILyncAddinConversation)ccBar.MyConversation;
            if (conversation == null || conversation.NativeConversationWindow == null)
            {
                return null;
            }

            try
            {
                IUIAutomationElement ccBarElement = null;
                // A zero handle skips the lookup and falls through to the final null return.
                if (handle != IntPtr.Zero)
                    ccBarElement = auto.ElementFromHandle(handle);
                if (ccBarElement != null)
                {
                    IUIAutomationCondition condition = auto.CreatePropertyCondition(
                                                    UIA_PropertyIds.UIA_ClassNamePropertyId,
                                                    "NetUINUILyncElement");
                    IUIAutomationElement oneXElement = ccBarElement.FindFirst(TreeScope.TreeScope_Subtree, condition);
                    // Nested CCBar changes the automation structure, therefore we use the
                    // CCBar element to find the descendant that has the
                    // automationId = "NetUINUILyncElement".
                    string nativePaneId = string.Empty;
                    if (oneXElement != null)
                    {
                        // Runtime ID parts are joined with no separator, e.g. {42, 1234, 7}
                        // becomes "4212347", so different IDs can map to the same string.
                        nativePaneId = String.Join(String.Empty, (IEnumerable<int>)oneXElement.GetRuntimeId());
                        // MyConversation is checked again because it may have changed during the
                        // automation calls.
                        if (setPaneId && ccBar.MyConversation != null)
                            ccBar.MyConversation.PaneId = nativePaneId;
                    }

                    return nativePaneId;
                }
            }
            catch (COMException ce)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "ComException at GetPaneId() code=" + ce.ErrorCode.ToString("X8"));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, ex, LOGTAG + "Unexpected GetPaneId() Exception: " + ex.Message);
            }

            return null;
        }
    }
}
