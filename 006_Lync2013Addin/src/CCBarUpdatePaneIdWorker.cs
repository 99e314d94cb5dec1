/*
 * Looks up a pane id for a window handle on a BackgroundWorker and stores it on the call control
 * bar's conversation. UpdatePaneId hands the handle to the worker, DoWork calls GetPaneId with
 * setPaneId true, and the completion handler reports the result to the automation handler.
 * GetPaneId searches the handle's UI Automation subtree for the first element matching a fixed
 * property condition and joins that element's runtime id into a string. The cleanUp flag is shared
 * by all entry points: once set, they return early. Teardown runs in CleanUp if the worker is
 * idle, otherwise in the completion handler when the running job ends.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Galdevia.UCA.Logger;
using interop.UIAutomationCore;
using Microsoft.Practices.ServiceLocation;
using Framework;

namespace Lync2013Addin{
    public class CCBarUpdatePaneIdWorker{
        #region Private/Public Variables

        private const String LOGTAG = "CCBarUpdatePaneWorker: ";

        private CCBarAutomationHandler autoHandler;
        private LyncCallControlBar ccBar;
        private CUIAutomation auto;
        private IUIAutomationCacheRequest cacheRequest;
        private BackgroundWorker UpdatePaneIdWorker{ get; set; }
        /// <summary>
        /// Set only by CleanUp and never reset, so after clean up no new lookup starts.
        /// </summary>
        private bool cleanUp;

        #endregion

        #region Constructor/Destructor

        public CCBarUpdatePaneIdWorker(CCBarAutomationHandler autoHandler, CUIAutomation auto, IUIAutomationCacheRequest cacheRequest, ICallControlBar bar){
            this.autoHandler = autoHandler;
            this.auto = auto;
            this.cacheRequest = cacheRequest;
            ccBar = (LyncCallControlBar)bar;

            UpdatePaneIdWorker = new BackgroundWorker();
            UpdatePaneIdWorker.WorkerSupportsCancellation = true;
            UpdatePaneIdWorker.DoWork += UpdatePaneIdWorker_DoWork;
            UpdatePaneIdWorker.RunWorkerCompleted += UpdatePaneIdWorker_Completed;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Starts the background worker that looks up the pane id for the given window handle.
        /// </summary>
        /// <param name="handle"></param>
        public void UpdatePaneId(IntPtr handle){
            try{
                if(this.cleanUp){
                    return;
                }

                // CancelAsync only sets CancellationPending, which DoWork never reads, so a busy
                // worker makes RunWorkerAsync throw InvalidOperationException; the request is then
                // only logged and dropped.
                if(this.UpdatePaneIdWorker.IsBusy){
                    this.UpdatePaneIdWorker.CancelAsync();
                }
                this.UpdatePaneIdWorker.RunWorkerAsync(handle);
            } catch(System.InvalidOperationException e){
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Could not call background worker to update pane Id");
            }
        }

        /// <summary>
        /// When the worker is still running, disposal and the nulling of references are left to
        /// UpdatePaneIdWorker_Completed, which checks the flag set here.
        /// </summary>
        public void CleanUp(){
            this.cleanUp = true;
            if(!this.UpdatePaneIdWorker.IsBusy){
                this.UpdatePaneIdWorker.DoWork -= UpdatePaneIdWorker_DoWork;
                this.UpdatePaneIdWorker.RunWorkerCompleted -= UpdatePaneIdWorker_Completed;
                this.UpdatePaneIdWorker.Dispose();

                this.autoHandler = null;
                this.ccBar = null;
                this.auto = null;
                this.cacheRequest = null;
            }
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Completion handler for the UpdatePaneIdWorker.  Once clean up was requested, it disposes of the worker
        /// and releases all resources.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdatePaneIdWorker_Completed(object sender, RunWorkerCompletedEventArgs e){
            // Reported before teardown, because autoHandler is nulled just below when clean up was
            // requested.
            this.autoHandler.HandleWorkerCompleted("UpdatePaneId worker", e);

            if(this.cleanUp){
                this.UpdatePaneIdWorker.DoWork -= UpdatePaneIdWorker_DoWork;
                this.UpdatePaneIdWorker.RunWorkerCompleted -= UpdatePaneIdWorker_Completed;
                this.UpdatePaneIdWorker.Dispose();

                this.autoHandler = null;
                this.ccBar = null;
                this.auto = null;
                this.cacheRequest = null;
                this.cleanUp = true;
            }
        }

        /// <summary>
        /// Looks up the pane id on a separate thread and stores it on the conversation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdatePaneIdWorker_DoWork(object sender, DoWorkEventArgs e){
            try{
                if(this.cleanUp){
                    return;
                }
                // The returned id is discarded here; with setPaneId true the result is written to
                // the conversation instead.
                this.GetPaneId((IntPtr)e.Argument, true);
            } catch(System.Runtime.InteropServices.COMException ce){
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Error at UpdatePaneIdWorker_DoWork " + ce.ErrorCode);
            }
        }

        /// <summary>
        /// Returns String.Empty after clean up or when no matching element exists, and null when
        /// there is no conversation or native window, the handle is zero, no element comes back for
        /// the handle, or a COM error occurs. Otherwise it returns the runtime id values
        /// concatenated with no separator; for example {42, 7, 3} gives "4273".
        /// </summary>
        public String GetPaneId(IntPtr handle, Boolean setPaneId){
            if(this.cleanUp){
                return String.Empty;
            }

            LyncAddinConversation conversation = (LyncAddinConversation)ccBar.MyConversation;
            if(conversation == null || conversation.NativeConversationWindow == null){
                return null;
            }

            try{
                IUIAutomationElement parentElement = null;

                // A zero handle leaves parentElement null, so the method falls through to return
                // null.
                if(handle != System.IntPtr.Zero){
                    parentElement = this.auto.ElementFromHandle(handle);
                }

                if(parentElement != null){
                    IUIAutomationCondition cond = this.auto.CreatePropertyCondition(30012, "NetUINUILyncElement");
                    // Subtree scope includes the parent element itself as well as all its
                    // descendants; only the first match is used.
                    IUIAutomationElement paneIdEle = parentElement.FindFirst(TreeScope.TreeScope_Subtree, cond);
                    String paneId = String.Empty;

                    if(paneIdEle != null){
                        paneId = String.Join(String.Empty, paneIdEle.GetRuntimeId());
                        // MyConversation is read again here rather than reusing the local, so a
                        // conversation cleared during the lookup is not written to.
                        if(setPaneId && ccBar.MyConversation != null){
                            this.ccBar.MyConversation.PaneId = paneId;
                        }
                    }
                    return paneId;
                }
            } catch(System.Runtime.InteropServices.COMException ce){
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "GetPaneId() " + ce.ErrorCode);
            }
            return null;
        }
        #endregion
    }
}
