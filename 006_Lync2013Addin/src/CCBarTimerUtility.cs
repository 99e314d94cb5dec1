/*
 * Adds a tab-state timer for the same call control bar to the framework timer utility. CleanUp and
 * StopTimers handle it together with the base timers, and separate methods start and stop it
 * alone.
 */
using System.Windows.Controls;
using Framework;

namespace Lync2013Addin
{
    public class CCBarTimerUtility : Framework.CCBarTimerUtility
    {
        CCBarTabStateTimer tabStateTimer;

        public CCBarTimerUtility(ICallControlBar ccbar, TextBlock t) : base(ccbar, t)
        {
            tabStateTimer = new CCBarTabStateTimer(ccbar);
        }

        /// <summary>
        /// For callers without a display TextBlock; a new, unattached one is passed to the base.
        /// </summary>
        public CCBarTimerUtility(ICallControlBar ccbar) : this(ccbar, new TextBlock()) { }

        

        public override void CleanUp()
        {
            // After CleanUp the field is null, which turns the start and stop methods below into
            // no-ops.
            if (tabStateTimer != null)
            {
                tabStateTimer.CleanUp();
                tabStateTimer = null;
            }

            base.CleanUp();
        }

        public override void StopTimers()
        {
            base.StopTimers();
            if (tabStateTimer != null)
                tabStateTimer.StopTimer();
        }

        public bool IsTabStateTimerRunning
        {
            get
            {
                return tabStateTimer.IsTimerRunning;
            }
        }

        public void StartTabStateTimer()
        {
            if (tabStateTimer != null)
                tabStateTimer.StartTimer();
        }

        public void StopTabStateTimer()
        {
            if (tabStateTimer != null)
                tabStateTimer.StopTimer();
        }
    }
}
