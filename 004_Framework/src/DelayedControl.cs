/*
 * Shows a control through an IDelayControl after a delay, and can hide it again a while after the
 * mouse leaves a validating element. StartDelayedShow either shows at once when the delay is zero
 * or starts a one-shot System.Timers timer. That timer's callback marshals ShowControl onto the
 * WPF dispatcher. ShowControl shows only if there is no validateElement or the mouse is over it,
 * then subscribes to that element's MouseLeave. A mouse leave starts a one-shot hide timer whose
 * callback hides the control unless the mouse is over the shown element or the validating element.
 * CleanUp stops both timers and drops every reference.
 */
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Framework
{
    public class DelayedControl
    {
        private Timer showDelayTimer = null;
        private Timer hideDelayTimer = null;
        /// <summary>
        /// Serializes the show, hide and mouse-leave steps, because Elapsed callbacks run on
        /// thread-pool threads while ShowControl, HideControl and HandleMouseLeave run on the UI
        /// thread.
        /// </summary>
        private object lockObj = null;
        public int showDelayTimeInMilliseconds { get; set; }
        public int hideDelayTimeInMilliseconds { get; set; }
        public IDelayControl delayControl { get; set; }
        public UIElement validateElement { get; set; }
        public UIElement showElement { get; set; }

        public DelayedControl()
            : this(0, 0, null, null)
        { }
        public DelayedControl(int dTime, int hTime, IDelayControl sControl)
            : this(dTime, hTime, sControl, null)
        { }
        public DelayedControl(int dTime, int hTime, IDelayControl sControl, UIElement vElement)
        {
            showDelayTimeInMilliseconds = dTime;
            hideDelayTimeInMilliseconds = hTime;
            delayControl = sControl;
            validateElement = vElement;
            lockObj = new object();
        }

        public void CleanUp()
        {
            CleanupHideTimer();
            CleanupShowTimer();
            delayControl = null;
            if (validateElement != null)
            {
                // Detaches the MouseLeave handler that ShowControl attached.
                validateElement.MouseLeave -= new MouseEventHandler(HandleMouseLeave);
                validateElement = null;
            }
            showElement = null;
        }

        public void StartDelayedShow(int dTime, IDelayControl sControl)
        {
            showDelayTimeInMilliseconds = dTime;
            delayControl = sControl;
            StartDelayedShow();
        }

        public void StartDelayedShow()
        {
            lock (lockObj)
            {
                if (delayControl != null)
                {
                    // A zero delay shows synchronously on the calling thread, without creating a
                    // timer.
                    if (showDelayTimeInMilliseconds == 0)
                    {
                        ShowControl();
                    }
                    else
                    {
                        // Replaces a pending show timer so only the latest request fires;
                        // CleanupShowTimer also cancels any pending hide timer.
                        if (showDelayTimer != null)
                        {
                            CleanupShowTimer();
                        }
                        showDelayTimer = new Timer(showDelayTimeInMilliseconds);
                        // Makes the timer fire once instead of repeatedly.
                        showDelayTimer.AutoReset = false;
                        showDelayTimer.Elapsed += ShowTimerCallBack;
                        showDelayTimer.Start();
                    }
                }
            }
        }

        private void CleanupShowTimer()
        {
            if (showDelayTimer != null)
            {
                showDelayTimer.Stop();
                showDelayTimer.Elapsed -= ShowTimerCallBack;
                showDelayTimer.Dispose();
                showDelayTimer = null;

                CleanupHideTimer();
            }
        }
        private void CleanupHideTimer()
        {
            if (hideDelayTimer != null)
            {
                hideDelayTimer.Stop();
                hideDelayTimer.Elapsed -= HideTimerCallBack;
                hideDelayTimer.Dispose();
                hideDelayTimer = null;
            }
        }

        private void ShowTimerCallBack(object src, ElapsedEventArgs e)
        {
            if (delayControl != null)
            {
                // The timer is disposed before dispatching, and ShowControl is queued on the UI
                // thread because it reads IsMouseOver and calls into the control.
                CleanupShowTimer();
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (System.Action)(() =>
                {
                    ShowControl();
                }));
            }
        }
        private void HideTimerCallBack(object src, ElapsedEventArgs e)
        {
            if (delayControl != null)
            {
                CleanupHideTimer();
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (System.Action)(() =>
                {
                    HideControl();
                }));
            }
        }

        private void HideControl()
        {
            lock (lockObj)
            {
                // Hides only when the mouse is over neither element; for example, moving from
                // validateElement onto the shown element keeps it open.
                if (delayControl != null && showElement != null && !showElement.IsMouseOver && (validateElement == null || !validateElement.IsMouseOver))
                {
                    delayControl.HideControl();
                }
            }
        }

        private void ShowControl()
        {
            lock (lockObj)
            {
                // If the mouse left the validating element during the delay, nothing is shown.
                if (delayControl != null && (validateElement == null || validateElement.IsMouseOver) )
                {
                    // The returned element is kept so HideControl can test whether the mouse is
                    // over it.
                    showElement = delayControl.ShowControl();
                    if (validateElement != null)
                    {
                        validateElement.MouseLeave += HandleMouseLeave;
                    }
                }
            }
        }

        private void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            lock (lockObj)
            {
                // With a hide delay of zero, a mouse leave starts no timer, so the control stays
                // shown; the handler is removed first so that a single leave starts only one hide
                // timer.
                if (validateElement != null && hideDelayTimeInMilliseconds > 0)
                {
                    validateElement.MouseLeave -= HandleMouseLeave;
                    hideDelayTimer = new Timer(hideDelayTimeInMilliseconds);
                    hideDelayTimer.AutoReset = false;
                    hideDelayTimer.Elapsed += HideTimerCallBack;
                    hideDelayTimer.Start();
                }
            }
        }
    }
}
