/*
 * Holds the process-wide tabbed-conversations setting in a single instance that is created lazily.
 * Enable copies the setting from configuration and clears the in-progress flag.
 * HandleTabRegistryChange stores a new value, sets that flag and queues the matching tab-state
 * handler on the application dispatcher. Every assignment of the setting writes a verbose log
 * entry.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public class TabConversationsSettingHandler : IConversationTabSettingsHandler
    {
        private const string LOGTAG = "TabConversationsSettingHandler: ";

        public bool TabSettingInProgress { get; set; }

        private static TabConversationsSettingHandler tabSettingHelper;
        public static TabConversationsSettingHandler Instance
        {
            get
            {
                // The first read of Instance creates the object, and every later read returns the
                // same one.
                if (tabSettingHelper == null)
                    tabSettingHelper = new TabConversationsSettingHandler();
                return tabSettingHelper;
            }
        }

        // constructor
        private TabConversationsSettingHandler()
        {
            var log = ServiceLocator.Current.GetInstance<ILogger>();
            log.Write(TraceEventType.Verbose, LOGTAG + "Constructor");
        }

        public void Enable(IBootstrapper bootstrapper)
        {
            IsTabbedConversationsEnabled = bootstrapper.ConfigurationDataManager.IsTabbedConversationsEnabled;
            TabSettingInProgress = false;
        }

        /// <summary>
        /// Does nothing; the stored setting and the flag keep their values.
        /// </summary>
        public void Disable()
        {

        }
        public void HandleTabRegistryChange(bool newValue)
        {
            IsTabbedConversationsEnabled = newValue;
            // Only Enable sets this flag back to false; nothing in this class resets it after the
            // queued update runs.
            TabSettingInProgress = true;

            if (IsTabbedConversationsEnabled == true)
            {
                // BeginInvoke returns at once, so the tab state changes later on the UI thread.
                // Send is the highest dispatcher priority, so this runs ahead of other queued
                // work.
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                        CCBarTabStateController.Instance.HandleTabsEnabled()
                    ),
                    System.Windows.Threading.DispatcherPriority.Send);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                        CCBarTabStateController.Instance.HandleTabsDisabled()
                    ),
                    System.Windows.Threading.DispatcherPriority.Send);
            }
        }

        private bool tabsEnabled;
        public bool IsTabbedConversationsEnabled
        {
            get { return tabsEnabled; }
            set
            {
                // The backing field is assigned before logging, so the log entry shows the new
                // value.
                tabsEnabled = value;

                // write to log
                var log = ServiceLocator.Current.GetInstance<ILogger>();
                log.Write(TraceEventType.Verbose, LOGTAG + "IsTabbedConversationsEnabled=" + tabsEnabled);
            }
        }
    }
}
