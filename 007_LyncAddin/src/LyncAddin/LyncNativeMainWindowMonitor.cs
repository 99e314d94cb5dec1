/*
 * Watches another application's main window through UI Automation, finds the focused contact row
 * in its contact list or search result list, and asks the option pane on the UI thread to show or
 * hide a phone-number button over that row. A 300 ms polling timer drives it: while the mouse is
 * over the client window it subscribes to UI Automation events, and when the mouse leaves it
 * removes them. Structure, selection, invoke and scroll events either hide the button at once or
 * restart a 250 ms one-shot timer that later looks up the focused contact again. A contact's help
 * text is sent to the contact manager for an asynchronous lookup. The callback shows the button
 * only if the row position it was started for is still the latest selected position.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.Linq;

using NativeAPI;
using System.Timers;
using Condition = System.Windows.Automation.Condition;

namespace LyncAddin
{
    public class LyncNativeMainWindowMonitor : INativeWindowMonitor
    {
        #region private
        /// <summary>
        /// Prefix added to every log message so this class's entries can be found in the shared
        /// log.
        /// </summary>
        private const string LOGTAG = "LyncNativeMainWindowMonitor: ";
        /// <summary>
        /// Pane that draws the phone-number button; every show and hide request goes to it through
        /// the application dispatcher.
        /// </summary>
        private IUserOptionsPane optionPane;
        private LyncAddinContactManager myContactManager;
        private LyncClientManager myClientManager;


        /// <summary>
        /// Handle of the watched client window, read once from the client manager in the
        /// constructor and turned into an automation element on each subscribe.
        /// </summary>
        private IntPtr mocWinHandle = IntPtr.Zero;

        /// <summary>
        /// The three handler delegates are created fresh on each subscribe and set to null on
        /// unsubscribe, so the same delegate instances are both added and later removed by the
        /// wrapped items.
        /// </summary>
        private AutomationEventHandler UIAeventHandler = null;
        private StructureChangedEventHandler StructureHandler = null;
        private AutomationPropertyChangedEventHandler PropertyChangedEventHandler = null;
        private AutomationElement mocWinElement = null;
        /// <summary>
        /// Each item below wraps one automation element with the handlers attached to it. It stays
        /// null until that element is found, so a non-null item also means "already subscribed" and
        /// blocks a second registration.
        /// </summary>
        private WindowAutomationItem hostItem = null;
        private WindowAutomationItem contactListItem = null;
        private WindowAutomationItem searchResultListItem = null;
        private WindowAutomationItem scrollbarItem = null;
        private WindowAutomationItem showOptionButtonItem = null;
        private WindowAutomationItem contactButtonItem = null;
        private WindowAutomationItem statusButtonItem = null;
        private WindowAutomationItem relationshipButtonItem = null;
        private WindowAutomationItem displayOptionLeftButtonItem = null;
        private WindowAutomationItem displayOptionRightButtonItem = null;
        /// <summary>
        /// Lists found as children of the host pane by the last ChildAdded structure event. They
        /// are reused by later lookups instead of searching the whole window tree again.
        /// </summary>
        private AutomationElement conList = null;
        private AutomationElement searchList = null;
        /// <summary>
        /// Set when the search list has just appeared, so that the next delayed position update
        /// keeps the existing button instead of hiding it first.
        /// </summary>
        private bool switchingToSearchList = false;
        /// <summary>
        /// Screen rectangle passed with every show request. It holds the host pane's bounds after a
        /// list switch and the list's own bounds after a change inside a list.
        /// </summary>
        private Rect contactListPos;
        /// <summary>
        /// Position of the most recent selection. Lookup callbacks compare their own position with
        /// it and drop results that are no longer current.
        /// </summary>
        private Rect selectedContactPos;
        /// <summary>
        /// Display name of the last selected contact. It is used to find the row again when no row
        /// has keyboard focus after the list changes.
        /// </summary>
        private String selectedContactName;
        private Object selectedContactUri;
        /// <summary>
        /// One-shot 250 ms timer restarted on every structure change, so the position update runs
        /// once, 250 ms after the last change in a burst.
        /// </summary>
        private System.Timers.Timer UpdateCallButtonPositionTimer;
        /// <summary>
        /// Auto-reset 300 ms polling timer that drives subscribe and unsubscribe and keeps the
        /// button in step with the focus.
        /// </summary>
        private System.Timers.Timer LyncOverTimer;
        /// <summary>
        /// Serialises polling ticks, which System.Timers raises on thread-pool threads and which
        /// can overlap if one tick runs longer than 300 ms.
        /// </summary>
        private Object LyncOverLock = new Object();

        private bool contactListSubscribed;
        private bool searchResultSubscribed;
        private bool contactListButtonsSubscribed;
        /// <summary>
        /// True after a hide request has been queued, and cleared when a new contact lookup starts.
        /// It keeps a ChildRemoved on the host from sending a second hide.
        /// </summary>
        private bool sentHidePhoneNumberListButton;
        /// <summary>
        /// Configuration switch. When false, the button covers the whole contact row and no child
        /// button is searched for.
        /// </summary>
        private bool enableSmallPhoneButton = false;
        private IContactButtonHandler contactButtonHandler;
        /// <summary>
        /// True while UI Automation handlers are attached. Only the polling tick, StartMonitoring
        /// and StopMonitoring change it.
        /// </summary>
        private bool subscribed;

        
        #endregion

        #region public
        /// <summary>
        /// The bootstrapper must supply the concrete contact manager, client manager and
        /// bootstrapper types cast here; any other implementation throws InvalidCastException. Both
        /// timers are created here, but neither is started.
        /// </summary>
        public LyncNativeMainWindowMonitor(IUserOptionsPane pane, IBootstrapper bootstrapper)
        {
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(TraceEventType.Verbose, LOGTAG + "LyncNativeMainWindowMonitor created.");

            optionPane = pane;
            myContactManager = (LyncAddinContactManager)bootstrapper.ContactManager;
            myClientManager = (LyncClientManager)bootstrapper.ClientManager;
            mocWinHandle = (IntPtr)bootstrapper.ClientManager.ClientWindowHWND;

            contactListSubscribed = false;
            searchResultSubscribed = false;
            contactListButtonsSubscribed = false;

            enableSmallPhoneButton = bootstrapper.ConfigurationDataManager.EnableSmallPhoneIcon;
            contactButtonHandler = ((LyncBootstrapper)bootstrapper).ContactButtonHandler;

            // AutoReset false makes this a single delayed run that OnStructureChange restarts
            // after each change.
            UpdateCallButtonPositionTimer = new System.Timers.Timer(250);
            UpdateCallButtonPositionTimer.AutoReset = false;
            UpdateCallButtonPositionTimer.Elapsed += new ElapsedEventHandler(UpdateCallButtonPosition);
            LyncOverTimer = new System.Timers.Timer(300);
            LyncOverTimer.AutoReset = true;
            LyncOverTimer.Elapsed += new ElapsedEventHandler(LyncOverTimerCallBack);
        }


        /// <summary>
        /// Only starts polling. The first tick with the mouse over the client window performs the
        /// actual subscription.
        /// </summary>
        public void StartMonitoring()
        {
            subscribed = false;
            LyncOverTimer.Start();
        }

        /// <summary>
        /// Stops polling before removing the handlers and resetting the subscribed flag, so a later
        /// StartMonitoring subscribes again from a clean state.
        /// </summary>
        public void StopMonitoring()
        {
            LyncOverTimer.Stop();
            UnsubscribeUIAutomation();
            subscribed = false;
        }


        /// <summary>
        /// The handler delegates must exist before the three subscribe steps, because each step
        /// registers them on newly found elements. The list-switching step runs first because the
        /// contact-list step needs hostItem to be set.
        /// </summary>
        private void SubscribeToUIAutomation()
        {
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();

            logger.Write(TraceEventType.Information, LOGTAG + "SubscribeUIAutomation.");

            // The element is rebuilt from the stored handle on every subscribe; all later searches
            // start from it.
            mocWinElement = AutomationElement.FromHandle(mocWinHandle);

            StructureHandler = new StructureChangedEventHandler(OnStructureChange);
            UIAeventHandler = new AutomationEventHandler(OnUIAutomationEvent);
            // Removing the handler before adding it leaves exactly one subscription. That holds
            // both on the first subscribe, when the constructor already added one, and after an
            // unsubscribe removed it.
            if (UpdateCallButtonPositionTimer != null)
            {
                UpdateCallButtonPositionTimer.Elapsed -= new ElapsedEventHandler(UpdateCallButtonPosition);
                UpdateCallButtonPositionTimer.Elapsed += new ElapsedEventHandler(UpdateCallButtonPosition);
            }
            //PropertyChangedEvent for Invoke and ElementSelected events
            PropertyChangedEventHandler = new AutomationPropertyChangedEventHandler(OnPropertyChange);


            SubscribeForListSwitchingEvents();
            SubscribeForContactListEvents();
            SubscribeForSearchResultListEvents();
        }

        /// <summary>
        /// Finds the host pane among the top-level window's direct children and watches its
        /// structure. ChildAdded events on it are how a switch between the contact list and the
        /// search list is detected.
        /// </summary>
        private void SubscribeForListSwitchingEvents()
        {
            try
            {
                AutomationElement hostElement = FindNativeMainWindowPane();
                if (hostElement != null && hostItem == null)
                {
                    hostItem = new WindowAutomationItem(hostElement, "NativeHWNDHost");
                    hostItem.AutomationItemAddStructureChangeEventHandler(StructureHandler);
                }

                (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Information, LOGTAG + "Subscribe For List SwitchingEvents.");
            }
            catch (OutOfMemoryException)
            {
                // Unrecoverable, so rethrow
                throw;
            }
            catch (Exception ex)
            {
                (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Verbose, ex, LOGTAG + "SubscribeForListSwitchingEvents exception");
            }
        }

        /// <summary>
        /// Runs only once the host pane is known and the contact list is found anywhere under the
        /// window. It then hooks selection on the list, the option panel under the host, the list's
        /// scroll bar, the view buttons and the list's structure. Errors are logged and leave the
        /// flag false, so a later structure event can try again.
        /// </summary>
        private void SubscribeForContactListEvents()
        {
            try
            {
                AutomationElement contactList = FindContactList(mocWinElement, TreeScope.Subtree);
                if (contactList != null && hostItem != null && contactListItem == null)
                {
                    contactListItem = new WindowAutomationItem(contactList, "BuddyListView");
                    contactListItem.AutomationItemAddSeletionChangeEventHandler(UIAeventHandler);
                    SubscribeForContactListShowOptionButtonInvoke(hostItem.AutomationItem);
                    SubscribeForContactListScrollBarValuePattern(contactList);
                    AutomationElement rootelement = FindNativeMainWindowPane();
                    SubscribeForContactListButtonInvoke(rootelement);
                    // for detecting roster change
                    contactListItem.AutomationItemAddStructureChangeEventHandler(StructureHandler);
                    contactListSubscribed = true;
                    (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Information, LOGTAG + "Subscribe For Contact List Events.");
                }
            }
            catch (OutOfMemoryException)
            {
                // Unrecoverable, so rethrow
                throw;
            }
            catch (Exception ex)
            {
                (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Verbose, ex, LOGTAG + "SubscribeForContactListEvents exception ");
            }
        }

        /// <summary>
        /// Same pattern as the contact list, without the host-pane requirement and without the
        /// buttons. Selection, scroll bar and structure are hooked on the search result list once
        /// it is found.
        /// </summary>
        private void SubscribeForSearchResultListEvents()
        {
            try
            {
                AutomationElement searchResultList = FindSearchResultList(mocWinElement, TreeScope.Subtree);
                if (searchResultList != null && searchResultListItem == null)
                {
                    searchResultListItem = new WindowAutomationItem(searchResultList, "SearchResults");
                    searchResultListItem.AutomationItemAddSeletionChangeEventHandler(UIAeventHandler);
                    SubscribeForContactListScrollBarValuePattern(searchResultList);
                    // for detecting roster change
                    searchResultListItem.AutomationItemAddStructureChangeEventHandler(StructureHandler);
                    searchResultSubscribed = true;
                    (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Information, LOGTAG + "Subscribe For Search Result List Events.");
                }
            }
            catch (OutOfMemoryException)
            {
                // Unrecoverable, so rethrow
                throw;
            }
            catch (Exception ex)
            {
                (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Verbose, ex, LOGTAG + "SubscribeForSearchResultListEvents exception ");
            }
        }

        /// <summary>
        /// Returns the first element with this automation id anywhere under rootElement, including
        /// rootElement itself, or null.
        /// </summary>
        private AutomationElement FindChildElmentByAutomationID(string controlName, AutomationElement rootElement)
        {
            Condition condition = new PropertyCondition(AutomationElement.AutomationIdProperty, controlName,
                            PropertyConditionFlags.None);
            AutomationElement targetElement = rootElement.FindFirst(TreeScope.Subtree, condition);
            return targetElement;
        }

        /// <summary>
        /// A contact list is matched by both its automation id and its class name; with
        /// TreeScope.Children only direct children are checked.
        /// </summary>
        private AutomationElement FindContactList(AutomationElement element, TreeScope scope)
        {
            AndCondition con = new AndCondition(
                new PropertyCondition(AutomationElement.AutomationIdProperty, "idVirtualList", PropertyConditionFlags.None),
                new PropertyCondition(AutomationElement.ClassNameProperty, "BuddyListView", PropertyConditionFlags.None));
            return FindChildElement(con, element, scope);
        }

        private AutomationElement FindSearchResultList(AutomationElement element, TreeScope scope)
        {
            AndCondition con = new AndCondition(
                new PropertyCondition(AutomationElement.AutomationIdProperty, "idSearchResults", PropertyConditionFlags.None),
                new PropertyCondition(AutomationElement.ClassNameProperty, "SearchResults",
                        PropertyConditionFlags.None));
            return FindChildElement(con, element, scope);
        }

        private AutomationElement FindChildElement(Condition con, AutomationElement rootElement, TreeScope scope)
        {
            AutomationElement targetElement = rootElement.FindFirst(scope, con);
            return targetElement;
        }

        /// <summary>
        /// Searches only the top-level window's direct children for the host pane whose children
        /// are swapped when the view changes.
        /// </summary>
        private AutomationElement FindNativeMainWindowPane()
        {
            Condition condition = new PropertyCondition(AutomationElement.ClassNameProperty, "NativeHWNDHost",
                                      PropertyConditionFlags.None);
            AutomationElement hostElement = null;
            hostElement = FindChildElement(condition, mocWinElement, TreeScope.Children);
            return hostElement;

        }

        /// <summary>
        /// Only a direct child scroll bar is wrapped. Only the first list to call this is hooked,
        /// because scrollbarItem then blocks the second. Its property changes end up in
        /// OnPropertyChange, which hides the button.
        /// </summary>
        private void SubscribeForContactListScrollBarValuePattern(AutomationElement rootelement)
        {
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(TraceEventType.Verbose, LOGTAG + "SubsribeTo ContactListScrollBarValue Pattern");

            Condition condition = new PropertyCondition(AutomationElement.ClassNameProperty, "SimpleScrollBar",
                            PropertyConditionFlags.None);

            if (rootelement != null)
            {
                AutomationElement scroolbar = FindChildElement(condition, rootelement, TreeScope.Children);
                if (scroolbar != null && scrollbarItem == null)
                {
                    scrollbarItem = new WindowAutomationItem(scroolbar, "SimpleScrollBar");
                    scrollbarItem.AutomationItemAddPropertyChangedEventHandler(PropertyChangedEventHandler);
                }
            }
        }

        /// <summary>
        /// Invoking the option panel hides the button, and also retries the button subscription in
        /// OnUIAutomationEvent.
        /// </summary>
        private void SubscribeForContactListShowOptionButtonInvoke(AutomationElement rootelement)
        {
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(TraceEventType.Verbose, LOGTAG + "SubsribeTo ContactListShowOption Button Invoke");

            if (rootelement != null)
            {
                AutomationElement showOptionButton = FindChildElmentByAutomationID("idShadowBarPanel", rootelement);
                if (showOptionButton != null && showOptionButtonItem == null)
                {
                    showOptionButtonItem = new WindowAutomationItem(showOptionButton, "idShadowBarPanel");
                    showOptionButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);
                }
            }
        }

        /// <summary>
        /// Each of the five buttons is hooked independently when found. The completion flag is set
        /// only when the last display-option button is found, so a partial match leaves it false
        /// and allows retries.
        /// </summary>
        private void SubscribeForContactListButtonInvoke(AutomationElement rootelement)
        {
            if (rootelement == null) return;
            AutomationElement contactButton = FindChildElmentByAutomationID("idRadioButton0", rootelement);
            if (contactButton != null && contactButtonItem == null)
            {
                contactButtonItem = new WindowAutomationItem(contactButton, "idRadioButton0");
                contactButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);
            }
            AutomationElement statusButton = FindChildElmentByAutomationID("idRadioButton1", rootelement);
            if (statusButton != null && statusButtonItem == null)
            {
                statusButtonItem = new WindowAutomationItem(statusButton, "idRadioButton1");
                statusButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);
            }
            AutomationElement relationshipButton = FindChildElmentByAutomationID("idRadioButton2", rootelement);
            if (relationshipButton != null && relationshipButtonItem == null)
            {
                relationshipButtonItem = new WindowAutomationItem(relationshipButton, "idRadioButton2");
                relationshipButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);
            }
            AutomationElement sortKeyLeftButton = FindChildElmentByAutomationID("idDisplayOptionsLeftButton", rootelement);
            if (sortKeyLeftButton != null && displayOptionLeftButtonItem == null)
            {
                displayOptionLeftButtonItem = new WindowAutomationItem(sortKeyLeftButton, "idDisplayOptionsLeftButton");
                displayOptionLeftButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);
            }
            AutomationElement sortKeyRightButton = FindChildElmentByAutomationID("idDisplayOptionsRightButton", rootelement);
            if (sortKeyRightButton != null && displayOptionRightButtonItem == null)
            {
                displayOptionRightButtonItem = new WindowAutomationItem(sortKeyRightButton, "idDisplayOptionsRightButton");
                displayOptionRightButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);
                contactListButtonsSubscribed = true;
                (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Information, LOGTAG + "SubscribeForContactListButtonInvoke.");
            }
        }

        /// <summary>
        /// Runs on a UI Automation thread. An Invoked event from any hooked button hides the button
        /// and forgets the selected name. A selection of a contact row starts a lookup; a selection
        /// of a group row hides the button.
        /// </summary>
        private void OnUIAutomationEvent(object src,  AutomationEventArgs e)
        {
            try
            {
                AutomationElement sourceElement = src as AutomationElement;
                if (e.EventId == InvokePattern.InvokedEvent)
                {
                    HidePhoneNumberListButton();
                    selectedContactName = null;
                    // The flag stays false until every view button has been found, so each invoke
                    // of the option panel searches the host pane again for any that are missing.
                    if (sourceElement.Current.AutomationId == "idShadowBarPanel" && !contactListButtonsSubscribed)
                    {
                        AutomationElement rootelement = FindNativeMainWindowPane();
                        SubscribeForContactListButtonInvoke(rootelement);
                    }

                }
                else if (e.EventId == SelectionItemPattern.ElementSelectedEvent)
                {
                    if (sourceElement.Current.AutomationId == "idContactView")
                    {
                            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                            logger.Write(TraceEventType.Verbose, LOGTAG + ".OnUIAutomationEvent: Received contact selected event for contact " + sourceElement.Current.HelpText);

                            Rect pos = GetAddContactOrCallButtonPosition(sourceElement);
                            // The name is remembered only while a contact list has been seen, so
                            // the FindLastSelectedContact fallback is used only for the contact
                            // list case.
                            if(conList != null) selectedContactName = sourceElement.Current.Name;

                            // With the small button enabled, a position equal to the whole row
                            // means no call or add button was found in the row, so nothing is
                            // shown.
                            if (!enableSmallPhoneButton || pos != sourceElement.Current.BoundingRectangle)
                            {
                                string contactString = sourceElement.Current.HelpText;
                                HandleSelectedContact(pos, contactString);
                            }
                    }
                    //When a group item is selected, send message to hide the buttons.
                    else if (sourceElement.Current.AutomationId == "idMlGroupView")
                    {
                        selectedContactName = null;
                        HidePhoneNumberListButton();
                    }
                }
            }
            catch (ElementNotAvailableException)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Verbose, LOGTAG + "OnUIAutomationEvent - element out of bounds");
            }
        }

        /// <summary>
        /// Handles structure events from the host pane and from both lists. The order of steps is:
        /// detect a list switch, hide the button if needed, record the list bounds, then restart
        /// the debounce timer.
        /// </summary>
        private void OnStructureChange(object src, StructureChangedEventArgs e)
        {
            try
            {
                AutomationElement sourceElement = src as AutomationElement;
                if (e.StructureChangeType == StructureChangeType.ChildAdded)
                {
                    // A child added to the host pane means one list replaced the other, so only
                    // the host's direct children are searched.
                    if (sourceElement.Current.ClassName == "NativeHWNDHost")
                    {
                        // Switching to contact list
                        conList = FindContactList(sourceElement, TreeScope.Children);
                        if (conList != null)
                        {
                            // save contact list position, for new contact scenario
                            contactListPos = sourceElement.Current.BoundingRectangle;
                            // The contact list may not have existed when the monitor subscribed,
                            // so it is subscribed here when it first appears.
                            if (!contactListSubscribed)
                            {
                                SubscribeForContactListEvents();
                            }
                        }

                        // Switching to search result
                        searchList = FindSearchResultList(sourceElement, TreeScope.Children);
                        if (searchList != null)
                        {
                            // save contact list position, for new contact scenario
                            contactListPos = sourceElement.Current.BoundingRectangle;
                            switchingToSearchList = true;
                            if (!searchResultSubscribed)
                            {
                                SubscribeForSearchResultListEvents();
                                // On the first appearance of the search list, the first result row
                                // is used straight away instead of waiting for keyboard focus.
                                FindFirstContact(searchList, TreeScope.Subtree);
                            }
                        }
                    }
                }

                if (sourceElement.Current.AutomationId == "idVirtualList" || sourceElement.Current.AutomationId == "idSearchResults")
                {
                    // Any change inside a list other than a reorder may move rows, so the button
                    // is hidden. Reorders are left to the delayed position update.
                    if (e.StructureChangeType != StructureChangeType.ChildrenReordered)
                    {
                        if (optionPane != null)
                        {
                            HidePhoneNumberListButton();
                        }
                    }
                }
                else
                {
                    if (e.StructureChangeType == StructureChangeType.ChildRemoved)
                    {
                        if (sourceElement.Current.ClassName == "NativeHWNDHost" && optionPane != null)
                        {
                            // switching to and out of search should not clear highlight here
                            if (!sentHidePhoneNumberListButton) HidePhoneNumberListButton();
                        }
                    }
                }
                // Changes inside a list replace the host-pane bounds stored on a switch with the
                // list's own bounds.
                if (sourceElement.Current.AutomationId == "idVirtualList" || sourceElement.Current.AutomationId == "idSearchResults")
                {
                    contactListPos = sourceElement.Current.BoundingRectangle;
                }

                try
                {
                    // Update call button pisition after lync native window layout change
                    if (UpdateCallButtonPositionTimer.Enabled)
                    {
                        // Restarting from stopped resets the 250 ms delay, so a burst of changes
                        // produces one update. For example, changes at 0, 100 and 200 ms give a
                        // single update at about 450 ms.
                        UpdateCallButtonPositionTimer.Stop();
                    }
                    UpdateCallButtonPositionTimer.Start();
                }
                catch (NullReferenceException)
                {

                    //Remove structure handler when un-subscribing causes exception in some cases
                    ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                    // After Cleanup the timer field is null, yet structure events can still
                    // arrive. They are logged and otherwise ignored here.
                    logger.Write(TraceEventType.Verbose, LOGTAG + 
                        @"MSI-3483 case happened: Automation.RemoveStructureChangedEventHandler failed, 
                    thus just ignore these events until old LyncNativeWindowMonitor eventually gets consumed by Garbage Collector");


                    return;
                }
            }
            catch (ElementNotAvailableException)
            {
            }
        }

        /// <summary>
        /// check the contact selected status in Lync and call right component now
        /// </summary>
        public bool IsAnyContactSelected
        {
            // True only when the client window is in front of the option pane, as judged by the
            // client manager, and some contact row has keyboard focus.
            get
            {
                // return true if  MOC is on the top or overlap with add-in option pane dialog.
                return (myClientManager.IsClientForeground(optionPane.OptionPaneHandle) && CheckSelectedContact());
            }
        }

        /// <summary>
        /// if there is selected contact, the return true; otherwise return false;
        /// </summary>
        /// <returns></returns>
        private bool CheckSelectedContact()
        {
            // Uses the same focused-row search as the polling tick, over the contact list first
            // and the search list second.
            return (GetSelectedContact() != null);
        }

        /// <summary>
        /// Checks the contact list first. If that list exists and is on screen, its result is
        /// returned even when null, and the search list is not consulted. Search errors in either
        /// list are swallowed and treated as "not found".
        /// </summary>
        private AutomationElement GetSelectedContact()
        {
            if (mocWinElement == null)
            {
                return null;
            }

            try
            {
                AutomationElement contactList = conList;
                if (contactList == null)
                    contactList = FindContactList(mocWinElement, TreeScope.Subtree);
                if (contactList != null)
                {
                    if (!contactList.Current.IsOffscreen)
                    {
                        // Descendants excludes the list element itself.
                        return FindSelectedContact(contactList, TreeScope.Descendants);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }

            try
            {
                AutomationElement searchResultList = searchList;
                if (searchResultList == null)
                    searchResultList = FindSearchResultList(mocWinElement, TreeScope.Subtree);
                if (searchResultList != null)
                {
                    if (!searchResultList.Current.IsOffscreen)
                    {
                        return FindSelectedContact(searchResultList, TreeScope.Descendants);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// A selected contact is a row with the contact-view id that currently has keyboard focus.
        /// </summary>
        private AutomationElement FindSelectedContact(AutomationElement element, TreeScope scope)
        {
            AndCondition con = new AndCondition(
                new PropertyCondition(AutomationElement.AutomationIdProperty, "idContactView", PropertyConditionFlags.None),
                new PropertyCondition(AutomationElement.HasKeyboardFocusProperty, true, PropertyConditionFlags.None));
            return FindChildElement(con, element, scope);
        }
        /// <summary>
        /// Fallback lookup by remembered name. The caller must make sure selectedContactName is not
        /// null. For example, with "Ann Lee (Mobile)" the text from the last "(" on is removed,
        /// leaving "Ann Lee ", and any row whose name contains that text matches first.
        /// </summary>
        private AutomationElement FindLastSelectedContact(AutomationElement element, TreeScope scope)
        {
            PropertyCondition con = new PropertyCondition(AutomationElement.AutomationIdProperty, "idContactView", PropertyConditionFlags.None);
            foreach (AutomationElement contact in element.FindAll(scope,con))
            {
                //check display name with selected contact name, sometimes the name in list include phone type parentheses
                if(selectedContactName.Contains("("))
                    if(contact.Current.Name.Contains(selectedContactName.Remove(selectedContactName.LastIndexOf("(")))) return contact;

                // Otherwise, and after a failed trimmed match, the full remembered name is tried
                // as a substring of the row name.
                if (contact.Current.Name.Contains(selectedContactName))
                    return contact;
            }
            return null;
        }
        /// <summary>
        /// Treats the first contact row in the search results as selected, using the same position
        /// filter as the selection event.
        /// </summary>
        private void FindFirstContact(AutomationElement element, TreeScope scope)
        {
            PropertyCondition con = new PropertyCondition(AutomationElement.AutomationIdProperty, "idContactView", PropertyConditionFlags.None);
            AutomationElement firstContact = FindChildElement(con, element, scope);
            if (firstContact == null) return;
            Rect pos = GetAddContactOrCallButtonPosition(firstContact);

            if (!enableSmallPhoneButton || pos != firstContact.Current.BoundingRectangle)
            {
                String contactString = firstContact.Current.HelpText;
                HandleSelectedContact(pos, contactString);
            }
        }

        /// <summary>
        /// Queued at Send priority on the application's dispatcher, because the pane is a UI object
        /// and this runs on automation or timer threads. The flag is set when the request is
        /// queued, not when the pane runs it.
        /// </summary>
        private void HidePhoneNumberListButton()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new Action(delegate()
                {
                    optionPane.HidePhoneNumberListButton();
                }), DispatcherPriority.Send);

            sentHidePhoneNumberListButton = true;
        }

        /// <summary>
        /// Returns the screen rectangle to place the button over. It is the whole row, or the row's
        /// add-contact button or call icon when the small button is enabled. Callers treat a result
        /// equal to the row rectangle as "no button found".
        /// </summary>
        private Rect GetAddContactOrCallButtonPosition(AutomationElement selectedContact)
        {           
            //Save the original position in case we don't have idPhoneIconAndLabel set in UIAuto
            Rect pos = selectedContact.Current.BoundingRectangle;

            //If we don't need to calculate the position of the button, just return a rectangle that match the whole row
            if (!enableSmallPhoneButton) return pos;

            //For InfoBar, The function will return the position of "short cut" button
            AutomationElement CallOrAddButton = FindRawViewChildElement(selectedContact,AutomationElement.AutomationIdProperty,"idAdd2Contacts");
            
            if(CallOrAddButton != null)
                pos = CallOrAddButton.Current.BoundingRectangle;
            else
            {        
                OrCondition orCondition = new OrCondition(
                    new PropertyCondition(AutomationElement.AutomationIdProperty, "idPhoneIconAndLabel", PropertyConditionFlags.None),
                    new PropertyCondition(AutomationElement.ClassNameProperty, "ContactClick2Call", PropertyConditionFlags.None));

                // Next the row's direct children are tried for the phone icon by id or the call
                // control by class. If neither exists, the whole-row rectangle is kept.
                CallOrAddButton = FindChildElement(orCondition, selectedContact, TreeScope.Children);

                //The previous patch is for a bug that occurs sometimes which causes the entire row to be clickable.
                //This patch is to check that the row at least has a child with the proper "idPhoneIconAndLabel" ClassName
                if (CallOrAddButton != null)
                {
                    pos = CallOrAddButton.Current.BoundingRectangle;
                }

            }
            return pos;
        }

        /// <summary>
        /// Walks only the direct children of the element in the raw view and returns the first
        /// whose property, read as a string, equals the value.
        /// </summary>
        private AutomationElement FindRawViewChildElement(AutomationElement automationElement, AutomationProperty property, string propertyValue)
        {
            // Get a TreeWalker for the Raw View of the Tree.
            TreeWalker walker = TreeWalker.RawViewWalker;

            // Get the first child of the AutomationElement.
            AutomationElement elementNode = walker.GetFirstChild(automationElement);

            while (null != elementNode)
            {
                // The value is cast to string, so this is meant for string properties such as
                // AutomationId.
                if (((string)elementNode.GetCurrentPropertyValue(property)).Equals(propertyValue))
                    return elementNode;


                // Get the next sibling of the AutomationElement.
                elementNode = walker.GetNextSibling(elementNode);
            }

            return null;
        }

        /// <summary>
        /// when selected new contact, new the new position of selected contact.
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="contactString"></param>
        private void HandleSelectedContact(Rect pos, String contactString)
        {
            try
            {
                selectedContactPos = pos;
                BeginGetSelectedContact(pos, contactString);
                sentHidePhoneNumberListButton = false;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Verbose, LOGTAG + ".HandleSelectedContact failed for contact " + contactString + ". Log the exception " + ex.StackTrace);
            }
        }

        /// <summary>
        /// The help text is split into lines and one of three lookups is chosen. A second line
        /// containing "@" is looked up as a URI. Otherwise a first line containing a letter is
        /// looked up as a display name. Otherwise the first line is looked up as a URI. The row
        /// position is passed as the async state.
        /// </summary>
        private void BeginGetSelectedContact(Rect pos, String contactString)
        {
            String[] helpText = new String[1];
            selectedContactUri = null;
            char[] delimiterChars = { '\n' };
            helpText = contactString.Split(delimiterChars);
            //For LYNC 2013, non-LYNC contact doesn't have email address field.
            if (helpText.Length > 1 && helpText[1].Contains("@"))
            {
                selectedContactUri = AddinURI.Create(helpText[1]);
                myContactManager.BeginGetContact(selectedContactUri, "Uri",
                    new AsyncCallback(ContactorGroupCallback), pos);
            }
            else if (Regex.IsMatch(helpText[0], @"[a-zA-Z]"))
            {
                //The default choice in Lync contact card, which is also display name of Lync contact (<non-SIP>; <non uri>)
                //or WCF client contact being dragged to contact list.
                //Include alpha-numeric character, will remove skype phone number from display name here
                int phoneEnd = helpText[0].IndexOf("(");
                String displayName = helpText[0];
                if (phoneEnd > 0)
                {
                    displayName = displayName.Substring(0, phoneEnd-1);
                    // The URI field is set to the display name only when the text was cut;
                    // otherwise it stays null. This affects the duplicate check in
                    // GetSelectedContact(list).
                    selectedContactUri = displayName;

                }
                myContactManager.BeginGetContact(displayName, "DisplayName",
                    new AsyncCallback(ContactorGroupCallback), pos);
            }
            else if (helpText.Any())
            {
                //Non-LYNC contact
                selectedContactUri = AddinURI.Create(helpText[0]);
                myContactManager.BeginGetContact(selectedContactUri, "Uri",
                    new AsyncCallback(ContactorGroupCallback), pos);
            }
        }

        /// <summary>
        /// Runs when the asynchronous contact lookup finishes. The async delegate is taken from the
        /// remoting AsyncResult so EndInvoke can return the contact.
        /// </summary>
        private void ContactorGroupCallback(IAsyncResult ar)
        {
            AsyncGetContact asyncGetContact = (AsyncGetContact)((System.Runtime.Remoting.Messaging.AsyncResult)(ar)).AsyncDelegate;
            IContact contact = asyncGetContact.EndInvoke(ar);
            Rect pos = (Rect)ar.AsyncState;
            // If another contact was selected at a different position while the lookup ran, this
            // stale result is dropped, so only the newest selection's button is shown.
            if (pos.Equals(selectedContactPos))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(delegate()
                    {
                        optionPane.ShowPhoneNumberListButton(pos, contactListPos, contact);
                    }), DispatcherPriority.Send);
            }
        }

        private void OnPropertyChange(Object src, AutomationPropertyChangedEventArgs e)
        {
            //Receive value changed event for scroll bar or toggle button status changed event,
            //send message to hide call button
            HidePhoneNumberListButton();
        }

        /// <summary>
        /// Reads the cursor position in screen coordinates through a native call and converts it to
        /// a WPF point.
        /// </summary>
        private System.Windows.Point GetMouseScreenPosition()
        {
            NativeMethods.Win32Point pt = new NativeMethods.Win32Point();
            NativeMethods.NativeGetCursorPos(ref pt);
            return new System.Windows.Point(pt.X, pt.Y);
        }

        /// <summary>
        /// False when there is no client manager. Otherwise the client manager decides whether the
        /// cursor is over the client window, given the option pane's handle.
        /// </summary>
        private bool IsMouseOverLyncWindow
        {
            get
            {
                if (myClientManager != null)
                {
                    System.Windows.Point curPoint = GetMouseScreenPosition();
                    return myClientManager.IsPointOverClient(curPoint, optionPane.OptionPaneHandle);
                }
                return false;
            }
        }
        /// <summary>
        /// Each 300 ms tick does one of three things. When the mouse leaves the client window,
        /// handlers are removed. On the first tick with the mouse over it, handlers are added and
        /// nothing else is done. On later ticks while the client is in front, the button is matched
        /// to the focused row.
        /// </summary>
        private void LyncOverTimerCallBack(object src, ElapsedEventArgs e)
        {
            lock (LyncOverLock)
            {
                //Lync not top window, do nothing
                if (!IsMouseOverLyncWindow)
                {
                    if (subscribed)
                    {
                        UnsubscribeUIAutomation();
                        subscribed = false;
                    }

                }
                else
                {

                    if (!subscribed)
                    {
                        SubscribeToUIAutomation();
                        subscribed = true;
                    }
                    else
                    {
                        //MOC has top or overlap, show call button.
                        if (myClientManager.IsClientForeground(optionPane.OptionPaneHandle))
                        {
                            AutomationElement targetElement = GetSelectedContact();
                            if (targetElement != null)
                            {
                                Rect pos = GetAddContactOrCallButtonPosition(targetElement);
                                selectedContactName = targetElement.Current.Name;
                                // The lookup is restarted only when the handler is not showing a
                                // button or shows it somewhere else. This keeps a steady selection
                                // from starting a new lookup every 300 ms.
                                if (!contactButtonHandler.IsShowing || !pos.Equals(contactButtonHandler.CurrentPosition))
                                {
                                    string contactString = targetElement.Current.HelpText;
                                    HandleSelectedContact(pos, contactString);
                                }
                            }
                            else
                            {
                                // No focused row, for example because focus moved to the search
                                // box, so the button is hidden.
                                HidePhoneNumberListButton();
                            }

                        }

                    }
                }
            }
        }

        /// <summary>
        /// Removes every handler, then clears every wrapped item and flag, so the next subscribe
        /// finds and registers all elements again. The window element and the last seen lists are
        /// kept.
        /// </summary>
        private void UnsubscribeUIAutomation()
        {
            try
            {
                RemoveAllAutomationEventHandlers();
                StructureHandler = null;
                UIAeventHandler = null;
                PropertyChangedEventHandler = null;
                searchResultSubscribed = false;
                contactListSubscribed = false;
                contactListButtonsSubscribed = false;
                hostItem = null;
                contactListItem = null;
                searchResultListItem = null;
                scrollbarItem = null;
                showOptionButtonItem = null;
                contactButtonItem = null;
                statusButtonItem = null;
                displayOptionLeftButtonItem = null;
                relationshipButtonItem = null;
                displayOptionRightButtonItem = null;

                (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Information, LOGTAG + "UnsubscribeUIAutomation.");
            }
            catch (OutOfMemoryException)
            {
                // Unrecoverable, so rethrow
                throw;
            }
            catch (Exception ex)
            {
                (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Verbose, ex, LOGTAG + "UnsubscribeUIAutomation Exception ");
            }
        }

        /// <summary>
        /// Delayed update after layout changes. It refreshes the button for the last seen contact
        /// list and search list, searching the whole window for the contact list if neither is
        /// known yet.
        /// </summary>
        private void UpdateCallButtonPosition(object src, ElapsedEventArgs e)
        {
            try
            {
                if (conList == null && searchList == null)
                    conList = FindContactList(mocWinElement, TreeScope.Descendants);
                if (conList != null)
                    GetSelectedContact(conList);
                if (searchList != null)
                {
                    // A run caused by a switch to the search list keeps the current button. Other
                    // runs hide it before the search list is checked again. The switch flag is
                    // cleared after one run.
                    if (!switchingToSearchList)
                    {
                        // Clear last highlight when not switching
                        HidePhoneNumberListButton();
                    }
                    GetSelectedContact(searchList);
                    switchingToSearchList = false;
                }
            }
            catch (OutOfMemoryException)
            {
                // Unrecoverable, so rethrow
                throw;
            }
            catch (Exception ex)
            {
                (ServiceLocator.Current.GetInstance<ILogger>()).Write(TraceEventType.Verbose, LOGTAG + ".UpdateCallButtonPosition failed. Log the exception " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Uses the focused row if there is one. Otherwise it falls back to the remembered name,
        /// unless the remembered URI is reported to have duplicates. The fallback redraws only
        /// while a contact list is known, because a matched row might have been deleted or moved.
        /// </summary>
        private void GetSelectedContact(AutomationElement list)
        {
            AutomationElement targetElement = FindSelectedContact(list, TreeScope.Subtree);
            if (targetElement != null)
            {
                Rect pos = GetAddContactOrCallButtonPosition(targetElement);
                if (conList != null) selectedContactName = targetElement.Current.Name;
                if (!enableSmallPhoneButton || pos != targetElement.Current.BoundingRectangle)
                {
                    string contactString = targetElement.Current.HelpText;
                    HandleSelectedContact(pos, contactString);
                }
            }
            else if (selectedContactName != null && (selectedContactUri == null || !NativeAPI.ContactUtils.HasContactDuplicate(selectedContactUri.ToString())))
            {

                //If the selected name is not null then we should search the list for the last known selected contact
                //This is in case the contact list is re-organized while iterating or in case of a contact deletion.

                targetElement = FindLastSelectedContact(list, TreeScope.Subtree);
                //Make sure the contact still exists in the list
                if (targetElement != null && conList != null)
                {
                    Rect pos = GetAddContactOrCallButtonPosition(targetElement);
                    if (!enableSmallPhoneButton || pos != targetElement.Current.BoundingRectangle)
                    {
                        string contactString = targetElement.Current.HelpText;
                        HandleSelectedContact(pos, contactString);
                    }
                }
                //else don not re-draw the highlight because the contact no longer exists in the contact list
            }
        }

        /// <summary>
        /// Each item removes only the handlers it registered. The debounce timer's handler is
        /// removed too and is added again by the next subscribe.
        /// </summary>
        private void RemoveAllAutomationEventHandlers()
        {
            //remove all the handler from the monitored UIAutomation elements.
            if (scrollbarItem != null) scrollbarItem.RemoveAutomationHandlers();
            if (showOptionButtonItem != null) showOptionButtonItem.RemoveAutomationHandlers();
            if (statusButtonItem != null) statusButtonItem.RemoveAutomationHandlers();
            if (contactButtonItem != null) contactButtonItem.RemoveAutomationHandlers();
            if (displayOptionLeftButtonItem != null) displayOptionLeftButtonItem.RemoveAutomationHandlers();
            if (relationshipButtonItem != null) relationshipButtonItem.RemoveAutomationHandlers();
            if (displayOptionRightButtonItem != null) displayOptionRightButtonItem.RemoveAutomationHandlers();
            if (hostItem != null) hostItem.RemoveAutomationHandlers();
            if (searchResultListItem != null) searchResultListItem.RemoveAutomationHandlers();
            if (contactListItem != null) contactListItem.RemoveAutomationHandlers();
            if (UpdateCallButtonPositionTimer != null) UpdateCallButtonPositionTimer.Elapsed -= new ElapsedEventHandler(UpdateCallButtonPosition);
        }

        /// <summary>
        /// Stops and disposes both timers and drops the element references. The event handlers are
        /// not removed here; StopMonitoring does that.
        /// </summary>
        public void Cleanup()
        {
            if (UpdateCallButtonPositionTimer != null)
            {
                UpdateCallButtonPositionTimer.Stop();
                UpdateCallButtonPositionTimer.Dispose();
                UpdateCallButtonPositionTimer = null;
            }
            if (LyncOverTimer != null)
            {
                LyncOverTimer.Stop();
                LyncOverTimer.Dispose();
                LyncOverTimer = null;
            }
            conList = null;
            searchList = null;
            mocWinElement = null;
            contactButtonHandler = null;
        }
        #endregion


    #region Plugin Function 

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        public void UpdateMatrix(Object m)
        {
        }

    #endregion
    }
}
