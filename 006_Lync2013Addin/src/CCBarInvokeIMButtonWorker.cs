using System;
using System.Linq;
using System.ComponentModel;
using Framework;
using LyncAddin;
using System.Diagnostics;
using System.Windows.Automation;
using Microsoft.Practices.ServiceLocation;
using System.Threading;
using System.Runtime.InteropServices;

namespace Lync2013Addin
{
    public class CCBarInvokeIMButtonWorker
    {
        private const String LOGTAG = "CCBarInvokeIMButtonWorker: ";

        CCBarAutomationHandler autoHandler;
        CCBarTabListElement    tabElement;
        LyncAddinConversationManager conversationManager;
        LyncCallControlBar ccBar;
        interop.UIAutomationCore.CUIAutomation auto;
        interop.UIAutomationCore.IUIAutomationCacheRequest cacheRequest;

        private BackgroundWorker InvokeIMButtonWorker { get; set; }

        public CCBarInvokeIMButtonWorker(CCBarAutomationHandler autoHandler, interop.UIAutomationCore.CUIAutomation auto, interop.UIAutomationCore.IUIAutomationCacheRequest cacheRequest, ICallControlBar bar, IBootstrapper bootstrapper)
        {
            this.autoHandler = autoHandler;
            tabElement = autoHandler.CcBarTabElement;
            this.auto = auto;
            this.cacheRequest = cacheRequest;
            ccBar = (LyncCallControlBar)bar;
            conversationManager = (LyncAddinConversationManager)bootstrapper.ConversationManager;

            InvokeIMButtonWorker = new BackgroundWorker();
            InvokeIMButtonWorker.WorkerSupportsCancellation = true;
            InvokeIMButtonWorker.DoWork += new DoWorkEventHandler(InvokeIMButtonWorker_DoWork);
            InvokeIMButtonWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(InvokeIMButtonWorker_Completed);
        }

        /// <summary>
        /// Public function that starts the worker thread to invoke the button and shows the call control bar when it is done.
        /// See <see cref="InvokeIMButton"/> for details.
        /// </summary>
        /// <param name="buttonState"></param>
        /// <returns></returns>
        public bool InvokeNativeIMButtonAndShow(bool buttonState)
        {
            try
            {
                if (InvokeIMButtonWorker.IsBusy)
                {
                    InvokeIMButtonWorker.CancelAsync();
                }

                InvokeIMButtonWorker.RunWorkerAsync(buttonState);

                return true;
            }
            catch (InvalidOperationException)
            {
            }

            return false;
        }

        /// <summary>
        /// Framework clean-up function
        /// </summary>
        public void CleanUp()
        {
            InvokeIMButtonWorker.DoWork -= new DoWorkEventHandler(InvokeIMButtonWorker_DoWork);
            InvokeIMButtonWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(InvokeIMButtonWorker_Completed);

            InvokeIMButtonWorker.Dispose();
        }

        /// <summary>
        /// WorkerCompleted handler of the InvokeIM worker thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void InvokeIMButtonWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            autoHandler.HandleWorkerCompleted("Invoke IM Button worker", e);

            if (ccBar != null)
                ccBar.Show();

        }

        /// <summary>
        /// DoWork handler of the InvokeIM worker thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void InvokeIMButtonWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            LyncAddinConversation con = (LyncAddinConversation)ccBar.MyConversation;

            if (con == null || con.NativeConversationWindow == null)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "InvokeIMButton() conversation or native window is null");
                return;
            }

            try
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "InvokeNativeIMButton_DoWork");
                if (e == null)
                {
                    InvokeIMButton(con, false);
                }
                else
                {
                    InvokeIMButton(con, (bool)e.Argument);
                }
            }
            catch (COMException exc)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Error at InvokeIMButtonWorker() " + exc.ErrorCode);
            }
        }


        /// <summary>
        /// Toggles the IM button of the native conversation window to the requested state. If the button is not found,
        /// the lookup is retried once after a short delay.
        /// </summary>
        /// <param name="con"></param>
        /// <param name="state">If true, toggle button on. If false, toggle button off.</param>
        private static void InvokeIMButton(LyncAddinConversation con, bool state)
        {
            TogglePattern togglePattern = null;
            try
            {
                togglePattern = GetButtonPattern(con);
                if (togglePattern == null)
                {

                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "InovkeIMButton() IM Button not found");
                    // retry a second time after a short delay
                    Thread.Sleep(500);
                    togglePattern = GetButtonPattern(con);
                    if (togglePattern == null)
                    {

                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "InovkeIMButton() IM Button not found - 2nd try");
                        return;
                    }
                }

                // Only toggle the button if the requested state is different from the current state
                TogglePattern.TogglePatternInformation pattern = togglePattern.Current;
                if ((pattern.ToggleState == ToggleState.Off && state) ||
                    (pattern.ToggleState == ToggleState.On && !state))
                {
                    togglePattern.Toggle();
                }
                else
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "InovkeIMButton() Not toggling: button state=" +
                        togglePattern.Current.ToggleState + " invokeState=" + state);
                }
            }
            catch (ElementNotAvailableException)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "InvokeIMButton() element not available");
            }
            catch (COMException exc)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Invoke button COM exception: " + exc.ErrorCode);
            }
            finally
            {
                togglePattern = null;
            }

        }

        /// <summary>
        /// Returns the IM button's TogglePattern object, useful for getting the toggled state when necessary.
        /// May return NULL if the window object is not available, or if there's no IM button in the window.
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        private static TogglePattern GetButtonPattern(LyncAddinConversation con)
        {
            AutomationElement wndElement = null;
            AutomationElement element = null;
            Condition cond1 = null;
            Condition cond2 = null;
            TreeWalker walker = null;

            try
            {
                if (con == null || con.NativeConversation == null || con.NativeConversationWindow == null)
                    return null;

                wndElement = AutomationElement.FromHandle(con.NativeConversationWindow.Handle);
                if (wndElement == (AutomationElement)null)
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "GetButtonPattern() could not get window element");
                    return null;
                }

                //First find the IM button by its class name, then narrow it down to the keyboard focusable element.
                cond1 = new PropertyCondition(AutomationElement.ClassNameProperty, "NetUIAnimatedButton", PropertyConditionFlags.None);
                cond2 = new PropertyCondition(AutomationElement.IsKeyboardFocusableProperty, true, PropertyConditionFlags.None);

                walker = new TreeWalker(new AndCondition(cond1, cond2));

                //We found the prospective element
                element = walker.GetFirstChild(wndElement);
                if (element == (AutomationElement)null)
                {

                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "GetButtonPattern() IM Button not found");
                    return null;
                }
                return element.GetCurrentPattern(TogglePattern.Pattern) as TogglePattern;

            }
            catch (ElementNotAvailableException)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "GetButtonPattern() element not available");
            }
            catch (COMException exc)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Invoke button COM exception: " + exc.ErrorCode);
            }
            finally
            {
                cond1 = null;
                cond2 = null;
                walker = null;
                element = null;
            }
            return null;
        }

        /// <summary>
        /// Static method returning the current 'toggled' state of the IM button.
        /// </summary>
        /// <param name="con">A valid/existing LyncAddinConversation which is the opposite endpoint of our native conversation.</param>
        /// <returns></returns>
        public static ToggleState GetIMToggleState(LyncAddinConversation con)
        {
            TogglePattern togglePattern = GetButtonPattern(con);
            if (togglePattern != null)
            {
                return togglePattern.Current.ToggleState;
            }
            return ToggleState.Indeterminate;
        }
    }
}
