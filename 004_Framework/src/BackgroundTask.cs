using System;
using System.Diagnostics;
using System.Windows;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// A unit of work for the TaskManager: the background action runs on a pool thread with the parameter in its result;
    /// then the caller is notified with the same result, on the UI thread when asked to.
    /// </summary>
    public class BackgroundTask : ITask
    {
        private const string LOGTAG = "BackgroundTask: ";

        private TaskCallBack backgroundAction;
        private TaskCallBack notifyCaller;
        private TaskResult result;

        public BackgroundTask(TaskCallBack backgroundAction, string name, Priority priority, object parameter)
            : this(backgroundAction, null, name, priority, parameter, false)
        {
        }

        public BackgroundTask(TaskCallBack backgroundAction, TaskCallBack notifyCaller, string name, Priority priority, object parameter, bool notifyInUIThread)
        {
            this.backgroundAction = backgroundAction;
            this.notifyCaller = notifyCaller;
            Name = name;
            Priority = priority;
            Parameter = parameter;
            NotifyInUIThread = notifyInUIThread;
            result = new TaskResult(parameter);
            Timestamp = DateTime.Now;
        }

        public string Name { get; private set; }

        public Priority Priority { get; private set; }

        public TaskCallBack BackgroundAction
        {
            get { return backgroundAction; }
        }

        public TaskCallBack NotifyCaller
        {
            get { return notifyCaller; }
        }

        public bool NotifyInUIThread { get; private set; }

        public ITaskResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Milliseconds the last run took
        /// </summary>
        public long Duration { get; set; }

        public object Parameter { get; private set; }

        public DateTime Timestamp { get; set; }

        public uint ID { get; set; }

        public void Run()
        {
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                if (backgroundAction != null)
                {
                    backgroundAction(result);
                }
                result.Success = true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                result.Success = false;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Error, e, LOGTAG + "Task " + Name + " (" + ID + ") failed");
            }
            Duration = watch.ElapsedMilliseconds;

            Notify();
        }

        private void Notify()
        {
            if (notifyCaller == null)
            {
                return;
            }
            try
            {
                if (!NotifyInUIThread || !NotifyOnUIThread())
                {
                    notifyCaller(result);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Error, e, LOGTAG + "Notification of task " + Name + " (" + ID + ") failed");
            }
        }

        /// <summary>
        /// Hands the notification to the UI thread when there is one and this is not it; false when the caller is to be notified here
        /// </summary>
        private bool NotifyOnUIThread()
        {
            Application application = Application.Current;
            if (application == null || application.Dispatcher == null || application.Dispatcher.CheckAccess())
            {
                return false;
            }
            application.Dispatcher.BeginInvoke(notifyCaller, result);
            return true;
        }

        /// <summary>
        /// The task will not run (queue emptied or manager not enabled)
        /// </summary>
        public void Discard()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Task " + Name + " (" + ID + ") discarded");
            Cleanup();
        }

        public void Cleanup()
        {
            backgroundAction = null;
            notifyCaller = null;
        }
    }
}
