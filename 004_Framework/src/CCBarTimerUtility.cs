using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// The timers of a call control bar: the call duration shown in the bar (it keeps counting from the start of the call,
    /// also across a hold) and the time the call has been on hold. Each tick updates the text and calls back into the bar
    /// (ICallControlBar.timer_Tick / holdDurationTimer_Tick). The add-ins subclass it for their own timers.
    /// </summary>
    public class CCBarTimerUtility
    {
        #region Private Members

        private const string LOGTAG = "CCBarTimerUtility: ";

        private DispatcherTimer conversationTimer;

        private DispatcherTimer holdTimer;

        private TextBlock holdTextBlock;

        private DateTime conversationStart = DateTime.MinValue;

        private DateTime holdStart;

        #endregion

        #region Protected Members

        /// <summary>
        /// The call control bar the timers belong to
        /// </summary>
        protected ICallControlBar myCallControlBar;

        /// <summary>
        /// The text block showing the call duration
        /// </summary>
        protected TextBlock conversationTextBlock;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ccbar">the call control bar</param>
        /// <param name="t">the text block that shows the call duration</param>
        public CCBarTimerUtility(ICallControlBar ccbar, TextBlock t)
        {
            myCallControlBar = ccbar;
            conversationTextBlock = t;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts (or continues) showing the call duration
        /// </summary>
        /// <param name="intervalSeconds">update interval in seconds (at least 1)</param>
        /// <returns>the text block showing the duration</returns>
        public TextBlock CreateConversationTimer(int intervalSeconds)
        {
            if (conversationStart == DateTime.MinValue)
            {
                conversationStart = DateTime.Now;
            }

            StopConversationDurationTimer();
            conversationTimer = CreateTimer(intervalSeconds, ConversationTimer_Tick);
            conversationTextBlock.Text = FormatDuration(DateTime.Now - conversationStart);
            conversationTimer.Start();
            return conversationTextBlock;
        }

        /// <summary>
        /// Stops updating the call duration (the call start is kept)
        /// </summary>
        public void StopConversationDurationTimer()
        {
            if (conversationTimer != null)
            {
                conversationTimer.Stop();
                conversationTimer.Tick -= ConversationTimer_Tick;
                conversationTimer = null;
            }
        }

        /// <summary>
        /// Starts showing how long the call has been on hold
        /// </summary>
        /// <param name="intervalSeconds">update interval in seconds (at least 1)</param>
        /// <returns>the text block showing the hold time</returns>
        public TextBlock BeginTimingConversationHeld(int intervalSeconds)
        {
            StopHoldTimer();
            if (holdTextBlock == null)
            {
                holdTextBlock = new TextBlock();
            }

            holdStart = DateTime.Now;
            holdTextBlock.Text = FormatDuration(TimeSpan.Zero);
            holdTimer = CreateTimer(intervalSeconds, HoldTimer_Tick);
            holdTimer.Start();
            return holdTextBlock;
        }

        /// <summary>
        /// The call is over: stops the call's timers (not the bar's own, which run as long as the bar) and forgets the call start
        /// </summary>
        public void StopCallTimers()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "StopCallTimers");
            StopConversationDurationTimer();
            StopHoldTimer();
            conversationStart = DateTime.MinValue;
        }

        /// <summary>
        /// Stops every timer
        /// </summary>
        public virtual void StopTimers()
        {
            StopConversationDurationTimer();
            StopHoldTimer();
        }

        /// <summary>
        /// Stops the timers and lets go of the bar
        /// </summary>
        public virtual void CleanUp()
        {
            StopTimers();
            myCallControlBar = null;
        }

        /// <summary>
        /// Formats a duration as m:ss, or h:mm:ss from one hour on
        /// </summary>
        public static string FormatDuration(TimeSpan duration)
        {
            if (duration < TimeSpan.Zero)
            {
                duration = TimeSpan.Zero;
            }
            if (duration.TotalHours >= 1)
            {
                return string.Format("{0}:{1:00}:{2:00}", (int)duration.TotalHours, duration.Minutes, duration.Seconds);
            }
            return string.Format("{0}:{1:00}", duration.Minutes, duration.Seconds);
        }

        #endregion

        #region Private Methods

        private static DispatcherTimer CreateTimer(int intervalSeconds, EventHandler tick)
        {
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(Math.Max(1, intervalSeconds));
            timer.Tick += tick;
            return timer;
        }

        private void StopHoldTimer()
        {
            if (holdTimer != null)
            {
                holdTimer.Stop();
                holdTimer.Tick -= HoldTimer_Tick;
                holdTimer = null;
            }
        }

        private void ConversationTimer_Tick(object sender, EventArgs e)
        {
            conversationTextBlock.Text = FormatDuration(DateTime.Now - conversationStart);
            if (myCallControlBar != null)
            {
                myCallControlBar.timer_Tick();
            }
        }

        private void HoldTimer_Tick(object sender, EventArgs e)
        {
            holdTextBlock.Text = FormatDuration(DateTime.Now - holdStart);
            if (myCallControlBar != null)
            {
                myCallControlBar.holdDurationTimer_Tick();
            }
        }

        #endregion
    }
}
