/*
 * Checks that an AllInOrder queue carries on after one of its tasks throws. The first task holds
 * the worker on a gate until all three are queued, the second throws, and the test waits for the
 * third task to signal.
 */
using System;
using System.Threading;
using Valvaren.Hrs;
using Xunit;

namespace Tests.Hrs
{
    public class BackgroundWorkerQueueTests
    {
        [Fact]
        public void AnItemQueuedBehindAFailingOneStillRuns()
        {
            // The worker's completion runs on the thread pool, as in a service without a UI thread.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                var queue = new BackgroundWorkerQueue(ExecutionMode.AllInOrder);
                var gate = new ManualResetEvent(false);
                var lastRan = new ManualResetEvent(false);
                queue.AddBackgroudTask(data => gate.WaitOne(), null);
                queue.AddBackgroudTask(data => { throw new InvalidOperationException("load failed"); }, null);
                queue.AddBackgroudTask(data => lastRan.Set(), null);
                gate.Set();

                // The five-second wait turns a queue that stops after the failure into a failed
                // assertion instead of a hung test.
                Assert.True(lastRan.WaitOne(TimeSpan.FromSeconds(5)));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
