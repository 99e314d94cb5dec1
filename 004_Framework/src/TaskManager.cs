/*
 * Wraps a SchedulingThreadPool in a service state machine and accepts background tasks only while
 * the state is enabled. The configured constructor sizes the pool and starts two endless monitor
 * threads. One restarts the pool whenever it reports not alive. The other periodically logs
 * per-priority queue statistics and then zeroes the pool's counters. Callers must run Initialize
 * and then Enable before SubmitTaskToBackground accepts work. Disable waits for the queues to
 * drain and active threads to finish, then calls Terminate, which aborts the monitors, empties the
 * queues and stops the pool.
 */
using System;
using System.Threading;
using System.Text;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    public class TaskManager : ITaskManager, IManageable
    {
        private string LOGTAG = "TaskManager: ";

        /// <summary>
        /// Fixed 15-second period between pool liveness checks.
        /// </summary>
        private const int threadPoolHealthMonitorDuration = 15000;

        /// <summary>
        /// Default 15-second period between statistics logs, replaced by the configured interval
        /// when that is positive.
        /// </summary>
        private int taskQueuedTimeMontiorDuration = 15000;

        private SchedulingThreadPool threadpool;
        private Thread threadPoolHealthMonitoringThread;
        private Thread queueTimeMonitoringThread;
        /// <summary>
        /// Starts terminated, so Enable returns false until Initialize has run.
        /// </summary>
        private ServiceState state = ServiceState.terminated;

        // Number of tries to wait for thread pool to shut down before proceeding.
        private int shutdownCount = 10;        

        /// <summary>
        /// Take the previous interval's task count per priority just before LogTaskQueuedTime
        /// zeroes the pool's counters.
        /// </summary>
        private long lastTotalTaskCountLow = 0;
        private long lastTotalTaskCountMedium = 0;
        private long lastTotalTaskCountHigh = 0;

        /// <summary>
        /// Incremented for every submission, accepted or not.
        /// </summary>
        private uint taskIDGenerator = 0;

        /// <summary>
        /// Construct thread pool sized from configuration.
        /// </summary>
        public TaskManager(IBootstrapper myBootstrapper)
        { //small thread pool for main thread servicing
            int threadCount = myBootstrapper.ConfigurationDataManager.ThreadPoolSize;
            // A configured size of 0 or 1 is raised to 2.
            if (threadCount < 2) threadCount = 2; //main thread requires a minimum of 2
            int taskLogInterval =  myBootstrapper.ConfigurationDataManager.TaskLogIntervalInSeconds;
            // A value of 30 gives 30000 ms; zero or negative leaves the 15000 ms default.
            if (taskLogInterval > 0) this.taskQueuedTimeMontiorDuration = taskLogInterval*1000;  //convert seconds to ms            
            this.threadpool = new SchedulingThreadPool(threadCount);
            // Monitors start here, before Initialize, so they run regardless of service state.
            this.StartMonitorThreads();  
        }

        public TaskManager()
        { //small thread pool for main thread servicing
            // The pool uses its own default size, and no monitor threads are started, so there are
            // no liveness checks or statistics logs.
            this.threadpool = new SchedulingThreadPool();
        }

        //begin health check on threads
        private void StartMonitorThreads()
        {
            this.threadPoolHealthMonitoringThread = new Thread(new ThreadStart(PeriodicCheck));
            this.threadPoolHealthMonitoringThread.Start();              
            this.queueTimeMonitoringThread = new Thread(new ThreadStart(PeriodicQueuedTime));
            this.queueTimeMonitoringThread.Start();  
        }

        public void Initialize()
        {
            if (this.state == ServiceState.terminated)
            { 
                this.state = ServiceState.initialized;
            }
        }

        public void Terminate()
        {           
            try
            {
                // Abort is the only way the endless monitor loops end.
                if (this.threadPoolHealthMonitoringThread != null) this.threadPoolHealthMonitoringThread.Abort();
                if (this.queueTimeMonitoringThread != null) this.queueTimeMonitoringThread.Abort();
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown; any other failure is logged and shutdown continues.
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Terminate. Error:Terminate Services thread Abort exception caught " + e.Message);
            }
            // Queued tasks are discarded before the pool stops, so they never run.
            this.threadpool.EmptyQueueAll();
            this.threadpool.Stop();
            this.state = ServiceState.terminated;
        }

        public Boolean Enable()
        {
            // From enabled the state stays enabled and true is returned; only terminated yields
            // false.
            if (this.state == ServiceState.initialized || this.state == ServiceState.disabled)
            {
                this.state = ServiceState.enabled;
            }
            else if (this.state == ServiceState.terminated)
            {
                return false;
            }
            return true;
        }

        public Boolean Disable()
        {
            if (this.state == ServiceState.terminated)
            {
                return true;
            }
            // Set before waiting, so SubmitTaskToBackground rejects new tasks while the queues
            // drain.
            this.state = ServiceState.disabled;
            // No timeout: this loops every 500 ms until all three priority queues are empty.
            while ((threadpool.NumberOfWaitingItemsInHigh + threadpool.NumberOfWaitingItemsInMedium + threadpool.NumberOfWaitingItemsInLow) > 0)
            {
                // keep sleeping until all waiting tasks execute.
                Thread.Sleep(500);
            }
            // Waits at most shutdownCount seconds, 10 x 1000 ms, for running tasks to finish.
            for (int n = 0; (threadpool.ActiveThreads > 0 && n < this.shutdownCount); n++)
            {
                int sleepTime = 1000;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, this.LOGTAG + "Disable. Sleeping to ensure graceful shutdown: " + sleepTime);
                Thread.Sleep(sleepTime);
            }
            if (threadpool.ActiveThreads > 0)
            {
                // Threads still running are only logged, and shutdown proceeds anyway.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, this.LOGTAG + "Disable: Threads still alive on terminate: " + threadpool.ActiveThreads);
            }
            // Disable ends in terminated, not disabled, so a later Enable fails until Initialize
            // is called again.
            Terminate();
            return true;
        }

        public Boolean SubmitTaskToBackground(ITask task)
        {
            // An ID is consumed even when the task is rejected.
            task.ID = this.taskIDGenerator++;
            if (this.state == ServiceState.enabled)
            {
                ScheduleTask(task);
                return true;
            }
            else
            {
                // Rejected tasks are cleaned up here, and false tells the caller the task was not
                // queued.
                task.Cleanup();
            }
            return false;
        }

        public void ScheduleTask(ITask task)
        {
            // No state check, so callers of this method can queue work even when the manager is
            // not enabled.
            threadpool.ScheduleWorkItem(task);
        }

        // Thread servicing methods
        private void PeriodicCheck()
        {
            // Runs until Terminate aborts the thread.
            for (;;)
            {
                this.CheckAlive();
                Thread.Sleep(threadPoolHealthMonitorDuration);
            }
        }

        private void PeriodicQueuedTime()
        {
            for (; ; )
            {
                this.LogTaskQueuedTime();
                Thread.Sleep(this.taskQueuedTimeMontiorDuration);
            }
        }

        private void LogTaskQueuedTime()
        {
            StringBuilder buffer = new StringBuilder(256);
            buffer.Append("Active Threads:").Append(threadpool.ActiveThreads).Append(',');
            buffer.Append("\n High-");
            buffer.Append(" Waiting:").Append(threadpool.NumberOfWaitingItemsInHigh).Append(',');
            buffer.Append(" Task Count:").Append(threadpool.TotalTaskCountHigh).Append(',');
            buffer.Append(" Tasks Exec:").Append(threadpool.TotalTaskExecCountHigh).Append(',');
            buffer.Append(" Max Queue Time:").Append(threadpool.MaxQueueTimeHigh).Append(',');
            buffer.Append(" Exec Rate:");
            // Divides total queue time by executed count, guarding against zero; 900 ms over 3
            // executed tasks prints 300.
            if (threadpool.TotalTaskExecCountHigh == 0)
                buffer.Append(0).Append(", ");
            else buffer.Append(threadpool.TotalQueueTimeHigh / threadpool.TotalTaskExecCountHigh).Append(", ");
            // Counters are zeroed after being read, so each log line covers only the interval
            // since the previous one.
            lastTotalTaskCountHigh = threadpool.TotalTaskCountHigh;
            threadpool.TotalTaskCountHigh = 0;
            threadpool.TotalTaskExecCountHigh = 0;
            threadpool.MaxQueueTimeHigh = 0;
            threadpool.TotalQueueTimeHigh = 0;

            buffer.Append("\n Med-");
            buffer.Append(" Waiting:").Append(threadpool.NumberOfWaitingItemsInMedium).Append(',');
            buffer.Append(" Task Count:").Append(threadpool.TotalTaskCountMedium).Append(',');
            buffer.Append(" Tasks Exec:").Append(threadpool.TotalTaskExecCountMedium).Append(',');
            buffer.Append(" Max Queue Time:").Append(threadpool.MaxQueueTimeMedium).Append(',');
            buffer.Append(" Exec Rate:");
            if (threadpool.TotalTaskExecCountMedium == 0)
                buffer.Append(0).Append(", ");
            else buffer.Append(threadpool.TotalQueueTimeMedium / threadpool.TotalTaskExecCountMedium).Append(", ");
            lastTotalTaskCountMedium = threadpool.TotalTaskCountMedium;
            threadpool.TotalTaskCountMedium = 0;
            threadpool.TotalTaskExecCountMedium = 0;
            threadpool.MaxQueueTimeMedium = 0;
            threadpool.TotalQueueTimeMedium = 0;

            buffer.Append("\n Low-");
            buffer.Append(" Waiting:").Append(threadpool.NumberOfWaitingItemsInLow).Append(',');
            buffer.Append(" Task Count:").Append(threadpool.TotalTaskCountLow).Append(',');
            buffer.Append(" Tasks Exec:").Append(threadpool.TotalTaskExecCountLow).Append(',');
            buffer.Append(" Max Queue Time:").Append(threadpool.MaxQueueTimeLow).Append(',');
            buffer.Append(" Exec Rate:");
            if (threadpool.TotalTaskExecCountLow == 0)
                buffer.Append(0).Append(", ");
            else buffer.Append(threadpool.TotalQueueTimeLow / threadpool.TotalTaskExecCountLow).Append(", ");
            buffer.Append("\n Mem:");
            // Passing false reads heap size without forcing a collection.
            buffer.Append(GC.GetTotalMemory(false));
            lastTotalTaskCountLow = threadpool.TotalTaskCountLow;
            threadpool.TotalTaskCountLow = 0;
            threadpool.TotalTaskExecCountLow = 0;
            threadpool.MaxQueueTimeLow = 0;
            threadpool.TotalQueueTimeLow = 0;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "performanceData " + buffer.ToString());
        }

        public void CheckAlive()
        {
            if (!threadpool.IsAlive())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CheckAlive WARNING:SchedulingThreadPool dead ... restarting");
                // Called every 15 seconds from the health monitor thread.
                threadpool.Restart();
            }         
        }
    }
}
