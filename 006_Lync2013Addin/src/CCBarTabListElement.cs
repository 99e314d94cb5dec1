/*
 * Uses UI Automation to find the tab list inside a native conversation window: the first
 * "NetUIListView" element, and its "NetUIListViewItem" items. Each item's runtime id is joined
 * into a string and stored as a conversation's TabId through the conversation manager. SetTabList
 * finds the list, keeps the previous list when the runtime id changes, captures the items, assigns
 * tab ids, and then asks the automation handler to update the selected conversation. Other methods
 * read or rebuild the stored item array, and most of them iterate it under arrayLock. The last
 * three methods use the managed System.Windows.Automation API instead of the COM interop. COM
 * failures are logged at Verbose level and swallowed.
 */
namespace Lync2013Addin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Galdevia.UCA.Logger;
    using Framework;
    using LyncAddinBase;
    using Microsoft.Practices.ServiceLocation;
    using UIAutomationCore = interop.UIAutomationCore;

    /// <summary>
    /// Keeps state across calls: TabList is the list element currently tracked, OldTabList is the
    /// one it replaced, and TabListArray holds the items found under TabList at the last capture.
    /// </summary>
    public class CCBarTabListElement
    {
        /// <summary>
        /// Default logging tag
        /// </summary>
        private const string LOGTAG = "CCBarTabListElement: ";

        /// <summary>
        /// CCBarHandler Handle
        /// </summary>
        private CCBarAutomationHandler autoHandler;

        /// <summary>
        /// ConversationManager
        /// </summary>
        private LyncAddinConversationManager conversationManager;

        /// <summary>
        /// Call control bar
        /// </summary>
        private LyncCallControlBar ccBar;

        /// <summary>
        /// Gets or Sets UIAutomationCore Handle
        /// </summary>
        private UIAutomationCore.CUIAutomation auto;

        /// <summary>
        /// Gets or Sets UIAutomationCacheRequest
        /// </summary>
        private UIAutomationCore.IUIAutomationCacheRequest cacheRequest;

        #region PublicProperties

        /// <summary>
        /// Gets or sets Old TabList automation element
        /// </summary>
        public UIAutomationCore.IUIAutomationElement OldTabList { get; set; }

        /// <summary>
        /// Gets or sets TabList automation element
        /// </summary>
        public UIAutomationCore.IUIAutomationElement TabList { get; set; }

        /// <summary>
        /// Gets or sets TabList automation element array
        /// </summary>
        private UIAutomationCore.IUIAutomationElementArray TabListArray { get; set; }

        /// <summary>
        /// TabListArray Lock
        /// </summary>
        private object arrayLock = new object();
        #endregion PublicProperties

        #region PublicMethods
        /// <summary>
        /// Class Constuctor
        /// </summary>
        /// <param name="autoHandler">CCBarHandler</param>
        /// <param name="auto">UIAutomationCore Handle</param>
        /// <param name="cacheRequest">UIAutomationCacheRequest</param>
        /// <param name="bar">Call control bar</param>
        /// <param name="bootstrapper">IBootstrapper</param>
        public CCBarTabListElement(
            CCBarAutomationHandler autoHandler,
            UIAutomationCore.CUIAutomation auto,
            UIAutomationCore.IUIAutomationCacheRequest cacheRequest,
            ICallControlBar bar,
            IBootstrapper bootstrapper)
        {
            this.autoHandler = autoHandler;
            this.auto = auto;
            this.cacheRequest = cacheRequest;
            // Both casts are unchecked, so a bar that is not a LyncCallControlBar, or a
            // conversation manager that is not a LyncAddinConversationManager, throws
            // InvalidCastException here.
            this.ccBar = (LyncCallControlBar)bar;
            this.conversationManager = (LyncAddinConversationManager)bootstrapper.ConversationManager;
        }

        /// <summary>
        /// Clean up
        /// </summary>
        public void CleanUp()
        {
            // Methods that null-check ccBar or TabList return early after this. SetTabList
            // dereferences ccBar without a check, so it must only be called before CleanUp.
            this.autoHandler = null;
            this.conversationManager = null;
            this.ccBar = null;
            this.auto = null;
            this.cacheRequest = null;
            this.OldTabList = null;
            this.TabList = null;
            this.TabListArray = null;
        }

        /// <summary>
        /// Reset the TabList on CloseConversation
        /// <seealso cref="LyncAddinConversation.Release()"/>
        /// </summary>
        public void ResetTabList()
        {
            // OldTabList is deliberately kept. After a reset, IsTabListSet returns false and
            // GetIndex returns -1 until SetTabList or RefreshTabList captures the items again.
            this.TabList = null;
            this.TabListArray = null;
        }

        /// <summary>
        /// Tab List to String
        /// </summary>
        /// <returns>Array Automation Element Runtime IDs(i.e. 4243121814127301541)</returns>
        public string TabListToString()
        {
            StringBuilder listInformation = new StringBuilder("TabListArray:\n");

            // With no array, the result is only the header line "TabListArray:\n".
            if (this.TabListArray == null)
            {
                return listInformation.ToString();
            }

            try
            {
                lock (this.arrayLock)
                {
                    for (int i = 0; i < this.TabListArray.Length; i++)
                    {
                        listInformation.Append("i=");
                        listInformation.Append(i);
                        listInformation.Append(" ");
                        listInformation.Append(this.TabListArray.GetElement(i).CurrentName);
                        listInformation.Append(" ");
                        // The runtime id is an int array joined with no separator, so {42, 1234,
                        // 5} becomes "4212345". GetIndex and AssignTabIds build ids the same way,
                        // so the strings can be compared.
                        listInformation.Append(string.Join(string.Empty, this.TabListArray.GetElement(i).GetRuntimeId()));
                        listInformation.Append("\n");
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // If a COM call fails part way, the lines built so far are still returned, and
                // only the error code is logged.
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                    System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error at TabListToString() " + ex.ErrorCode);
            }

            return listInformation.ToString();
        }

        /// <summary>
        /// Set the TabList Automation Element
        /// Evaluates a Window -> UIAutomationCore -> List Element
        /// </summary>
        public void SetTabList()
        {
            try
            {
                LyncAddinConversation conversation = (LyncAddinConversation)this.ccBar.MyConversation;

                //// Conversation or NativeConversation Window may be there but not assigned to SetTabList()
                if (conversation == null || conversation.NativeConversationWindow == null)
                {
                    // With no conversation or native window, the list and items are cleared, so
                    // the tab state never points at another window's list.
                    this.ResetTabList();
                    return;
                }

                // Turns the native window handle into an automation element so its subtree can be
                // searched.
                UIAutomationCore.IUIAutomationElement conversationWindowElement = this.auto.ElementFromHandle(conversation.NativeConversationWindow.Handle);

                UIAutomationCore.IUIAutomationCondition condition = this.auto.CreatePropertyCondition(UIAutomationCore.UIA_PropertyIds.UIA_ClassNamePropertyId, "NetUIListView");
                // A subtree search returns only the first "NetUIListView" in tree order. Any later
                // list views in the same window are ignored.
                UIAutomationCore.IUIAutomationElement findTabList = conversationWindowElement.FindFirst(UIAutomationCore.TreeScope.TreeScope_Subtree, condition);

                // When no list is found, TabList, the array and the tab ids are left unchanged.
                // This differs from the missing-window case above, which resets them.
                if (findTabList != null)
                {
                    // save reference to old tab list
                    if (findTabList != null && TabList != null)
                    {
                        // Elements are compared by runtime id rather than by reference, because
                        // two COM wrappers can stand for the same element. OldTabList changes only
                        // when the found list is a different element.
                        if (!findTabList.GetRuntimeId().SequenceEqual(this.TabList.GetRuntimeId()))
                        {
                            this.OldTabList = this.TabList;
                        }
                    }

                    this.TabList = findTabList;

                    UIAutomationCore.IUIAutomationCondition condition2 = this.auto.CreatePropertyCondition(UIAutomationCore.UIA_PropertyIds.UIA_ClassNamePropertyId, "NetUIListViewItem");

                    lock (arrayLock)
                    {
                        // Items are taken from the whole subtree of the list. The array can have
                        // length 0, which IsTabListSet treats as not set.
                        this.TabListArray = this.TabList.FindAll(UIAutomationCore.TreeScope.TreeScope_Subtree, condition2);
                    }

                    // The item array must be captured before AssignTabIds reads it. The handler is
                    // notified only after ids are assigned, so it sees the new mapping.
                    this.AssignTabIds();
                    this.autoHandler.UpdateSelectedConversation();
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // A COM failure here can leave TabList updated while the array and ids still
                // reflect the previous capture.
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                    System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error at SetTabList() " + ex.ErrorCode);
            }
        }

        /// <summary>
        /// Is TabList set?
        /// </summary>
        /// <returns>True if TabList is set, otherwise false if TabList is not set</returns>
        public bool IsTabListSet()
        {
            // Reads the fields without taking arrayLock. The array must be non-empty as well as
            // present.
            if (this.TabList == null || this.TabListArray == null || this.TabListArray.Length == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the reference TabList Index
        /// </summary>
        /// <param name="id">TabId reference</param>
        /// <returns>Returns index of TabListArray, otherwise -1 if not found</returns>
        public int GetIndex(string id)
        {
            if (!this.IsTabListSet())
            {
                return -1;
            }

            try
            {
                lock (this.arrayLock)
                {
                    // Returns the first position whose joined runtime id equals id, so the index
                    // follows the order FindAll returned the items in.
                    for (int i = 0; i < this.TabListArray.Length; i++)
                    {
                        UIAutomationCore.IUIAutomationElement tab = this.TabListArray.GetElement(i);

                        if (tab != null)
                        {
                            string runtimeId = string.Join(string.Empty, tab.GetRuntimeId());

                            //// Found
                            if (runtimeId.Equals(id))
                            {
                                return i;
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // A COM failure during the scan is logged, and the method falls through to return
                // -1.
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                    System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error at GetTabListIndex() " + ex.ErrorCode);
            }

            return -1;
        }

        /// <summary>
        /// Is the Tab Array Out of Sync with the Window Native Handle?
        /// </summary>
        /// <returns>True if the Array does not match list element, otherwise false if the Array matches the list element</returns>
        public bool TabArrayOutOfSync()
        {
            try
            {
                lock (this.arrayLock)
                {
                    if (this.TabListArray != null)
                    {
                        for (int i = 0; i < this.TabListArray.Length; i++)
                        {
                            // One null item or one item with a null or empty CurrentName marks the
                            // whole array as out of sync. A null array counts as in sync.
                            UIAutomationCore.IUIAutomationElement element = this.TabListArray.GetElement(i);

                            //// Not found
                            if (element == null || string.IsNullOrEmpty(element.CurrentName))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                    System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error at TabArrayOutOfSync() " + ex.ErrorCode);
                // A failed COM call is reported as out of sync rather than in sync.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refresh the TabList Array
        /// <p>
        /// Map the conversation array with the list element after rearranging
        /// </p>
        /// </summary>
        public void RefreshTabList()
        {
            // Unlike SetTabList, this only replaces the item array. It leaves TabList and
            // OldTabList alone, assigns no tab ids, does not notify the handler, and does nothing
            // until TabList has been set once.
            try
            {
                if (this.ccBar == null || this.TabList == null)
                {
                    return;
                }

                LyncAddinConversation conversation = (LyncAddinConversation)this.ccBar.MyConversation;

                if (conversation == null || conversation.NativeConversationWindow == null)
                {
                    return;
                }

                UIAutomationCore.IUIAutomationElement conversationWindowElement = this.auto.ElementFromHandle(conversation.NativeConversationWindow.Handle);

                UIAutomationCore.IUIAutomationCondition condition = this.auto.CreatePropertyCondition(UIAutomationCore.UIA_PropertyIds.UIA_ClassNamePropertyId, "NetUIListView");
                UIAutomationCore.IUIAutomationElement findTabList = conversationWindowElement.FindFirst(UIAutomationCore.TreeScope.TreeScope_Subtree, condition);

                // The lock is held while the items are searched and replaced, so GetIndex,
                // AssignTabIds and the other readers never iterate an array that is being swapped.
                lock (this.arrayLock)
                {
                    if (findTabList == null)
                    {
                        // When the window no longer has a list, only the array is cleared, so
                        // IsTabListSet becomes false while TabList keeps its old element.
                        this.TabListArray = null;
                        return;
                    }

                    UIAutomationCore.IUIAutomationCondition condition2 = this.auto.CreatePropertyCondition(UIAutomationCore.UIA_PropertyIds.UIA_ClassNamePropertyId, "NetUIListViewItem");

                    UIAutomationCore.IUIAutomationElementArray findAllTabListItems = findTabList.FindAll(UIAutomationCore.TreeScope.TreeScope_Subtree, condition2);

                    // An empty result is stored as null. After this method, a non-null array
                    // always has at least one item.
                    if (findAllTabListItems == null || findAllTabListItems.Length == 0)
                    {
                        this.TabListArray = null;
                        return;
                    }

                    this.TabListArray = findAllTabListItems;
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                    System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error at UpdateTabArray() " + ex.ErrorCode);
            }
        }

        /// <summary>
        /// Assign TabID to matching tab
        /// </summary>
        public void AssignTabIds()
        {
            try
            {
                /* Process:
                 *  1.  Check if conversation object exists for tabItem
                 *  2.  Create tab id from tabItems current runtime id
                 *  3.  Check if conversation object exists for tab id
                 *  4.  If not, then get last conversation created without id
                 */
                lock (this.arrayLock)
                {
                    if (this.TabListArray == null)
                    {
                        return;
                    }

                    // Items are handled in array order. Any item whose joined runtime id already
                    // belongs to a conversation is skipped.
                    for (int i = 0; i < this.TabListArray.Length; i++)
                    {
                        UIAutomationCore.IUIAutomationElement cur = this.TabListArray.GetElement(i);

                        if (cur != null)
                        {
                            // Built the same way as in GetIndex. For example, runtime id {42,
                            // 1234, 5} becomes tab id "4212345".
                            string tabId = string.Join(string.Empty, cur.GetRuntimeId());

                            //// No conversation found for this tab id
                            if (conversationManager.GetConversationWithTabId(tabId) == null)
                            {
                                //// Conversation does not have tabId
                                IConversation conversation = conversationManager.GetLastConversationWithNoTabId(cur.CurrentName);

                                // No conversation without a tab id matched this tab's CurrentName,
                                // so the method falls back to the orphan list.
                                if (conversation == null)
                                {
                                    //// Assign orphans
                                    List<IConversation> list = conversationManager.GetConversationsWithNoTabId();

                                    // The id goes to an orphan only when exactly one conversation
                                    // lacks a tab id. With zero or several orphans, nothing is
                                    // assigned for this tab.
                                    if (list.Count == 1)
                                    {
                                        ServiceLocator.Current.GetInstance<ILogger>().Write(
                                            System.Diagnostics.TraceEventType.Verbose,
                                            LOGTAG + "Assigning orphan tabId " + tabId);
                                        list[0].TabId = tabId;
                                    }

                                    // This return ends the whole loop, so items after this one get
                                    // no ids until AssignTabIds runs again.
                                    return;
                                }

                                // Binds the conversation matched by the tab's name to this tab.
                                // For example, if the item named "Alex" has id "4212345" and no
                                // conversation holds it yet, the last conversation without a tab
                                // id for "Alex" gets "4212345".
                                conversation.TabId = tabId;
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // Ids assigned before a COM failure stay assigned. The failure is only logged.
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                    System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error when HandleStructureChangedEvent " + ex.ErrorCode);
            }
        }

        /// <summary>
        /// Checks if the TabList exists for the native window
        /// </summary>
        /// <returns>True if the active native window has a tab list, otherwise false</returns>
        public bool TabListExistsInNativeWindow()
        {
            try
            {
                if (this.ccBar == null)
                {
                    return false;
                }

                LyncAddinConversation conversation = (LyncAddinConversation)this.ccBar.MyConversation;

                // With no conversation or native window, there is nothing to search, so the result
                // is false.
                if (conversation != null && conversation.NativeConversationWindow != null)
                {
                    var nativeWindowHandle = conversation.NativeConversationWindow.Handle;
                }
                else
                {
                    return false;
                }

                // Uses the managed UI Automation API on the same window handle that SetTabList
                // searches through the COM interop.
                var window = System.Windows.Automation.AutomationElement.FromHandle(conversation.NativeConversationWindow.Handle);
                if (window != null)
                {
                    // Delegates to FoundTabList, passing the conversation window itself as the
                    // root to search under.
                    return this.FoundTabList(window);
                }
            }
            catch (System.Windows.Automation.ElementNotAvailableException)
            {
                // Intentionally leave empty
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(
                    System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Error at TabListExistsForNativeWindow() " + ex.ErrorCode);
            }

            // Reached when the window element is null, the element is no longer available, or a
            // COM call fails.
            return false;
        }

        /// <summary>
        /// Find the native Conversation Window, Which holds a pop in/out button
        /// </summary>
        /// <param name="ccBarWinElement">CCBar Window</param>
        /// <returns>Returns true if the CCBar holds a native Window</returns>
        public bool FoundPopInOutButton(System.Windows.Automation.AutomationElement ccBarWinElement)
        {
            try
            {
                // The walker only sees elements with class "NetUINetUIDialog", so GetFirstChild
                // returns the first matching element in that filtered view under the given window.
                var walker = new System.Windows.Automation.TreeWalker(
                    new System.Windows.Automation.PropertyCondition(
                        System.Windows.Automation.AutomationElement.ClassNameProperty, "NetUINetUIDialog"));
                var uiDialogElement = walker.GetFirstChild(ccBarWinElement);

                if (uiDialogElement != null)
                {
                    walker = null;
                    walker = new System.Windows.Automation.TreeWalker(
                        new System.Windows.Automation.PropertyCondition(
                            System.Windows.Automation.AutomationElement.ClassNameProperty, "NetUINUILyncElement"));

                    // The cache request fetches the found element's children in the same call.
                    // AutomationElementMode.None means only the cached data is available, and no
                    // live properties can be read through them.
                    System.Windows.Automation.CacheRequest cr = new System.Windows.Automation.CacheRequest();
                    cr.TreeScope = System.Windows.Automation.TreeScope.Children;
                    cr.AutomationElementMode = System.Windows.Automation.AutomationElementMode.None;
                    System.Windows.Automation.AutomationElement blankAutomationElementWindow = null;
                    using (cr.Activate())
                    {
                        blankAutomationElementWindow = walker.GetFirstChild(uiDialogElement, cr);
                    }

                    if (blankAutomationElementWindow != null)
                    {
                        var childWindowElements = blankAutomationElementWindow.CachedChildren;
                        walker = null;
                        // The result depends only on the number of children: 5 cached children
                        // gives false and 6 gives true.
                        return childWindowElements.Count > 5;
                    }
                }

                walker = null;
                // Reached when no "NetUINetUIDialog" element or no "NetUINUILyncElement" element
                // under it is found.
                return false;
            }
            catch (System.Windows.Automation.ElementNotAvailableException)
            {
                // Intentionally leave empty
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                    LOGTAG + "Find Tab list out of bounds");
            }

            return false;
        }

        /// <summary>
        /// Find the TabList, Checking if it exists as a child document window host of the CCBar window
        /// </summary>
        /// <param name="ccBarWinElement">CCBar Window</param>
        /// <returns>Returns true if the CCBar holds a TabList</returns>
        public bool FoundTabList(System.Windows.Automation.AutomationElement ccBarWinElement)
        {
            try
            {
                // Both conditions must hold: class name "NetUINativeHWNDHost" and Name
                // "NUIDocumentWindow".
                var condition1 = new System.Windows.Automation.PropertyCondition(
                    System.Windows.Automation.AutomationElement.ClassNameProperty, "NetUINativeHWNDHost");

                var condition2 = new System.Windows.Automation.PropertyCondition(
                    System.Windows.Automation.AutomationElement.NameProperty, "NUIDocumentWindow");

                var walker = new System.Windows.Automation.TreeWalker(
                    new System.Windows.Automation.AndCondition(condition1, condition2));

                // Returns the first element in the filtered view under the given window. Only
                // whether it exists matters, not which element it is.
                var ccBarChildWindow = walker.GetFirstChild(ccBarWinElement);

                var result = ccBarChildWindow != null;

                ccBarChildWindow = null;
                walker = null;

                return result;
            }
            catch (System.Windows.Automation.ElementNotAvailableException)
            {
                // Intentionally leave empty
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                    LOGTAG + "Find Tab list out of bounds");
            }

            // Reached when the element is unavailable or a COM call fails, so either failure reads
            // as no tab list.
            return false;
        }
        #endregion PublicMethods
    }
}
