/*
 * Works out on a background thread whether the call control bar's native conversation window shows
 * a tab list, and hands the resulting tab state to the bar's tab-state handler on the UI
 * dispatcher. UpdateTabState starts the BackgroundWorker; if a pass is already running, it cancels
 * it and marks a restart, which the completion handler carries out. DoWork probes UI Automation
 * for the pop-in/out button and the tab list, and Completed forwards only a non-null result.
 * CleanUp sets a flag, and teardown runs either at once or in Completed after the running pass
 * ends.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using Framework;
using LyncAddin;
using System.Windows;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Automation;


namespace Lync2013Addin
{
    public class CCBarUpdateTabStateWorker
    {
        private const string LOGTAG = "CCBarUpdateTabStateWorker: ";

        /// <summary>
        /// One worker is reused for every pass, so only one probe runs at a time.
        /// </summary>
        private BackgroundWorker UpdateCallBarStateWorker { get; set; }

        private CCBarAutomationHandler autoHandler;
        private CCBarTabListElement tabElement;

        private LyncCallControlBar ccBar;

        private interop.UIAutomationCore.CUIAutomation auto;
        private interop.UIAutomationCore.IUIAutomationCacheRequest cacheRequest = null;

        /// <summary>
        /// Set by CleanUp and checked at every entry point, so no new pass starts after cleanup.
        /// </summary>
        private bool cleanUp = false;

        /// <summary>
        /// Several requests made during one running pass collapse into a single restart, which
        /// Completed performs instead of reporting the cancelled pass.
        /// </summary>
        private bool restartPending = false;

        public CCBarUpdateTabStateWorker(
            CCBarAutomationHandler autoHandler, 
            interop.UIAutomationCore.CUIAutomation auto, 
            interop.UIAutomationCore.IUIAutomationCacheRequest cacheRequest,
            ICallControlBar bar)
        {
            this.autoHandler = autoHandler;
            this.tabElement = autoHandler.CcBarTabElement;
            this.auto = auto;
            this.cacheRequest = cacheRequest;
            // The cast requires bar to be a LyncCallControlBar; any other ICallControlBar throws
            // InvalidCastException here.
            this.ccBar = (LyncCallControlBar)bar;

            UpdateCallBarStateWorker = new BackgroundWorker();
            // Without this, the CancelAsync call in UpdateTabState would throw
            // InvalidOperationException.
            UpdateCallBarStateWorker.WorkerSupportsCancellation = true;
            UpdateCallBarStateWorker.DoWork += new DoWorkEventHandler(UpdateCallBarStateWorker_DoWork);
            UpdateCallBarStateWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateCallBarStateWorker_Completed);

        }

        public void UpdateTabState()
        {
            try
            {
                if (cleanUp == true)
                    return;

                // A second run is never queued directly; cancelling and restarting means the
                // newest request decides the reported state.
                if (UpdateCallBarStateWorker.IsBusy)
                {
                   UpdateCallBarStateWorker.CancelAsync();
                   restartPending = true;
                   return;
                }
               
                UpdateCallBarStateWorker.RunWorkerAsync();
            }
            catch (System.InvalidOperationException)
            {
                // RunWorkerAsync and CancelAsync raise this when the worker rejects the call; the
                // request is only logged and dropped.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "UpdateCallBarStateWorker could not be cancelled");
            }
            catch (System.OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than logged like other failures.
                throw;
            }
            catch (System.Exception eX)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, eX, LOGTAG + "Unexpected UpdatePaneId() Exception: " + eX.Message);
            }
        }

        public void CleanUp()
        {
            cleanUp = true;

            // If a pass is still running, teardown is deferred to Completed, which sees cleanUp
            // and repeats these steps.
            if (UpdateCallBarStateWorker.IsBusy == false)
            {
                UpdateCallBarStateWorker.DoWork -= UpdateCallBarStateWorker_DoWork;
                UpdateCallBarStateWorker.RunWorkerCompleted -= UpdateCallBarStateWorker_Completed;
                UpdateCallBarStateWorker.Dispose();

                autoHandler = null;
                tabElement = null;

                ccBar = null;

                auto = null;
                cacheRequest = null;
            }

        }
        private void UpdateCallBarStateWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Deferred teardown for a CleanUp that arrived while the worker was busy; no result is
            // forwarded.
            if (cleanUp == true)
            {
                UpdateCallBarStateWorker.DoWork -= UpdateCallBarStateWorker_DoWork;
                UpdateCallBarStateWorker.RunWorkerCompleted -= UpdateCallBarStateWorker_Completed;
                UpdateCallBarStateWorker.Dispose();

                autoHandler = null;
                tabElement = null;

                ccBar = null;

                auto = null;
                cacheRequest = null;

                return;
            }
            // The cancelled pass's result is discarded so that the fresh pass reflects the window
            // as it is now.
            if (restartPending == true)
            {
                restartPending = false;
                UpdateCallBarStateWorker.RunWorkerAsync();
                return;
            }
            // A null Result means there was no conversation window, the window was hidden, or the
            // pass was cancelled; in those cases nothing is dispatched.
            bool ok = autoHandler.HandleWorkerCompleted("UpdateCallBarState worker", e);

            if (ok == true && e.Result != null)
            {
                // Dispatched to the application's UI thread at Send priority, so the tab-state
                // change runs ahead of other queued dispatcher work.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ccBar.TabStateHandler.HandleCCBarTabStateChange((CCBarTabState)e.Result);
                }), DispatcherPriority.Send, new object[] { });
            }
        }

        private void UpdateCallBarStateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (cleanUp == true)
                return;

            bool ourNativeWindowVisible;

            //If conversation window is not set in the ccBar, cannot do anything
            if (((ILyncAddinConversation)ccBar.MyConversation).NativeConversationWindow == null)
                return;

            // Visibility is read once here and reused for the tab-list decision below, so both
            // probes act on the same snapshot.
            ourNativeWindowVisible = ccBar.IsOwnNativeWindowVisible();

            bool popButtonExists = PopInOutButtonExistsInNativeWindow();

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateCallBarState worker popButton=" + popButtonExists);

            // PopButtonExists is written from the worker thread before the cancellation check, so
            // it updates even on a pass that is later cancelled.
            if (ccBar.TabStateHandler != null)
                ccBar.TabStateHandler.PopButtonExists = popButtonExists;

            //If cancel was requested during main work function
            e.Result = null;
            // Early cancellation skips the tab-list automation probe entirely.
            if (UpdateCallBarStateWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // A visible window with a tab list gives Host, and one without gives NonTabbed; a
            // hidden window leaves Result null.
            if (ourNativeWindowVisible == true)
            {
                bool tabListExists = tabElement.TabListExistsInNativeWindow();
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "UpdateCallBarState worker  tabListExists=" + tabListExists + " visible=" + ourNativeWindowVisible);

                if (tabListExists == true)
                    e.Result = CCBarTabState.Host;
                else
                    e.Result = CCBarTabState.NonTabbed;
            }

            //If cancel was requested during main work function
            if (UpdateCallBarStateWorker.CancellationPending)
            {
                // A late cancellation still marks the pass cancelled, even though a Result may
                // already have been assigned.
                e.Cancel = true;
            }

        }

        public bool PopInOutButtonExistsInNativeWindow()
        {
            try
            {
                if (cleanUp == true)
                    return false;

                ILyncAddinConversation conv = (ILyncAddinConversation)ccBar.MyConversation;

                // Each condition guards the automation call; a hidden own window returns false
                // without touching UI Automation.
                if (conv != null && conv.NativeConversationWindow != null && conv.NativeConversationWindow.Handle != null && ccBar.IsOwnNativeWindowVisible() == true)
                {
                    AutomationElement parent = AutomationElement.FromHandle(conv.NativeConversationWindow.Handle);

                    if (parent != null)
                        return tabElement.FoundPopInOutButton(parent);
                }
            }
            catch (System.Runtime.InteropServices.COMException eX)
            {
                // COM failures from UI Automation are logged at Verbose with the error code as
                // eight hex digits, and the method falls through to false.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ComException at PopInOutButtonExistsInNativeWindow() code=" + eX.ErrorCode.ToString("X8"));
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (System.Exception eX)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, eX, LOGTAG + "Unexpected FoundTabList() Exception: " + eX.Message);
            }

            // Cleanup, missing window data, a null element and every caught exception all end here
            // with false.
            return false;
        }
    }
}
