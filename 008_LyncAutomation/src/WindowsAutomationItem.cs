/*
 * Wraps one UI Automation element, together with a class-name label, and manages the UI Automation
 * event subscriptions placed on it. Each Add method registers the caller's handler through the
 * static Automation API at a fixed tree scope. On success it stores the first handler of that kind
 * in a private field, and RemoveAutomationHandlers later unregisters whatever those fields hold.
 * Callers subscribe first and call RemoveAutomationHandlers when done, with the same
 * AutomationItem still set. Every method that logs resolves an ILogger from
 * ServiceLocator.Current, so the locator must be configured before those calls.
 */
using Microsoft.Practices.ServiceLocation;
using System;
using System.Diagnostics;
using System.Windows.Automation;
namespace LyncAutomation
{
    using Galdevia.UCA.Logger;

    #region IWindowAutomationItem Interface

    /// <summary>
    /// Contract for a subscribable automation element; the subtree-scoped invoke method on the
    /// class is not part of it, so callers holding only this interface cannot reach it.
    /// </summary>
    public interface IWindowAutomationItem
    {
        string AutomationClassName
        {
            get;
            set;
        }

        AutomationElement AutomationItem
        {
            get;
            set;
        }
        void AutomationItemAddInvokedEventHandler(AutomationEventHandler hldUIAevent);
        void AutomationItemAddStructureChangeEventHandler(StructureChangedEventHandler hldStructure);
        void AutomationItemAddSeletionChangeEventHandler(AutomationEventHandler hldUIAevent);
        void AutomationItemAddPropertyChangedEventHandler(AutomationPropertyChangedEventHandler hldPropertyChangedEvent);
        /// <summary>
        /// Unregisters the handlers recorded by the Add methods; handlers whose registration threw
        /// were never recorded and are not touched.
        /// </summary>
        void RemoveAutomationHandlers();
    }
    #endregion

    /// <summary>
    /// Main UI Automation element 
    /// </summary>
    #region WindowAutomationItem Class
    public class WindowAutomationItem: IWindowAutomationItem
    {
        /// <summary>
        /// Prefix on every log message so entries from this class can be told apart.
        /// </summary>
        private const string LOGTAG = "WindowAutomationItem: ";
        #region UIA Private Instance

        /// <summary>
        /// Each of these four fields keeps only the first handler registered for its event kind; a
        /// later Add call with another handler still registers it with UIA but leaves the field
        /// unchanged, so removal acts on the first one.
        /// </summary>
        private AutomationEventHandler myUIASelectionChangeEventHandler;
        private AutomationEventHandler myUIAInvokeEventHandler;
        private StructureChangedEventHandler myStructureEventHandler;
        private AutomationPropertyChangedEventHandler myPropertyChangedEventHandler;
        /// <summary>
        /// Target of every Add and Remove call; replacing it through the setter after subscribing
        /// makes RemoveAutomationHandlers address the new element instead of the one the handlers
        /// were added to.
        /// </summary>
        private AutomationElement myAutomationItem;
        private string myAutomationClassName;
       #endregion //UIA Private Instance

        #region WindowAutomationItem constructor
        /// <summary>
        ///Constructor for WindowAutomationItem class
        /// </summary>
        /// <param name="targetElement">Main AutomationElement  for the window</param>
        /// <param name="strClassName">Window automation item classname.</param>
        public WindowAutomationItem(AutomationElement targetElement, String strClassName)
        {
            // No checks are made here; a null element only surfaces when an Add or Remove call
            // passes it to the Automation API.
            myAutomationItem = targetElement;
            myAutomationClassName = strClassName;
        }

        #endregion //WindowAutomationItem constructor

        #region Public Properties
        /// <summary>
        /// UIA AutomationClassName of window automation item
        /// </summary>
        public string AutomationClassName
        {
            get { return myAutomationClassName; }
            set { myAutomationClassName = value; }
        }

        /// <summary>
        /// Settable so the wrapper can be pointed at a fresh element, but the recorded handlers are
        /// not cleared or moved when this changes.
        /// </summary>
        public AutomationElement AutomationItem
        {
            get { return myAutomationItem; }
            set { myAutomationItem = value; }
        }
        #endregion

        #region Public Methods

        #region AutomationItem Event Handlers

        #region AutomationItemAddInvokedEventHandler
        /// <summary>
        ///  adds(subsribes to) Invoked EventHandler to the automation item body
        /// </summary>
        /// <param name="hldUIAevent">event Handler</param>
        public void AutomationItemAddInvokedEventHandler(AutomationEventHandler hldUIAevent)
        {
            // Logged before the attempt, so the message appears even when the element is gone and
            // registration fails.
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Subsribe To Invoked Event by " + AutomationClassName);
            try
            {

                // TreeScope.Element limits notifications to invocations of this element itself,
                // not its descendants.
                Automation.AddAutomationEventHandler(InvokePattern.InvokedEvent,
                                                     myAutomationItem,
                                                     TreeScope.Element,
                                                     hldUIAevent);
                // The field is assigned only after a successful registration, because an
                // ElementNotAvailableException from the call above skips this line.
                if (this.myUIAInvokeEventHandler == null)
                { this.myUIAInvokeEventHandler = hldUIAevent; }
            }
            catch (ElementNotAvailableException)
            {
                // A vanished element is treated as routine: it is logged at Verbose level and
                // swallowed, so the caller gets no signal that nothing was subscribed.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Caught ElementNotAvailable Exception in Subscribe To InvokedEvent by " + AutomationClassName);
            }

        }


        /// <summary>
        ///  adds(subsribes to) Invoked EventHandler to the automation item body and all sub-item body
        /// </summary>
        /// <param name="hldUIAevent">event Handler</param>
        public void AutomationItemListAddInvokedEventHandler(AutomationEventHandler hldUIAevent)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG+"Subsribe To Invoked Event by " + AutomationClassName);
            try
            {

                // TreeScope.Subtree also delivers invocations raised by any descendant element,
                // which suits list-like containers whose children are the clickable items.
                Automation.AddAutomationEventHandler(InvokePattern.InvokedEvent,
                                                     myAutomationItem,
                                                     TreeScope.Subtree,     // Listen to the subtree!
                                                     hldUIAevent);
                // Shares the invoke field with the element-scoped method, so whichever of the two
                // succeeds first is the handler later removed.
                if (myUIAInvokeEventHandler == null)
                { myUIAInvokeEventHandler = hldUIAevent; }
            }
            catch (ElementNotAvailableException)
            {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Caught ElementNotAvailable Exception in Subscribe To list InvokedEvent by " + AutomationClassName);
            }

        }

        #endregion

        #region AutomationItemAddStructureChangeEventHandler
        /// <summary>
        ///  adds(subsribes to) Structure Change EventHandler to the automation item body
        /// </summary>
        /// <param name="hldStructure">event Handler</param>
        public void AutomationItemAddStructureChangeEventHandler(StructureChangedEventHandler hldStructure)
        {

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Subsribe To Contact Structure Change by " + AutomationClassName);
            try
            {

                // TreeScope.Children reports structure changes among the element's direct
                // children, such as items being added or removed, but not deeper descendants.
                Automation.AddStructureChangedEventHandler(myAutomationItem,
                                                        TreeScope.Children,
                                                        hldStructure);
                // Recorded only on success, the same rule as the invoke methods.
                if (myStructureEventHandler == null)
                { myStructureEventHandler = hldStructure; }
            }
            catch (ElementNotAvailableException)
            {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Caught ElementNotAvailable Exception in Subscribe To StructureChangeEvent by " + AutomationClassName);
           }

        }
        #endregion

        #region  AutomationItemAddSeletionChangeEventHandler
        /// <summary>
        ///  adds(subsribes to) Selection Change EventHandler to the automation item body
        /// </summary>
        /// <param name="hldUIAevent">event Handler</param>
        public void AutomationItemAddSeletionChangeEventHandler(AutomationEventHandler hldUIAevent)
        {
            
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Subsribe To Contact Seletion Change by " + AutomationClassName);
            try
            {

                // Listens for ElementSelectedEvent raised by direct children, i.e. a child item
                // becoming the selection, not for events on the element itself.
                Automation.AddAutomationEventHandler(SelectionItemPattern.ElementSelectedEvent,
                                                     myAutomationItem,
                                                     TreeScope.Children,
                                                     hldUIAevent);
                // As with the other handlers, only the first successful subscription is kept for
                // removal.
                if (myUIASelectionChangeEventHandler == null)
                { myUIASelectionChangeEventHandler = hldUIAevent; }
            }
            catch (ElementNotAvailableException)
            {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Caught ElementNotAvailable Exceptionn during subsribing To ContactSeletionChange by " + AutomationClassName);
            }
        }

        #endregion

        #region AutomationItemAddPropertyChangedEventHandler
        /// <summary>
        ///  adds(subsribes to) PropertyChanged EventHandler to the automation item body
        /// </summary>
        /// <param name="hldPropertyChangedEvent">event Handler</param>
        public void AutomationItemAddPropertyChangedEventHandler(AutomationPropertyChangedEventHandler hldPropertyChangedEvent)
        {

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Subscribe For Property BarValue Pattern " + AutomationClassName);
            try
            {
                // The handler fires only when RangeValuePattern.ValueProperty changes on this
                // element; the trailing argument is the property filter, and other property
                // changes are not delivered.
                Automation.AddAutomationPropertyChangedEventHandler(myAutomationItem,
                                                    TreeScope.Element,
                                                    hldPropertyChangedEvent,
                                                    RangeValuePattern.ValueProperty);
                // Stored so RemoveAutomationPropertyChangedEventHandler can be given the same
                // delegate instance that was registered.
                if (myPropertyChangedEventHandler == null)
                { myPropertyChangedEventHandler = hldPropertyChangedEvent; }
            }
            catch (ElementNotAvailableException)
            {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Caught ElementNotAvailable Exceptionn during subsribing To PropertyChanged by " + AutomationClassName);
            }

        }


        #endregion
        #endregion



        #region RemoveAutomationHandlers
        /// <summary>
        /// Remove all the event Handlers.
        /// </summary>
        public void RemoveAutomationHandlers()
        {
            // The four removals run in sequence inside one try, so an exception in one skips all
            // that follow it.
            try
            {
                // Null means either no subscription was requested or registration threw, in both
                // cases there is nothing to remove.
                if (myPropertyChangedEventHandler != null)
                {

                    Automation.RemoveAutomationPropertyChangedEventHandler(myAutomationItem,
                                                                            myPropertyChangedEventHandler);
                }

                // The event id passed here must match the one used when adding,
                // ElementSelectedEvent, for UIA to find the registration.
                if (myUIASelectionChangeEventHandler != null)
                {
                    Automation.RemoveAutomationEventHandler(SelectionItemPattern.ElementSelectedEvent,
                                                            myAutomationItem,
                                                            myUIASelectionChangeEventHandler);
                }

                // One removal call is made for the single recorded invoke handler, whichever of
                // the element or subtree method registered it.
                if (myUIAInvokeEventHandler != null)
                {
                    Automation.RemoveAutomationEventHandler(InvokePattern.InvokedEvent,
                                                            myAutomationItem,
                                                            myUIAInvokeEventHandler);
                }

                // Fields are not reset after removal, so a second call to this method tries to
                // remove the same handlers again.
                if (myStructureEventHandler != null)
                {
                    Automation.RemoveStructureChangedEventHandler(myAutomationItem, myStructureEventHandler);
                }
            }
            catch (NullReferenceException)
            {
                // Only NullReferenceException is caught here; other exceptions from the removal
                // calls propagate to the caller.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Remove Automation Event Handler failed.  The communicator could be signed out!");

            }
        }
        #endregion

        #endregion


    }
    #endregion //WindowAutomationItem Class





}
