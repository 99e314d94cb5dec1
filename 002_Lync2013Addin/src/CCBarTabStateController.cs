using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Automation;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// Keeps the call control bars of the open conversations and their tab states (Lync 2013 tabbed conversations): which bar
    /// is the host (the one whose conversation window holds the tabs), which tab is selected; it selects tabs and pops the
    /// selected one out of the host window.
    /// </summary>
    public sealed class CCBarTabStateController
    {
        private const string LOGTAG = "CCBarTabStateController: ";

        private static readonly CCBarTabStateController instance = new CCBarTabStateController();

        private readonly List<LyncCallControlBar> bars = new List<LyncCallControlBar>();

        private CCBarTabStateController()
        {
        }

        public static CCBarTabStateController Instance
        {
            get { return instance; }
        }

        #region State

        /// <summary>
        /// Number of call control bars
        /// </summary>
        public int Count
        {
            get { lock (bars) { return bars.Count; } }
        }

        /// <summary>
        /// The bar whose conversation window holds the tabs
        /// </summary>
        public LyncCallControlBar HostCallControlBar { get; private set; }

        /// <summary>
        /// The handle of the host conversation window
        /// </summary>
        public IntPtr HostCallControlBarHandle { get; private set; }

        /// <summary>
        /// Tab id of the selected tab of the host window
        /// </summary>
        public string SelectedTabItem { get; private set; }

        /// <summary>
        /// Pane id of the selected tab of the host window
        /// </summary>
        public string SelectedPaneId { get; private set; }

        #endregion

        #region Bars

        /// <summary>
        /// A call control bar was opened
        /// </summary>
        public void AddCallControlBar(LyncCallControlBar bar)
        {
            lock (bars)
            {
                if (!bars.Contains(bar))
                {
                    bars.Add(bar);
                }
            }
        }

        /// <summary>
        /// A call control bar was closed
        /// </summary>
        public void RemoveCallControlBar(LyncCallControlBar bar)
        {
            lock (bars)
            {
                bars.Remove(bar);
            }
            if (HostCallControlBar == bar)
            {
                HostCallControlBar = null;
                HostCallControlBarHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Forgets every bar (network outage, disable)
        /// </summary>
        public void ClearConversationList()
        {
            lock (bars)
            {
                bars.Clear();
            }
            HostCallControlBar = null;
            HostCallControlBarHandle = IntPtr.Zero;
            SelectedTabItem = null;
            SelectedPaneId = null;
        }

        private List<LyncCallControlBar> Bars
        {
            get { lock (bars) { return new List<LyncCallControlBar>(bars); } }
        }

        /// <summary>
        /// The bar becomes the host bar, of the conversation window with the handle
        /// </summary>
        public void UpdateHostCallControlBar(LyncCallControlBar bar, IntPtr handle)
        {
            AddCallControlBar(bar);
            HostCallControlBar = bar;
            HostCallControlBarHandle = handle;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Host window " + handle);
        }

        /// <summary>
        /// Whether a bar is in the state
        /// </summary>
        public bool HasBarWithState(CCBarTabState state)
        {
            return Bars.Any(bar => bar.TabState == state);
        }

        /// <summary>
        /// Whether a bar is popping its conversation out of the host window
        /// </summary>
        public bool IsAnyTabPoppedOutInProgress()
        {
            return Bars.Any(bar => bar.TabStateHandler != null && bar.TabStateHandler.PopoutInProgress);
        }

        #endregion

        #region Tabs

        /// <summary>
        /// Reassigns the tab ids of the conversations in the host window
        /// </summary>
        public void UpdateAutomationIds()
        {
            LyncCallControlBar host = HostCallControlBar;
            if (host != null && host.AutoHandler != null)
            {
                host.AutoHandler.UpdateAutomationTabIds();
            }
        }

        /// <summary>
        /// Reads the selected tab of the host window again
        /// </summary>
        public void FindAndUpdateSelectedItem()
        {
            LyncCallControlBar host = HostCallControlBar;
            if (host != null && host.AutoHandler != null)
            {
                host.AutoHandler.UpdateSelectedConversation();
            }
        }

        /// <summary>
        /// The selected tab of the host window
        /// </summary>
        public void UpdateSelectedItem(string tabId, string paneId)
        {
            SelectedTabItem = tabId;
            SelectedPaneId = paneId;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Selected tab " + tabId + " pane " + paneId);
        }

        /// <summary>
        /// Shows the bar of the conversation in the selected tab; the bars of the other tabs are hidden
        /// </summary>
        public void UpdateCCBarForSelectedConversation()
        {
            foreach (LyncCallControlBar bar in Bars)
            {
                if (bar.TabState != CCBarTabState.Host && bar.TabState != CCBarTabState.Tabbed)
                {
                    continue;
                }
                if (bar.MyConversation != null && !string.IsNullOrEmpty(bar.MyConversation.TabId) && bar.MyConversation.TabId.Equals(SelectedTabItem))
                {
                    bar.ShowCallControlBarWindow();
                }
                else
                {
                    bar.HideCallControlBarWindow();
                }
            }
        }

        /// <summary>
        /// Tabbed conversations were switched on: every bar finds its state again
        /// </summary>
        public void HandleTabsEnabled()
        {
            foreach (LyncCallControlBar bar in Bars)
            {
                bar.TabState = CCBarTabState.Unknown;
                if (bar.TabStateHandler != null)
                {
                    bar.TabStateHandler.PoppedOut = false;
                }
            }
            UpdateAutomationIds();
            TabConversationsSettingHandler.Instance.TabSettingInProgress = false;
        }

        /// <summary>
        /// Tabbed conversations were switched off: every bar stands with its own window
        /// </summary>
        public void HandleTabsDisabled()
        {
            foreach (LyncCallControlBar bar in Bars)
            {
                bar.TabState = CCBarTabState.NonTabbed;
                if (bar.MyConversation != null)
                {
                    bar.MyConversation.TabId = String.Empty;
                }
                if (bar.AutoHandler != null)
                {
                    bar.AutoHandler.UnsubscribeForTabListEvents();
                }
                if (!bar.IsVisible)
                {
                    bar.ShowCallControlBarWindow();
                }
            }
            HostCallControlBar = null;
            HostCallControlBarHandle = IntPtr.Zero;
            SelectedTabItem = null;
            TabConversationsSettingHandler.Instance.TabSettingInProgress = false;
        }

        /// <summary>
        /// Selects the tab in the host window
        /// </summary>
        /// <returns>true if the tab was found and selected</returns>
        public bool GoToTab(string tabId)
        {
            try
            {
                AutomationElement tab = FindInHostWindow(new PropertyCondition(AutomationElement.ClassNameProperty, "NetUIListViewItem"),
                    element => string.Join(string.Empty, element.GetRuntimeId()).Equals(tabId));
                if (tab == null)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "GoToTab: no tab " + tabId);
                    return false;
                }
                object pattern;
                if (tab.TryGetCurrentPattern(SelectionItemPattern.Pattern, out pattern))
                {
                    ((SelectionItemPattern)pattern).Select();
                    return true;
                }
                if (tab.TryGetCurrentPattern(InvokePattern.Pattern, out pattern))
                {
                    ((InvokePattern)pattern).Invoke();
                    return true;
                }
            }
            catch (ElementNotAvailableException)
            {
            }
            catch (InvalidOperationException e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "GoToTab: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Pops the selected tab out of the host window (its pop-out button)
        /// </summary>
        /// <returns>true if the button was invoked</returns>
        public bool PopOutSelectedWindow()
        {
            try
            {
                AutomationElement button = FindInHostWindow(new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Button),
                    element => element.Current.Name != null && element.Current.Name.StartsWith("Pop", StringComparison.OrdinalIgnoreCase));
                object pattern;
                if (button != null && button.TryGetCurrentPattern(InvokePattern.Pattern, out pattern))
                {
                    ((InvokePattern)pattern).Invoke();
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Popped out tab " + SelectedTabItem);
                    return true;
                }
            }
            catch (ElementNotAvailableException)
            {
            }
            catch (InvalidOperationException e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "PopOutSelectedWindow: " + e.Message);
            }
            return false;
        }

        private AutomationElement FindInHostWindow(Condition condition, Func<AutomationElement, bool> match)
        {
            if (HostCallControlBarHandle == IntPtr.Zero)
            {
                return null;
            }
            AutomationElement window = AutomationElement.FromHandle(HostCallControlBarHandle);
            if (window == null)
            {
                return null;
            }
            foreach (AutomationElement element in window.FindAll(TreeScope.Descendants, condition))
            {
                if (match(element))
                {
                    return element;
                }
            }
            return null;
        }

        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("CCBarTabStateController: bars=");
            foreach (LyncCallControlBar bar in Bars)
            {
                sb.Append(bar.TabState.ToUserString()).Append(' ');
            }
            sb.Append("host=").Append(HostCallControlBarHandle).Append(" selected=").Append(SelectedTabItem);
            return sb.ToString();
        }
    }
}
