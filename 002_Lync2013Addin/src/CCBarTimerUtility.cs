/*
 * Adds a tab-state timer on top of the framework call-control-bar timers. The timer is built from
 * the bar and bootstrapper, and it starts only when tabbed conversations are enabled. It is
 * stopped whenever the base timers stop and cleaned up with them, after which the field is null
 * and the start and stop methods do nothing.
 */
#region Using Directives
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using Framework;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
#endregion

namespace Lync2013Addin
{
    public class CCBarTimerUtility : Framework.CCBarTimerUtility
    {

        private CCBarTabStateTimer tabStateTimer;

        public CCBarTimerUtility(ICallControlBar ccbar, TextBlock t, IBootstrapper bootstrapper) :
            base(ccbar,t)
        {
            tabStateTimer = new CCBarTabStateTimer(ccbar, bootstrapper);
        }

        /// <summary>
        /// Chains to the full constructor with a fresh TextBlock and a null bootstrapper, which is
        /// handed on to the tab-state timer.
        /// </summary>
        public CCBarTimerUtility(ICallControlBar ccbar) :
            this(ccbar,new TextBlock(), null)
        {

        }

        public override void CleanUp()
        {
            if (tabStateTimer != null)
            {
                tabStateTimer.CleanUp();
                // Dropping the reference after cleanup makes later StopTimers, StartTabStateTimer
                // and StopTabStateTimer calls no-ops.
                tabStateTimer = null;
            }
            base.CleanUp();
        }

        public override void StopTimers()
        {
            base.StopTimers();
            if (tabStateTimer != null)
            {
                tabStateTimer.StopTimer();
            }
        }

        public Boolean IsTabStateTimerRunning
        {
            get
            {
                return tabStateTimer.IsTimerRunning;
            }
        }

        public void StartTabStateTimer()
        {
            // Both conditions must hold: the tabbed-conversations setting is on and CleanUp has
            // not yet run.
            if (TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled == true && tabStateTimer != null)
            {
                tabStateTimer.StartTimer();
            }
        }

        public void StopTabStateTimer()
        {
            if (tabStateTimer != null)
            {
                tabStateTimer.StopTimer();
            }
        }
    }
}
