using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using log4net;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Self-contained thread pool.  
    /// The pool will keep a reference to the passed in values of type T. Responsibility for cleaning up the values passed in should be left to whomever created the
    /// thread pool.  In other words, it is the caller’s responsibility to dispose of the values in the Run() method, as the pool will not have a reference to the values
    /// by that time.
    /// </summary>
    public sealed class DisposableThreadPool : IDisposableThreadPool
    {
        /// <summary>
        /// Items are compared by value, so removing one from the in-progress list drops the first
        /// entry whose callback, state and context all match; identical entries are
        /// interchangeable.
        /// </summary>
        private struct WaitQueueItem
        {
            public WaitCallback Callback;
            public object stateToPassToCallback;
            public ExecutionContext Context;
        }


        private bool _disposed;
        /// <summary>
        /// Manual-reset, so once set it wakes every worker and stays signalled for all later waits.
        /// </summary>
        private readonly ManualResetEvent _disposeEvent = new ManualResetEvent(false);
        private readonly string _poolId;
        /// <summary>
        /// Released once per enqueued item, so its count can exceed the queue length after Dispose
        /// clears the queue.
        /// </summary>
        private readonly Semaphore _workWaiting; // used to determine when there is work to take off the queue

        private readonly Queue<WaitQueueItem> _workWaitingQueue; // list of work waiting to be processed
        #pragma warning disable 414
        private static readonly ILog _Log = LogManager.GetLogger(typeof(DisposableThreadPool));
        #pragma warning restore 414
        private readonly List<WaitQueueItem> _workInProgressPool; // track all work in progress
        private readonly List<Thread> _threads; // track all our threads

        public DisposableThreadPool(int numberOfThreads)
        {
            if (numberOfThreads <= 0)
                throw new ArgumentOutOfRangeException("numberOfThreads");
            _threads = new List<Thread>(numberOfThreads); // ignoring thread safety, only the constructor uses these
            _workWaitingQueue = new Queue<WaitQueueItem>();
            _workInProgressPool = new List<WaitQueueItem>();
            _workWaiting = new Semaphore(0, int.MaxValue);

            // Used only in log lines and thread names; hash codes are not guaranteed to be unique
            // across pools.
            _poolId = GetHashCode().ToString(CultureInfo.InvariantCulture);
            _Log.Info("DisposableThreadPool: New pool " + _poolId);

            for (int i = 0; i < numberOfThreads; i++)
            {
                var thread = new Thread(Run);
                // Background threads, so a pool that is never disposed does not keep the process
                // alive.
                thread.IsBackground = true;
                thread.Name = GetType().Name + "_" + _poolId + "_Wrkr_" + i.ToString(CultureInfo.InvariantCulture);
                _threads.Add(thread);
                thread.Start();
            }
        }


        ~DisposableThreadPool()
        {
            Dispose(false);
        }


        /// <summary>
        /// A snapshot that can be out of date as soon as it returns. The locks are taken in the
        /// same order as in Run (waiting queue, then in-progress) so the two cannot deadlock.
        /// </summary>
        public bool HasWork
        {
            get
            {
                bool isInProgressEmpty;
                bool isWaitingEmpty;
                lock (_workWaitingQueue)
                {
                    lock (_workInProgressPool)
                    {
                        isInProgressEmpty = _workInProgressPool.Count == 0;
                        isWaitingEmpty = _workWaitingQueue.Count == 0;
                    }
                }
                return !(isInProgressEmpty && isWaitingEmpty);
            }
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // "Do not make the finalizer public or virtual. "
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IRunnablePool<T> Members

        public void QueueUserWorkItem(Action callback)
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            if (callback == null)
                throw new ArgumentNullException("callback");

            var item = new WaitQueueItem();

            // Callback needs an arg:
            object stateToPassToCallback = new object();
            item.Callback = ignoredState => {
                callback(); // ignore passed in arg
            };
            item.stateToPassToCallback = stateToPassToCallback;

            // Each callback later runs under the execution context of the thread that queued it,
            // not the worker's.
            item.Context = ExecutionContext.Capture();

            QueueUserWorkItem(item);
        }

        
        public void QueueUserWorkItem(WaitCallback callback, object stateToPassToCallback)
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            if (callback == null)
                throw new ArgumentNullException("callback");

            var item = new WaitQueueItem();
            item.Callback = callback;
            item.stateToPassToCallback = stateToPassToCallback;
            item.Context = ExecutionContext.Capture();

            QueueUserWorkItem(item);
        }

        #endregion

        private void Run()
        {
            try
            {
                while (true)
                {
                    // lame, but required because WaitAny takes an array, and because you can only put IDisposable 
                    // objects in a using statement, not a class object - clean clean clean!
                    WaitHandle[] waitHandles = {_disposeEvent, _workWaiting};

                    // WaitAny reports the lowest signalled index, so disposal wins over pending
                    // work even when both are signalled.
                    int whichEvent = WaitHandle.WaitAny(waitHandles);
                    // _disposeEvent is index 0:
                    if (whichEvent == 0)
                        break;
                    if (whichEvent == 1)
                    {
                        WaitQueueItem? wqi = null;
                        lock (_workWaitingQueue)
                        {
                            // A signal can arrive with an empty queue, because Dispose and the
                            // finally block clear the queue without consuming semaphore counts.
                            if (_workWaitingQueue.Count > 0)
                            {
                                // The item moves to the in-progress list while the queue lock is
                                // still held, so HasWork never sees it in neither list.
                                wqi = _workWaitingQueue.Dequeue();
                                lock (_workInProgressPool)
                                {
                                    _workInProgressPool.Add((WaitQueueItem) wqi);
                                }
                            }
                        }
                        if (wqi != null)
                        {
                            try
                            {
                                // An exception from the callback is logged here and this worker
                                // carries on with the next item.
                                ExecutionContext.Run(wqi.Value.Context, wqi.Value.Callback.Invoke, wqi.Value.stateToPassToCallback);
                            }
                            catch (ThreadAbortException)
                            {
                                throw;
                            }
                            catch (Exception callbackException)
                            {
                                _Log.Error("DisposableThreadPool " + _poolId + ": An exception occurred in a queued work item");
                                _Log.Error(callbackException);
                            }
                            finally
                            {
                                lock(_workInProgressPool) 
                                {
                                    _workInProgressPool.Remove((WaitQueueItem)wqi);
                                }
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                _Log.Warn("DisposableThreadPool " + _poolId + " was aborted before being disposed");
            }
            catch (Exception e)
            {
                _Log.Error("DisposableThreadPool " + _poolId + ": An exception occurred during thread pool execution");
                _Log.Error(e);
                throw;
            }
            finally
            {
                // Runs on every worker exit. The first worker to get here discards the shared
                // queue and the rest find it empty.
                lock (_workWaitingQueue)
                {
                    if (_workWaitingQueue.Count > 0)
                    {
                        _Log.Error("DisposableThreadPool " + _poolId + ": " + _workWaitingQueue.Count +
                                   " queued work items being discarded");
                        _workWaitingQueue.Clear();
                    }
                }
                lock (_workInProgressPool)
                {
                    if (_workInProgressPool.Count > 0)
                    {
                        _Log.Error("DisposableThreadPool " + _poolId + ": " + _workInProgressPool.Count +
                                   " work items in progress being discarded");
                        _workInProgressPool.Clear();
                    }
                }
            }
        }


        /// <summary>
        /// Dispose(true) joins every worker, so it blocks until running callbacks return and must
        /// not be called from a callback on this pool.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    lock (_workWaitingQueue)
                    {
                        if (_workWaitingQueue.Count > 0)
                        {
                            _Log.Error("DisposableThreadPool " + _poolId + ": being disposed, " + _workWaitingQueue.Count +
                                       " queued work items being discarded");
                            _workWaitingQueue.Clear();
                        }
                    }
                    // Queued items were cleared above, so workers only finish what they are
                    // already running.
                    _disposeEvent.Set();
                    // Note:  don't disposing the object, as the threads may still references it
                    _threads.ForEach(t => t.Join());
                }
                else // not disposing
                {
                    lock (_workWaitingQueue)
                    {
                        if (_workWaitingQueue.Count > 0)
                        {
                            _Log.Error("DisposableThreadPool " + _poolId + ": being finalized, " + _workWaitingQueue.Count +
                                       " queued work items being discarded");
                            _workWaitingQueue.Clear();
                        }
                    }
                    _threads.ForEach(t => t.Abort());
                }
                _disposed = true;
            }
        }

        
        /// <summary>
        /// The item is enqueued before Release, so a worker woken by the semaphore finds it in the
        /// queue.
        /// </summary>
        private void QueueUserWorkItem(WaitQueueItem item)
        {
            lock (_workWaitingQueue)
            {
                _workWaitingQueue.Enqueue(item);
            }
            // increment the Semaphore count to unblock one of the waiters:
            _workWaiting.Release();
        }
    }
}
