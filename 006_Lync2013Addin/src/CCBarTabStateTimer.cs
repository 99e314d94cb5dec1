using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Diagnostics;

namespace Lync2013Addin
{
    public class CCBarTabStateTimer
    {
        const string LOGTAG = "CCBarTabStateTimer: ";
        private const int MonitorInterval = 300;
        private DispatcherTimer tabStateTimer = null;

        LyncCallControlBar ccBar;

        public CCBarTabStateTimer(ICallControlBar bar)
        {
            ccBar = (LyncCallControlBar)bar;

            // Create the DispatcherTimer
            tabStateTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send, ccBar.Dispatcher);
            tabStateTimer.Tick += new EventHandler(VisibilityMonitorTimer_Tick);
        }

        public void CleanUp()
        {
            // BELOW NEEDED DURING NON- DISPOSABLE VERSION TO PREVENT LEAKS
            if (tabStateTimer != null)
            {
                tabStateTimer.Tick -= new EventHandler(VisibilityMonitorTimer_Tick);
            }
            tabStateTimer = null;
        }

        public bool IsTimerRunning
        {
            get
            {
                return (tabStateTimer != null && tabStateTimer.IsEnabled);
            }
        }

        public void StartTimer()
        {
            if (tabStateTimer != null)
            {
                tabStateTimer.Interval = new TimeSpan(0, 0, 0,0, MonitorInterval);
                tabStateTimer.Start();
            }
        }
        
        public void StopTimer()
        {
            if (tabStateTimer != null)
            {
                tabStateTimer.Stop();
            }
        }
       
        // Every 300 ms, determine if CC Bar is active with the same view - and, if so, update the corresponding tab state (if CC Bar has been cached
        // then New is always visible, so do nothing; if it is uncached, then view was closed and tab needs to be removed so as to set New back to visible
        private void VisibilityMonitorTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled)
                {
                    return;
                }

                if (ccBar == null || ccBar.MyConversation == null || !ccBar.MyConversation.IsClientConversationWindowStillExist() || ccBar.MyConversation.RespondToMOCWindowDestroiedInProcess)
                {
                    return;
                }

                ccBar.TabStateHandler.CheckBarForTabStateChange();

            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (NullReferenceException)
            {
                // CC Bar has been destroyed - needed especially when window is closed via task bar taskbar
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Null reference in visibilityMonitorTimer_Tick");
            }
        }
    }
}
