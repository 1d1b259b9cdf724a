/*
 * Runs a WaitCallback on a multithreaded-apartment thread. If the caller is already on an MTA
 * thread, the callback runs inline. Otherwise a nested Runner queues it on the .NET thread pool,
 * whose threads are MTA. In synchronous mode the Runner blocks the caller on an event and then
 * rethrows any stored exception on the caller's thread. In asynchronous mode it queues the
 * callback and returns at once. Each Runner lives for one call inside a using block, which
 * disposes its event afterwards.
 */
using System;
using System.Threading;
using System.Windows.Threading;

namespace Valvaren.Hrs.CliUtils
{  
    /// <summary>
    /// This class can create MTA thread to execute in other thread
    /// </summary>
    partial class MtaThread
    {
        #region Public API

        /// <summary>
        /// perform Execute in specified apartment
        /// </summary>
        /// <param name="synchronous">run synchronous or Asynchronous</param>
        /// <param name="callback">waitcallback</param>
        /// <param name="state">state object</param>
        public static void Execute(bool synchronous, WaitCallback callback, object state)
        {
            // On an MTA thread no switch is needed, so the callback runs directly and its
            // exceptions propagate normally; the synchronous flag is not consulted on this path.
            if (Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
            {
                callback(state);
            }
            else
            {
                // Disposing the Runner releases its wait handle when Run returns, which in
                // synchronous mode is after the queued work has signalled completion.
                using (Runner runner = new Runner(callback, synchronous))
                {
                    runner.Run(state);
                }
            }
        }

       /// <summary>
        /// Public method
        /// perform Execute in specified apartment
        /// </summary>
        /// <param name="callback">waitcallback</param>
        /// <param name="state">state object</param>
        public static void Execute(WaitCallback callback, object state)
        {
            if (Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
            {
                callback(state);
            }
            else
            {
                // Same as the three-argument overload, but the mode is left to the Runner's
                // one-argument constructor.
                using (Runner runner = new Runner(callback))
                {
                    runner.Run(state);
                }
            }
        }

        /// <summary>
        /// perform Execute in MTA thread 
        /// </summary>
        /// <param name="callback"> method to execute</param>
        public static void Execute(WaitCallback callback)
        {
            // The callback receives null as its state.
            MtaThread.Execute(callback, null);
        }

        #endregion
     
        #region Private Properties

        /// <summary>
        /// Constructor
        /// </summary>
        private MtaThread()
        {
        }

        #endregion

        private partial class Runner : IDisposable
        {
            #region Private Properties

            /// <summary>
            /// Read by Run after the wait; when it is not null, it is thrown on the calling thread.
            /// </summary>
            private Exception _exception;
            private WaitCallback _callback;
            /// <summary>
            /// Event that the synchronous path waits on; it is released by Dispose.
            /// </summary>
            private readonly EventWaitHandle _done;
            private bool _synchronous;
            #endregion

            #region Public Methods

            public void Run(object state)
            {
                if (this._synchronous)
                {
                    // CallbackMethod is queued instead of _callback, and the caller then blocks on
                    // _done until that event is set.
                    ThreadPool.QueueUserWorkItem(CallbackMethod, state);
                    this._done.WaitOne();
                    // A non-null exception is thrown here, so the failure surfaces on the calling
                    // thread instead of the pool thread.
                    Exception e = this._exception;
                    if (e != null)
                    {
                        throw e;
                    }
                }
                else
                {
                    // The callback is queued as is and Run returns at once, so the caller gets
                    // neither a completion signal nor an exception from this path.
                    ThreadPool.QueueUserWorkItem(this._callback, state);
                }
            }
            #endregion Public Methods

            #region Dispose Method

            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this._done.Dispose();
                }
            }
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion Dispose Method
        }
    }
}
