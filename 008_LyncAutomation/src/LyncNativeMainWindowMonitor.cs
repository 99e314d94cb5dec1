/*
 * Polls every 300 ms whether the mouse is over the client's main window while that window is in
 * the foreground. On entering, it attaches UI Automation structure, selection, invoke and
 * property-change handlers to the host pane, the contact list, the search result list, a scrollbar
 * and the list tab buttons; on leaving, it removes them all. The poll and the handlers find the
 * contact that has keyboard focus and compute a screen rectangle for its call or add button, or
 * for its whole row. They resolve the contact asynchronously through the contact manager and then
 * ask the option pane, on the UI dispatcher, to show the phone number list button at that
 * rectangle or to hide it. Bursts of structure changes restart a 250 ms one-shot timer, so they
 * collapse into a single position update. StartMonitoring begins the poll, StopMonitoring ends it,
 * and Cleanup disposes both timers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using Framework;
using System.Threading;
using System.Timers;
using System.Text.RegularExpressions;


namespace LyncAutomation
{
    /// <summary>
    /// This is the real lync main window monitor
    /// </summary>
    public class LyncNativeMainWindowMonitor : INativeWindowMonitor
    {
        /// <summary>
        /// Prefix on every log line written by this class, so its entries can be filtered in the
        /// shared logger.
        /// </summary>
        private const string LOGTAG = "LyncNativeMainWindowMonitor: ";
		
        /// <summary>
        /// The option pane draws and hides the phone number list button; every show and hide
        /// request from this class goes to it.
        /// </summary>
        private IUserOptionsPane optionPane;
        private IContactManager myContactManager;
        private IClientManager myClientManager;
        /// <summary>
        /// Native handle of the client's main window, read once in the constructor; every
        /// automation lookup starts from the element built from it.
        /// </summary>
        private IntPtr mocWinHandle;
        /// <summary>
        /// The three handler delegates are created in SubscribeToUIAutomation and nulled in
        /// UnsubscribeUIAutomation. Each is shared by several WindowAutomationItem subscriptions.
        /// </summary>
        private AutomationEventHandler UIAeventHandler;
        private StructureChangedEventHandler StructureHandler;
        private AutomationPropertyChangedEventHandler PropertyChangedEventHandler;		
        /// <summary>
        /// Root automation element of the main window. It is null until the first subscription and
        /// again after Cleanup, and GetSelectedContact returns null while it is null.
        /// </summary>
        private AutomationElement mocWinElement;
        
        /// <summary>
        /// Each WindowAutomationItem holds one subscribed element. A non-null field means that
        /// element already has its handlers, so the Subscribe methods skip it;
        /// UnsubscribeUIAutomation nulls them all so the next subscription can rebuild them.
        /// </summary>
        private WindowAutomationItem hostItem;
        private WindowAutomationItem contactListItem;
        private WindowAutomationItem searchResultListItem;
        private WindowAutomationItem scrollbarItem;
        private WindowAutomationItem showOptionButtonItem;
        private WindowAutomationItem contactButtonItem;
        private WindowAutomationItem statusButtonItem;
        private WindowAutomationItem relationshipButtonItem;
        private WindowAutomationItem displayOptionLeftButtonItem;
        private WindowAutomationItem displayOptionRightButtonItem;

        /// <summary>
        /// Cached list panes, refreshed by OnStructureChange whenever the host pane gains a child.
        /// GetSelectedContact and UpdateCallButtonPosition use them before they search the tree
        /// again.
        /// </summary>
        private AutomationElement conList; //contact list pane
        private AutomationElement searchList; //search list pane
        /// <summary>
        /// Set when the host pane has just shown the search list, so that the next debounced update
        /// does not hide the button it is about to place for the first result.
        /// </summary>
        private bool switchingToSearchList;

        /// <summary>
        /// Bounding rectangle of the host pane or list, passed to the option pane along with the
        /// button rectangle, presumably so the button can be placed relative to the list.
        /// </summary>
        private Rect contactListPos;  // position of contact list
        /// <summary>
        /// Rectangle of the most recent selection. Asynchronous lookup results are shown only if
        /// their rectangle still equals this value, so replies for an earlier selection are
        /// dropped.
        /// </summary>
        private Rect selectedContactPos;  // selected contact position
        /// <summary>
        /// Name of the last focused contact row. It lets FindLastSelectedContact find the row again
        /// after a structure change has recreated the list items; a null value turns that recovery
        /// off.
        /// </summary>
        private string selectedContactName;  // to track former contact when contact list moves
        /// <summary>
        /// Either an AddinURI or a plain display name, depending on which branch of
        /// BeginGetSelectedContact ran. It is compared by ToString against the contact manager's
        /// duplicate check.
        /// </summary>
        private object selectedContactUri;  // to track former contact when contact list moves
        /// <summary>
        /// One-shot debounce timer, 250 ms. Every structure change restarts it, and
        /// UpdateCallButtonPosition runs once after the events stop.
        /// </summary>
        private System.Timers.Timer UpdateCallButtonPositionTimer;

        /// <summary>
        /// The Subscribed flags let structure-change and invoke handlers subscribe panes that did
        /// not exist when monitoring started. They are all reset on unsubscribe.
        /// </summary>
        private Boolean contactListSubscribed;			
        private Boolean searchResultSubscribed;
        private Boolean contactListButtonsSubscribed;
        
        //Lync Option Button Settings
        private bool sentHidePhoneNumberListButton;

        //JAWS
        private bool enableSmallPhoneButton;

        /// <summary>
        /// Reports whether the contact button is currently showing and where, so the poll does not
        /// re-show a button at the same spot and make it flicker.
        /// </summary>
        private IContactButtonHandler contactButtonHandler;
        
        //collapsed
        private bool subscribed;
        /// <summary>
        /// Poll timer, 300 ms, repeating. Because System.Timers.Timer raises Elapsed on thread-pool
        /// threads, ticks can overlap; LyncOverLock serializes them, so subscribe and unsubscribe
        /// never run at the same time.
        /// </summary>
        private System.Timers.Timer LyncOverTimer;
        private object LyncOverLock = new object();

        /// <summary>
        /// Takes its collaborators from the bootstrapper and builds both timers without starting
        /// them. Nothing touches UI Automation until the poll finds the mouse over the window.
        /// </summary>
        public LyncNativeMainWindowMonitor(IUserOptionsPane pane, IBootstrapper bootstrapper)
        {            
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(TraceEventType.Verbose, LOGTAG + "LyncNativeMainWindowMonitor created.");
            
            optionPane = pane;
            myContactManager = bootstrapper.ContactManager;
            myClientManager = bootstrapper.ClientManager;
            // The window handle is captured here once. If the client recreates its main window
            // later, this value is not refreshed.
            mocWinHandle = new IntPtr(bootstrapper.ClientManager.ClientWindowHWND);
            
            contactListSubscribed = false;
            searchResultSubscribed = false;
            contactListButtonsSubscribed = false;
            enableSmallPhoneButton = bootstrapper.ConfigurationDataManager.EnableSmallPhoneIcon;
            
            contactButtonHandler = bootstrapper.ContactButtonHandler;

            // AutoReset false makes this a one-shot timer, so it fires once per Start.
            // OnStructureChange relies on this to debounce.
            this.UpdateCallButtonPositionTimer = new System.Timers.Timer(250);
            this.UpdateCallButtonPositionTimer.AutoReset = false;
            this.UpdateCallButtonPositionTimer.Elapsed += new ElapsedEventHandler(this.UpdateCallButtonPosition);

            //collapsed lync button
            LyncOverTimer = new System.Timers.Timer(300);
            LyncOverTimer.AutoReset = true;
            LyncOverTimer.Elapsed += new ElapsedEventHandler(LyncOverTimerCallBack);
        }
        
        /// <summary>
        /// Clearing subscribed makes the first tick with the mouse over the window run a full
        /// subscription instead of the foreground selection check.
        /// </summary>
        public void StartMonitoring()
        {
            subscribed = false;
            LyncOverTimer.Start();           
        }		

        /// <summary>
        /// Stops the poll first so that no new tick resubscribes after the handlers are removed. A
        /// tick that is already running is not waited for.
        /// </summary>
        public void StopMonitoring()
        {
            LyncOverTimer.Stop();
            UnsubscribeUIAutomation(); 
            subscribed = false;
        }
        
        #region subscribe and unsubscribe           
        /// <summary>
        /// Must run before any handler fires: it builds mocWinElement and the three delegates that
        /// the Subscribe helpers attach. The three Subscribe helpers are called in order and each
        /// swallows its own failures, so a missing pane only skips that part.
        /// </summary>
        private void SubscribeToUIAutomation()
        {
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
            logger.Write(TraceEventType.Information,LOGTAG+"SubscribeUIAutomation.");
            
            mocWinElement = AutomationElement.FromHandle(mocWinHandle);
            
            StructureHandler = OnStructureChange;
            UIAeventHandler = OnUIAutomationEvent;
            // RemoveAllAutomationEventHandlers detaches UpdateCallButtonPosition on unsubscribe.
            // Removing it before adding it back keeps exactly one attachment, even if this runs
            // twice without an unsubscribe in between.
            if (this.UpdateCallButtonPositionTimer != null)
            {
                this.UpdateCallButtonPositionTimer.Elapsed -= this.UpdateCallButtonPosition;
                this.UpdateCallButtonPositionTimer.Elapsed += this.UpdateCallButtonPosition;
            }
            PropertyChangedEventHandler = OnPropertyChange;
			
            // The host pane is subscribed first because SubscribeForContactListEvents needs
            // hostItem to be non-null before it does anything.
            SubscribeForListSwitchingEvents();
            SubscribeForContactListEvents();
            SubscribeForSearchResultListEvents();			
        }

        /// <summary>
        /// Watches the host pane for added and removed children. This is how the switch between the
        /// contact list and the search results shows up in OnStructureChange.
        /// </summary>
        private void SubscribeForListSwitchingEvents()
        {
            try
            {
                AutomationElement NativeMainWindowPane = FindNativeMainWindowPane();
                // When the host pane is not found, hostItem stays null. The contact list then
                // cannot be subscribed until a later structure change or resubscription.
                if (NativeMainWindowPane != null && hostItem == null)
                {
                    hostItem = new WindowAutomationItem(NativeMainWindowPane, "NativeHWNDHost");
                    hostItem.AutomationItemAddStructureChangeEventHandler(StructureHandler);
                }
                
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                logger.Write(TraceEventType.Information, LOGTAG + "Subscribe For List SwitchingEvents.");
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                logger.Write(TraceEventType.Verbose, e, LOGTAG + "SubscribeForListSwitchingEvents exception");
            }
        }

        /// <summary>
        /// Subscribes the contact list's selection and structure events, the show-option panel, the
        /// list's scrollbar and the tab buttons, all in one pass. contactListSubscribed is set only
        /// when the list and hostItem were both found.
        /// </summary>
        private void SubscribeForContactListEvents()
        {
            try
            {
                AutomationElement ConList = FindContactList(mocWinElement, TreeScope.Subtree);
                if (ConList != null && hostItem != null && contactListItem == null)
                {
                    contactListItem = new WindowAutomationItem(ConList, "BuddyListView");
                    contactListItem.AutomationItemAddSeletionChangeEventHandler(UIAeventHandler);
                    // The show-option panel is searched under the host pane, not under the list,
                    // because hostItem.AutomationItem is the root passed here.
                    SubscribeForContactListShowOptionButtonInvoke(hostItem.AutomationItem);
                    // Only the first SimpleScrollBar child ever gets subscribed: once
                    // scrollbarItem is set, the later call made for the search list finds it
                    // non-null and does nothing.
                    SubscribeForContactListScrollBarValuePattern(ConList);
                    
                    AutomationElement NativeMainWindowPane = FindNativeMainWindowPane();
					SubscribeForContactListButtonInvoke(NativeMainWindowPane);
					
                    contactListItem.AutomationItemAddStructureChangeEventHandler(StructureHandler);
                    contactListSubscribed = true;
                    
                    ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                    logger.Write(TraceEventType.Information, LOGTAG + "Subscribe For Contact List Events.");
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                logger.Write(TraceEventType.Verbose, e, LOGTAG + "SubscribeForContactListEvents exception ");
            }
        }

        /// <summary>
        /// Subscribing to search result list events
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
                    searchResultListItem.AutomationItemAddStructureChangeEventHandler(StructureHandler);
                    searchResultSubscribed = true;
                    
                    ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                    logger.Write(TraceEventType.Information, LOGTAG + "Subscribe For Search Result List Events.");
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                logger.Write(TraceEventType.Verbose, e, LOGTAG + "SubscribeForSearchResultListEvents exception ");
            }
        }

		#endregion subscribe and unsubscribe 

        #region Find Element Methods

        /// <summary>
        ///  Method to find the child element by the AutomationId
        /// </summary>
        /// <param name="controlName">Automation id of the element to subscribe for</param>
        /// <param name="rootElement">AutomationElement where the element will be located</param>
        /// <returns></returns>
        private AutomationElement FindChildElmentByAutomationID(string controlName, AutomationElement rootElement)
        {
            System.Windows.Automation.Condition c = new PropertyCondition(AutomationElement.AutomationIdProperty, controlName);
            return rootElement.FindFirst(TreeScope.Subtree, c);
        }

        /// <summary>
        /// A match needs both the automation id and the class name, so another virtual list with
        /// the same id but a different class is not mistaken for the contact list.
        /// </summary>
        private AutomationElement FindContactList(AutomationElement element, TreeScope scope)
        {
            AndCondition contactListCondition = new AndCondition
                 (
                    new PropertyCondition (AutomationElement.AutomationIdProperty,"idVirtualList"),
                    new PropertyCondition (AutomationElement.ClassNameProperty,"BuddyListView")
                );
            return FindChildElement(contactListCondition, element, scope);           
        }

        private AutomationElement FindSearchResultList(AutomationElement element, TreeScope scope)
        {
            AndCondition searchListCondition = new AndCondition
                (
                   new PropertyCondition (AutomationElement.AutomationIdProperty,"idSearchResults"),
                   new PropertyCondition (AutomationElement.ClassNameProperty,"SearchResults")
               );
            return FindChildElement(searchListCondition, element, scope);           
        }

        private AutomationElement FindChildElement(System.Windows.Automation.Condition con, AutomationElement rootElement, TreeScope scope)
        {
            return rootElement.FindFirst(scope, con);
        }

        /// <summary>
        /// Looks only at the direct children of the main window. It returns null while
        /// mocWinElement has no host pane child, and throws if mocWinElement itself is null; the
        /// callers catch that.
        /// </summary>
        private AutomationElement FindNativeMainWindowPane()
        {
            System.Windows.Automation.Condition condition = new PropertyCondition(AutomationElement.ClassNameProperty, "NativeHWNDHost");
            return FindChildElement(condition, mocWinElement, TreeScope.Children);
        }

        #endregion Find Element Methods        

        #region Subscribe Events Handlers
        /// <summary>
        /// The scrollbar's property-change events feed OnPropertyChange, which hides the button on
        /// any scroll, because a scroll moves the rows away from where the button was placed.
        /// </summary>
        private void SubscribeForContactListScrollBarValuePattern(AutomationElement rootelement)
        {            
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
            logger.Write(TraceEventType.Verbose, LOGTAG + "SubsribeTo ContactListScrollBarValue Pattern"); 
            System.Windows.Automation.Condition c = new PropertyCondition(AutomationElement.ClassNameProperty, "SimpleScrollBar");
            
            if (rootelement != null)
            {
                AutomationElement element = FindChildElement(c, rootelement, TreeScope.Children);
                if (element != null && scrollbarItem == null)
                {
                    scrollbarItem = new WindowAutomationItem(element, "SimpleScrollBar");
                    scrollbarItem.AutomationItemAddPropertyChangedEventHandler(PropertyChangedEventHandler);
                }
            }                     
        }

        /// <summary>
        /// The shadow bar panel's invoke event is the point where the tab buttons may come into
        /// existence; OnUIAutomationEvent uses it to subscribe them late.
        /// </summary>
        private void SubscribeForContactListShowOptionButtonInvoke(AutomationElement rootelement)
        {
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
            logger.Write(TraceEventType.Verbose, LOGTAG + "SubsribeTo ContactListShowOption Button Invoke");
            
            if (rootelement != null )
            {
                AutomationElement element = FindChildElmentByAutomationID("idShadowBarPanel", rootelement);
                if (element != null && showOptionButtonItem == null)
                {
                    showOptionButtonItem = new WindowAutomationItem(element, "idShadowBarPanel");
                    showOptionButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);                    
                }
            }
        }

        /// <summary>
        /// Subscribing to contact list button events: contact, status, relationship, display options left and right button.
        /// </summary>
        /// <param name="rootelement"></param>
        private void SubscribeForContactListButtonInvoke(AutomationElement rootelement)
        {
            // return when we don't find the window element
            if (rootelement == null) { return; }

            AutomationElement ContactButton = FindChildElmentByAutomationID("idRadioButton0", rootelement);
            if (ContactButton != null && contactButtonItem == null)
            {
                contactButtonItem = new WindowAutomationItem(ContactButton, "idRadioButton0");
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

            AutomationElement displayOptionsLeftButton = FindChildElmentByAutomationID("idDisplayOptionsLeftButton", rootelement);
            if (displayOptionsLeftButton != null && displayOptionLeftButtonItem == null)
            {
                displayOptionLeftButtonItem = new WindowAutomationItem(displayOptionsLeftButton, "idDisplayOptionsLeftButton");
                displayOptionLeftButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);
            }

            AutomationElement displayOptionsRightButton = FindChildElmentByAutomationID("idDisplayOptionsRightButton", rootelement);
            if (displayOptionsRightButton != null && displayOptionRightButtonItem == null)
            {
                displayOptionRightButtonItem = new WindowAutomationItem(displayOptionsRightButton, "idDisplayOptionsRightButton");
                displayOptionRightButtonItem.AutomationItemAddInvokedEventHandler(UIAeventHandler);

                // The flag depends only on the right display-options button. If that button is
                // found, the shadow-bar invoke stops retrying, even if some earlier button was
                // missing.
                contactListButtonsSubscribed = true;

                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Information, LOGTAG + "SubscribeForContactListButtonInvoke.");
            }        
        }
        #endregion Subscribe Events Handlers

        #region UIA Events Handlers

        /// <summary>
        /// Shared handler for invoke and selection events. Any invoke hides the button and clears
        /// selectedContactName, so FindLastSelectedContact cannot jump back to a row that was left
        /// by clicking a tab or option.
        /// </summary>
        private void OnUIAutomationEvent(object src, AutomationEventArgs e)
        {
            try
            {
                AutomationElement element = src as AutomationElement;
                
                // InvokeEvent 
                if ((e.EventId == InvokePattern.InvokedEvent))
                {
                    HidePhoneNumberListButton();
                    selectedContactName = null;
                    // Invoking the shadow bar panel retries the tab-button subscription until
                    // contactListButtonsSubscribed becomes true.
                    if (element.Current.AutomationId == "idShadowBarPanel" && !contactListButtonsSubscribed)   
                    {
                        AutomationElement NativeMainWindowPane = FindNativeMainWindowPane();
                        SubscribeForContactListButtonInvoke(NativeMainWindowPane);
                    }
                }

                // SelectionChanged event
                // There are some structure changed events which caused selection changed as well. So still need selection changed event here
                if ((e.EventId == SelectionItemPattern.ElementSelectedEvent))
                {
                    if (element.Current.AutomationId == "idContactView")
                    {
                        ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                        logger.Write(TraceEventType.Verbose,LOGTAG+".OnUIAutomationEvent: Received contact selected event for contact " + element.Current.HelpText);

                        // Get the position of idAdd2Contact button (None English user) or idPhoneIconAndLabel (English user).
                        // If they don't be found, then get the contact BoundingRectangle.
                        Rect pos = GetAddContactOrCallButtonPosition(element);
                        // The name is remembered only while the contact list is cached, so
                        // last-selection recovery works only in the contact list.
                        if (conList != null)
                        {
                            selectedContactName = element.Current.Name;
                        }
						
                        // When the small phone icon is enabled, a position equal to the row
                        // rectangle means neither the add button nor the call button was found,
                        // and nothing is shown. When it is disabled, the row rectangle is always
                        // used.
                        if (!enableSmallPhoneButton || pos != element.Current.BoundingRectangle)
                        {
                            HandleSelectedContact(pos, element.Current.HelpText);
                        }
                    }                   
                    else if (element.Current.AutomationId == "idMlGroupView")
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
        /// A child added under the host pane means the visible list changed. The cached conList and
        /// searchList are refreshed from the host's direct children, so whichever list is absent
        /// becomes null.
        /// </summary>
        private void OnStructureChange(object src, StructureChangedEventArgs e)
        {
            try
            {
                AutomationElement element = src as AutomationElement;

                if (e.StructureChangeType == StructureChangeType.ChildAdded && element.Current.ClassName == "NativeHWNDHost")
                {
                    //hide phone number list button when switching between contact list and search result
                    conList = FindContactList(element, TreeScope.Children);
                    if (conList != null)
                    {
                        // contactListPos takes the host pane's rectangle here. For events raised
                        // on a list itself, it takes that list's rectangle further below.
                        contactListPos = element.Current.BoundingRectangle;
                        if (!contactListSubscribed)
                        {
                            SubscribeForContactListEvents();
                        }

                    }

                    searchList = FindSearchResultList(element, TreeScope.Children);
                    if (searchList != null)
                    {
                        contactListPos = element.Current.BoundingRectangle;
                        switchingToSearchList = true;

                        if (!searchResultSubscribed)
                        {
                            SubscribeForSearchResultListEvents();
                            // On the first subscription to the search list, the first result is
                            // treated as selected, so the button appears for the top result
                            // without a click.
                            FindFirstContact(searchList, TreeScope.Subtree);
                        }            
                    }
                }
                else if ((element.Current.AutomationId == "idVirtualList") || (element.Current.AutomationId == "idSearchResults"))
                {
                    // There are some structure changed events which caused selection changed as well. So don't need to hide the phone number list button again.
                    if ((e.StructureChangeType != StructureChangeType.ChildrenReordered) && (optionPane != null))
                    {
                        HidePhoneNumberListButton();
                    }
                }

                if ((element.Current.AutomationId == "idVirtualList") || (element.Current.AutomationId == "idSearchResults"))
                {
                    contactListPos = element.Current.BoundingRectangle; 
                }
                else if (e.StructureChangeType == StructureChangeType.ChildRemoved)
                {
                    //hide phone number list button when switching between contact list and search result
                    if (element.Current.ClassName == "NativeHWNDHost")
                    {
                        // sentHidePhoneNumberListButton keeps a removed child from queuing another
                        // hide when one is already pending and no contact has been shown since.
                        if (optionPane != null && !sentHidePhoneNumberListButton)
                        {
                            HidePhoneNumberListButton();
                        }
                    }
                }
                // Start the timer to avoid that there are more structure changed events coming and then UpdateCallButtonPosition will be called more than one time.
                try
                {
                    // Stopping and then starting resets the 250 ms countdown. For example, three
                    // events 100 ms apart produce one UpdateCallButtonPosition call, 250 ms after
                    // the last event.
                    if (this.UpdateCallButtonPositionTimer.Enabled)
                    {
                        this.UpdateCallButtonPositionTimer.Stop();
                    }
                    this.UpdateCallButtonPositionTimer.Start();
                }
                catch (NullReferenceException)
                {
                    ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                    logger.Write(TraceEventType.Verbose, LOGTAG + "MSI-3483 case happened: Automation.RemoveStructureChangedEventHandler failed, \r\n                    thus just ignore these events until old LyncNativeWindowMonitor eventually gets consumed by Garbage Collector");
                }                
            }
            catch (ElementNotAvailableException)
            {                
            }
        }

        #endregion UIA Events Handlers
       

        #region Public methods
        /// <summary>
        /// Check if any contact selected in contact list
        /// </summary>
        /// <returns></returns>
        public Boolean IsAnyContactSelected
        {
             // True only while the client is in the foreground relative to the option pane's
             // window and a row in a visible list has keyboard focus; both checks query the live
             // UI.
             get
            {
                return myClientManager.IsClientForeground(optionPane.OptionPaneHandle) && CheckSelectedContact();
            }                    
        }
        
        private Boolean CheckSelectedContact()
        {
            return (GetSelectedContact() != null);
        }

        /// <summary>
        /// Find the automation element of selected contact in contact list or search result list
        /// </summary>
        /// <returns></returns>
        private AutomationElement GetSelectedContact()
        {
            if (mocWinElement == null) { return null; }
            
            AutomationElement lastSelectedContact = null;

            // First try to find the selected contact in contact list
            try
            {
                AutomationElement contactList = conList;
                if (contactList == null)
                {
                    contactList = FindContactList(mocWinElement, TreeScope.Subtree);
                }

                if (contactList != null)
                {
                    // Both lists can exist in the tree while only one is shown. IsOffscreen picks
                    // the one the user can see.
                    if (!contactList.Current.IsOffscreen)
                    {
                        lastSelectedContact = FindSelectedContact(contactList, TreeScope.Descendants);
                        return lastSelectedContact;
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
            
            // Then try to find the selected contact in search result list
            try
            {
                AutomationElement searchResultList = searchList;
                if (searchResultList == null)
                {
                    searchResultList = FindSearchResultList(mocWinElement, TreeScope.Subtree);
                }

                if (searchResultList != null)
                {
                    if (!searchResultList.Current.IsOffscreen)
                    {
                        lastSelectedContact = FindSelectedContact(searchResultList,TreeScope.Descendants);
                        return lastSelectedContact;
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
        /// Find the selected contact in contact list or search result list
        /// </summary>
        /// <param name="element">list element</param>
        /// <param name="scope">scope</param>
        /// <returns></returns>
        private AutomationElement FindSelectedContact(AutomationElement element, TreeScope scope)
        {
            //Find the contact's element by their AutomationID and HasKeyboardFocus property
            AndCondition selectedContactCondition = new AndCondition
                 (
                     new PropertyCondition(AutomationElement.AutomationIdProperty, "idContactView"),
                     new PropertyCondition(AutomationElement.HasKeyboardFocusProperty, true)
                );

            return FindChildElement(selectedContactCondition, element, scope);
        }

        /// <summary>
        /// Find the last selected contact in contact list or search result list
        /// </summary>
        /// <param name="element">list element</param>
        /// <param name="scope">scope</param>
        /// <returns></returns>
        private AutomationElement FindLastSelectedContact(AutomationElement element, TreeScope scope)
        {
            System.Windows.Automation.Condition conList = new PropertyCondition(AutomationElement.AutomationIdProperty, "idContactView");
            
            foreach (AutomationElement child in element.FindAll(scope, conList))
            {
                if (selectedContactName.Contains("("))
                {
                    if (child.Current.Name.Contains(selectedContactName.Remove(selectedContactName.LastIndexOf('('))))
                    {
                        return child;
                    }
                }
                if (child.Current.Name.Contains(selectedContactName))
                {
                    return child;
                }
            }

            return null;
        }        
        
        /// <summary>
        /// Find first contact in contact list or search result list
        /// </summary>
        /// <param name="element">list element</param>
        /// <param name="scope">scope</param>
        private void FindFirstContact(AutomationElement element, TreeScope scope)
        {
            //Find the first contact's element
            System.Windows.Automation.Condition conList = new PropertyCondition(AutomationElement.AutomationIdProperty, "idContactView");

            // With Subtree scope the search list itself could match too, but only elements with
            // the idContactView id do, so in practice this is the first result row.
            AutomationElement firstContact = FindChildElement(conList, element, scope);
            if (firstContact == null)
            {
                return;
            }

            Rect pos = GetAddContactOrCallButtonPosition(firstContact);
            if (!enableSmallPhoneButton || pos != firstContact.Current.BoundingRectangle)
            {
                HandleSelectedContact(pos, firstContact.Current.HelpText);
            }
        }

        /// <summary>
        /// Hide Phone Number ListButton
        /// </summary>
        private void HidePhoneNumberListButton()
        {
            // This combined with the send priority in the caller can determine the following activity takes place later than the current one
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    optionPane.HidePhoneNumberListButton();  
                }),System.Windows.Threading.DispatcherPriority.Send); 
            
            // HandleSelectedContact clears this flag once a new lookup starts; OnStructureChange
            // reads it to skip repeated hides.
            sentHidePhoneNumberListButton = true;            
        }

        /// <summary>
        /// Get the position of idAdd2Contact button (None English user) or idPhoneIconAndLabel (English user).
        /// If they don't be found, then get the contact BoundingRectangle.
        /// </summary>
        /// <param name="selectedContact">The selected contact.</param>
        /// <returns></returns>
        private Rect GetAddContactOrCallButtonPosition(AutomationElement selectedContact)
        {
            Rect pos = selectedContact.Current.BoundingRectangle;

            if(enableSmallPhoneButton)
            {            
                AutomationElement addButton = FindRawViewChildElement(selectedContact, AutomationElement.AutomationIdProperty, "idAdd2Contacts");
                if (addButton != null)
                {
                    pos = addButton.Current.BoundingRectangle;
                }
                else
                {
                    //Get the call button in the contact list.  We can't use FindChildElementByAutomationID here because the call button's ID is different.
                    OrCondition call2Condition = new OrCondition
                    (
                        new PropertyCondition(AutomationElement.AutomationIdProperty, "idPhoneIconAndLabel"),
                        new PropertyCondition(AutomationElement.ClassNameProperty, "ContactClick2Call")
                    );
                    AutomationElement call2Button = FindChildElement(call2Condition, selectedContact, TreeScope.Children);
                    if (call2Button != null)
                    {
                        pos = call2Button.Current.BoundingRectangle;
                    }
                }
            }
            
            return pos;
        }
  
        /// <summary>
        /// Find child element of the specified automation element using RawViewWalker.
        /// Current there are two lync call buttons not in the Automation framework Content View.  
        /// They are in the Raw View.  That's why we need to use RawViewWalker.
        /// </summary>
        /// <param name="automationElement"></param>
        /// <param name="property"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        private AutomationElement FindRawViewChildElement(AutomationElement automationElement, AutomationProperty property, string propertyValue)
        {
            // Walks only the direct children in the raw view, which also holds elements that are
            // left out of the content view used by FindFirst.
            TreeWalker walker = TreeWalker.RawViewWalker;
            AutomationElement elem = walker.GetFirstChild(automationElement);
            while (elem != null)
            {
                // The property value is cast to string before the comparison, so this suits string
                // properties such as AutomationId.
                if (((string)elem.GetCurrentPropertyValue(property)).Equals(propertyValue))
                {
                    return elem;
                }
                elem = walker.GetNextSibling(elem);
            }

            return null;
        }

        /// <summary>
        /// Records the new selection rectangle before the lookup starts, so a reply for any earlier
        /// rectangle fails the check in ContactorGroupCallback. Lookup failures are logged with the
        /// contact's help text and do not propagate.
        /// </summary>
        private void HandleSelectedContact(Rect pos, string contactString)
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
            catch (Exception e)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                logger.Write(TraceEventType.Verbose, LOGTAG + ".HandleSelectedContact failed for contact " + contactString + ". Log the exception " + e.StackTrace);                          
            }
        }

        /// <summary>
        /// Get the selected contact
        /// </summary>
        /// <param name="pos">The position of the selected contact</param>
        /// <param name="contactString">The helptext string of the selected contact</param>
        private void BeginGetSelectedContact(Rect pos, string contactString)
        {
            // The help text is split on newlines. A second line containing '@' is looked up as a
            // URI. Otherwise a first line with any Latin letter is looked up as a display name,
            // and anything else is looked up using the first line as a URI.
            string[] uris = new string[1];
            selectedContactUri = null;
            //if contact is a group, return an store the uri, else return and store contact name. Store the localized formatted name for text comparison with what we show in the phone number list
            uris = contactString.Split(new char[] { '\n' });
            if (uris.Length > 1 && uris[1].Contains('@'))
            {
                selectedContactUri = AddinURI.Create(uris[1]);
                myContactManager.BeginGetContact(selectedContactUri, "Uri", new AsyncCallback(ContactorGroupCallback), pos);
            }
            //else if contact is a non group or queue contact,return contact name by splitting the helptext string on '('.Store this contact name for comparison.
            else if (Regex.IsMatch(uris[0], "[a-zA-Z]"))
            {
                // For "Sales Team (Away)" the "(" is at index 11, and Substring(0, 10) gives
                // "Sales Team", dropping the space before it. If "(" is at index 0 or absent, the
                // whole line is used and selectedContactUri stays null.
                int lastIndex = uris[0].IndexOf("(");
                String matchedContactName = uris[0];
                if (lastIndex > 0)
                {
                    matchedContactName = matchedContactName.Substring(0, lastIndex - 1);
                    selectedContactUri = matchedContactName;
                }
                myContactManager.BeginGetContact(matchedContactName, "DisplayName", new AsyncCallback(ContactorGroupCallback), pos);
            }
            //else if contacts in uris and not part of a group - return and store contact uri
            else if (uris.Any())
            {
                selectedContactUri = AddinURI.Create(uris[0]);
                myContactManager.BeginGetContact(selectedContactUri, "Uri", new AsyncCallback(ContactorGroupCallback), pos);
            }
        }

        /// <summary>
        /// Runs on the thread that finishes the lookup. It recovers the delegate from the remoting
        /// AsyncResult to call EndInvoke, which also rethrows any lookup exception, and reads the
        /// rectangle back from AsyncState.
        /// </summary>
        private void ContactorGroupCallback(IAsyncResult ar)
        {
            AddinContactManager.AsyncGetContact workerGetContact = (AddinContactManager.AsyncGetContact)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            IContact con = workerGetContact.EndInvoke(ar);
            Rect pos = (Rect)ar.AsyncState;
            // Rects are compared by value. For example, if contact A at R1 is selected and then B
            // at R2 before A's reply arrives, A's callback sees R1 ≠ R2 and shows nothing.
            if (pos.Equals(selectedContactPos))
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    optionPane.ShowPhoneNumberListButton(pos, contactListPos, con);
                }), System.Windows.Threading.DispatcherPriority.Send);
            }
        }

		/// <summary>
		/// Any property change on the subscribed scrollbar hides the button; this class never shows
		/// it again directly from this handler.
		/// </summary>
		private void OnPropertyChange(object src, AutomationPropertyChangedEventArgs e)
        {
            //Hide phone number list button if there is any scroll events,such as drag and drop scrollbar, click onscroll arrowheads.
            HidePhoneNumberListButton();
        }
        #endregion Public methods

        /// <summary>
        /// Reads the cursor position in screen coordinates through a native call, for the hit test
        /// against the client window.
        /// </summary>
        private Point GetMouseScreenPosition()
        {
            NativeMethods.Win32Point p = new NativeMethods.Win32Point();
            NativeMethods.NativeGetCursorPos(ref p);
            return new Point(p.X, p.Y);
        }

        /// <summary>
        /// True only when the cursor is over the client and the client is in the foreground
        /// relative to the option pane's window. It is false when no client manager was supplied.
        /// </summary>
        private Boolean IsMouseOverLyncWindow
        {
            get
            {
                if (myClientManager != null)
                {
                    Point mouseScreenPos = GetMouseScreenPosition();

                    return (myClientManager.IsPointOverClient(mouseScreenPos) && myClientManager.IsClientForeground(optionPane.OptionPaneHandle));
                }

                return false;
            }
        }
       
        /// <summary>
        /// Two-state poll based on subscribed. Entering the window subscribes once. While the mouse
        /// stays and the client is in the foreground, each tick re-checks the focused row and shows
        /// or hides the button. Leaving the window unsubscribes. Monitor.Enter sits inside the try,
        /// so Exit in finally runs even if Enter never acquired the lock.
        /// </summary>
        private void LyncOverTimerCallBack(object src, ElapsedEventArgs e)
        {
            try
            {
                Monitor.Enter(LyncOverLock);                  
                if (IsMouseOverLyncWindow)
                {
                    if (!subscribed)
                    {
                        //Lync window is just on, subscribe ui automation event
                        SubscribeToUIAutomation();
                        // subscribed is set even when some panes were not found; later structure
                        // changes and invokes fill in what is missing.
                        subscribed = true; 
                    }
                    else 
                    {
                        /* if mouse is on Lync Window and the Lync Window is foreground,
                           1.select the contact shows the number list button(if contact has multiple numbers)
                           2.unselect the contact hide the number list button */
                        if (myClientManager.IsClientForeground(optionPane.OptionPaneHandle))
                        {
                            AutomationElement selectedContact = GetSelectedContact();
                            if (selectedContact != null)
                            {
                                Rect contactButtonPos = GetAddContactOrCallButtonPosition(selectedContact);
                                selectedContactName = selectedContact.Current.Name;

                                /* if contact button is already show, and the position doesn't change, so no need to show button again. otherwise the button will flick.
                                 * Special case: when sub-contact click on call, parent button show. Since the position doesn't change, so original button will not show
                                 */
                                if (!contactButtonHandler.IsShowing || !contactButtonPos.Equals(contactButtonHandler.CurrentPosition))
                                {
                                    HandleSelectedContact(contactButtonPos, selectedContact.Current.HelpText);
                                }
                            }
                            else
                            {
                                // No focused row in the visible list hides the button, and it does
                                // so on every tick while nothing is selected.
                                HidePhoneNumberListButton();
                            }
                        }
                    }
                }
                else
                {
                    if (subscribed)
                    {
                        /* only mouse is outside lync go again, this is to avoid a problem that when we connecting Automation
                         * in other thread or finalization part, other thread may already remove the previous events
                         */                        
                        UnsubscribeUIAutomation();
                        subscribed = false;
                    }
                }     
                
            }
            finally 
            {
                Monitor.Exit(LyncOverLock);
            }
        }

        
        /// <summary>
        /// Removes every handler, then nulls the delegates, the flags and every item, so the next
        /// SubscribeToUIAutomation starts from an empty state. Any failure except
        /// OutOfMemoryException is logged, and the state after a partial failure is whatever had
        /// been reached.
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

                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                logger.Write(TraceEventType.Information,LOGTAG+"UnsubscribeUIAutomation.");
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();                        
                logger.Write(TraceEventType.Verbose, e ,LOGTAG +"UnsubscribeUIAutomation Exception ");
            }          
        }
        

        /// <summary>
        /// Runs once per burst of structure changes, on a thread-pool thread. If neither list is
        /// cached, it looks for the contact list across the whole window, then updates the button
        /// for each cached list.
        /// </summary>
        private void UpdateCallButtonPosition(object src, ElapsedEventArgs e)
        {           
            try
            {
                if (conList == null && searchList == null)
                {
                    conList = FindContactList(mocWinElement, TreeScope.Descendants);
                }

                if (conList != null)
                {
                    GetSelectedContact(conList);
                }

                if (searchList != null)
                {
                    // Just after a switch to the search list the button is not hidden, because
                    // FindFirstContact may already have placed it; later updates hide the button
                    // before looking again.
                    if (!switchingToSearchList)
                    {
                        HidePhoneNumberListButton();
                    }
                    GetSelectedContact(searchList);
                    switchingToSearchList = false;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Verbose, LOGTAG + ".UpdateCallButtonPosition failed. Log the exception " + ex.StackTrace);                
            }
        }
                
        /// <summary>
        /// Find selected or last selected contact form contact list/search list.
        /// </summary>
        /// <param name="list">Automation element of contact list/search list</param>
        private void GetSelectedContact(AutomationElement list)
        {
            AutomationElement contact = FindSelectedContact(list, TreeScope.Subtree);
            if (contact != null)
            {
                Rect pos = GetAddContactOrCallButtonPosition(contact);
                if (conList != null)
                {
                    selectedContactName = contact.Current.Name;
                }
                if (!enableSmallPhoneButton || pos != contact.Current.BoundingRectangle)
                {
                    HandleSelectedContact(pos, contact.Current.HelpText);
                }
            }
            else if (selectedContactName != null && (selectedContactUri == null || !myContactManager.HasContactDuplicate(selectedContactUri.ToString())))
            {
                // When selection change, find last selected contact in case of structure change event already removed the childern 
                contact = FindLastSelectedContact(list,TreeScope.Subtree);
                // The by-name recovery shows the button only while the contact list is cached,
                // which matches selectedContactName being recorded only in that case.
                if (contact != null && conList != null)
                {
                    Rect pos = GetAddContactOrCallButtonPosition(contact);
                    if (!enableSmallPhoneButton || pos != contact.Current.BoundingRectangle)
                    {
                        HandleSelectedContact(pos, contact.Current.HelpText);                        
                    }                    
                }
            }
        }

        /// <summary>
        /// Each non-null item removes its own handlers. Detaching the debounce handler also stops
        /// updates from structure events that are still in flight.
        /// </summary>
        private void RemoveAllAutomationEventHandlers()
        {
            if (scrollbarItem != null)
            {
                scrollbarItem.RemoveAutomationHandlers();
            }
            if (showOptionButtonItem != null)
            {
                showOptionButtonItem.RemoveAutomationHandlers();
            }
            if (statusButtonItem != null)
            {
                statusButtonItem.RemoveAutomationHandlers();
            }
            if (contactButtonItem != null)
            {
                contactButtonItem.RemoveAutomationHandlers();
            }
            if (displayOptionLeftButtonItem != null)
            {
                displayOptionLeftButtonItem.RemoveAutomationHandlers();
            }
            if (relationshipButtonItem != null)
            {
                relationshipButtonItem.RemoveAutomationHandlers();
            }
            if (displayOptionRightButtonItem != null)
            {
                displayOptionRightButtonItem.RemoveAutomationHandlers();
            }
            if (hostItem != null)
            {
                hostItem.RemoveAutomationHandlers();
            }
            if (searchResultListItem != null)
            {
                searchResultListItem.RemoveAutomationHandlers();
            }
            if (contactListItem != null)
            {
                contactListItem.RemoveAutomationHandlers();
            }
            if (this.UpdateCallButtonPositionTimer != null)
            {
                this.UpdateCallButtonPositionTimer.Elapsed -= this.UpdateCallButtonPosition;
            }            
        }
		
		/// <summary>
		/// Stops and disposes both timers and drops the cached elements. It does not remove
		/// automation handlers, so StopMonitoring is the call that detaches them.
		/// </summary>
		public void Cleanup()
        {            
            if (this.UpdateCallButtonPositionTimer != null)
            {
                this.UpdateCallButtonPositionTimer.Stop();
                this.UpdateCallButtonPositionTimer.Dispose();
                this.UpdateCallButtonPositionTimer = null;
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
    }
}
