using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Automation;
using Galdevia.UCA.Logger;
using interop.UIAutomationCore;
using Framework;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// Handles conversation window's tab state and related events
    /// </summary>
    public class CCBarAutomationHandler
    {
        /// <summary>
        /// Every public method checks its worker or element for null. After CleanUp they do nothing
        /// or return a default: false, -1 or an empty string.
        /// </summary>
        private const string LOGTAG = "CCBarAutomationHandler: ";

        /// <summary>
        /// Reference to CCBar
        /// </summary>
        private LyncCallControlBar conversationBar;

        /// <summary>
        /// Handles event for opening new tabs
        /// </summary>
        private CCBarTabEventHandler ccBarTabEventHandler = null;
        
        /// <summary>
        /// Worker for monitoring change in selected conversation
        /// </summary>
        private CCBarSelConversationWorker ccBarSelConversationWorker = null;

        /// <summary>
        /// Worker thread for handling state in Tab or NonTab window
        /// </summary>
        private CCBarUpdateTabStateWorker ccBarUpdateTabStateWorker = null;

        /// <summary>
        /// Worker for updating tab Ids
        /// </summary>
        private CCBarUpdateTabIdsWorker ccBarUpdateTabIdsWorker = null;

        /// <summary>
        /// Worker for updating pane id
        /// </summary>
        private CCBarUpdatePaneIdWorker ccBarUpdatePaneIdWorker = null;

        /// <summary>
        /// Worker for checking tab list for presence and minimize IM pane and toggle the video 
        /// </summary>
        private CCBarCheckTabListWorker ccBarCheckTabListWorker = null;

        /// <summary>
        /// Worker for invoking native IM button
        /// </summary>
        private CCBarInvokeIMButtonWorker ccBarInvokeIMButtonWorker = null;

        /// <summary>
        /// Reference to automation object model
        /// </summary>
        private CUIAutomation auto;

        /// <summary>
        /// Reference to cache request
        /// </summary>
        private IUIAutomationCacheRequest cacheRequest;

        /// <summary>
        /// Tab list element object
        /// </summary>
        public CCBarTabListElement CcBarTabElement { get; set; }

        #region Public methods
        
        /// <summary>
        /// CCBarAutomationHandler constructor
        /// </summary>
        /// <param name="bar">Reference to CCBar</param>
        /// <param name="bootstrapper">Reference to bootstrapper</param>
        public CCBarAutomationHandler(ICallControlBar bar, IBootstrapper bootstrapper)
        {
            // The cast throws InvalidCastException for any ICallControlBar that is not a
            // LyncCallControlBar.
            conversationBar = (LyncCallControlBar)bar;
            // This must run before the element, handler and workers below are built, because each
            // one receives auto and cacheRequest as constructor arguments. If COM creation fails,
            // both stay null and every worker is still constructed with null.
            CreateAutomationRootElement();

            CcBarTabElement = new CCBarTabListElement(this, auto, cacheRequest, conversationBar, bootstrapper);
            ccBarTabEventHandler = new CCBarTabEventHandler(this, auto, cacheRequest, conversationBar, bootstrapper);
            
            ccBarSelConversationWorker = new CCBarSelConversationWorker(this, auto, cacheRequest, conversationBar);
            ccBarUpdateTabStateWorker = new CCBarUpdateTabStateWorker(this, auto, cacheRequest, conversationBar);
            ccBarUpdateTabIdsWorker = new CCBarUpdateTabIdsWorker(this, auto, cacheRequest);
            ccBarUpdatePaneIdWorker = new CCBarUpdatePaneIdWorker(this, auto, cacheRequest, conversationBar);
            ccBarCheckTabListWorker = new CCBarCheckTabListWorker(this, auto, cacheRequest, conversationBar, bootstrapper);
            ccBarInvokeIMButtonWorker = new CCBarInvokeIMButtonWorker(this, auto, cacheRequest, conversationBar, bootstrapper);
           
        }

        /// <summary>
        /// Cleanup CCBarAutomationHandler
        /// </summary>
        public void CleanUp()
        {
            // The tab event handler is torn down first, then the workers, then the tab list
            // element. Each field is nulled after its CleanUp, so a second call skips it.
            if (ccBarTabEventHandler != null)
            {
                ccBarTabEventHandler.CleanUp();
                ccBarTabEventHandler = null;
            }

            CleanUpWorkers();

            if (CcBarTabElement != null)
            {
                CcBarTabElement.CleanUp();
                CcBarTabElement = null;
            }
            // Once this is null, BarHasIMSession returns false. With the workers gone,
            // InvokeNativeIMButtonAndShow returns before touching the bar.
            conversationBar = null;
            auto = null;
            cacheRequest = null;
        }

        /// <summary>
        /// Clean up worker threads
        /// </summary>
        private void CleanUpWorkers()
        {
            if (ccBarSelConversationWorker != null)
            {
                ccBarSelConversationWorker.CleanUp();
                ccBarSelConversationWorker = null;
            }

            if (ccBarUpdateTabStateWorker != null)
            {
                ccBarUpdateTabStateWorker.CleanUp();
                ccBarUpdateTabStateWorker = null;
            }

            if (ccBarUpdateTabIdsWorker != null)
            {
                ccBarUpdateTabIdsWorker.CleanUp();
                ccBarUpdateTabIdsWorker = null;
            }

            if (ccBarUpdatePaneIdWorker != null)
            {
                ccBarUpdatePaneIdWorker.CleanUp();
                ccBarUpdatePaneIdWorker = null;
            }

            if (ccBarCheckTabListWorker != null)
            {
                ccBarCheckTabListWorker.CleanUp();
                ccBarCheckTabListWorker = null;
            }

            if (ccBarInvokeIMButtonWorker != null)
            {
                ccBarInvokeIMButtonWorker.CleanUp();
                ccBarInvokeIMButtonWorker = null;
            }
        }

        /// <summary>
        /// hadles RunWorkerCompleted event
        /// </summary>
        /// <param name="caller">RunWorkerCompleted event caller</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        /// <returns>True if worker thread completed else false</returns>
        public bool HandleWorkerCompleted(string caller, RunWorkerCompletedEventArgs e)
        {
            // For example, caller "TabIds" with error "Timeout" logs "CCBarAutomationHandler:
            // TabIds error: Timeout" and returns false.
            var sb = new System.Text.StringBuilder(caller);
            var result = false;
            // Cancelled is checked before Error, so a cancelled run is reported as cancelled
            // whatever Error holds. Only a run that was neither cancelled nor failed returns true.
            if (e.Cancelled)
            {
                sb.Append(" cancelled");
            }
            else if (e.Error != null)
            {
                sb.Append(" error: ");
                sb.Append(e.Error.Message);
            }
            else
            {
                sb.Append(" completed");
                result = true;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + sb.ToString());
            return result;
        }

        #endregion

        #region Automation related methods

        /// <summary>
        /// Creates automation element root and cache request objects
        /// </summary>
        private void CreateAutomationRootElement()
        {
            // Only COMException is handled. On it, the error code is logged and auto and
            // cacheRequest remain null.
            try
            {
                var automationClass = new Guid("FF48DBA4-60EF-4201-AA87-54103EEF594E");
                var automationObj = Type.GetTypeFromCLSID(automationClass);
                var instance = Activator.CreateInstance(automationObj);
                auto = (CUIAutomation)instance;

                cacheRequest = auto.CreateCacheRequest();
                // With AutomationElementMode_None, elements fetched through this request hold only
                // the cached class name and name and no live reference to the UI element. Other
                // properties or patterns cannot be read from them.
                cacheRequest.AutomationElementMode = interop.UIAutomationCore.AutomationElementMode.AutomationElementMode_None;
                cacheRequest.AddProperty(UIA_PropertyIds.UIA_ClassNamePropertyId);
                cacheRequest.AddProperty(UIA_PropertyIds.UIA_NamePropertyId);
                // TreeScope_Subtree caches these two properties for the element and all its
                // descendants in one call.
                cacheRequest.TreeScope = interop.UIAutomationCore.TreeScope.TreeScope_Subtree;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                    "CCBarAutomationHandler: Error at CreateAutomationRootElement() " + ex.ErrorCode);
            }
        }

        /// <summary>
        /// Invokes native IM button and shows Bar if requried
        /// </summary>
        /// <param name="buttonState">Current IM button state i.e. toggle state</param>
        public void InvokeNativeIMButtonAndShow(bool buttonState)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                                                                "CCBarAutomationHandler: InvokeNativeIMButtonAndShow, IM button state=" + buttonState);

            // When the workers have been cleaned up, the bar is not shown either.
            if (ccBarInvokeIMButtonWorker == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Warning,
                    "CCBarAutomationHandler: CcBarInvokeIMButtonWorker is null, return");
                return;
            }
            // When the conversation already has an IM session, the worker is not called and the
            // bar is shown at once. Otherwise the bar is shown here only if the worker reports
            // false. When the worker returns true, this method leaves the bar as it is.
            if (BarHasIMSession() || !ccBarInvokeIMButtonWorker.InvokeNativeIMButtonAndShow(buttonState))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarAutomationHandler: InvokeNativeIMButtonAndShow, bar has IM text or worker cannot be started");
                conversationBar.Show();
            }
        }

        /// <summary>
        /// Static, so it can be called without a handler instance; CCBarTabStateHandler reads the
        /// toggle state this way.
        /// </summary>
        public static System.Windows.Automation.ToggleState IMButtonToggleState(LyncAddinConversation con)
        {
            return CCBarInvokeIMButtonWorker.GetIMToggleState(con);

        }

        /// <summary>
        /// Check whether bar has IM text
        /// </summary>
        /// <returns>True if bar has IMText</returns>
        private bool BarHasIMSession()
        {
            // False once CleanUp has nulled conversationBar, or when the bar has no conversation.
            return conversationBar != null
                && conversationBar.MyConversation != null
                && conversationBar.MyConversation.CheckIMSession();
        }

        /// <summary>
        /// Forcefully unsubscribe for new tab events
        /// </summary>
        public void UnsubscribeForTabListEvents()
        {
            if (ccBarTabEventHandler != null)
            {
                ccBarTabEventHandler.UnsubscribeForEvents();
            }
        }

        /// <summary>
        /// Subscribe for new tab events
        /// </summary>
        public void SubscribeForTabListEvents()
        {
            if (ccBarTabEventHandler != null)
            {
                ccBarTabEventHandler.SubscribeToEvents();
            }
        }

        /// <summary>
        /// Check whether tab events subscription exist or not
        /// </summary>
        /// <returns>True if exist else false</returns>
        public bool TabListSubscriptionExists()
        {
            // False after CleanUp has released the tab event handler.
            return ccBarTabEventHandler != null && ccBarTabEventHandler.TabListSubscriptionExists;
        }

        /// <summary>
        /// Update pane id in automation element
        /// </summary>
        /// <param name="handle">Window handle to retrieve pane id</param>
        public void UpdatePaneId(IntPtr handle)
        {
            if (ccBarUpdatePaneIdWorker != null)
                ccBarUpdatePaneIdWorker.UpdatePaneId(handle);
        }

        /// <summary>
        /// Gets Pane id from the given window, sets pane id if setPaneId flag is true
        /// </summary>
        /// <param name="handle">Window handle</param>
        /// <param name="setPaneId">True if pane id to be set</param>
        /// <returns></returns>
        public string GetPaneId(IntPtr handle, bool setPaneId)
        {
            if (ccBarUpdatePaneIdWorker != null)
                return ccBarUpdatePaneIdWorker.GetPaneId(handle, setPaneId);

            // Empty when the pane worker has been cleaned up.
            return string.Empty;
        }

        /// <summary>
        /// Monitors selected conversation on window state change i.e. minimize, maximize
        /// </summary>
        public void UpdateSelectedConversation()
        {
            if (ccBarSelConversationWorker != null)
                ccBarSelConversationWorker.UpdateSelectedConversation();
        }

        /// <summary>
        /// Updates tab state on native conversation window state change
        /// </summary>
        public void UpdateTabState()
        {
            if (ccBarUpdateTabStateWorker != null) 
                ccBarUpdateTabStateWorker.UpdateTabState();
        }

        /// <summary>
        /// Updates automation ids of conversation window according to their presence/index value
        /// </summary>
        public void UpdateAutomationTabIds()
        {
            if (ccBarUpdateTabIdsWorker != null)
                ccBarUpdateTabIdsWorker.UpdateIds();
        }

        /// <summary>
        /// Gets index of conversation window availability in Tab list
        /// </summary>
        /// <param name="id">Automation id</param>
        /// <returns>Index if found else -1</returns>
        public int GetTabListIndex(string id)
        {
            if (CcBarTabElement != null)
                return CcBarTabElement.GetIndex(id);

            // Also -1 when the tab list element has been cleaned up.
            return -1;
        }

        /// <summary>
        /// Checks for Tab list availability in conversation window
        /// </summary>
        /// <returns> True if tab list is set else false</returns>
        public bool IsTabListSet()
        {
            return CcBarTabElement != null && CcBarTabElement.IsTabListSet();
        }

        /// <summary>
        ///  Checks for Tab list availability in native conversation window
        /// </summary>
        /// <returns>True if tab list is present else false</returns>
        public bool TabListExistsInNativeWindow()
        {
            return CcBarTabElement != null && CcBarTabElement.TabListExistsInNativeWindow();
        }

        /// <summary>
        /// Checks for available of same window id and performs required tasks i.e.
        /// Minimizes IM pane
        /// Taggles native video windows which shares common window id
        /// </summary>
        public void CheckForTabList()
        {
            if (ccBarCheckTabListWorker != null) 
                ccBarCheckTabListWorker.CheckTabList();
        }
        
        #endregion
    }

}
