/*
 * Watches the Lync client window through UI Automation to notice when the tabbed-conversation
 * setting changes in the options dialog. A single object is used through Instance. Enable stores
 * the bootstrapper's services and subscribes to structure-change events on a background task, and
 * Disable removes the subscription the same way. When a standard dialog appears under the client
 * window it is taken as the options dialog, and when a child is removed and no such dialog
 * remains, the setting is read again. If it differs from the stored value, the tab controller is
 * told on the UI thread.
 */
using System;
using LyncAddin;
using interop.UIAutomationCore;
using Galdevia.UCA.Logger;
using LyncAddin.NativeAPI;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Diagnostics;
using Framework;

namespace Lync2013Addin
{
    /// <summary>
    /// A helper class to get notified IM Tab enable / disable setting changes, 
    /// we subscribes UIAutomation tree changes event to get the notification
    /// </summary>
    public class TabConversationsSettingHandler : IUIAutomationStructureChangedEventHandler
    {
        private const string LOGTAG = "TabConversationsSettingHandler: ";
        /// <summary>
        /// Created on the first read of Instance and never reset in this class.
        /// </summary>
        private static TabConversationsSettingHandler tabSettingHelper;
        private IConfigurationDataManager configurationDataManager;
        private LyncClientManager clientManager;
        private ITaskManager taskManager;

        CUIAutomation auto;
        IUIAutomationCacheRequest cacheRequest;
        IUIAutomationElement nativeWindowElement;

        /// <summary>
        /// Last known setting; IsTabbedConversationsEnabled returns it only once
        /// isAutomationEnabled is true.
        /// </summary>
        private bool tabsEnabled;
        /// <summary>
        /// Set only by SubscribeAutomationNotifyTask after the background subscription reports its
        /// result.
        /// </summary>
        private bool isAutomationEnabled;
        /// <summary>
        /// True from seeing a dialog added until no dialog is found under the client window.
        /// </summary>
        private bool optionsOpen;
        /// <summary>
        /// Set true when a changed setting is handed to the tab controller; Enable resets it to
        /// false, and nothing else here clears it.
        /// </summary>
        public bool TabSettingInProgress { get; set; }

        /// <summary>
        /// A singleton class instance
        /// </summary>
        public static TabConversationsSettingHandler Instance
        {
            get
            {
                if (tabSettingHelper == null)
                {
                    tabSettingHelper = new TabConversationsSettingHandler();
                }
                return tabSettingHelper;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private TabConversationsSettingHandler()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                                                                                                   LOGTAG + "Constructor");
        }

        /// <summary>
        /// Must run before events arrive, because the event handler and the getter use the services
        /// stored here. The subscription itself happens later on a background task, and the stored
        /// setting is seeded from configuration now so the first comparison has a starting value.
        /// </summary>
        public void Enable(IBootstrapper bootstrapper)
        {
            clientManager = (LyncClientManager)(bootstrapper.ClientManager);
            configurationDataManager = bootstrapper.ConfigurationDataManager;
            taskManager = bootstrapper.TaskManager;

            taskManager.SubmitTaskToBackground(new BackgroundTask(SubscribeAutomationBackgroundTask, SubscribeAutomationNotifyTask, "TabConversationSettingAutomation", Priority.Low, null, false));
            this.IsTabbedConversationsEnabled = configurationDataManager.IsTabbedConversationsEnabled;
            this.TabSettingInProgress = false;
        }

        public void Disable()
        {
            UnsubscribeAutomationEvent();
        }

        /// <summary>
        /// Creates a fresh automation object and cache request, then subscribes this object to
        /// structure changes in every descendant of the client's main window, found by its window
        /// handle.
        /// </summary>
        private void SubscribeAutomationBackgroundTask(ITaskResult param)
        {
            CreateAutomationRootElement();
            this.nativeWindowElement = this.auto.ElementFromHandle(new IntPtr(this.clientManager.ClientWindowHWND));
            this.auto.AddStructureChangedEventHandler(this.nativeWindowElement, TreeScope.TreeScope_Descendants,
                                                                     this.cacheRequest, this);
        }

        private void SubscribeAutomationNotifyTask(ITaskResult param)
        {
            if (param.Success)
            {
                this.isAutomationEnabled = true;
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                                                                                       LOGTAG + "Subscription to automation events successful");
            }
            else
            {
                // If the window element was obtained before the failure,
                // UnsubscribeAutomationEvent removes the handler so it does not stay attached.
                this.isAutomationEnabled = false;
                UnsubscribeAutomationEvent();
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                                                                                       LOGTAG + "Subscription to automation events failed");
            }
        }


        /// <summary>
        /// Does nothing until a window element exists and Enable has set the task manager;
        /// otherwise removal runs on a background task.
        /// </summary>
        private void UnsubscribeAutomationEvent()
        {
            if ((nativeWindowElement != null) && (taskManager != null))
            {
                taskManager.SubmitTaskToBackground(new BackgroundTask(UnSubscribeToUIAutomationBackgroundTask, "TabConversationSettingAutomation Unsubcribe", Priority.Low, null));
            }
        }

        private void UnSubscribeToUIAutomationBackgroundTask(ITaskResult param)
        {
            try
            {
                auto.RemoveStructureChangedEventHandler(nativeWindowElement,this);
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                                                                                       LOGTAG + "Unsubscribe ALL automation events.");
                auto.RemoveAllEventHandlers();
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                                                                                      LOGTAG + "Error at UnsubscribeAutomationEvent: " + e.ErrorCode);
            }
            // Cleared even after a COM error, so the next Enable builds new automation objects.
            nativeWindowElement = null;
            cacheRequest = null;
            auto = null;
        }

        private void CreateAutomationRootElement()
        {
            auto = new CUIAutomation();
            cacheRequest = auto.CreateCacheRequest();
            // With mode None, event senders carry only the cached class name and name, which is
            // why the handler reads them with GetCachedPropertyValue.
            cacheRequest.AutomationElementMode = AutomationElementMode.AutomationElementMode_None;
            cacheRequest.AddProperty(UIA_PropertyIds.UIA_ClassNamePropertyId);
            cacheRequest.AddProperty(UIA_PropertyIds.UIA_NamePropertyId);
        }

        /// <summary>
        /// The UIAutomation handler get called, when the Options Dialog is opened or closed
        /// </summary>
        /// <param name="sender">main window</param>
        /// <param name="changeType">Changetype</param>
        /// <param name="runtimeId">runtimID</param>
        public void HandleStructureChangedEvent(IUIAutomationElement sender, StructureChangeType changeType, int[] runtimeId)
        {
            try
            {
                // Events are ignored unless the client is running and signed in.
                if (clientManager.ClientIsRunning() && clientManager.ClientIsSignedIn())
                {
                    string senderClassName = (string)sender.GetCachedPropertyValue(
                                                                           UIA_PropertyIds.UIA_ClassNamePropertyId);
                    // #32770 is the Win32 class name of a standard dialog box; any such dialog
                    // added is treated as the options dialog opening.
                    if ((changeType == StructureChangeType.StructureChangeType_ChildAdded) && (senderClassName == "#32770"))
                    {
                        optionsOpen = true;
                    }
                    else if ((changeType == StructureChangeType.StructureChangeType_ChildRemoved) && (optionsOpen))
                    {
                        // A removed child may be something else, so the subtree is searched again;
                        // only when no #32770 element remains is the dialog treated as closed.
                        IUIAutomationCondition condition = auto.CreatePropertyCondition
                                                                                (UIA_PropertyIds.UIA_ClassNamePropertyId,
                                                                                                                "#32770");
                        IUIAutomationElement optionsDialog = nativeWindowElement.FindFirst(TreeScope.TreeScope_Subtree, condition);
                        if (optionsDialog == null)
                        {
                            optionsOpen = false;

                            bool newTabEnabled = configurationDataManager.IsTabbedConversationsEnabled;
                            
                            // Example: the stored value is true and configuration now says false,
                            // so the value becomes false and HandleTabsDisabled is queued; equal
                            // values trigger nothing.
                            if (newTabEnabled != this.IsTabbedConversationsEnabled)
                            {
                                this.IsTabbedConversationsEnabled = newTabEnabled;
                                this.TabSettingInProgress = true;

                                if (this.IsTabbedConversationsEnabled)
                                {
                                    // The controller is called through the WPF dispatcher at Send
                                    // priority rather than on the thread that delivered this
                                    // automation event.
                                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        CCBarTabStateController.Instance
                                         .HandleTabsEnabled();

                                    }), System.Windows.Threading.DispatcherPriority.Send);

                                }
                                else
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {

                                        CCBarTabStateController.Instance
                                            .HandleTabsDisabled();
                                    }), System.Windows.Threading.DispatcherPriority.Send);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // Every COM error except this one code is logged; this code is dropped without a
                // log entry.
                if (e.ErrorCode != -2147220991)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                                                                                              LOGTAG + "Error when HandleStructureChangedEvent " + e.ErrorCode + " message=" + e.Message);
                }

            }
        }

        /// <summary>
        /// Getter method to get the boolean value of Tabbed Conversation
        /// </summary>
        /// <returns></returns>
        public bool IsTabbedConversationsEnabled
        {
            // Before the subscription is confirmed, configuration is read directly; afterwards the
            // value kept by Enable and the event handler is returned.
            get
            {
                if (!isAutomationEnabled)
                {
                    return configurationDataManager.IsTabbedConversationsEnabled;
                }
                else
                {
                    return tabsEnabled;
                }
            }
            // Only the stored value changes; the getter ignores it until isAutomationEnabled is
            // true.
            set
            {
                this.tabsEnabled = value;
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                                                                                       LOGTAG + "IsTabbedConversationsEnabled=" + tabsEnabled);
            }
        }
    }
}
