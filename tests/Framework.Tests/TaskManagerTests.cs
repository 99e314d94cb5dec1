/*
 * Each test blocks pool workers with tasks that wait on events, so the tasks queued after them
 * have to wait. It then releases the workers in a set order to watch how the queue drains. The
 * first test goes through TaskManager: it checks that waiting tasks run from highest to lowest
 * priority, that a task which throws still reaches its completion callback with a failed result,
 * and that submissions are refused after Disable. The second test drives a one-thread
 * SchedulingThreadPool directly to show that EmptyQueueAll drops a waiting item while the pool's
 * counters still count it.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The add-in's background queue: TaskManager over its SchedulingThreadPool running BackgroundTasks by priority.
    /// </summary>
    public class TaskManagerTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so the logger is registered before each
        /// test's code under test looks it up through the service locator.
        /// </summary>
        public TaskManagerTests()
        {
            TestLog.Register();
        }

        [Fact]
        public void WaitingTasksRunByPriority_AndTheCallerIsNotifiedWithTheResult()
        {
            TaskManager manager = new TaskManager();
            manager.Initialize();
            Assert.True(manager.Enable());

            // both workers of the pool are held, so the next tasks wait in the queues
            ManualResetEvent release1 = new ManualResetEvent(false);
            ManualResetEvent release2 = new ManualResetEvent(false);
            CountdownEvent held = new CountdownEvent(2);
            manager.SubmitTaskToBackground(new BackgroundTask(r => { held.Signal(); release1.WaitOne(); }, "hold1", Priority.High, null));
            manager.SubmitTaskToBackground(new BackgroundTask(r => { held.Signal(); release2.WaitOne(); }, "hold2", Priority.High, null));
            // Waiting until both holding tasks have signalled makes sure neither worker is free;
            // otherwise a later task could start at once and spoil the priority order.
            Assert.True(held.Wait(5000));

            List<string> order = new List<string>();
            // The callback runs on pool threads while the test thread reads the list later, so
            // every access takes the same lock.
            TaskCallBack record = r => { lock (order) order.Add((string)r.UserObject); };
            // Tasks are submitted from lowest to highest priority, so the expected order can only
            // come from priority and not from submission order.
            manager.SubmitTaskToBackground(new BackgroundTask(record, "none", Priority.None, "none"));
            manager.SubmitTaskToBackground(new BackgroundTask(record, "low", Priority.Low, "low"));
            manager.SubmitTaskToBackground(new BackgroundTask(record, "normal", Priority.Normal, "normal"));
            manager.SubmitTaskToBackground(new BackgroundTask(record, "high", Priority.High, "high"));
            ITaskResult notified = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // This is submitted after "none" at the same priority. Waiting for its notification
            // therefore means all four recorded tasks are done, provided equal priorities keep
            // submission order.
            manager.SubmitTaskToBackground(new BackgroundTask(r => { throw new System.InvalidOperationException("fails"); },
                r => { notified = r; done.Set(); }, "failing", Priority.None, "param", false));

            // Only one worker is freed, so the waiting tasks run one at a time and their order in
            // the list is exactly the order they were taken from the queues.
            release1.Set();
            Assert.True(done.WaitOne(5000));
            lock (order)
            {
                Assert.Equal(new[] { "high", "normal", "low", "none" }, order);
            }
            // The exception does not reach the test thread; it shows up only as Success being
            // false on the result given to the callback.
            Assert.False(notified.Success);
            Assert.Equal("param", notified.UserObject);

            // The second holding task is released before Disable so its worker can finish.
            release2.Set();
            Assert.True(manager.Disable());
            bool ran = false;
            BackgroundTask late = new BackgroundTask(r => ran = true, "late", Priority.High, null);
            Assert.False(manager.SubmitTaskToBackground(late));
            // The pause gives a wrongly accepted task time to run before ran is checked.
            Thread.Sleep(100);
            Assert.False(ran);
        }

        [Fact]
        public void EmptiedQueue_DiscardsTheWaitingTasks()
        {
            SchedulingThreadPool pool = new SchedulingThreadPool(1);
            ManualResetEvent release = new ManualResetEvent(false);
            ManualResetEvent started = new ManualResetEvent(false);
            pool.ScheduleWorkItem(new BackgroundTask(r => { started.Set(); release.WaitOne(); }, "hold", Priority.High, null));
            Assert.True(started.WaitOne(5000));
            bool ran = false;
            // The pool's single thread is busy with the holding task, so this item stays in the
            // Medium queue, as the two counts below confirm.
            pool.ScheduleWorkItem(new BackgroundTask(r => ran = true, "waiting", Priority.Medium, null));
            Assert.Equal(1, pool.NumberOfWaitingItemsInMedium);
            Assert.Equal(1, pool.ActiveThreads);

            // The queue is emptied before the worker is released, so when the worker comes free it
            // finds nothing waiting.
            pool.EmptyQueueAll();
            release.Set();
            pool.Stop();
            Thread.Sleep(200);

            Assert.False(ran);
            Assert.Equal(0, pool.NumberOfWaitingItemsInMedium);
            // The counters track submissions and executions separately: the held task counts as
            // run at High, and the discarded task still counts as submitted at Medium.
            Assert.Equal(1, pool.TotalTaskExecCountHigh);
            Assert.Equal(1, pool.TotalTaskCountMedium);
            // Stop, followed by the pause above, lets the worker thread exit before IsAlive is
            // checked.
            Assert.False(pool.IsAlive());
        }
    }
}
