/*
 * Runs queued tasks on a fixed number of background threads, in strict priority order.
 * ScheduleWorkItem stamps a task, puts it into one of four queues and pulses one worker. Each
 * worker scans the queues from the highest priority, takes the first task it finds and runs it
 * outside the lock. All queues, counters and the thread list share one lock, which is also the
 * monitor the workers wait on. Stop and Restart end workers cooperatively: a worker quits when
 * stopping is set or when it is no longer in the current thread list, so Restart can replace
 * workers that are still busy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// A fixed set of worker threads serving the priority queues: a waiting High task runs before any Medium one, a Medium before any Low one,
    /// a Low before any None one (Normal counts as Medium; None is counted with Low). Keeps per-priority counters of submitted and executed tasks and of their time in the queue,
    /// which the TaskManager logs and resets.
    /// </summary>
    public class SchedulingThreadPool
    {
        private const string LOGTAG = "SchedulingThreadPool: ";
        /// <summary>
        /// Used by the parameterless constructor; the other constructor raises any count below 1 to
        /// 1.
        /// </summary>
        private const int DefaultThreadCount = 2;

        private readonly object syncRoot = new object();
        /// <summary>
        /// The index is the priority (0 High, 1 Medium, 2 Low, 3 every other Priority value), and
        /// Work scans them in that order.
        /// </summary>
        private readonly Queue<ITask>[] queues = { new Queue<ITask>(), new Queue<ITask>(), new Queue<ITask>(), new Queue<ITask>() };
        /// <summary>
        /// Three entries only: the counters of queue 3 are added to Low through Counter.
        /// </summary>
        private readonly long[] totalTaskCount = new long[3];
        private readonly long[] totalTaskExecCount = new long[3];
        private readonly long[] maxQueueTime = new long[3];
        private readonly long[] totalQueueTime = new long[3];

        private readonly int threadCount;
        /// <summary>
        /// Replaced as a whole by StartThreads; a worker that finds itself missing from it ends its
        /// loop.
        /// </summary>
        private List<Thread> threads = new List<Thread>();
        /// <summary>
        /// Changed only under syncRoot, by the workers around each task run.
        /// </summary>
        private int activeThreads;
        private bool stopping;

        public SchedulingThreadPool() : this(DefaultThreadCount)
        {
        }

        public SchedulingThreadPool(int threadCount)
        {
            this.threadCount = threadCount < 1 ? 1 : threadCount;
            StartThreads();
        }

        #region Scheduling
        /// <summary>
        /// Queues the task by its priority and wakes a worker
        /// </summary>
        public void ScheduleWorkItem(ITask task)
        {
            // QueueIndex only maps the enum, so it can run before taking the lock.
            int q = QueueIndex(task.Priority);
            lock (syncRoot)
            {
                // Stamped under the lock just before enqueueing; Work subtracts this stamp to get
                // the time the task spent in the queue.
                task.Timestamp = DateTime.Now;
                queues[q].Enqueue(task);
                // Counted at submission, so a task later dropped by EmptyQueueAll stays in the
                // submitted total but never in the executed one.
                totalTaskCount[Counter(q)]++;
                // Pulse wakes a single waiting worker, which is enough for a single new task.
                Monitor.Pulse(syncRoot);
            }
        }

        /// <summary>
        /// Discards all waiting tasks
        /// </summary>
        public void EmptyQueueAll()
        {
            // Tasks are collected under the lock, and Discard is called after the lock is
            // released, so task code never runs while holding it. The counters are left as they
            // are.
            List<ITask> discarded = new List<ITask>();
            lock (syncRoot)
            {
                foreach (Queue<ITask> queue in queues)
                {
                    discarded.AddRange(queue);
                    queue.Clear();
                }
            }
            foreach (ITask task in discarded)
            {
                task.Discard();
            }
        }

        /// <summary>
        /// Lets the workers end (each after the task it is running)
        /// </summary>
        public void Stop()
        {
            lock (syncRoot)
            {
                stopping = true;
                // PulseAll wakes every waiting worker so each can see stopping; a worker inside
                // Run ends only after its task returns, and queued tasks stay queued.
                Monitor.PulseAll(syncRoot);
            }
        }

        /// <summary>
        /// Replaces the workers with new ones; waiting tasks stay queued
        /// </summary>
        public void Restart()
        {
            Stop();
            foreach (Thread thread in threads)
            {
                // Each join waits at most one second. A worker still busy after that keeps
                // running, but StartThreads replaces the list, so when it comes back it finds
                // itself missing and returns.
                thread.Join(1000);
            }
            StartThreads();
        }

        /// <summary>
        /// All workers are running
        /// </summary>
        public bool IsAlive()
        {
            lock (syncRoot)
            {
                // Reports false while stopping, and also when any thread in the current list has
                // ended, for example after an exception that is rethrown out of Work.
                if (stopping)
                {
                    return false;
                }
                foreach (Thread thread in threads)
                {
                    if (!thread.IsAlive)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Workers busy with a task
        /// </summary>
        public int ActiveThreads
        {
            get { return activeThreads; }
        }
        #endregion

        #region Counters
        public int NumberOfWaitingItemsInHigh { get { return Waiting(0); } }
        public int NumberOfWaitingItemsInMedium { get { return Waiting(1); } }
        /// <summary>
        /// The Low count includes queue 3, matching how Counter files its counters.
        /// </summary>
        public int NumberOfWaitingItemsInLow { get { return Waiting(2) + Waiting(3); } }

        /// <summary>
        /// The setters let the counters be reset from outside; they write without taking the lock.
        /// </summary>
        public long TotalTaskCountHigh { get { return totalTaskCount[0]; } set { totalTaskCount[0] = value; } }
        public long TotalTaskCountMedium { get { return totalTaskCount[1]; } set { totalTaskCount[1] = value; } }
        public long TotalTaskCountLow { get { return totalTaskCount[2]; } set { totalTaskCount[2] = value; } }

        public long TotalTaskExecCountHigh { get { return totalTaskExecCount[0]; } set { totalTaskExecCount[0] = value; } }
        public long TotalTaskExecCountMedium { get { return totalTaskExecCount[1]; } set { totalTaskExecCount[1] = value; } }
        public long TotalTaskExecCountLow { get { return totalTaskExecCount[2]; } set { totalTaskExecCount[2] = value; } }

        /// <summary>Longest time in milliseconds a task waited in the queue</summary>
        public long MaxQueueTimeHigh { get { return maxQueueTime[0]; } set { maxQueueTime[0] = value; } }
        public long MaxQueueTimeMedium { get { return maxQueueTime[1]; } set { maxQueueTime[1] = value; } }
        public long MaxQueueTimeLow { get { return maxQueueTime[2]; } set { maxQueueTime[2] = value; } }

        /// <summary>Sum of the milliseconds the executed tasks waited in the queue</summary>
        public long TotalQueueTimeHigh { get { return totalQueueTime[0]; } set { totalQueueTime[0] = value; } }
        public long TotalQueueTimeMedium { get { return totalQueueTime[1]; } set { totalQueueTime[1] = value; } }
        public long TotalQueueTimeLow { get { return totalQueueTime[2]; } set { totalQueueTime[2] = value; } }

        private int Waiting(int q)
        {
            lock (syncRoot)
            {
                return queues[q].Count;
            }
        }
        #endregion

        #region Workers
        private static int QueueIndex(Priority priority)
        {
            switch (priority)
            {
                case Priority.High:
                    return 0;
                case Priority.Medium:
                    return 1;
                case Priority.Low:
                    return 2;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// The counters of the None queue are those of Low
        /// </summary>
        private static int Counter(int queue)
        {
            // Example: Counter(3) is 2, so a task of an unlisted priority adds to the Low
            // counters, while Counter(0) to Counter(2) return their own index.
            return queue > 2 ? 2 : queue;
        }

        private void StartThreads()
        {
            lock (syncRoot)
            {
                // Cleared here, so after a Restart the new workers don't see the old Stop.
                stopping = false;
                threads = new List<Thread>();
                for (int i = 0; i < threadCount; i++)
                {
                    Thread thread = new Thread(Work);
                    // Background threads don't keep the process alive at exit.
                    thread.IsBackground = true;
                    thread.Name = "SchedulingThreadPool " + i;
                    threads.Add(thread);
                    thread.Start();
                }
            }
        }

        private void Work()
        {
            for (;;)
            {
                ITask task = null;
                int q = 0;
                lock (syncRoot)
                {
                    // The Contains test makes a worker left over from before a Restart exit even
                    // though stopping has been cleared again.
                    while (!stopping && threads.Contains(Thread.CurrentThread) && task == null)
                    {
                        // Strict priority: a High task queued after ten Low ones is still taken
                        // first, and tasks within one queue run in arrival order.
                        for (q = 0; q < queues.Length; q++)
                        {
                            if (queues[q].Count > 0)
                            {
                                task = queues[q].Dequeue();
                                break;
                            }
                        }
                        if (task == null)
                        {
                            // Wait releases the lock until a Pulse or PulseAll, then the loop
                            // checks stopping, membership and the queues again.
                            Monitor.Wait(syncRoot);
                        }
                    }
                    // A null task here means stopping was set or the worker was replaced; nothing
                    // was dequeued, so any queued tasks stay for the other workers.
                    if (task == null)
                    {
                        return;
                    }
                    activeThreads++;
                    // Example: a task stamped at 10:00:00.000 and dequeued at 10:00:00.250 adds
                    // 250 to the total and becomes the maximum if that was below 250.
                    long queued = (long)(DateTime.Now - task.Timestamp).TotalMilliseconds;
                    int c = Counter(q);
                    totalTaskExecCount[c]++;
                    totalQueueTime[c] += queued;
                    if (queued > maxQueueTime[c])
                    {
                        maxQueueTime[c] = queued;
                    }
                }

                try
                {
                    // Runs outside the lock, so other workers and ScheduleWorkItem are not blocked
                    // during a task.
                    task.Run();
                }
                catch (ThreadAbortException)
                {
                    // These two are rethrown and end this worker after the finally block has
                    // decremented activeThreads; any other exception is logged, and the worker
                    // takes the next task.
                    throw;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Error, e, LOGTAG + "Task " + task.Name + " threw");
                }
                finally
                {
                    lock (syncRoot)
                    {
                        activeThreads--;
                    }
                }
            }
        }
        #endregion
    }
}
